// Stand-in for NGUI: the widgets (UIWidget, UISprite, UISlicedSprite, UIFilledSprite, UITiledSprite, UILabel, UITexture) keeping their state; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { Color c = mColor; c.a = value; mColor = c; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { }
    }

    // 控件在自身坐标中的大小 (精灵为 1x1, 由 localScale 放大)
    public virtual Vector2 relativeSize
    {
        get { return Vector2.one; }
    }

    // 矩形左边 (x) 与上边 (y) 相对原点的位置, 以 relativeSize 为单位
    internal Vector2 pivotOffset
    {
        get
        {
            Vector2 v = Vector2.zero;
            if (mPivot == Pivot.Top || mPivot == Pivot.Center || mPivot == Pivot.Bottom)
                v.x = -0.5f;
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight)
                v.x = -1f;
            if (mPivot == Pivot.Left || mPivot == Pivot.Center || mPivot == Pivot.Right)
                v.y = 0.5f;
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight)
                v.y = 1f;
            return v;
        }
    }

    // 没有绘制, 无需重建
    public void MarkAsChanged()
    {
    }

    // 缩放取整到像素
    public virtual void MakePixelPerfect()
    {
        // Only the scale is rounded, with z forced to 1; NGUI's UIWidget.MakePixelPerfect also
        // rounds the local position.
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.RoundToInt(scale.x), Mathf.RoundToInt(scale.y), 1f);
    }
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = string.Empty;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; Register(); }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; Register(); }
    }

    // 空白图集由此记下用到的精灵名 (精灵列表, 动画用)
    void Register()
    {
        if (mAtlas != null && !string.IsNullOrEmpty(mSpriteName))
            mAtlas.GetSprite(mSpriteName);
    }

    // 图集中当前名字的精灵
    public UIAtlas.Sprite sprite
    {
        get { return (mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) ? mAtlas.GetSprite(mSpriteName) : null; }
        set { mSpriteName = value != null ? value.name : null; }
    }

    // 九宫格的边: 左, 下, 右, 上 (inner 与 outer 之差)
    public Vector4 border
    {
        get
        {
            UIAtlas.Sprite sp = sprite;
            if (sp == null)
                return new Vector4(0f, 0f, 0f, 0f);
            Rect outer = sp.outer;
            Rect inner = sp.inner;
            return new Vector4(inner.xMin - outer.xMin, inner.yMin - outer.yMin, outer.xMax - inner.xMax, outer.yMax - inner.yMax);
        }
    }

    public override Texture mainTexture
    {
        get { return mAtlas != null ? mAtlas.texture : null; }
        set { }
    }

    // 缩放为精灵的像素大小; 空白精灵没有大小, 只取整
    public override void MakePixelPerfect()
    {
        UIAtlas.Sprite sp = sprite;
        if (sp != null && sp.outer.width > 0f && sp.outer.height > 0f)
            transform.localScale = new Vector3(Mathf.RoundToInt(sp.outer.width), Mathf.RoundToInt(sp.outer.height), 1f);
        else
            base.MakePixelPerfect();
    }
}

/// <summary>
/// Inherits UISprite.MakePixelPerfect, so a sliced sprite is rescaled to its atlas sprite's full
/// size, whereas NGUI's UISlicedSprite keeps its stretched scale and only rounds it.
/// </summary>
public class UISlicedSprite : UISprite
{
}

public class UITiledSprite : UISlicedSprite
{
}

public class UIFilledSprite : UISprite
{
    [SerializeField] float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = NGUITools.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UILabel : UIWidget
{
    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mLineWidth = 0;

    // 空白的预制件不带字体: 此时用一个空白字体 (见 UIFont.blank)
    public UIFont font
    {
        get { return mFont != null ? mFont : UIFont.blank; }
        set { mFont = value; }
    }

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int lineWidth
    {
        get { return mLineWidth; }
        set { mLineWidth = value; }
    }

    // 文字 ("\\n" 换成换行, 按 lineWidth 折行) 印出的大小, 以字号为单位; 空文字为 1x1
    public override Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(mText))
                return Vector2.one;
            UIFont f = font;
            string processed = mText.Replace("\\n", "\n");
            if (mLineWidth > 0)
            {
                float scaleX = transform.localScale.x;
                processed = f.WrapText(processed, scaleX != 0f ? mLineWidth / scaleX : mLineWidth, 0, true);
            }
            Vector2 size = f.CalculatePrintedSize(processed, true, UIFont.SymbolStyle.None);
            return new Vector2(Mathf.Max(size.x, 1f), Mathf.Max(size.y, 1f));
        }
    }

    // 缩放为字号
    public override void MakePixelPerfect()
    {
        float size = font.size;
        transform.localScale = new Vector3(size, size, 1f);
    }
}
