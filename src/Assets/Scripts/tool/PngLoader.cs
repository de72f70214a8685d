using UnityEngine;
using System.Collections;
using System;

public class PngLoader : MonoBehaviour
{
    static WWW m_www = null;
    public static IEnumerator LoadImgFile(string url, Texture2D tex)
    {
        Debug.Log("www start");
        WWW m_www = null;

        try
        {
            m_www = new WWW(url);
        }
        catch (Exception ee)
        {
            Debug.Log(ee.Message);
        }


        yield return m_www;

        m_www.LoadImageIntoTexture(tex);

        Debug.Log(m_www.size);


    }
}
