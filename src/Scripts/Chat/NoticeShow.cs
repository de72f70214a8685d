// NoticeShow: 系统公告的播放 (挂在 ChatEvent 上): 公告按优先级排队, 到了插入时间才播, 每条播 iTime 遍, 一遍一条飘字, 上一遍播完再播下一遍
using System.Collections.Generic;
using UnityEngine;

public class NoticeShow : MonoBehaviour
{
    private const float NOTICE_SPACE = 2.5f;    // 一遍公告的显示时长(秒), 与飘字的淡入、停留、淡出相当

    private class Notice
    {
        public string strTxt;
        public int iPriority;       // 优先级, 大的先播
        public int iTime;           // 还要播的遍数
        public float fInsertTime;   // 可以开始播的时间
    }

    /// <summary>
    /// The list is static and shared by every SetNoticeEx call. It stays sorted by iPriority,
    /// highest first, with equal priorities in arrival order. m_fNextTime belongs to the instance.
    /// </summary>
    private static List<Notice> m_listNotice = new List<Notice>();
    private float m_fNextTime = 0f;

    void Update()
    {
        if (Time.time < m_fNextTime)
        {
            return;
        }

        // Find returns the first ready notice in list order, which is the highest-priority one
        // whose time has come. A higher notice that is not yet due does not block a lower one that
        // is ready.
        Notice notice = m_listNotice.Find(n => n.fInsertTime <= Time.time);
        if (notice == null)
        {
            return;
        }

        Toast.Show(notice.strTxt);
        // The notice stays in place between showings. With iTime 3 it shows at t, t+2.5 and t+5,
        // unless a higher ready notice gets in between. An iTime of 0 or less still shows once
        // before removal.
        notice.iTime--;
        if (notice.iTime <= 0)
        {
            m_listNotice.Remove(notice);
        }
        m_fNextTime = Time.time + NOTICE_SPACE;
    }

    /// <summary>
    /// 加一条公告
    /// </summary>
    /// <param name="strTxt">内容</param>
    /// <param name="priority">优先级, 大的先播, 同级的按先来后到</param>
    /// <param name="iTime">播几遍</param>
    /// <param name="insertTime">多少秒之后插入播放</param>
    public static void SetNoticeEx(string strTxt, int priority, int iTime, int insertTime)
    {
        Notice notice = new Notice();
        notice.strTxt = strTxt;
        notice.iPriority = priority;
        notice.iTime = iTime;
        notice.fInsertTime = Time.time + insertTime;

        // The new notice goes in front of the first entry with a lower priority. With priorities
        // [5,3,3,1], a new 3 gets index 3, giving [5,3,3,new 3,1].
        int index = m_listNotice.FindIndex(n => n.iPriority < priority);
        if (index < 0)
        {
            m_listNotice.Add(notice);
        }
        else
        {
            m_listNotice.Insert(index, notice);
        }
    }
}
