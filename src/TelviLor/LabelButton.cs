/*
 * A label with a button that, when clicked, sends a stored parameter to a named method on a
 * receiver object through SendMessage. The public Create only loads the prefab. The owner must
 * call Init afterwards to set the text, receiver, method name and parameter.
 */
using UnityEngine;

public class LabelButton : MonoBehaviour
{
    public GameObject m_bt;
    public UILabel m_lbTip;

    GameObject m_recvObj;
    string m_strFun;
    object m_param;

    private struct Param
    {
        public string strPath;
        public string strText;
        public GameObject recvObj;
        public string strFun;
        public object param;
    }

    private void Start()
    {
        GlobalMethod.RegistObjectMessage(m_bt, gameObject, "OnButton", UIButtonMessage.Trigger.OnClick, true);
    }

    void Ready(object param)
    {

    }

    private static void Create(GameObject parent, string strPath, string strText, GameObject recvObj, string strFun, object param)
    {
        Param p = new Param();
        p.param = param;
        p.recvObj = recvObj;
        p.strFun = strFun;
        p.strPath = strPath;
        p.strText = strText;        
    }

	public static void Create(GameObject parent, string strPath, AssetBundleLoader.DelegateAdded onFinish)
    {        
        // The load parameter is 0, and Ready ignores it.
        AssetBundleLoader.AddChild(parent, strPath, 0, onFinish);
    }

    public void Init(string strText, GameObject recvObj, string strFun, object param)
    {
        m_lbTip.text = strText;
        m_recvObj = recvObj;
        m_strFun = strFun;
        m_param = param;
    }
    
    private void OnButton()
    {
        // Without a receiver or with an empty or null method name, the click does nothing.
        if (m_recvObj != null && m_strFun != null && m_strFun != string.Empty)
        {
            m_recvObj.SendMessage(m_strFun, m_param);
        }
    }
}
