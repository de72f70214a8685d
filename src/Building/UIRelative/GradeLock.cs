// 等级锁: 未到开放等级时盖在生产项/训练按钮上, 显示开放所需的等级
using UnityEngine;

public class GradeLock : MonoBehaviour
{
    public UILabel m_lbOpenGrade;   //开放等级说明

    /// <summary>
    /// 显示锁和开放等级
    /// </summary>
    /// <param name="iOpenGrade">开放等级</param>
    /// <param name="strName">要升级的对象(建筑名), 空时为领主等级</param>
    public void SetOpenGrade(int iOpenGrade, string strName)
    {
        gameObject.SetActive(true);
        m_lbOpenGrade.text = (string.IsNullOrEmpty(strName) ? "领主" : strName) + "等级" + iOpenGrade + "级开启";
    }
}
