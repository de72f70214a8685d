// 曲线移动：在给定时间内沿一条向上拱起的抛物线移到目标点（世界坐标），到达后回调；奖励物品飞向界面上的资源图标时用（AwardItem）
using UnityEngine;

public class CurveMove : MonoBehaviour
{
    Vector3 m_vStart;           // 起点（父节点下的局部坐标）
    Vector3 m_vEnd;             // 终点（父节点下的局部坐标）
    float m_fTime = 0f;         // 总用时
    float m_fHeight = 0f;       // 拱起的高度（局部坐标）
    float m_fCurTime = 0f;
    bool m_bMoving = false;
    MoveEndMsg m_onEnd = null;

    /// <summary>
    /// 开始移动
    /// </summary>
    /// <param name="vEnd">目标点（世界坐标）</param>
    /// <param name="fTime">用时</param>
    /// <param name="fHeight">弧线中点比起点终点连线高出的高度（局部坐标）</param>
    /// <param name="onEnd">到达后调用</param>
    public void StartMove(Vector3 vEnd, float fTime, float fHeight, MoveEndMsg onEnd)
    {
        m_vStart = transform.localPosition;
        // The target is converted into the parent's local space so it matches m_vStart; this needs
        // transform.parent to be set.
        m_vEnd = transform.parent.InverseTransformPoint(vEnd);
        m_fTime = fTime;
        m_fHeight = fHeight;
        m_fCurTime = 0f;
        m_onEnd = onEnd;
        m_bMoving = true;
    }

    void Update()
    {
        if (!m_bMoving)
        {
            return;
        }

        m_fCurTime += Time.deltaTime;
        float t = m_fCurTime / m_fTime;
        // Progress runs from 0 to 1; the clamp puts the last frame exactly on the target.
        if (t > 1f)
        {
            t = 1f;
        }

        Vector3 pos = m_vStart + (m_vEnd - m_vStart) * t;
        // 4t(1-t) is 0 at both ends and 1 at t = 0.5; e.g. a height of 100 lifts the midpoint by
        // 100 and the point at t = 0.25 by 75.
        pos.y += m_fHeight * 4f * t * (1f - t);
        transform.localPosition = pos;

        if (t >= 1f)
        {
            m_bMoving = false;
            // m_bMoving is cleared first, so the callback may start a new move; onEnd must not be
            // null.
            m_onEnd();
        }
    }
}
