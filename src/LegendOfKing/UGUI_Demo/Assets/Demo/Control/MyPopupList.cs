/*
 * A click-to-toggle popup button built on NGUI. The first click calls m_initFun so the owner can
 * fill the item arrays, then builds a child named btList with a sliced background and one entry
 * per label; the next click destroys btList. Entries load through MyPopupContentBase.Create and
 * tween out from the origin, up or down by m_eType, each one entry height beyond the last. The
 * three item arrays are read at the same index, so they need equal lengths.
 */
using UnityEngine;

public class MyPopupList : MonoBehaviour
{
    public enum E_Type
    {
        eUp = 0,
        eDown = 1,
    };

    public UIAtlas m_atlas;
    public string m_bgName;
    public string[] m_itemLableName;
    public string[] m_itemSpriteName;
    /// <summary>
    /// Keys handed back to m_clickFun, read at the same index as the labels and sprite names.
    /// </summary>
    public System.Object[] m_itemIndex;
    public PopupListInit m_initFun;
    public ClickContent m_clickFun;
    /// <summary>
    /// Padding added to the background size and to the list's offset from the button.
    /// </summary>
    public float m_fWidth = 5;
    public float m_fHeight = 5;
    public string m_prefabPath = "";
    public E_Type m_eType = E_Type.eDown;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        // Whether a btList child exists is the open or closed state.
        Transform obj = transform.FindChild("btList");
        if (obj == null)
        {
            if (m_initFun != null)
            {
                m_initFun(this);
            }
            CreatePopList();
        }
        else
        {
            Destroy(obj.gameObject);
        }
    }
    void CreatePopList()
    {
        // Null labels mean there is nothing to show, so no list is built.
        if (m_itemLableName == null)
        {
            return;
        }
        Bounds bd = new Bounds();
        Transform goBtList = new GameObject("btList").transform;
        goBtList.parent = transform;
        goBtList.gameObject.layer = gameObject.layer;
        goBtList.localScale = Vector3.one;
        goBtList.localRotation = Quaternion.identity;
        goBtList.gameObject.AddComponent<UIPanel>();

        // The button's own bounds place the list beyond it. Example: a button 40 high with
        // m_fHeight 5 puts the list at y 45 for eUp or -45 for eDown.
        bd = NGUIMath.CalculateRelativeWidgetBounds(transform);
        if (m_eType == E_Type.eUp)
        {
            goBtList.localPosition = new Vector3(0, bd.size.y + m_fHeight, -3);
        }
        else
        {
            goBtList.localPosition = new Vector3(0, -(bd.size.y + m_fHeight), -3);
        }

        UISlicedSprite spBg = NGUITools.AddWidget<UISlicedSprite>(goBtList.gameObject);
        spBg.atlas = m_atlas;
        spBg.spriteName = m_bgName;
        #region 组合popbt
        Transform par = spBg.transform;
        //组合弹出列表
        for (int ii = 0; ii < m_itemLableName.Length; ii++)
        {
            int iii = ii;
            MyPopupContentBase.Create(goBtList.gameObject,
                m_prefabPath, m_itemLableName[ii], m_itemSpriteName[ii], m_itemIndex[ii], (GameObject go) =>
            {
                MyPopupContentBase mpc = go.GetComponent<MyPopupContentBase>();

                // The first entry's bounds replace bd, so its height becomes the step: entry ii
                // tweens to ii times that height.
                if (iii == 0)
                {
                    bd = NGUIMath.CalculateRelativeWidgetBounds(mpc.transform);
                }

                if (m_eType == E_Type.eUp)
                {
                    TweenPosition tween = go.AddComponent<TweenPosition>();
                    tween.from = new Vector3(0, 0, 0);
                    tween.to = new Vector3(0, (iii) * bd.size.y, 0);
                    tween.duration = 0.05f;
                }
                else
                {
                    TweenPosition tween = go.AddComponent<TweenPosition>();
                    tween.from = new Vector3(0, 0, 0);
                    tween.to = new Vector3(0, -(iii) * bd.size.y, 0);
                    tween.duration = 0.05f;
                }
            });
        }
        #endregion

        // bd here is whichever bounds were assigned last: the button's, or the first entry's if
        // its load callback has already run.
        float hight = bd.size.y * m_itemLableName.Length;
        float width = bd.size.x + m_fWidth;
        TweenScale ts = spBg.gameObject.AddComponent<TweenScale>();
        ts.from = new Vector3(0, 0, 1);
        // The background scales from zero up to the width plus m_fWidth and to the total item
        // height plus m_fHeight per item. Example: three items 30 high with m_fHeight 5 give 90 +
        // 15 = 105.
        ts.to = new Vector3(width, hight + m_fHeight * m_itemLableName.Length, 1);
        ts.duration = 0.05f;
        if (m_eType == E_Type.eUp)
        {
            // Offsets the background by half the height of all items but one, centering it on
            // entries stacked from y 0. Example: three items 30 high give (90 - 30) / 2 = 30.
            par.localPosition = new Vector3(0, (hight - bd.size.y) / 2, 0);
        }
        else
        {
            par.localPosition = new Vector3(0, -(hight - bd.size.y) / 2, 0);
        }
    }
}
