/*
 * Builds a pop-up menu entirely in code. The static Create must run first: it makes the menu
 * object and an empty background plus a green highlight from the same sprite, and tracks it as the
 * single instance. The instance Create then adds one child per item, each with a label, an entry
 * backdrop and a BoxCollider, sizes the background and calls Show. Show opens at the last UI hit
 * point, flipped left or upward to stay on screen. Hide fades everything and disables the
 * colliders, and picking an item hides the menu before reporting the label text.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Floating menu used by script, create it with Create().
/// </summary>

public partial class UIFloatMenu : MonoBehaviour
{
    #region Openly accessible variables.

    /// <summary>
    /// Delegate to set the OnSelectionChange event handler.
    /// </summary>

    public delegate void OnSelectionChange(string item);

    public OnSelectionChange onSelectionChange;

    /// <summary>
    /// Spacing around the menu items
    /// </summary>

    public static Vector2 padding = new Vector2(10, 10);

    #endregion

    #region Private variables.

    /// <summary>
    /// Holds only the most recently created menu; an earlier one is not destroyed when a new one is
    /// made.
    /// </summary>
    static UIFloatMenu mInst;

    static public UIFloatMenu Instance { get { return mInst; } }

    bool mOpen = false;
    List<UILabel> mLabelList = new List<UILabel>();
    List<UISprite> mBackList = new List<UISprite>();

    GameObject mChild;
    public GameObject target;

    UIAtlas mAtlas;

    UIPanel mPanel;

    UISprite mBackground;

    UISprite mHighlight;

    string mEntrySpriteName;

    const float animSpeed = 0.15f;

    #endregion

    #region Accessfuncs.

    // Menu open status
    public bool IsOpen { get { return mOpen; } }

    #endregion

    #region Notify func.

    void Start()
    {
    }

    void Update()
    {
    }

    void OnItemPress(GameObject go, bool isPressed)
    {
        if (isPressed)
        {
            // Moves the highlight over the pressed item, shifted like its entry backdrop (left by
            // the border, up by the padding), and fades it in; releasing fades it out.
            mHighlight.transform.localPosition = new Vector3(go.transform.localPosition.x - mHighlight.border.x, 
                go.transform.localPosition.y + padding.y, 0f);
            TweenAlpha.Begin(mHighlight.gameObject, animSpeed, 1f);
        }
        else
        {
            TweenAlpha.Begin(mHighlight.gameObject, animSpeed, 0f);
        }
    }

    void OnItemSelect(GameObject go, bool selected)
    {
        // Runs on both select and deselect, so losing focus also closes the menu; the callback
        // fires only for a selection.
        Hide();
        if (selected && onSelectionChange != null)
            onSelectionChange(go.GetComponentInChildren<UILabel>().text);
    }

    void AnimatePosition(Transform trans, bool placeAbove, float bottom)
    {
        Vector3 pos = trans.localPosition;
        // Each item starts at the edge it unfolds from (the bottom when placed above, the top
        // otherwise) and tweens back to its laid-out position.
        Vector3 selectPos = placeAbove ? new Vector3(pos.x, bottom, pos.z) : 
            new Vector3(pos.x, 0f, pos.z);

        trans.localPosition = selectPos;
        GameObject go = trans.gameObject;
        TweenPosition tPos = TweenPosition.Begin(go, animSpeed, pos);
        tPos.method = UITweener.Method.EaseOut;
    }

    void AnimateScale(UIWidget widget, bool placeAbove, float bottom)
    {
        GameObject go = widget.gameObject;
        Transform trans = widget.cachedTransform;

        // The background starts two borders tall and grows to full size.
        float scaleY = mBackground.border.y * 2f;
        Vector3 scale = trans.localScale;
        trans.localScale = new Vector3(scale.x, scaleY, scale.z);

        TweenScale.Begin(go, animSpeed, scale).method = UITweener.Method.EaseOut;

        if (placeAbove)
        {
            Vector3 pos = trans.localPosition;
            // With a TopLeft pivot, moving the top down by the full height minus the start height
            // keeps the bottom edge fixed, so the menu grows upward. A full height of 100 with
            // border.y 8 starts a 16-high strip whose top is 84 below its final top.
            trans.localPosition = new Vector3(pos.x, pos.y - scale.y + scaleY, pos.z);
            TweenPosition.Begin(go, animSpeed, pos).method = UITweener.Method.EaseOut;
        }
    }
    
    void OnAnimFinish(UITweener tween)
    {
        Show();
    }

    public void Show()
    {
        // Anchors the menu at the point UICamera last hit, then zeroes the local z.
        transform.position = UICamera.lastHit.point;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);

        mHighlight.alpha = 0f;

        float bgLeft = mBackground.transform.localScale.x;
        float bgBottom = -mBackground.transform.localScale.y;
        UICamera cam = UICamera.FindCameraForLayer(gameObject.layer);
        bool placeAbove = false;
        if (cam != null)
        {
            Vector3 vp = cam.cachedCamera.WorldToViewportPoint(transform.position);
            // The lower half of the viewport opens the menu upward; the right half shifts it left
            // by its width so it opens leftward.
            placeAbove = (vp.y < 0.5f);
            // the object is in the right half of the screen
            if (vp.x > 0.5f)
            {
                transform.localPosition -= new Vector3(bgLeft, 0, 0);
            }
        }

        float bottom = bgBottom;
        for (int i = 0, imax = mLabelList.Count; i < imax; ++i)
        {
            TweenAlpha.Begin(mBackList[i].gameObject, animSpeed, 1f).method = UITweener.Method.EaseOut;
            TweenAlpha.Begin(mLabelList[i].gameObject, animSpeed, 1f).method = UITweener.Method.EaseOut;
            AnimatePosition(mLabelList[i].transform.parent, placeAbove, bottom);
            // Colliders are enabled only while the menu is open, so hidden items ignore clicks.
            mLabelList[i].cachedTransform.parent.GetComponent<BoxCollider>().enabled = true;
        }

        TweenAlpha.Begin(mBackground.gameObject, animSpeed, 1f).method = UITweener.Method.EaseOut;
        AnimateScale(mBackground, placeAbove, bottom);

        if (placeAbove)
        {
            // bgBottom is negative, so this raises the menu by its full height to sit above the
            // hit point.
            transform.localPosition -= new Vector3(0, bgBottom, 0);
        }

        mOpen = true;
    }

    public void Hide()
    {
        for (int i = 0, imax = mLabelList.Count; i < imax; ++i)
        {
            TweenAlpha.Begin(mBackList[i].gameObject, animSpeed, 0f);
            TweenAlpha.Begin(mLabelList[i].gameObject, animSpeed, 0f);
            mLabelList[i].cachedTransform.parent.GetComponent<BoxCollider>().enabled = false;
        }

        TweenAlpha.Begin(mBackground.gameObject, animSpeed, 0f);
        TweenAlpha.Begin(mHighlight.gameObject, animSpeed, 0f);
        mOpen = false;
    }

    /// <summary>
    /// Toggle the popup list open or closed.
    /// </summary>

    public void Toggle()
    {
        if (IsOpen) Hide();
        else Show();
    }

    public void ReOpen()
    {
        if (IsOpen)
        {
            Hide();
            // The tween targets the current position, so it only waits animSpeed seconds for the
            // hide to finish before Show reopens the menu at the new hit point.
            TweenPosition.Begin(gameObject, animSpeed, gameObject.transform.localPosition).onFinished = OnAnimFinish;
        }
        else
            Show();
    }

    #endregion

    void ScaleBackgrounds(Vector2 Offset, Vector2 itemSize)
    {
        // The width adds the background's left and right borders and padding on both sides to the
        // widest label; the height is the laid-out item height plus the bottom border.
        float finalBgWidth = Offset.x + mBackground.border.x + mBackground.border.z + padding.x * 2;
        float finalBgHeight = Offset.y + mBackground.border.w;

        mHighlight.transform.localScale = new Vector3(itemSize.x + mHighlight.border.x + mHighlight.border.z,
            itemSize.y + padding.y * 2, 1f);
        mBackground.transform.localScale = new Vector3(finalBgWidth, finalBgHeight, 1);
    }

    // 给每个菜单项加上底图(mEntrySpriteName, 放法同高亮条)和点击用的 BoxCollider;
    // pos 是文字(缩放为 fontScale = size.y)坐标下一项的中心, 换成菜单项坐标
    void AddColliders(ref Vector3 pos, ref Vector3 size)
    {
        // A widest label of 120 with fontScale 20 gives pos (3, -0.5), which becomes (60, -10):
        // the centre of a 120 by 20 box whose top-left is the item origin.
        pos = new Vector3(pos.x * size.y, pos.y * size.y, pos.z);
        foreach (UILabel lb in mLabelList)
        {
            GameObject item = lb.cachedTransform.parent.gameObject;

            UISprite back = NGUITools.AddSprite(item, mAtlas, mEntrySpriteName);
            back.pivot = UIWidget.Pivot.TopLeft;
            back.cachedTransform.localPosition = new Vector3(-back.border.x, padding.y, 1f);
            // The backdrop covers the label plus the sprite's horizontal borders, with padding
            // above and below.
            back.cachedTransform.localScale = new Vector3(size.x + back.border.x + back.border.z, size.y + padding.y * 2, 1f);
            back.alpha = 0f;
            mBackList.Add(back);

            BoxCollider box = item.AddComponent<BoxCollider>();
            box.center = pos;
            box.size = size;
        }
    }

    public void EnableItem(string item, bool enable)
    {
        foreach (UILabel label in mLabelList)
        {
            // Only the first item whose label matches is changed.
            if (label.text == item)
            {
                label.cachedTransform.parent.GetComponent<BoxCollider>().enabled = enable;
                GlobalMethod.SetGameObjectColor(label.cachedTransform.parent.gameObject, enable ? Color.white : Color.grey);
                break;
            }
        }
    }

    // create menu with specified items in initiation sequence
    public void Create(UIFont font, float fontScale, params string[] items)
    {
        Vector4 border = mBackground.border;
        float width = 0f;
        // Rows start below the top border and padding and move down by fontScale plus padding on
        // both sides. With border.y 8, padding 10 and fontScale 20, two items leave offsety at
        // -98, and adding back one padding gives a height of 88.
        float offsety = -border.y - padding.y;

        foreach (string item in items)
        {
            GameObject child = NGUITools.AddChild(gameObject);
            child.transform.localPosition = new Vector3(border.x + padding.x, offsety, -1);

            UILabel lb = NGUITools.AddWidget<UILabel>(child);
            lb.pivot = UIWidget.Pivot.TopLeft;
            lb.cachedTransform.localPosition = Vector3.zero;
            lb.font = font;
            lb.text = item;
            lb.cachedTransform.localScale = new Vector3(fontScale, fontScale, 1);

            // relativeSize is in font units, so multiplying by fontScale gives the label's width
            // in local units.
            width = Mathf.Max(width, lb.relativeSize.x * fontScale);

            offsety -= fontScale;
            offsety -= padding.y * 2;

            mLabelList.Add(lb);

            // Add an event listener
            UIEventListener listener = UIEventListener.Get(lb.cachedTransform.parent.gameObject);
            listener.onSelect = OnItemSelect;
            listener.onPress = OnItemPress;
            listener.parameter = item;
        }

        offsety += padding.y;
        // Expressed in text units because AddColliders multiplies by the font scale.
        Vector3 pos = new Vector3((width / 2) / fontScale, -0.5f, 0);
        Vector3 size = new Vector3(width, fontScale, 1);
        AddColliders(ref pos, ref size);

        ScaleBackgrounds(new Vector2(size.x, -offsety), new Vector2(size.x, size.y));
        Show();
    }

    // instantiate a floating menu
    public static UIFloatMenu Create(GameObject parent, UIAtlas bgAtlas, string bgSprite, string bgEntry)
    {
        GameObject go = NGUITools.AddChild(parent);
        go.name = "Float Menu";
        mInst = go.AddComponent<UIFloatMenu>();

        mInst.mAtlas = bgAtlas;

        mInst.mBackground = NGUITools.AddSprite(mInst.gameObject, bgAtlas, bgSprite);
        mInst.mBackground.pivot = UIWidget.Pivot.TopLeft;
        mInst.mBackground.cachedTransform.localPosition = Vector3.zero;
        // Zero scale keeps the background and highlight invisible until ScaleBackgrounds sizes
        // them.
        mInst.mBackground.cachedTransform.localScale = Vector3.zero;

        mInst.mHighlight = NGUITools.AddSprite(mInst.gameObject, bgAtlas, bgSprite);
        mInst.mHighlight.pivot = UIWidget.Pivot.TopLeft;
        mInst.mHighlight.cachedTransform.localScale = Vector3.zero;
        mInst.mHighlight.color = Color.green;

        mInst.mEntrySpriteName = bgEntry;

        return mInst;
    }

    // close a floating menu
    public static void Close()
    {
        if(Instance)
            GameObject.Destroy(Instance.gameObject);
    }
}
