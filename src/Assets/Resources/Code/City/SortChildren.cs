/*
 * Lays out a transform's children on a grid ordered by name. Start and Resort only set a flag and
 * the next Update runs the layout, so Resort with the default delay takes effect on the first
 * frame after 0.02 seconds. The static Sort fills iiColunm items per row and iiRow rows per page,
 * moves each later page one page-width right, and shifts the whole grid by the chosen Side.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SortChildren : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public bool m_bDescending = false;

    public int m_iItemWight = 40;

    public int m_iItemHeight = 40;

    public int m_iRow = 1;

    public int m_iColumn = 1;

    public Side m_eSide = Side.Center;

    bool m_bNeedUpdate = false;

    void Start()
    {
        m_bNeedUpdate = true;
    }

    void Update()
    {
        if (m_bNeedUpdate)
        {
            SortBt();
            m_bNeedUpdate = false;
        }
    }

    public static int SortByName(Transform a, Transform b)
    {
        return String.Compare(a.name, b.name);
    }

    public static int SortByNameDes(Transform a, Transform b)
    {
        return String.Compare(b.name, a.name);
    }

    public static List<Transform> GetChildren(Transform tf)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < tf.childCount; i++)
        {
            Transform btn = tf.GetChild(i);
            list.Add(btn);
        }

        return list;
    }

    void SortBt()
    {
        Transform tf = transform;
        List<Transform> list = GetChildren(tf);

        Sort(list, m_iItemWight, m_iItemHeight, m_iRow, m_iColumn, m_eSide, m_bDescending);
    }

    /// <summary>
    /// The relayout waits fDelay seconds and then one more Update.
    /// </summary>
    public void Resort(float fDelay = 0.02f)
    {
        Invoke("SetNeedUpdate", fDelay);
    }

    void SetNeedUpdate()
    {
        m_bNeedUpdate = true;
    }

    /// <summary>
    /// Rows are items divided by columns rounded up, capped at iiRow; columns drop to the item
    /// count when there are fewer items. Example: 5 items, 3 columns, 1 row, width 40 give 1 row
    /// and, with Center, an x offset of -(3 - 1) * 40 / 2 = -40.
    /// </summary>
    public static void Sort(List<Transform> list, int iiWight, int iiHeight, int iiRow, int iiColunm, Side eSide, bool bDescending = false)
    {
        if (bDescending)
        {
            list.Sort(SortByNameDes);
        }
        else
        {
            list.Sort(SortByName);
        }
        int row = list.Count/iiColunm;
        int add = list.Count % iiColunm;
        if (add != 0)
        {
            row++;
        }
        if (row > iiRow)
        {
            row = iiRow;
        }

        int newc_column = iiColunm;
        if (list.Count < newc_column)
        {
            newc_column = list.Count; 
        }

        // Width of one page, used to shift later pages right.
        int ipageWight = iiWight * newc_column;
        Vector3 v = Vector3.zero;
        // Left and the four corner sides add no offset, so the first item sits at the origin;
        // Right and Bottom move the grid left by its width less one item.
        switch (eSide)
        {
            case Side.Center:
                v.x -= (newc_column - 1) * iiWight / 2;
                v.y += (row - 1) * iiHeight / 2;
                break;
            case Side.Top:
                v.x -= (newc_column - 1) * iiWight / 2;
                break;
            case Side.Left:
                break;
            case Side.Right:
                v.x -= (newc_column - 1) * iiWight;
                break;
            case Side.Bottom:
                v.x -= (newc_column - 1) * iiWight;
                v.y += (row -  1)* iiHeight;
                break;
            default:
                break;
        }

        int page = 0;
        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            Transform btn = list[i];

            float z = btn.localPosition.z;

            // Index within its page; the page counter steps at every page start, so the first item
            // is on page 1.
            int position = i % (iiRow * iiColunm);
            if (position == 0)
            {
                page++;
            }
            
            float x = position % iiColunm * iiWight + ipageWight * (page - 1);
            // Rows go downward: with 3 columns and 2 rows, item 4 sits at column 1 of row 1, so x
            // = 40 and y = -40 before the side offset.
            float y = -position / iiColunm * iiHeight;
            btn.localPosition = new Vector3(x, y, z) + v;
        }
    } 
}
