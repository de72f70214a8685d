/*
 * Shows one worship type: its background, an XP progress bar with an animated edge, the gold cost,
 * the action button and the reward labels. Cost and reward numbers come from ScriptInfo tables
 * looked up by worship type and master grade, scaled by the grade of building 1. SacrificeInit
 * stores the server status and runs InterfaceInit. UnableInit instead shows a type with zero
 * progress and hidden rewards. The button handlers send worship requests, and diamond worship uses
 * the worship type plus 100 as its key everywhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class SacrificeInfo : MonoBehaviour
{
    public CMD_G_WorshipStatusUpdate m_data;
    public UISprite spBackground;
    public UISprite spFill;
    public UIFilledSprite progress;
    public UILabel labelProgress;
    public GameObject buttonNormal;
    public GameObject buttonDiamond;
    public UISpriteAnimationEx spriteAnimation;
    public List<Transform> rewardItem;
    public UILabel labelReward;
    public UILabel labelCost;
    public static readonly string[] buttonName = new string[] { "献  祭", "祭  祀" };
    int mSpeedDiamond = 0;
    public bool isReward = true;
    /// <summary>
    /// Grade of building 1, passed as the level argument of the cost and reward formula.
    /// </summary>
    public int buildingGrade
    {
        get 
		{ 
			return BuildingManager.GetBuildingData(1).iBuildingGrade;
			
		}
    }
    /// <summary>
    /// Builds and fills a new G_WorshipType on every read; ProgressUpdate reads it twice.
    /// </summary>
    public G_WorshipType sacrifice
    {
        get
        {
            G_WorshipType data = new G_WorshipType();
			ScriptInfo.GetWorshipType(m_data.iType, ref data);
			return data;
        }
    }

    /// <summary>
    /// Queries the table on every read; a non-positive return is logged, but the struct is still
    /// returned.
    /// </summary>
    G_WorshipReward worshipReward
	{
		get
		{
			CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
			G_WorshipReward data = new G_WorshipReward();
			if(ScriptInfo.GetWorshipReward(m_data.iType, masterInfo.iGrade, ref data) <= 0)
				Debug.LogError("获取祭祀数据失败， type=" + m_data.iType + ",领主等级=" + masterInfo.iGrade);
			return data;
		}
	}
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    #region  基本信息
    public void SacrificeInit(CMD_G_WorshipStatusUpdate data)
    {
        m_data = data;
        InterfaceInit();
    }
    /// <summary>
    /// Status WORSHIP_NONE matches no case in ButtonInit, so only the diamond button gets a
    /// handler.
    /// </summary>
    public void UnableInit(SacrificeType type)
    {
		m_data.iType = (int)type;
		m_data.iStatus = (int)ENUM_WorshipStatus.WORSHIP_NONE;
		m_data.iXp = 0;
        
        
		ProgressUpdate();
		ButtonInit();

        foreach (Transform child in rewardItem)
        {
            child.gameObject.SetActive(false);
        }
        labelReward.text = string.Empty;
	}
    void InterfaceInit()
    {
        BackgroundInit();
        ProgressUpdate();
        CostText();
        ButtonInit();
        RewardInit();
    }
    void BackgroundInit()
    {
        switch ((SacrificeType)m_data.iType)
        {

            case SacrificeType.FengShouNvShen:

                spBackground.spriteName = "win_fengshounvsheng";

                break;
            case SacrificeType.XinYunNvShen:

                spBackground.spriteName = "win_xinyunnvsheng";

                break;
            case SacrificeType.ZhiHuiNvShen:

                spBackground.spriteName = "win_zhandounvsheng";
                break;
            default:
                spBackground.spriteName = "win_fengshounvsheng";

                break;
        }
    }

    public void ProgressUpdate()
    {
        // XP 30 with iXpUp 120 gives a fill of 0.25 and the label "30/120".
        float total = m_data.iXp / (float)sacrifice.iXpUp;
        progress.fillAmount = total;
        labelProgress .text =   m_data.iXp.ToString() + "/" + sacrifice.iXpUp.ToString();
        
		// An empty or exactly full bar has no moving edge, so the animation is hidden.
		if(total == 0.0f || total == 1.0f)
		{
			spriteAnimation.gameObject.SetActive(false);
		}
		else
		{
			spriteAnimation.gameObject.SetActive(false);
	        Vector3 pos = spriteAnimation.transform.localPosition;
	        // With a bar scale height of 200 and a fill of 0.25, y = 200 * (-0.25) + 1 = -49. The
	        // floor is -100 + 16 = -84, so -49 stays. A fill of 0.05 gives -89, which is clamped
	        // to -84.
	        pos.y = progress.transform.localScale.y * (progress.fillAmount - 0.5f) + 1;
	        if (pos.y < (progress.transform.localScale.y * -0.5f + 16f))
	            pos.y = progress.transform.localScale.y * -0.5f + 16f;
	        spriteAnimation.transform.localPosition = pos;
	        switch ((SacrificeType)m_data.iType)
	        {
	            case SacrificeType.FengShouNvShen:
	                spriteAnimation.mDefaultPrefix = "flash_huan";
	                spriteAnimation.ChangeSpriteToDefault();
	                spFill.spriteName = "win_huanqiu";
	                break;
	            case SacrificeType.ZhiHuiNvShen:
	                spriteAnimation.mDefaultPrefix = "flash_zi";
	                spriteAnimation.ChangeSpriteToDefault();
	                spFill.spriteName = "win_ziqiu";
	                break;
	            case SacrificeType.XinYunNvShen:
	                spriteAnimation.mDefaultPrefix = "flash_lan";
	                spriteAnimation.ChangeSpriteToDefault();
	                spFill.spriteName = "win_lanqiu";
	                break;
	            default:
	                Debug.LogError(m_data.iType);
	                break;
	        }
		}
    }
	/// <summary>
	/// An incomplete worship opens the item window. A completed one registers either the
	/// gold-shortage message or the reward request, depending on the current gold.
	/// </summary>
	public void ButtonInit()
	{
		switch((ENUM_WorshipStatus)m_data.iStatus)
		{
			case ENUM_WorshipStatus.WORSHIP_UNCOMPLETE:
				   UIImageButton button = buttonNormal.GetComponent<UIImageButton>();
                button.normalSprite = "bt_lv";
                button.hoverSprite = "bt_lv";
                button.pressedSprite = "bt_cheng";
                buttonNormal.transform.FindChild("Background").GetComponent<UISprite>().spriteName = button.normalSprite  ;
				buttonNormal.GetComponentInChildren<UILabel>().text = buttonName[0];
				GlobalMethod.RegistObjectMessage(buttonNormal, gameObject, "OpenSubInterface", UIButtonMessage.Trigger.OnClick, true);

				labelCost.gameObject.SetActive(false);
				break;
			case ENUM_WorshipStatus.WORSHIP_COMPLETED:
				  button = buttonNormal.GetComponent<UIImageButton>();
                button.normalSprite = "bt_lv";
                button.hoverSprite = "bt_lv";
                button.pressedSprite = "bt_cheng";
                buttonNormal.transform.FindChild("Background").GetComponent<UISprite>().spriteName = button.normalSprite;
				buttonNormal.GetComponentInChildren<UILabel>().text = buttonName[1];
				CMD_G_MasterData m_data = TownMain.GetMasterInfo();
				// The gold cost is the absolute value of the table formula, using the base cost,
				// the building grade and the gold factor; CostText repeats the same sum for the
				// label.
				float gold = Mathf.Abs(ScriptMethod.G_GetWorshipRewardCost(worshipReward.iGoldCostBase,buildingGrade,worshipReward.fGoldCost));
				if(gold > m_data.iGold)
				{
					GlobalMethod.RegistObjectMessage(buttonNormal, gameObject, "GoldNotEnough", UIButtonMessage.Trigger.OnClick, true);
				}
				else
				{	
					GlobalMethod.RegistObjectMessage(buttonNormal, gameObject, "SacrificeRequest", UIButtonMessage.Trigger.OnClick, true);
				}
				labelCost.gameObject.SetActive(true);

				break;
		}
		// The diamond button is wired whatever the status is.
		GlobalMethod.RegistObjectMessage(buttonDiamond, gameObject, "SacrificeDiamondAsk", UIButtonMessage.Trigger.OnClick, true);
	}

	void CostText()
	{
		CMD_G_MasterData m_data = TownMain.GetMasterInfo();
		 float gold = Mathf.Abs(ScriptMethod.G_GetWorshipRewardCost(worshipReward.iGoldCostBase,buildingGrade,worshipReward.fGoldCost));
		if(gold > m_data.iGold)
		{
			// The cost turns red when the master's gold is below it.
			labelCost.text = "金钱消耗：[FF0000]" + gold + "[-]";
		}
		else
		{
			labelCost.text = "金钱消耗：" + gold;
		}
	}
	#endregion
	#region 响应方法
	void OpenSubInterface(GameObject go)
	{
		// Hands this component to the sub window, so BagSlotEx can later read m_data.iStatus
		// through it.
		WndBase.Create("WndSacrificeSub", MasterWnd.Wnd.gameObject , delegate(GameObject g)
				{
					g.GetComponent<WndSacrificeSub>().sacrificeInfo = this;
				});
		// Also sets the type that SacrificeData.m_ItemData filters items by.
		SacrificeData.m_SeleteSacrificeType = m_data.iType;
	
	}
	void SacrificeRequest(GameObject go)
	{
		SacrificeData.m_SeleteSacrificeType = m_data.iType;
		SacrificeMessage.SendSacrificeReward(m_data.iType);
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
	}
	#endregion
	#region 祭祀奖励
    void RewardInit()
    {

        if (!isReward)
            return;
        // With rewards turned off or no reward labels, nothing is filled in.
        if (rewardItem.Count == 0)
            return;
        int i = 0;
		if(worshipReward.iXpBase != 0)
		{
			rewardItem[i].FindChild("Label").GetComponent<UILabel>().text = Mathf.Abs(ScriptMethod.G_GetWorshipRewardCost(worshipReward.iXpBase,buildingGrade,worshipReward.fXp)).ToString();
			i++;
		}
		if(worshipReward.iFoodBase != 0 || worshipReward.fFood != 0)
		{
			rewardItem[1].FindChild("Label").GetComponent<UILabel>().text = Mathf.Abs(ScriptMethod.G_GetWorshipRewardCost(worshipReward.iFoodBase,buildingGrade,worshipReward.fFood)).ToString();
			i++;
		}
		if(worshipReward.iTalentBase != 0 || worshipReward.fTalent != 0)
		{
			rewardItem[1].FindChild("Label").GetComponent<UILabel>().text = Mathf.Abs(ScriptMethod.G_GetWorshipRewardCost(worshipReward.iTalentBase,buildingGrade,worshipReward.fTalent)).ToString();
			i++;
		}

        // i counts the non-zero reward kinds. If only one kind exists, for example just XP,
        // ZhiHuiNvShen shows the item chance text in the second label.
        if (i == 1 && m_data.iType == (int)SacrificeType.ZhiHuiNvShen)
        {
            rewardItem[1].FindChild("Label").GetComponent<UILabel>().text = "几率获得道具";
        }

    }
    void GoldNotEnough(GameObject go)
    {
        MessageBox.Show(MessageBox.MB.OK, "金币不足", null, null);
    }

    /// <summary>
    /// The base count is the minimum of value range 715, plus the extra diamond worships from VIP.
    /// </summary>
    private int DiamondTotalTimes
    {
        get
        {
            G_ValueRange data = new G_ValueRange();
            ScriptInfo.GetValueRange(715, ref data);
            int times = (int)(data.fMinVal) + VIPData.GetSacrificeDiamondTimeExt();

            return times;
        }
    }
    void SacrificeDiamondAsk()
    {
        // Diamond worship counts are stored under the worship type plus 100. A missing entry is
        // logged and stops the request.
        if (SacrificeData.m_DiamondData.ContainsKey(m_data.iType + 100))
        {
            if (((CMD_G_WorshipCountUpdate)SacrificeData.m_DiamondData[m_data.iType + 100]).iCount >= DiamondTotalTimes)
            {
                if (VIPData.IsVIPFull())
                {
                    Toast.Show("钻石祭祀次数已达上限");
                }
                else
                {
                    Toast.Show("钻石祭祀次数已达上限,提升VIP等级可增加祭祀次数");
                }
                return;
            }
        }
        else
        {
            Debug.LogError("钻石祭祀数据不存在");
            return;
        }

		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		G_WorshipReward worshipReward = new G_WorshipReward();
		ScriptInfo.GetWorshipReward(this.m_data.iType + 100,masterInfo.iGrade ,ref worshipReward);
    
		Debug.LogError(worshipReward.iGoldCostBase + "..." + buildingGrade +  "..." +worshipReward.fGoldCost);
		// The price uses the count plus 1 as its level, so after two diamond worships the next one
		// is priced at level 3.
		mSpeedDiamond = Mathf.Abs(ScriptMethod.G_GetWorshipRewardCost(worshipReward.iGoldCostBase,((CMD_G_WorshipCountUpdate)SacrificeData.m_DiamondData[this.m_data.iType + 100]).iCount + 1,worshipReward.fGoldCost));

        // Confirming calls SacrificeDiamond on this gameObject.
        MessageBox.Show(MessageBox.MB.CONFIRM, "是否花费" + mSpeedDiamond + "钻石进行祭祀？", gameObject, "SacrificeDiamond");
    }

    void SacrificeDiamond()
    {
        CMD_G_MasterData data = TownMain.GetMasterInfo();
        // Diamonds are checked again against the price computed in SacrificeDiamondAsk.
        if (data.iDiamond < mSpeedDiamond)
        {
            MessageBox.ShosLackDiamond("钻石不足");
            return;
        }
        CMD_G_WorshipRewardRequest v = new CMD_G_WorshipRewardRequest();
        v.dwUserID = PlayerInfo.m_dwGameID;
        // The type plus 100 marks the request as a diamond worship.
        v.iType = m_data.iType + 100;
        byte[] dataBuffer = Converter.Struct2Bytes<CMD_G_WorshipRewardRequest>(v);
        HandleGameNetMessage.SendNetData(dataBuffer, CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_REWARD);
    }
	#endregion
}
