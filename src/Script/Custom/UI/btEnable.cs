/*
 * On click, activates m_Obj, then sends it OnEnable; unset m_Obj does nothing.
 */
using UnityEngine;

public class BtEnable : MonoBehaviour
{
    public GameObject m_Obj = null;

    void OnClick()
    {
        if (null != m_Obj)
        {
            m_Obj.SetActive(true);
            m_Obj.SendMessage("OnEnable", SendMessageOptions.DontRequireReceiver);
        }
    }
}
