/*
 * Lays out the child items of this object in one row or column, animating inserts, deletions and
 * moves. AddItem and DeleteItem reparent an item, either under the grid or under the hidden
 * "index" holder, and start a scale tween. Both then set mStarted so the next Update runs
 * Reposition once. Reposition gathers the children that carry NBGrideContent, sorts them by name
 * and tweens each one to its slot. It then refreshes the scrollbars of the enclosing
 * UIDraggablePanel, and MoveToItem springs that panel toward an item.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ui自动排序
/// </summary>
public class NBGride : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }
     
    public Arrangement arrangement;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    private Transform m_indexObj;
    private List<NBGrideContent> m_childlist = new List<NBGrideContent>();
    /// <summary>
    /// Dirty flag, so any number of adds, deletes or ReSort calls in one frame lead to a single
    /// Reposition.
    /// </summary>
    private bool mStarted;
    private UIDraggablePanel m_drag;


    void Start()
    {

    }


    void Awake()
    {
        // Holder for deleted or still-loading items. It has no NBGrideContent, so Reposition skips
        // it even though it is a child of the grid.
        m_indexObj = new GameObject().transform;
        m_indexObj.name = "index";
        m_indexObj.parent = transform;
        m_indexObj.gameObject.layer = gameObject.layer;
        m_indexObj.localScale = Vector3.one;
        m_indexObj.localPosition = Vector3.zero;

        // Stays null when no ancestor has a UIDraggablePanel; Reposition checks for that.
        m_drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }

    void Update()
    {
        // Runs the layout in Update rather than at once, so items reparented earlier this frame
        // are already counted.
        if (mStarted)
        {
            mStarted = false;
            Reposition();
        }
    }
	/// <summary>
	/// Orders items by GameObject name with a culture-aware string compare, so "item10" comes
	/// before "item2".
	/// </summary>
	int SortByName (NBGrideContent a, NBGrideContent b) { return string.Compare(a.name, b.name); }


    public void Reposition()
    {
        Transform t = transform;

        // Rebuilt on every pass; MoveToItem relies on its count from the last layout.
        m_childlist.Clear();

        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            NBGrideContent c = child.GetComponent<NBGrideContent>();
            if (c)
            {
                m_childlist.Add(c);
            }
        }

        m_childlist.Sort(SortByName);
		
        for (int i = 0,imax = m_childlist.Count; i < imax; ++i)
        {
            NBGrideContent go = m_childlist[i];

            float z = go.transform.localPosition.z;

            Vector3 pos;

            // Slot i comes from its index in the sorted list. With cellWidth 200, i = 2 gives x =
            // 400; vertically, with cellHeight 200, it gives y = -400. z is kept.
            if (arrangement == Arrangement.Horizontal)
            {
                pos = new Vector3(cellWidth * i, 0, z);
            }
            else
            {
                pos = new Vector3(0, -cellHeight * i, z);
            }
            // A fresh tween is added on each pass, and NBGrideContent.OnFinished destroys it when
            // the 0.5 s move ends.
            TweenPosition tp = go.gameObject.AddComponent<TweenPosition>();
            tp.duration = 0.5f;
            tp.from = go.transform.localPosition;
            tp.to = pos;
            tp.onFinished = go.OnFinished;
        }

        if (m_drag!=null)
        {
            m_drag.UpdateScrollbars(true);
        }
    }

    public GameObject AddItem(GameObject objItem)
    {
        NBGrideContent script = objItem.GetComponent<NBGrideContent>();
        if (script == null)
        {
            script = objItem.AddComponent<NBGrideContent>();
        }
        objItem.transform.parent = transform;

        // Grows the item from 0.1 to full scale over 0.75 s, and OnScaleFinishedBig then removes
        // the tween.
        TweenScale ts = objItem.AddComponent<TweenScale>();
        ts.duration = 0.75f;
        ts.from =new Vector3(0.1f,0.1f,1);
        ts.to = Vector3.one;
        ts.onFinished = script.OnScaleFinishedBig;

        mStarted = true;
        return objItem;
    }


    public void AddItem(string strPrefabPath)
    {
        // The prefab is first created under the holder, then moved onto the grid by AddItem once
        // it has loaded.
        AssetBundleLoader.AddChild(m_indexObj.gameObject, strPrefabPath, null, delegate(GameObject go) {
            AddItem(go);
        });
    }

    public GameObject DeleteItem(GameObject objItem)
    {
        NBGrideContent script = objItem.GetComponent<NBGrideContent>();
        if (script == null)
        {
            script = objItem.AddComponent<NBGrideContent>();
        }
        // Moving it under the holder drops it from the next layout. OnScaleFinishedSmall destroys
        // the whole object after the 0.3 s shrink.
        objItem.transform.parent = m_indexObj;
        TweenScale ts = objItem.AddComponent<TweenScale>();
        ts.duration = 0.3f;
        ts.from = Vector3.one;
        ts.to = new Vector3(0.1f, 0.1f, 1);
        ts.onFinished = script.OnScaleFinishedSmall;

        mStarted = true;
        return objItem;
    }


    public void MoveToItem(GameObject objItem)
    {
        // Does nothing when the last layout had four or fewer items.
        if (m_childlist.Count <= 4) return;

        // Aims at the slot the item is still tweening toward, if a move is running, rather than at
        // where it is now.
        TweenPosition tp = objItem.GetComponent<TweenPosition>();
        Vector3 to = objItem.transform.localPosition;
        if (tp != null)
        {
            to = tp.to;
        }
        // Vertical slots have negative y, so flipping the sign gives a positive scroll offset.
        to.y *= -1;

        // Caps the offset. For example, 10 items of height 200 in a panel 400 high give 2000 - 200
        // = 1800.
        float maxY = m_childlist.Count * cellHeight - m_drag.bounds.size.y / 2f;
        if (to.y > maxY)
        {
            to.y = maxY;
        }
        Debug.LogError(to + ":" + m_childlist.Count);

        SpringPanel.Begin(gameObject, to, 13);
    }


    public GameObject indexObj
    {
        get {return m_indexObj.gameObject; }
    }

    public void ReSort()
    {
        // Only marks the layout dirty; the work happens in the next Update.
        mStarted = true;
    }
}
