// 城镇倒计时控件：按游戏时间倒数剩余秒数并显示在标签上，倒数结束时回调
using UnityEngine;

public class CityTime : MonoBehaviour
{
    public UILabel m_labelTime;                             // 显示时间的标签
    public E_TimeType m_eTimeType = E_TimeType.ehh_mm_ss;   // 显示格式

    private float m_fLeftTime = 0f;         // 剩余时间,秒
    /// <summary>
    /// Update recomputes the remaining time from this end point each frame, so dropped frames do
    /// not make the countdown drift.
    /// </summary>
    private float m_fEndTime = 0f;          // 倒计时结束时的游戏时间
    private bool m_bCount = false;          // 是否正在倒计时
    private OnTimeEnd m_onTimeEnd = null;   // 倒计时结束回调

    /// <summary>
    /// 秒数转成 时:分:秒.
    /// </summary>
    public static string CalcuTime(int iTime)
    {
        return FormatTime(iTime, E_TimeType.ehh_mm_ss);
    }

    static string FormatTime(long iTime, E_TimeType eType)
    {
        switch (eType)
        {
            case E_TimeType.ett_ss_ff:
                return ToolString.TimeToString(iTime, "dd天hh时mm分");
            default:
                return ToolString.TimeToString(iTime, "hh:mm:ss");
        }
    }

    /// <summary>
    /// 设置剩余时间.
    /// </summary>
    /// <param name="iTime">剩余秒数</param>
    /// <param name="bStop">true 只显示时间不倒数</param>
    /// <param name="onEnd">倒数到 0 时的回调</param>
    public void SetTime(long iTime, bool bStop = false, OnTimeEnd onEnd = null)
    {
        m_fLeftTime = iTime;
        m_fEndTime = Time.time + iTime;
        // With bStop true, Update never counts, so the label keeps showing iTime and IsDone stays
        // as set here.
        m_bCount = !bStop;
        m_onTimeEnd = onEnd;
        ShowTime();
    }

    /// <summary>
    /// 时间是否已到.
    /// </summary>
    public bool IsDone()
    {
        // This is also true right after SetTime with 0 or a negative value, before any Update
        // runs.
        return m_fLeftTime <= 0f;
    }

    void Update()
    {
        if (!m_bCount)
            return;

        m_fLeftTime = m_fEndTime - Time.time;
        if (m_fLeftTime <= 0f)
        {
            // Clamped so IsDone and the label read exactly zero instead of a small negative.
            m_fLeftTime = 0f;
            m_bCount = false;
            // The zero is shown before the callback runs.
            ShowTime();
            // 回调里可能重新 SetTime, 所以先停掉本次计时
            if (m_onTimeEnd != null)
            {
                m_onTimeEnd();
            }
            return;
        }
        ShowTime();
    }

    void ShowTime()
    {
        // Rounds up so the last fraction of a second still shows as 1; e.g. 59.2 seconds left
        // becomes 60 and shows 00:01:00.
        m_labelTime.text = FormatTime((long)System.Math.Ceiling(m_fLeftTime), m_eTimeType);
    }
}
