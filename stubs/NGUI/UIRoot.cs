// Stand-in for NGUI: UIRoot, UIAnchor, UIGrid (Reposition lays out the children) and UICamera (its static touch state, empty unless the host sets it).
using System.Collections.Generic;
using UnityEngine;

// 不缩放根物体: 只保存设定
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

// 屏幕不存在, 不做定位: 只保存设定
public class UIAnchor : MonoBehaviour
{
    public UIPanel panelContainer;
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;
    public bool sorted = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // 子物体 (sorted 时按名字排序) 逐格排开: 横排时每行 maxPerLine 个, 竖排时每列 maxPerLine 个
    public void Reposition()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (!NGUITools.GetActive(child.gameObject))
                continue;
            list.Add(child);
        }
        if (sorted)
            list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal)
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UICamera : MonoBehaviour
{
    // 一次触摸: 位置、移动、按下与当前所在的物体
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject pressed;
        public GameObject current;
    }

    // 输入由宿主模拟; 这些状态保持默认, 除非宿主或测试设置
    static public RaycastHit lastHit;
    static public MouseOrTouch currentTouch;
    static public Camera currentCamera;

    static readonly List<UICamera> s_List = new List<UICamera>();

    public Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    void Awake()
    {
        s_List.Add(this);
    }

    void OnDestroy()
    {
        s_List.Remove(this);
    }

    // 没有鼠标悬停
    static public bool IsHighlighted(GameObject go)
    {
        return false;
    }

    // 与该层物体同层的 UI 摄像机
    static public UICamera FindCameraForLayer(int layer)
    {
        // Picks the first camera whose own GameObject is on the layer; NGUI's FindCameraForLayer
        // instead picks a camera whose culling mask includes that layer.
        foreach (UICamera cam in s_List)
        {
            if (cam != null && cam.gameObject.layer == layer)
                return cam;
        }
        return null;
    }
}
