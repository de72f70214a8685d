/*
 * One entry of a MyPopupList popup, created through AssetBundleLoader with a Param bundle that
 * Ready unpacks. Ready names the object after the item key, sets the label and sprite, and finds
 * the owning MyPopupList two levels up. A click passes the stored key to the list's m_clickFun and
 * destroys the entry's parent, closing the popup.
 */
using UnityEngine;

public class MyPopupContentBase : MonoBehaviour
{
    /// <summary>
    /// Carries the label, sprite name and item key from Create to Ready.
    /// </summary>
    public struct Param
    {
        public string strLabel;
        public string strSprite;
        public System.Object iIndex;
    };
    public UILabel m_lbName;
    public UISprite m_spIcon;
    System.Object m_iIndex;
    MyPopupList m_parentList = null;


    public static void Create(GameObject parent, string strPath, string strLabel, string strSprite, System.Object iIndex, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param param = new Param();
        param.strLabel = strLabel;
        param.strSprite = strSprite;
        param.iIndex = iIndex;
        AssetBundleLoader.AddChild(parent, strPath, param, onFinish);
    }

    void Ready(object param)
    {
        Param objParam = (Param)param;
        // The object is named by the key's ToString, so the key must not be null.
        this.name = objParam.iIndex.ToString();
        Init(objParam.strLabel, objParam.strSprite, objParam.iIndex);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Does nothing without a callback. Otherwise, after the callback, it destroys the btList
    /// object that holds every entry.
    /// </summary>
    void OnClick()
    {
        if (m_parentList.m_clickFun != null)
        {
            m_parentList.m_clickFun(m_iIndex);
            //1、按钮 2、spBg 3、btList
            Destroy(transform.parent.gameObject);
        }
    }

    void Init(string strLabel, string strSprite, System.Object iIndex)
    {
        m_iIndex = iIndex;
        InitConment();
        // A null or empty label or sprite leaves the prefab's own one in place.
        if (strLabel != null && strLabel != "" && m_lbName != null)
        {
            m_lbName.text = strLabel;
        }
        if (strSprite != null && strSprite != "" && m_spIcon != null)
        {
            m_spIcon.spriteName = strSprite;
        }
    }
    void InitConment()
    {
        if (null == m_lbName)
        {
            m_lbName = GetComponentInChildren<UILabel>();
        }
        if (null == m_spIcon)
        {
            m_spIcon = GetComponentInChildren<UISprite>();
        }
        if (m_parentList == null)
        {
            // Assumes the entry sits under btList, which sits under the MyPopupList object; the
            // parent-of-parent lookup depends on that layout.
            m_parentList = transform.parent.parent.GetComponent<MyPopupList>();
        }
    }
}
