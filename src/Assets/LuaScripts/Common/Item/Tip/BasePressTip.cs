/*
 * Long-press tip popup loaded under the object named "PanelUI 3 Toast". It is placed at the
 * parent's world position, or at the panel's local origin when there is no parent. Show destroys
 * the instance held in m_hInstance before loading a new tip, and a tip destroys itself on the
 * first frame with no touches.
 */
using UnityEngine;

/** 长按Tip
 */
public class BasePressTip : MonoBehaviour
{
    // Static
    private static BasePressTip m_hInstance = null;
    public static void Show(string strPath, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        if (m_hInstance != null)
        {
            m_hInstance.DestorySelf();
        }

        AssetBundleLoader.AddChild(GameObject.Find("PanelUI 3 Toast"), strPath, 0, delegate(GameObject go)
        {
            if (parent != null)
            {
                go.transform.position = parent.transform.position;
            }
            else
            {
                go.transform.localPosition = Vector3.zero;
            }

            BasePressTip tip = go.GetComponent<BasePressTip>();
            if (tip == null)
            {
                Debug.LogError("no PressTip !");
            }
            else
            {
                // Init runs only when the loaded prefab carries a BasePressTip, while onFinish
                // runs either way.
                tip.Init();
            }

            if (onFinish != null)
            {
                onFinish(go);
            }
        });
    }

	public virtual void Update()
    {
        if (Input.touchCount <= 0)
        { 
            DestorySelf(); 
        }
    }
	
	protected virtual void Init(){}
    private void DestorySelf()
    {
		m_hInstance = null; 
        Destroy(gameObject);
    }
}
