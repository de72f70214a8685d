/*
 * Shows a confirmation prompt loaded from a prefab under PanelUI. Create instantiates it
 * asynchronously and keeps the newest instance in a static field, so that DestroyWindow can close
 * it. OK passes the stored object to the callback, or just closes the window when there is no
 * callback; Cancel closes it without calling anything.
 */
using UnityEngine;

public class TipWindow : MonoBehaviour {

    static TipWindow m_tipWindow = null;
    public ButtonMessage m_btOK;
    public ButtonMessage m_btCancel;
    public UILabel m_labelTip;
    ButtonMessageFunObj m_fun;

    object m_object;
    void Start()
    {
        m_btCancel.m_msgFun = ClickCancel;
        m_btOK.m_msgFun = ClickOk;
    }
	void Update () {
	
	}
    public static void Create(string strTip, ButtonMessageFunObj btFun, object obj)
    {
		AssetBundleLoader.AddChild(GameObject.Find("PanelUI"),"DynamicPrefabs/WindowPrefab/TipWindow",null, delegate(GameObject go){
			go.transform.localPosition = new Vector3(0,0,-100);
			go.transform.localScale = Vector3.one;
			m_tipWindow = go.GetComponent<TipWindow>();
			m_tipWindow.Init(strTip, btFun, obj);
		});
    }

    public static void DestroyWindow()
    {
        if (m_tipWindow != null)
        {
            GameObject.Destroy(m_tipWindow.gameObject);
            m_tipWindow = null;
        }
    }

    public void Init(string strTip,ButtonMessageFunObj btFun,object obj)
    {
        m_labelTip.text = strTip;
        m_fun = btFun;
        m_object = obj;
    }

    void ClickCancel()
    {
        GameObject.Destroy(gameObject);
    }

    void ClickOk()
    {
        if (m_fun == null)
        {
            m_tipWindow = null;
            GameObject.Destroy(gameObject);
        }
        else
        {
            // With a callback the window stays open until something else, such as DestroyWindow,
            // removes it.
            m_fun(m_object);

        }
    }
}
