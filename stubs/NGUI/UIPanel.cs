// Stand-in for NGUI: UIPanel, UIDraggablePanel, UIDragPanelContents, UIDragObject and SpringPanel as plain state (a panel's dragging is not simulated; UIDragObject moves its target with the touch; SpringPanel moves on game time).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // 裁剪范围: 中心 x, y 与宽 z, 高 w
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 0f, 0f);

    public Vector4 clipRange
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    // 没有绘制, 无需重建
    public void Refresh()
    {
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public delegate void OnDragFinished();

    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public OnDragFinished onDragFinished;

    // 内容 (面板下激活的控件) 在面板坐标中的范围
    public Bounds bounds
    {
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
    }

    // 不拖动, 位置不变
    public void ResetPosition()
    {
    }

    /// <summary>
    /// Does nothing in this stub, whereas NGUI's UIDraggablePanel moves its attached scroll bars to
    /// match the content's position.
    /// </summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    void Start()
    {
        if (draggablePanel == null)
            draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
    }
}

public class UIDragObject : MonoBehaviour
{
    public enum DragEffect
    {
        None,
        Momentum,
        MomentumAndSpring,
    }

    public Transform target;
    public Vector3 scale = Vector3.one;
    public float momentumAmount = 35f;
    /// <summary>
    /// restrictWithinPanel is stored but never keeps the target inside its panel here, as NGUI's
    /// UIDragObject does when it is set.
    /// </summary>
    public bool restrictWithinPanel = false;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;

    bool mPressed;
    Vector3 mLastPos;

    // 如 NGUI: 按下时记下触点的世界位置, 拖动时目标随触点移动 (在目标自身的轴上乘以 scale); 没有惯性
    void OnPress(bool pressed)
    {
        if (enabled && target != null)
        {
            mPressed = pressed;
            mLastPos = TouchPoint();
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!mPressed || !enabled || target == null)
            return;
        Vector3 pos = TouchPoint();
        Vector3 offset = Vector3.Scale(Quaternion.Inverse(target.rotation) * (pos - mLastPos), scale);
        mLastPos = pos;
        target.position += target.rotation * offset;
    }

    // 触点 (UICamera.currentTouch) 在世界中的位置
    static Vector3 TouchPoint()
    {
        Camera cam = UICamera.currentCamera;
        return cam == null || UICamera.currentTouch == null ? Vector3.zero : cam.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }
}

// 把物体 (面板) 弹簧般移向 target; 面板的裁剪范围随之反向移动, 内容看上去留在原处
public class SpringPanel : MonoBehaviour
{
    Vector3 target = Vector3.zero;
    float strength = 10f;

    float mThreshold;

    void Update()
    {
        Transform t = transform;
        Vector3 before = t.localPosition;
        if (mThreshold == 0f)
            mThreshold = Distance(target, before) * 0.005f;
        // 每毫秒走剩余距离的 strength/1000
        int ms = Mathf.RoundToInt(System.Math.Min(Time.deltaTime, 1f) * 1000f);
        float f = 1f - (float)System.Math.Pow(1.0 - 0.001 * strength, ms);
        Vector3 after = NGUITools.Lerp(before, target, f);
        bool done = Distance(target, after) <= mThreshold;
        if (done)
            after = target;
        t.localPosition = after;
        UIPanel panel = NGUITools.Own<UIPanel>(gameObject);
        if (panel != null)
        {
            Vector4 cr = panel.clipRange;
            Vector3 offset = after - before;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipRange = cr;
        }
        if (done)
            enabled = false;
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUITools.Own<SpringPanel>(go);
        if (sp == null)
            sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.mThreshold = 0f;
        sp.enabled = true;
        return sp;
    }
}
