using UnityEngine;

public class BaseResourceGrabPanel : MasterWnd
{
    
	// Use this for initialization
	void Start () {




	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
    /// <summary>
    /// Redraws only when the current MasterWnd.Wnd is a resource-grab panel; otherwise it does
    /// nothing.
    /// </summary>
    static public void UpdateDisPlayEx()
    {
        if (Wnd != null && Wnd as BaseResourceGrabPanel != null)
        {
            (Wnd as BaseResourceGrabPanel).UpdateDisPlayIn();
        }
        
    }
    public virtual void UpdateDisPlayIn()
    {
        
    }
}
