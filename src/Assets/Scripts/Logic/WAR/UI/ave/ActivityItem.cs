/*
 * Loads one activity entry from its prefab, names the object after its numeric type, and shows the
 * activity's name from the config table in a label. The type is passed through
 * AssetBundleLoader.AddChild and read back in Ready.
 */
using System;
using System.Text;
using UnityEngine;

public class ActivityItem : MonoBehaviour
{
    private const string WIN_PATH = "DynamicPrefabs/Activities/ActivityItem";

    public UILabel m_lbName = null;

    private Int32 m_iType = 0;

	// Use this for initialization
	void Start ()
    {
	
	}

    public static void Create(Int32 iType, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, WIN_PATH, iType,onFinish);
    }

    private void Ready(System.Object param)
    {
		Int32 iType = (Int32)param;
        name = iType.ToString();
        Init(iType);
    }

    private void Init(Int32 iType)
    {
        m_iType = iType;

        G_ActiveEventType data = new G_ActiveEventType();
        ScriptInfo.GetActiveEventType(iType, ref data);
        // The name is stored as UTF‑8 bytes in the config and is decoded and trimmed before
        // display.
        m_lbName.text = Converter.RealTrim(Encoding.UTF8.GetString(data.cName));
    }

    public int GetActivityType()
    {
        return m_iType;
    }
}
