// Stand-in for NGUI: NGUITools (adding children, widgets, sprites and colliders, activity, names and colour codes), NGUIMath (hex colours, widget bounds) and NGUIDebug.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

static public class NGUITools
{
    // 找组件而不触发占位物体的自动添加 (占位物体上 GetComponent 缺则添加)
    static internal T Own<T>(GameObject go) where T : class
    {
        if (go == null)
            return null;
        Component[] list = go.GetComponents(typeof(T));
        return list.Length > 0 ? list[0] as T : null;
    }

    static public GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
            Attach(go, parent);
        return go;
    }

    static public GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
            Attach(go, parent);
        return go;
    }

    static void Attach(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    // 新物体以类型命名, 去掉 "UI" 前缀 (UIPanel -> "Panel")
    static public T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        string name = typeof(T).Name;
        if (name.StartsWith("UI") && name.Length > 2)
            name = name.Substring(2);
        go.name = name;
        return go.AddComponent<T>();
    }

    static public T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = CalculateNextDepth(go);
        T widget = AddChild<T>(go);
        widget.depth = depth;
        Transform t = widget.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = new Vector3(100f, 100f, 1f);
        widget.gameObject.layer = go.layer;
        return widget;
    }

    static public UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
    {
        UISprite sprite = AddWidget<UISprite>(go);
        sprite.atlas = atlas;
        sprite.spriteName = spriteName;
        return sprite;
    }

    static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        if (go != null)
        {
            foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
                depth = Mathf.Max(depth, w.depth);
        }
        return depth + 1;
    }

    // 按物体下各控件的范围设置 BoxCollider
    static public BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null)
            return null;
        BoxCollider box = Own<BoxCollider>(go);
        if (box == null)
            box = go.AddComponent<BoxCollider>();
        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
        box.center = b.center;
        box.size = new Vector3(b.size.x, b.size.y, 0f);
        return box;
    }

    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
            return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = Own<T>(t.gameObject);
            if (comp != null)
                return comp;
        }
        return null;
    }

    static public bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    // 从根开始的名字路径, 带引号 (如 NGUI: "\"Root/Panel/Button\"")
    static public string GetHierarchy(GameObject obj)
    {
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent)
            path = t.name + "/" + path;
        return "\"" + path + "\"";
    }

    // 颜色 -> "RRGGBB", 用于 [RRGGBB] 文字颜色
    static public string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Clamp01(c.b) * 255f);
        return ((r << 16) | (g << 8) | b).ToString("X6");
    }

    // 去掉 [RRGGBB] 与 [-] 颜色记号
    static public string StripSymbols(string text)
    {
        if (text == null)
            return null;
        StringBuilder sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; )
        {
            int len = SymbolLength(text, i);
            if (len > 0)
            {
                i += len;
                continue;
            }
            sb.Append(text[i]);
            ++i;
        }
        return sb.ToString();
    }

    // text[i] 处颜色记号的长度, 不是记号则为 0
    static internal int SymbolLength(string text, int i)
    {
        if (text[i] != '[')
            return 0;
        if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']')
            return 3;
        if (i + 7 < text.Length && text[i + 7] == ']')
        {
            for (int k = 1; k <= 6; ++k)
            {
                if (!System.Uri.IsHexDigit(text[i + k]))
                    return 0;
            }
            return 8;
        }
        return 0;
    }

    static internal float Clamp01(float v)
    {
        return v < 0f ? 0f : (v > 1f ? 1f : v);
    }

    static internal float Lerp(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    static internal Vector3 Lerp(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
    }
}

static public class NGUIMath
{
    // 0xRRGGBBAA -> Color
    static public Color HexToColor(uint val)
    {
        return new Color(((val >> 24) & 0xFF) / 255f, ((val >> 16) & 0xFF) / 255f, ((val >> 8) & 0xFF) / 255f, (val & 0xFF) / 255f);
    }

    // trans 之下 (含自身) 激活的控件在 trans 坐标中的范围
    static public Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        return CalculateRelativeWidgetBounds(trans, trans);
    }

    // content 之下激活的控件在 root 坐标中的范围
    static public Bounds CalculateRelativeWidgetBounds(Transform root, Transform content)
    {
        return WidgetBounds(content, root);
    }

    // trans 之下激活的控件在世界坐标中的范围
    static public Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        return WidgetBounds(trans, null);
    }

    // 控件的矩形: 大小为 relativeSize, 按 pivot 放在控件的原点; 经控件的 Transform 到世界, 再到 space (null 为世界)
    static Bounds WidgetBounds(Transform content, Transform space)
    {
        UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0)
            return new Bounds(Vector3.zero, Vector3.zero);
        Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        foreach (UIWidget w in widgets)
        {
            Vector2 size = w.relativeSize;
            Vector2 offset = w.pivotOffset;
            float x0 = offset.x * size.x;
            float y1 = offset.y * size.y;
            float[] xs = { x0, x0 + size.x };
            float[] ys = { y1 - size.y, y1 };
            Transform wt = w.cachedTransform;
            foreach (float x in xs)
            {
                foreach (float y in ys)
                {
                    Vector3 p = wt.TransformPoint(new Vector3(x, y, 0f));
                    if (space != null)
                        p = space.InverseTransformPoint(p);
                    min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
                    max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
                }
            }
        }
        return new Bounds((min + max) * 0.5f, max - min);
    }
}

static public class NGUIDebug
{
    static public void Log(string text)
    {
        // This only writes to the Unity console, whereas NGUI's NGUIDebug keeps the recent lines
        // and draws them on screen while playing.
        Debug.Log(text);
    }
}
