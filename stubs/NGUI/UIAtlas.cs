// Stand-in for NGUI: UIAtlas (its sprite list, GetSprite, GetListOfSprites, texture), UIFont with BMFont/BMGlyph; atlases and fonts are blank, so a blank atlas answers any sprite name and a blank font sets every character one em wide.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name;
        public Rect outer;
        public Rect inner;
        public float paddingLeft;
        public float paddingRight;
        public float paddingTop;
        public float paddingBottom;

        // 空白图集按名字给出的空白精灵
        [NonSerialized] internal bool blank;
    }

    [SerializeField] List<Sprite> sprites = new List<Sprite>();
    [SerializeField] Texture mTexture = null;

    public List<Sprite> spriteList
    {
        get { return sprites; }
        set { sprites = value; }
    }

    // 空白图集的贴图也是空白的 (1x1)
    public Texture texture
    {
        get { return mTexture != null ? mTexture : (mTexture = new Texture2D(1, 1)); }
    }

    // 图集没有美术内容 (空白) 时, 任何名字都给一个空白精灵并记入列表
    public Sprite GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
            return null;
        bool hasArt = false;
        foreach (Sprite s in sprites)
        {
            if (s.name == name)
                return s;
            if (!s.blank)
                hasArt = true;
        }
        if (hasArt)
            return null;
        Sprite made = new Sprite();
        made.name = name;
        made.blank = true;
        // NGUI returns null for a name that is not in the list. Here the made sprite is also added
        // to spriteList, so GetListOfSprites afterwards includes every name that was asked for.
        sprites.Add(made);
        return made;
    }

    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> list = new BetterList<string>();
        foreach (Sprite s in sprites)
            list.Add(s.name);
        return list;
    }
}

// BMFont 的字形
public class BMGlyph
{
    public int index;
    public int advance;

    // 空白字体没有字距调整
    public int GetKerning(int previousChar)
    {
        return 0;
    }
}

// 字体数据: 空白字体的每个字都是一个字号宽
[Serializable]
public class BMFont
{
    internal int charSize = UIFont.BlankSize;

    [NonSerialized] Dictionary<int, BMGlyph> mGlyphs;

    public BMGlyph GetGlyph(int index)
    {
        if (mGlyphs == null)
            mGlyphs = new Dictionary<int, BMGlyph>();
        BMGlyph glyph;
        // NGUI's BMFont.GetGlyph returns null for a glyph the font lacks. Here every character
        // gets a glyph whose advance is charSize (20 px by default), cached by index.
        if (!mGlyphs.TryGetValue(index, out glyph))
        {
            glyph = new BMGlyph();
            glyph.index = index;
            glyph.advance = charSize;
            mGlyphs[index] = glyph;
        }
        return glyph;
    }
}

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        None,
        Uncolored,
        Colored,
    }

    // 空白字体的字号 (像素)
    internal const int BlankSize = 20;

    [SerializeField] BMFont mFont = new BMFont();
    [SerializeField] int mSpacingX = 0;

    static UIFont s_Blank;

    // 没有字体的标签用的空白字体 (一个不激活, 换场景也保留的物体)
    static internal UIFont blank
    {
        get
        {
            if (s_Blank == null)
            {
                GameObject go = new GameObject("NGUI Blank Font");
                go.SetActive(false);
                DontDestroyOnLoad(go);
                s_Blank = go.AddComponent<UIFont>();
            }
            return s_Blank;
        }
    }

    public BMFont bmFont
    {
        get { return mFont; }
    }

    public int size
    {
        get { return mFont.charSize; }
    }

    public int horizontalSpacing
    {
        get { return mSpacingX; }
    }

    int Advance(char ch)
    {
        return mFont.GetGlyph(ch).advance + mSpacingX;
    }

    // 一行的像素宽 (encoding 时颜色记号不占宽)
    int LineWidth(string line, bool encoding)
    {
        int width = 0;
        for (int i = 0; i < line.Length; )
        {
            int len = encoding ? NGUITools.SymbolLength(line, i) : 0;
            if (len > 0)
            {
                i += len;
                continue;
            }
            width += Advance(line[i]);
            ++i;
        }
        return width;
    }

    // 印出的大小, 以字号为单位: x 为最宽一行, y 为行数
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text))
            return Vector2.zero;
        string[] lines = text.Split('\n');
        int max = 0;
        foreach (string line in lines)
            max = Mathf.Max(max, LineWidth(line, encoding));
        float s = size > 0 ? size : 1f;
        return new Vector2(max / s, lines.Length);
    }

    // 按宽度 (以字号为单位) 折行, 尽量在空格处断开; maxLineCount > 0 时只留这么多行
    public string WrapText(string text, float maxWidth, int maxLineCount, bool encoding)
    {
        int lineWidth = Mathf.RoundToInt(maxWidth * size);
        if (lineWidth < 1 || string.IsNullOrEmpty(text))
            return text;
        List<string> lines = new List<string>();
        foreach (string paragraph in text.Split('\n'))
        {
            string rest = paragraph;
            while (LineWidth(rest, encoding) > lineWidth)
            {
                int cut = FitLength(rest, lineWidth, encoding);
                int space = rest.LastIndexOf(' ', cut - 1, cut);
                if (space > 0)
                {
                    lines.Add(rest.Substring(0, space));
                    rest = rest.Substring(space + 1);
                }
                else
                {
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut);
                }
            }
            lines.Add(rest);
        }
        if (maxLineCount > 0 && lines.Count > maxLineCount)
            lines.RemoveRange(maxLineCount, lines.Count - maxLineCount);
        return string.Join("\n", lines);
    }

    // 能放进 lineWidth 的前缀长度 (至少一个字)
    int FitLength(string line, int lineWidth, bool encoding)
    {
        int width = 0;
        int i = 0;
        while (i < line.Length)
        {
            int len = encoding ? NGUITools.SymbolLength(line, i) : 0;
            if (len > 0)
            {
                i += len;
                continue;
            }
            int w = Advance(line[i]);
            if (width + w > lineWidth && i > 0)
                break;
            width += w;
            ++i;
        }
        return i;
    }
}
