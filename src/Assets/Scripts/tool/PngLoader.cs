/*
 * Coroutine that downloads an image from a URL through Unity's WWW, then loads it into the
 * caller's texture and logs the byte size.
 */
using UnityEngine;
using System.Collections;
using System;

public class PngLoader : MonoBehaviour
{
    public static IEnumerator LoadImgFile(string url, Texture2D tex)
    {
        Debug.Log("www start");
        WWW www = null;

        try
        {
            www = new WWW(url);
        }
        catch (Exception ee)
        {
            Debug.Log(ee.Message);
        }


        yield return www;

        www.LoadImageIntoTexture(tex);

        Debug.Log(www.size);


    }
}
