/*
 * Shows a gift bag that can be bought for one activity type, and sends the purchase request.
 * Create stores the type in a static field before MasterWnd builds the window, and InitDisplay
 * reads it one frame later through UpdateDisplay. The type must therefore be set first, and only
 * the most recent Create's type is used. UpdateDisplay reloads the current activity data on every
 * call and closes the window when there is none. It then redraws the description, diamond price,
 * remaining times and reward list. ClickBuy checks times left, completion state and diamond
 * balance before sending the request.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class BuyGiftBagPanel : MasterWnd
{
    private static int m_iActivityType = 0;
    private ActivitiesData m_data;
	void Start () {
        GlobalMethod.RegistObjectMessage(m_btBuy, gameObject, "ClickBuy", UIButtonMessage.Trigger.OnClick);
	}

    public GameObject m_btBuy;
    public UILabel m_lbDesc;
    public PropItem m_propDiamond;
    public UILabel m_lbTime;
    public GameObject m_objReward;
    public UISprite m_spText;
    public UISprite m_spMan;
    public GameObject m_objLantern;

    public static void Create(int iActivityType)
    {
        m_iActivityType = iActivityType;
        MasterWnd.CreateNew("Activities/BuyGiftBagPanel", null, null);
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 0;
        UpdateDisplay(null);
    }

    void InitPanel()
    {
        ActivitiesData data = ActivitiesData.GetCurDataByType(m_iActivityType);
        if (data == null)
        {
            OnClose();
            return;
        }
        m_data = data;

        UpdateDisplay(null);
    }
	
	void Update () {
	}

    void ClickBuy() 
    {
        // Each of the three checks returns early, so the request is sent only when times remain,
        // the state is ACTIVE_COMPLETED and the diamonds cover the cost.
        if (m_data.GetLeftTimes() <= 0)
        {
            Toast.Show("您的次数已用完！");
            return;    
        }
        if (m_data.GetCompeleteState() != (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            Toast.Show("您的次数已用完！");
            return;
        }
        CMD_G_MasterData mi = TownMain.GetMasterInfo();
        // The diamond cost is stored as a negative number, so adding it to the balance gives what
        // would remain. For example, a cost of -100 with 80 diamonds gives -20, and the
        // lack-of-diamonds box is shown.
        if (m_data.GetDiamondCost() + mi.iDiamond < 0)
        {
            MessageBox.ShosLackDiamond("钻石不足");
            return;
        }

        ActivitiesNetMsg.SendActiveRequest(m_data.GetID());
    }

    public override void UpdateDisplay(object obj)
    {
        ActivitiesData data = ActivitiesData.GetCurDataByType(m_iActivityType);
        if (data == null)
        {
            OnClose();
            return;
        }
        m_data = data;
        G_ActiveEventType activityType = m_data.GetTypeInfo();
        m_lbDesc.text = Converter.RealTrim(activityType.cDescript) + '\n' + Converter.RealTrim(activityType.cDescript2);
        G_NomalValue nomal;
        nomal = new G_NomalValue();
        nomal.iType = 1;
        nomal.iID = 2;
        // Negated back to a positive count for display, so a stored cost of -100 shows as 100.
        nomal.iCount = -m_data.GetDiamondCost();
        m_propDiamond.SetInfoNew(nomal, 0, 0, string.Empty);

		// Remaining times show as "0" in any state other than ACTIVE_COMPLETED, whatever
		// GetLeftTimes returns.
		m_lbTime.text = m_data.GetCompeleteState() != (int)ENUM_ActiveStatus.ACTIVE_COMPLETED ? "0" : m_data.GetLeftTimes().ToString();
        

        // Old reward children are destroyed before SetReward adds new ones, so repeated refreshes
        // do not stack duplicate rewards.
        GlobalMethod.DestroyChildren(m_objReward.transform);
        m_data.SetReward(m_objReward);
        m_objReward.GetComponent<SortChildren>().Resort(0.02f);
        m_spMan.gameObject.SetActive(true);
        m_spText.gameObject.SetActive(true);
        //显示年兽礼包的资源
        if (activityType.iType == 34)
        {
            m_spText.spriteName = "txt_wuyilibao";
            m_spText.MakePixelPerfect();

            m_spMan.spriteName = "om_nianshou";
            m_spMan.MakePixelPerfect();
            m_objLantern.SetActive(true);
        }
    }
	
}
