/*
 * Shows one selectable entry of a MarkControl, swapping its state sprite between the parent's
 * selected and not-selected sprite names. Clicks are forwarded to the parent, which decides which
 * item is selected.
 */
using UnityEngine;

//标记器一个元素
public class MarkItem : MonoBehaviour {

    //状态sprite
    public UISprite m_spriteState;

    /// <summary>
    /// Set by MarkControl.UpdateMark to its ClickItem method.
    /// </summary>
    public ClickMark m_fun;

    //parent控件
    MarkControl m_parent;

	// Use this for initialization
	void Start () {
        if (m_parent == null)
        {
            // The parent MarkControl is looked up on the immediate parent object.
            m_parent = transform.parent.gameObject.GetComponent<MarkControl>();
        }        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //点击自己的时候调用OnClick
    void OnClick()
    {
        if (m_parent != null)
        {
            m_parent.ClickItem(this);
        }
    }

    //设置选中状态
    public void SetSelectState(bool bSelected)
    {
        // Looks the parent up here too, since MarkControl can call this before Start has run.
        if (m_parent == null)
        {
            m_parent = transform.parent.gameObject.GetComponent<MarkControl>();
        }   
        
        //选中，更换sprite
        if (bSelected)
        {
            if (m_spriteState != null)
            {
                m_spriteState.spriteName = m_parent.m_strSelected;
                // Resizes the sprite to the new sprite's native pixel size.
                m_spriteState.MakePixelPerfect();
            }            
        }
        //不选中，更换sprite
        else
        {
            if (m_spriteState != null)
            {
                m_spriteState.spriteName = m_parent.m_strNotSelected;
                m_spriteState.MakePixelPerfect();
            }            
        }
    }
}
