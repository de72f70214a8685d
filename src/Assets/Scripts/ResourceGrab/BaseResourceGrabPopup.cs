/*
 * Base for resource-grab popups: the static UpdateDisplay forwards a refresh to the current
 * MasterWnd2 instance only when it is a BaseResourceGrabPopup, and subclasses override
 * UpdateDisplayIn.
 */
using UnityEngine;

public class BaseResourceGrabPopup : MasterWnd2
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public virtual void UpdateDisplayIn()
    {
    }

    /**定时刷新推进显示**/
    static public void UpdateDisplay()
	{
		if ((null != MasterWnd2.m_instance) && (MasterWnd2.m_instance as BaseResourceGrabPopup != null))
		{
			BaseResourceGrabPopup wnd = MasterWnd2.m_instance as BaseResourceGrabPopup;
            wnd.UpdateDisplayIn();
		}
		return ;
	}
	
	protected override void Init(EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
	{
		base.Init(blockType);
	}
}
