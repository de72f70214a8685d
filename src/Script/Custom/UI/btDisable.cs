/*
 * On click, sends ClearData then OnDisable to m_Obj, with receivers optional, and deactivates it;
 * an unset m_Obj does nothing.
 */
using UnityEngine;

public class BtDisable : MonoBehaviour
{
    public GameObject m_Obj = null;

    void Start()
    {

    }
    void OnClick()
    {
        if (null != m_Obj)
        {
            m_Obj.SendMessage("ClearData", SendMessageOptions.DontRequireReceiver);
            m_Obj.SendMessage("OnDisable", SendMessageOptions.DontRequireReceiver);
            m_Obj.SetActive(false);
        }
    }
}
