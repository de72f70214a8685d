/*
 * First-charge gift panel. It looks up activities of type 19 and uses the first one found, closing
 * itself with a toast if there are none. The charge button opens the charge window. The receive
 * button acts on the activity's completion state, and only ACTIVE_COMPLETED sends the claim
 * request. UpdateDisplay adds the reward children and arranges the transforms that SetReward
 * returns.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class FirstChargePanel : MasterWnd
{
    public GameObject m_btCharge;
    public GameObject m_btRecive;
    public GameObject m_objReward;
    private ActivitiesData m_chargeData;
    public static  void Create()
    {
        MasterWnd.Create("Activities/FirstChargePanel");
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 0;
        InitPanel();
    }

	void Start () {
        GlobalMethod.RegistObjectMessage(m_btCharge, gameObject, "ClickCharge", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btRecive, gameObject, "ClickRecive", UIButtonMessage.Trigger.OnClick);
	}

    void InitPanel()
    {
        List<System.Object> datas = new List<System.Object>();
        ActivitiesData.GetDataByType(19, datas);
        // When no activity is found, the panel is destroyed before m_chargeData is set, so
        // UpdateDisplay only runs with data in place.
        if (datas.Count <= 0)
        {
            Toast.Show("亲，首充礼包活动已经结束啦");
            Destroy(gameObject);
            return;
        }

        m_chargeData = (ActivitiesData)datas[0];
        UpdateDisplay(null);
    }

    public override void UpdateDisplay(object obj)
    {
        List<Transform> children = m_chargeData.SetReward(m_objReward);
        SortChildren.Sort(children, 85, 85, 1, 4, SortChildren.Side.Center);
    }

    void ClickCharge()
    {
        ChargeWnd.Create();
    }
    void ClickRecive()
    {
        // Any status other than the three handled below does nothing when the button is clicked.
        ENUM_ActiveStatus status = (ENUM_ActiveStatus)m_chargeData.GetCompeleteState();

        if (status == ENUM_ActiveStatus.ACTIVE_UNCOMPLETE)
        {
            Toast.Show("进行一次充值才可以领取哦！");
        }
        else if (status == ENUM_ActiveStatus.ACTIVE_RECEVED)
        {
            Toast.Show("您已经领取过礼包了！");
        }
        else if (status == ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            //领取奖励
            ActivitiesNetMsg.SendActiveRequest(m_chargeData.GetID());
        }
    }
}
