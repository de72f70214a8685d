/*
 * Base for tower popup panels; a static field tracks one panel at a time. Create destroys the
 * tracked panel before loading a new one. Ready records the new instance, names it after the last
 * path segment and calls the overridable Init, which wires the exit button and the outside-click
 * collider.
 */
using UnityEngine;

public class TowerBasePanel : MonoBehaviour
{
    public GameObject m_btExit;

    static TowerBasePanel m_hWnd = null;

    public static void Create(string trPath, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        if (m_hWnd != null)
        {
            Destroy(m_hWnd.gameObject);
            m_hWnd = null;
        }
        AssetBundleLoader.AddChild(parent, trPath, trPath, onFinish);
    }

    void Ready(object param)
    {
        string strPath = (string)param;
        // "DynamicPrefabs/ElemTower/TowerElemAddPanel" gives "TowerElemAddPanel". A path without
        // '/' stays whole, because LastIndexOf returns -1 and the substring starts at 0.
        name = strPath.Substring(strPath.LastIndexOf('/') + 1);
        m_hWnd = this;
        Init();
    }

    protected virtual void Init()
    {
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
        MasterWnd.InitCollider(gameObject, "ClickExit", true);
        transform.localPosition = new Vector3(0, 0, -5);
    }

    void ClickExit()
    {
        m_hWnd = null;
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // The static is cleared only if it still points here, so destroying an older panel does
        // not forget a newer one.
        if (m_hWnd == this)
        {
            m_hWnd = null;
        }
    }
}
