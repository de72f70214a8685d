/*
 * Click handler for a blocking object: Modal absorbs the click and does nothing else, while Cancel
 * sends callWhenClosed with Param to target, or destroys this object when target is missing or no
 * method name is set; Start makes the target default to this object.
 */
using UnityEngine;
using System;
public class EventBlocker : MonoBehaviour {
    public enum EventBlockType
    {
        Modal,
        Cancel,
    } 
    public EventBlockType m_evb;
    public GameObject target;
    public string callWhenClosed; //对象释放 用于关闭窗口…  传递String参数
    public object Param;
    void Start()
    {
        if (target == null)
        {
            target = this.gameObject;
        }
    }

    void OnClick()
    {
        switch(m_evb)
        {
            case EventBlockType.Modal:
                
                break;
            case EventBlockType.Cancel:
                if (target && !String.IsNullOrEmpty(callWhenClosed))
                {
                    target.SendMessage(callWhenClosed, Param);
                }
                else
                {
                    UnityEngine.Object.Destroy(gameObject);
                }
                break;
            default:
                break;
        }
        print("EventBlocker" + name);
    }
}
