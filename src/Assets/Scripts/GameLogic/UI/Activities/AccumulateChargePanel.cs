/*
 * Shows one type of accumulated charge or consume activity: a chest cell for each activity of the
 * type, the rewards of the selected one, a progress tip and buttons to claim or go to charging.
 * Create collects the type's activities and opens the window only if there are any. InitPanel
 * picks the current activity through GetCurChargeData, selects it and creates the cells. Selection
 * runs both ways: a cell calls the static SetSelect, which reaches this panel through
 * MasterWnd.Wnd, and the cell for the first selection clicks itself once it is loaded.
 * UpdateDisplay refreshes the cells, the tip and the slider ends after the data changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AccumulateChargePanel : MasterWnd
{
    public UILabel m_lbDesc1;
    public UILabel m_lbDesc2;
    public UILabel m_lbNextTip;
    public GameObject m_objReward;
    public GameObject m_objTreasureList;
    public GameObject m_btGetReward;        // 领取按钮
    public GameObject m_btCharge;           // 充值
    public UISprite m_spTitle;
    public UISprite m_spTypeTip;
    public UISprite m_spSliderHead;
    public UISprite m_spSliderTail;
    SortChildren m_sort;
    List<object> m_aDatas;
    int m_iAType;
    ActivitiesData m_selectData;
    List<AccumulateActivityItem> m_aItem = new List<AccumulateActivityItem>();

    void Start()
    {
        // Clicks are routed by method name to ClickGetReward and ClickCharge on this object.
        GlobalMethod.RegistObjectMessage(m_btGetReward, gameObject, "ClickGetReward");
        GlobalMethod.RegistObjectMessage(m_btCharge, gameObject, "ClickCharge");
    }

    public static void Create(int iAType)
    {
        List<object> aDatas = new List<object>();
        ActivitiesData.GetDataByType(iAType, aDatas);
        if (aDatas.Count == 0)
        {
            Toast.Show("暂无此活动！");
            return;
        }

        // The callback captures the collected list and passes it to InitPanel once the window
        // exists.
        MasterWnd.Create("Activities/AccumulateChargePanel", null, delegate(GameObject go)
        {
            AccumulateChargePanel a = go.GetComponent<AccumulateChargePanel>();
            a.InitPanel(aDatas, iAType);
        });
    }

    public static void SetSelect(ActivitiesData aData)
    {
        // Passes the selection to the open master window, taken to be this panel.
        if (MasterWnd.Wnd != null)
        {
            (MasterWnd.Wnd as AccumulateChargePanel).SetSelectData(aData);
        }
    }

    private void SetSelectData(ActivitiesData aData)
    {
        // Picking the same activity again does not rebuild the rewards.
        if (m_selectData == aData)
        {
            return;
        }
        m_selectData = aData;
        SetReward(m_selectData);
    }

    private void InitPanel(List<object> aDatas, int iAType)
    {
        m_aDatas = aDatas;
        m_iAType = iAType;
        ActivitiesData aCurData = ActivitiesData.GetCurChargeData(m_aDatas);
        // Selection is set before UpdateTreasure, so each cell, when it loads, can compare its
        // data with m_selectData and click itself.
        SetSelectData(aCurData);
        UpdateTypeInfo();
        UpdateTreasure(null);
        UpdateNextTip(aCurData);
        SetSlider(aCurData);
    }

    public override void UpdateDisplay(object obj)
    {
        UpdateTreasure(null);
        ActivitiesData aCurData = ActivitiesData.GetCurChargeData(m_aDatas);
        UpdateNextTip(aCurData);
        SetSlider(aCurData);
    }

    private void SetSlider(ActivitiesData aData)
    {
        // The tail cap shows only when the current activity is the last one, the list has at least
        // 5 entries, and the state is not uncomplete.
        if (aData != m_aDatas[m_aDatas.Count - 1] || m_aDatas.Count < 5 || aData.GetCompeleteState() == (int)ENUM_ActiveStatus.ACTIVE_UNCOMPLETE)
        {
            m_spSliderTail.gameObject.SetActive(false);
        }
        else
        {
            m_spSliderTail.gameObject.SetActive(true);
        }
        // The head cap hides only when the current activity is the first one, progress is 0 and
        // left times are not 0, so nothing has started.
        if (aData == m_aDatas[0] && aData.GetProgress() == 0 && aData.GetLeftTimes() != 0)
        {
            m_spSliderHead.gameObject.SetActive(false);
        }
        else
        {
            m_spSliderHead.gameObject.SetActive(true);
        }
    }
    private void UpdateTreasure(ActivitiesData aData)
    {
        // With null, every cell is refreshed, or created on the first call. Otherwise only the
        // cells holding that activity are redrawn.
        if (aData == null)
        {
            if (m_aItem.Count <= 0)
            {
                foreach (ActivitiesData aDataItem in m_aDatas)
                {
                    AccumulateActivityItem.Create(aDataItem, m_objTreasureList, delegate(GameObject go)
                    {
                        AccumulateActivityItem temp = go.GetComponent<AccumulateActivityItem>();
                        // Cells join m_aItem only as they finish loading, so the list fills in
                        // over time.
                        m_aItem.Add(temp);
                        if (temp.aData == m_selectData)
                        {
                            temp.OnClick();
                        }
                    });
                }
            }
            else
            {
                foreach (AccumulateActivityItem activityItem in m_aItem)
                {
                    activityItem.UpdateDis();
                }
            }
        }
        else
        {
            foreach (AccumulateActivityItem activityItem in m_aItem)
            {
                if (activityItem.aData == aData)
                {
                    activityItem.UpdateDis();
                }
            }
        }
    }

    // 设置底部奖励
    private void SetReward(ActivitiesData aData)
    {
        // Old reward objects are removed before the activity adds its own. SortChildren then lays
        // them out; the component is fetched once and kept.
        GlobalMethod.DestroyChildren(m_objReward.transform);
        aData.SetReward(m_objReward);
        if (m_sort == null)
        {
            m_sort = m_objReward.GetComponent<SortChildren>();
        }
        m_sort.Resort(0.02f);
    }

    private void UpdateTypeInfo()
    {
        G_ActiveEventType dataType = new G_ActiveEventType();
        // A return of 0 means the type is unknown, and the labels and sprites are left as they
        // were.
        if (ScriptInfo.GetActiveEventType(m_iAType, ref dataType) == 0)
        {
            Debug.LogError("error type = " + m_iAType);
            return;
        }
        // [RRGGBB] ... [-] is NGUI's colour markup.
        m_lbDesc1.text = "[FFC104]" + Converter.RealTrim(dataType.cDescript) + "[-]";
        m_lbDesc2.text = "[2dcf22]" + Converter.RealTrim(dataType.cDescript2) + "[-]";
        switch (m_iAType)
        {
            case (int)ENUM_ActiveType.ACTIVE_TYPE_CHARGE:
                m_spTitle.spriteName = "txt_chognzhixiaofeihuodong";
                m_spTitle.MakePixelPerfect();
                m_spTypeTip.spriteName = "txt_chongzhi";
                m_spTypeTip.MakePixelPerfect();
                m_spSliderHead.spriteName = "win_zijindutiao2";
                m_spSliderTail.spriteName = "win_zijindutiao2";
                break;
            case (int)ENUM_ActiveType.ACTIVE_TYPE_CONSUME:
                m_spTitle.spriteName = "txt_chongzhileijihuodong";
                m_spTitle.MakePixelPerfect();
                m_spTypeTip.spriteName = "txt_xiaofei";
                m_spTypeTip.MakePixelPerfect();
                m_spSliderHead.spriteName = "win_qingjindutuao2";
                m_spSliderTail.spriteName = "win_qingjindutuao2";
                break;
            default:
                Debug.LogError("not surpot type = " + m_iAType);
                break;
        }
    }

    private void UpdateNextTip(ActivitiesData aData)
    {
        int iProgress = aData.GetProgress();
        int iLeftTime = aData.GetLeftTimes();
        string strProgress, strLeftTimes;
        // When the last activity is already received and progress is 0, both numbers show as "--".
        if (aData.GetCompeleteState() == (int)ENUM_ActiveStatus.ACTIVE_RECEVED
            && iProgress == 0 && aData == m_aDatas[m_aDatas.Count - 1])
        {
            strProgress = "--";
            strLeftTimes = "--";
        }
        else
        {
            strProgress = iProgress.ToString();
            // A negative amount left is shown as 0. Example: -50 shows "0".
            if (iLeftTime < 0)
            {
                iLeftTime = 0;
            }
            strLeftTimes = iLeftTime.ToString();
        }
        switch (m_iAType)
        {
            case (int)ENUM_ActiveType.ACTIVE_TYPE_CHARGE:
                m_lbNextTip.text = "已累计充值" + strProgress + "钻石 离下一个宝箱激活需要充值[ff8b00]" + strLeftTimes + "[-]钻石";
                break;
            case (int)ENUM_ActiveType.ACTIVE_TYPE_CONSUME:
                m_lbNextTip.text = "已累计消费" + strProgress + "钻石 离下一个宝箱激活需要消费[ff8b00]" + strLeftTimes + "[-]钻石";
                break;
            default:
                Debug.LogError("not surpot type = " + m_iAType);
                break;
        }
    }

    private void ClickGetReward()
    {
        // Only the completed state sends a claim request with the activity ID. The other states
        // show a toast.
        switch (m_selectData.GetCompeleteState())
        {
            case (int)ENUM_ActiveStatus.ACTIVE_RECEVED:
                Toast.Show("无法重复领取！");
                break;
            case (int)ENUM_ActiveStatus.ACTIVE_COMPLETED:
                ActivitiesNetMsg.SendActiveRequest(m_selectData.GetID());
                break;
            case (int)ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
                Toast.Show("还没有达到领取条件，继续努力吧！");
                break;
        }
    }

    private void ClickCharge()
    {
        MasterWnd.Create("WndCharge", null, null);
    }
}
