/*
 * Keeps a draggable map inside the screen by clamping its local position around center, and keeps
 * pinch scale between fit-to-screen and 1. Start works out the screen size in UI units from the
 * UIRoot manual height and the screen's pixel height, then sets the scale limits. SetPosition
 * called before Start only stores the position, and Start clamps it once the sizes are known.
 */
using UnityEngine;

public class ItemMove : MonoBehaviour
{
    public enum PositionType
    {
        Middle,
        Buttom_Left
    }

    ///center为中心点约等于0,0,各子类在界面上计算相对mapPanel的坐标
    public Vector2 center = new Vector2(0, 0);

    public float mapHeight = 0;
    public float mapWidth = 0;
    public PositionType m_PositionType;
    protected float curMapHeight = 0;
    protected float curMapWidth = 0;
    public float screenHeight = 0;
    public float screenWidth = 0;
    protected float screenScale = 0;
    protected float scaleMin;
    protected float scaleMax;
    bool m_SetPosition = false;
    bool m_bInit = false;

    protected float limitLeft;
    protected float limitRight;
    protected float limitUp;
    protected float limitDown;

    void Start()
    {
        int manualHeight = GameObject.Find("UI Root (2D)").GetComponent<UIRoot>().manualHeight;
        // Converts pixels to UI units: a manual height of 640 on a 1280-pixel screen gives 0.5, so
        // a 1440-pixel-wide screen is 720 units wide.
        screenScale = manualHeight * 1.0f / Screen.height;

        if (screenHeight == 0)
        {
            screenHeight = manualHeight;
        }

        if (screenWidth == 0)
        {
            screenWidth = Screen.width * screenScale;
        }

        curMapHeight = mapHeight;
        curMapWidth = mapWidth;

        scaleMax = 1;
        // The smaller of the two ratios lets the whole map fit on screen. A 2000 by 1000 map on a
        // 960 by 640 screen gives 0.64 and 0.48, so the minimum is 0.48.
        scaleMin = screenHeight / mapHeight;
        float rwm = screenWidth / mapWidth;
        if (scaleMin > rwm)
        {
            scaleMin = rwm;
        }

        if (m_SetPosition)
        {
            // Applies a position stored by an earlier SetPosition, now that the limits can be
            // worked out.
            transform.localPosition = LimitBoundary(transform.localPosition);
        }
        m_SetPosition = false;
        m_bInit = true;
    }

    void Update()
    {
        if (Input.touchCount >= 2)
        {
        }
    }

    /// <summary>
    /// Moves the map by the drag delta and clamps it, so dragging past an edge stops at that edge.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        delta.x *= 1;
        delta.y *= 1;

        Vector3 childPos = transform.localPosition;
        childPos.x += delta.x;
        childPos.y += delta.y;

        childPos = LimitBoundary(childPos);
        transform.localPosition = childPos;
    }

    /// <summary>
    /// 对xy等比缩放
    /// </summary>
    /// <param name="touch1"></param>
    /// <param name="touch2"></param>
    void OnScale(Touch touch1, Touch touch2)
    {
        Vector2 dir1 = touch1.position + touch1.deltaPosition;
        Vector2 dir2 = touch2.position + touch2.deltaPosition;

        // Squared distances between the two touches, with and without each touch's delta added. A
        // gap of more than 1 either way changes the scale by 0.02, then LimitScale clamps it.
        float distSubOffset = Mathf.Pow(dir1.x - dir2.x, 2) + Mathf.Pow(dir1.y - dir2.y, 2);
        float distSub = Mathf.Pow(touch1.position.x - touch2.position.x, 2) + Mathf.Pow(touch1.position.y - touch2.position.y, 2);

        Vector3 localScale = transform.localScale;
        float scale = localScale.x;
        if (distSub - distSubOffset > 1)
        {
            scale += 0.02f;
        }
        else if (distSub - distSubOffset < -1)
        {
            scale -= 0.02f;
        }
        scale = LimitScale(scale);
        localScale.x = scale;
        localScale.y = scale;
        transform.localScale = localScale;
        curMapWidth = mapWidth * transform.localScale.x;
        curMapHeight = mapHeight * transform.localScale.y;

        transform.localPosition = LimitBoundary(transform.localPosition);
    }

    /// <summary>
    /// 计算坐标是否在边界内，超出取边界
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public Vector3 LimitBoundary(Vector3 pos)
    {
        // The limits use the unscaled map size. A 2000-wide map on a 960-wide screen can move 520
        // either side of center.x; a map narrower than the screen gets 0 and is pinned to center.
        limitRight = (mapWidth - screenWidth) / 2;
        if (limitRight < 0)
        {
            limitRight = 0;
        }
        limitLeft = -limitRight;
        limitUp = (mapHeight - screenHeight) / 2;
        if (limitUp < 0)
        {
            limitUp = 0;
        }
        limitDown = -limitUp;

        if (pos.x < limitLeft + center.x)
        {
            pos.x = limitLeft + center.x;
        }
        if (pos.x > limitRight + center.x)
        {
            pos.x = limitRight + center.x;
        }
        if (pos.y < limitDown + center.y)
        {
            pos.y = limitDown + center.y;
        }
        if (pos.y > limitUp + center.y)
        {
            pos.y = limitUp + center.y;
        }
        return pos;
    }

    /// <summary>
    /// 计算scale是否在最大scale和最小scale之间，小于最小取最小，大于最大取最大
    /// </summary>
    /// <param name="scale"></param>
    /// <returns></returns>
    private float LimitScale(float scale)
    {
        if (scale < scaleMin)
        {
            scale = scaleMin;
        }
        if (scale > scaleMax)
        {
            scale = scaleMax;
        }
        return scale;
    }

    public void SetPosition(Vector3 pos)
    {
        // Before Start the limits are unknown, so the position is kept as given and clamped in
        // Start.
        if (m_bInit)
        {
            transform.localPosition = LimitBoundary(pos);
        }
        else
        {
            transform.localPosition = pos;
        }
        m_SetPosition = true;
    }
}
