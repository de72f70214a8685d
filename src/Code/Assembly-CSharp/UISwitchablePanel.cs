// 可翻页的裁剪面板: 子物体按页 (每页宽 switchSize) 横向排开, 拖动松手后弹到最近的一页, 也可按页切换; 每次切换完成回调 onSwitchFinished(页号)
using UnityEngine;

/// <summary>
/// Paging state lives in m_page, m_switching and m_spring. Press and SwitchToPage start the spring,
/// and Update reports when it stops.
/// </summary>
public class UISwitchablePanel : MonoBehaviour
{
    public delegate void OnSwitchFinished(int page);
    public delegate void OnDragStarted();

    /// <summary>
    /// This value is passed to SpringPanel.Begin as the spring strength.
    /// </summary>
    private const float springStrength = 13f;

    // 一页的宽度; 为 0 时取面板裁剪范围的宽度
    public float switchSize = 0f;

    public OnSwitchFinished onSwitchFinished;
    public OnDragStarted onDragStarted;

    private UIPanel m_panel;
    /// <summary>
    /// The position captured in Awake counts as page 0. PagePosition and NearestPage both measure
    /// from it.
    /// </summary>
    private Vector3 m_startPos;
    private int m_page = 0;
    private bool m_pressed = false;
    private bool m_dragStarted = false;
    private bool m_switching = false;
    private SpringPanel m_spring;

    private float PageSize
    {
        // clipRange.z is the clip width in NGUI, which is used when switchSize is not positive.
        get { return switchSize > 0f ? switchSize : m_panel.clipRange.z; }
    }

    // 激活的子物体所占的页数 (至少一页)
    public int TotalPages
    {
        get
        {
            float size = PageSize;
            if (size <= 0f)
                return 1;

            bool bFound = false;
            float minX = 0f;
            float maxX = 0f;
            Transform trans = transform;
            for (int i = 0; i < trans.childCount; ++i)
            {
                Transform child = trans.GetChild(i);
                if (!child.gameObject.activeSelf)
                    continue;

                float x = child.localPosition.x;
                if (!bFound || x < minX) minX = x;
                if (!bFound || x > maxX) maxX = x;
                bFound = true;
            }
            if (!bFound)
                return 1;
            // Example: active children at x 0, 400 and 800 with a page size of 400 give
            // (800-0)/400 + 1 = 3 pages. Children at 0 and 399 give 1 page.
            return Mathf.FloorToInt((maxX - minX) / size) + 1;
        }
    }

    void Awake()
    {
        // The panel must sit at its first page when Awake runs, because every later page position
        // is derived from here.
        m_panel = GetComponent<UIPanel>();
        m_startPos = transform.localPosition;
    }

    void Update()
    {
        // 弹簧停下即到页
        if (m_switching && !m_pressed && !m_spring.enabled)
        {
            m_switching = false;
            if (onSwitchFinished != null)
                onSwitchFinished(m_page);
        }
    }

    // 内容随拖动横向移动 (由 UISwitchPanelContants 转来)
    public void Drag(Vector2 delta)
    {
        // onDragStarted fires once per press, because Press resets m_dragStarted.
        if (!m_dragStarted)
        {
            m_dragStarted = true;
            if (onDragStarted != null)
                onDragStarted();
        }
        // Only the horizontal part of the drag moves the content.
        MoveRelative(new Vector3(delta.x, 0f, 0f));
    }

    // 按下时停住弹簧; 松手时若拖动过或正在切换, 弹到最近的一页
    public void Press(bool pressed)
    {
        m_pressed = pressed;
        if (pressed)
        {
            m_dragStarted = false;
            // Stopping the spring keeps the content under the finger. m_switching stays true, so
            // releasing the press snaps to a page again.
            if (m_spring != null)
                m_spring.enabled = false;
        }
        else
        {
            // A tap without dragging while nothing is switching leaves the position as it is.
            if (m_dragStarted || m_switching)
                SwitchToPage(NearestPage());
            m_dragStarted = false;
        }
    }

    public void SwitchToPage(int page)
    {
        // The page is clamped to [0, TotalPages-1]. For example, -1 becomes 0, and 5 becomes 2
        // when there are 3 pages.
        m_page = Mathf.Max(0, Mathf.Min(page, TotalPages - 1));
        // The returned spring is kept so that Update and Press can check or stop it.
        m_spring = SpringPanel.Begin(gameObject, PagePosition(m_page), springStrength);
        m_switching = true;
    }

    public void SwitchPrevPage()
    {
        SwitchToPage(m_page - 1);
    }

    public void SwitchNextPage()
    {
        SwitchToPage(m_page + 1);
    }

    // 立即回到第一页
    public void ResetPosition()
    {
        if (m_spring != null)
            m_spring.enabled = false;
        m_switching = false;
        // This moves back by the exact difference to the start, and MoveRelative shifts the clip
        // range with it.
        MoveRelative(m_startPos - transform.localPosition);
        m_page = 0;
        if (onSwitchFinished != null)
            onSwitchFinished(m_page);
    }

    // 内容增减之后: 当前页已不存在时退到最后一页
    public void Refresh()
    {
        // Example: on page 3 with content now spanning 2 pages, the panel switches to page 1.
        if (m_page > TotalPages - 1)
            SwitchToPage(TotalPages - 1);
    }

    private Vector3 PagePosition(int page)
    {
        // Example: page 2 with a page size of 400 sits at startPos.x - 800.
        return m_startPos - new Vector3(page * PageSize, 0f, 0f);
    }

    private int NearestPage()
    {
        float size = PageSize;
        if (size <= 0f)
            return 0;
        // Example: start x 0, current x -620 and size 400 give 1.55, which rounds to page 2.
        return Mathf.RoundToInt((m_startPos.x - transform.localPosition.x) / size);
    }

    // 面板移动, 裁剪范围反向移动, 内容看上去随之移动
    private void MoveRelative(Vector3 offset)
    {
        transform.localPosition += offset;
        Vector4 cr = m_panel.clipRange;
        // Only x and y are compensated, so the clip window stays where it is on screen while the
        // contents move.
        cr.x -= offset.x;
        cr.y -= offset.y;
        m_panel.clipRange = cr;
    }
}
