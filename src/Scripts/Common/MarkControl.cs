/*
 * Keeps one child at a time selected under this object, giving each child a MarkItem whose click
 * reports back here. ClickItem clears the old item's sprite and sets the new one, and SelectedOne
 * selects a child by name.
 */
using UnityEngine;

//这是个通用的切换选中的控件
//使用方法：需要有个button为parent，其内部有sprite显示状态
public class MarkControl : MonoBehaviour {

    //切换显示的两种状态和子控件的名称
    public string m_strSelected;
    public string m_strNotSelected;

    private MarkItem m_oldItem;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //更新状态
    void UpdateMark()
    {
        // Adds a MarkItem to any child lacking one and routes its m_fun to ClickItem.
        for (int i = 0; i < transform.childCount; i++ )
        {
            Transform child = transform.GetChild(i);
            MarkItem item = child.gameObject.GetComponent<MarkItem>();            
            if (item == null)
            {
                item = child.gameObject.AddComponent<MarkItem>();
            }            
            item.m_fun = ClickItem;
        }
    }

    //单击了一个
    public void ClickItem(MarkItem item)
    {
        // Clicking the current item again changes nothing, so its sprite is not reset each click.
        if (m_oldItem == null)
        {
            m_oldItem = item;
            item.SetSelectState(true);            
        }
        else if (m_oldItem != item)
        {
            m_oldItem.SetSelectState(false);
            item.SetSelectState(true);            
            m_oldItem = item;
        }
    }

    //设置选中的
    public void SelectedOne(string strChildName)
    {
        Transform trans = transform.FindChild(strChildName);

        Debug.Log(strChildName + string.Empty + trans);
        
        // An unknown child name leaves the selection unchanged.
        if (trans == null)
        {
            return;
        }
        MarkItem item = trans.gameObject.GetComponent<MarkItem>();
        this.ClickItem(item);
    }
}
