/*
 * Shows the master's rank title, rank icon and the food and gold salary for the current grade,
 * with a button that requests the salary. The button starts hidden and appears after one frame,
 * but only if the rank function is open. The same iCurrent/iFinish test on one daily-quest record
 * decides both the button skin and whether a click sends the request or shows a toast.
 */
using UnityEngine;
using System.Collections;

public class RewardRankWnd : MasterWnd 
{
    public UISprite spRankIcon;
    public UILabel lbRankName;
    public UILabel lbSalaryFood;
    public UILabel lbSalaryGold;
    public UIImageButton btnGet;

    void Start()
    {
        CheckRewardFunc();

        GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonRankSalary", UIButtonMessage.Trigger.OnClick, true);

        lbRankName.text = string.Empty;
        lbSalaryFood.text = string.Empty;
        lbSalaryGold.text = string.Empty;
        btnGet.gameObject.SetActive(false);
    }

    void Update()
    {

    }
	
	private void OnButtonRankSalary()
    {
        CMD_G_DailyQuestData cmd = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99);
        // The salary is claimable while iFinish is 0 or iCurrent has not reached it; otherwise
        // only a toast is shown.
        if (cmd.iFinish == 0 || cmd.iCurrent < cmd.iFinish)
        {
            MasterMessage.Send("SendReqRankSalary", null);
        }
        else
        {
            Toast.Show("已经领取", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;
        if (MainUI.GetFunc(MainUI.FUNC.Rank))
		{
			btnGet.gameObject.SetActive(true);
		}
		this.UpdateDisplay(null);
	}

    /// <summary>
    /// 呈现界面内容
    /// </summary>
    /// <param name="obj">没用上</param>
    public override void UpdateDisplay(object obj)
    {
		CMD_G_DailyQuestData cmd = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99);
        if(cmd.iFinish==0 || cmd.iCurrent<cmd.iFinish)
            GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
        else
            GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui"); 
        CMD_G_MasterData cmdMaster = TownMain.GetMasterInfo();
        G_RankStatus cmdRank = new G_RankStatus();
        ScriptInfo.GetRankStatus((byte)cmdMaster.iRank, ref cmdRank);                                                               //  获取当前等级的排行信息
        lbRankName.text = Converter.Bytes2String(cmdRank.strName);                                                                  //  修正称号
        // Five ranks share an icon: ranks 1 to 5 give jx_1 and ranks 6 to 10 give jx_2.
        spRankIcon.spriteName = "jx_" + ((cmdMaster.iRank + 4) / 5);                                                                //  修改称号ICON
        // fFoodCoefficient is truncated to int before the calculation, so 1.5 is passed as 1.
        lbSalaryFood.text = ScriptMethod.G_GetRankingFood((int)cmdRank.fFoodCoefficient, cmdMaster.iGrade).ToString();   //  计算军粮收益
        lbSalaryGold.text = ScriptMethod.G_GetRankingGold(cmdRank.iSalaryGold, cmdMaster.iGrade).ToString();            //  计算金币收益
    }
}
