/*
 * Forwards NGUI drag and press events on this object to the assigned UISwitchablePanel, but only
 * while this component is enabled, its object is active and a panel is set.
 */
using UnityEngine;

public class UISwitchPanelContants : MonoBehaviour {

    public UISwitchablePanel switchablePanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrag(Vector2 delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && switchablePanel != null)
        {
            switchablePanel.Drag(delta);
        }
    }

    void OnPress(bool pressed)
    {
        if (enabled && NGUITools.GetActive(gameObject) && switchablePanel != null)
        {
            switchablePanel.Press(pressed);
        }
    }
}
