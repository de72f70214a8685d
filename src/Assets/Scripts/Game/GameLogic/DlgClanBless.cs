/*
 * Shows one clan bless entry and requests its upgrade. Show assigns thisiScienceID in the prefab
 * load callback. UpdateDisplay depends on that ID: it reads the player's grade for the bless, the
 * bless config and the next grade's upgrade record, then fills the contribution cost, success rate
 * and current/next bonus labels. OnBlessUpGrade repeats the same lookups, checks contribution and
 * clan grade through CalcLackResource, and sends the upgrade request through ClanEventSender.
 */
using System;
using System.Timers;
using UnityEngine;


/** 
 * 祈福对话窗口
 */
public class ClanDlgBless : BaseDlg
{
    public UIImageButton btnUpGrade;
    public UIButton btnExit;
    public UISprite spIcon;
    public UILabel lbCap;
    public UILabel lbCurr;
    public UILabel lbNext;
    public UILabel lbContribution;
    public UISlider sldRate;
	
	/// <summary>
	/// Bless ID used for every lookup. It stays 0 until Show's callback assigns it.
	/// </summary>
	private int thisiScienceID;
    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnUpGrade.gameObject, gameObject, "OnBlessUpGrade", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(this.btnExit.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
		
		UpdateDisplay();
    }
    void Update()
    {
    }
	
	
	/// <summary>
	/// Returns the triangular number 1 + 2 + … + n, so n = 3 gives 6 and n ≤ 0 gives 0.
	/// </summary>
	private int modulus(int n)
	{
		int iMod = 0;
		for (int i = 1; i < n + 1; i++)
		{
			iMod = iMod + i;
		}
		return iMod;
	}
	
	private void OnBlessUpGrade()
	{
		G_FightTeamBless ftBless = new G_FightTeamBless();
		FightTeamStructs.G_GetFightTeamBless(thisiScienceID,ref ftBless);
		//获取BlessID对应的等级
		NumberScience numberScience = PlayerData.MyData.GetData<NumberScience>((int)PlayerData.BLESS,thisiScienceID);
		
		int iGrade = numberScience.iScienceGrade;
		
		G_BlessUpgrade blessUpGrade = new G_BlessUpgrade();
		// Looks up the cost and requirements for the next grade, not the current one.
		FightTeamStructs.G_GetBlessUpgrade(ftBless.iUpGradeRule,iGrade + 1,ref blessUpGrade);
		
		
		LackRes[] needs = new LackRes[2];
		needs[0].iType = (int)GuideLack.ELackType.ELT_RES;
		needs[0].iID = ScriptInfo.VALUE_TYPE_FT_DONATE;
		// iExpend is negated here and in UpdateDisplay's label, so the required contribution is
		// its opposite sign.
		needs[0].iCount = -blessUpGrade.iExpend;
		
		needs[1].iType = (int)GuideLack.ELackType.ELT_GRADE;
		needs[1].iID = 2;	// 2: 战队等级 (见 MasterData.CalcLackResource)
		needs[1].iCount = blessUpGrade.iTeamGrade;
		
		
		
		// The request is sent only when both needs are met.
		if ( MasterData.CalcLackResource(ref needs) ) {
		    //发包升级
		    CMD_G_FightTeamScienceUpGrade upGrade = new CMD_G_FightTeamScienceUpGrade();
		    upGrade.dwFTID = ClanData.MyData.ClanID;
		    upGrade.dwUserID = PlayerData.MyData.UserID;
		    upGrade.iScienceID = thisiScienceID;
            ClanEventSender.Sender.SendClanBlessUpGrade(upGrade);
        }
		
		
	}
	
	public override void UpdateDisplay()
	{
		// BlessID 获得等级
		
		NumberScience numberScience = PlayerData.MyData.GetData<NumberScience>((int)PlayerData.BLESS,thisiScienceID);
		int iGrade = numberScience.iScienceGrade;
		
		
		// name 获得名称
		
		G_FightTeamBless ftBless = new G_FightTeamBless();
		FightTeamStructs.G_GetFightTeamBless(thisiScienceID,ref ftBless);
		
		
		G_BlessUpgrade blessUpGrade = new G_BlessUpgrade();
		FightTeamStructs.G_GetBlessUpgrade(ftBless.iUpGradeRule,iGrade+1,ref blessUpGrade);
		
		
		
		//贡献值
		CMD_G_FightTeamMember temData = ClanData.MyData.GetData<CMD_G_FightTeamMember>((int)ClanData.MEMBER, PlayerData.MyData.UserID);
		// Shows the member's own contribution next to the amount the next grade requires.
		lbContribution.text = String.Format("贡献值：{0}/{1}",temData.iContribution, (-blessUpGrade.iExpend).ToString());
		
		//成功率
		sldRate.sliderValue = blessUpGrade.fSuccessPer;
		// Truncates rather than rounds, so 0.355 shows as 35%.
		sldRate.GetComponentInChildren<UILabel>().text =((int)(sldRate.sliderValue*100)).ToString() + "%";
		
		//属性类型
		string ItemName= string.Empty;
		
		string lbItemCurr = string.Empty;
		string lbItemNext = string.Empty;
		
		
		if (ftBless.iAdditionType == (int)FT_ADDITION_TYPE.FIGHT_ADDITION_TYPE_ATTRIBUTE)   //战力
		{
			GWord.dictAttrType.TryGetValue(ftBless.iAttrID, out ItemName);
			// Attribute bonuses grow as fAttrVal times a triangular number. With fAttrVal 5 and
			// grade 3 the current bonus is 30 and the next is 50.
			lbItemCurr = EquipmentTip.AttrFormat(ftBless.iAttrID,ftBless.fAttrVal * modulus(iGrade), false);
			lbItemNext = EquipmentTip.AttrFormat(ftBless.iAttrID,ftBless.fAttrVal * modulus(iGrade+1),false);
			
			//显示图片
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", this.spIcon, delegate(UIAtlas atlas, UISprite sp) {
                // The sprite name is set only after the atlas finishes loading.
                sp.spriteName = ftBless.cPicName.Bytes2String();
            });
		}else if (ftBless.iAdditionType == (int)FT_ADDITION_TYPE.FIGHT_ADDITION_TYPE_OBJECT)  //产量
		{
			ItemName = (E_BuildingType)ftBless.iAdditionObj + "产量";
			
			// An iAttrID of 0 marks a percentage, so the value is scaled by 100 and given a %
			// sign. Production bonuses grow linearly: 0.02 at grade 2 shows 4%, and the next grade
			// shows 6%.
			float fftAttrVal = (ftBless.iAttrID == 0 ? ftBless.fAttrVal*100 : ftBless.fAttrVal);
			
			string addStr = (ftBless.iAttrID == 0 ? "%" : string.Empty);
			
			lbItemCurr = (fftAttrVal * iGrade).ToString() + addStr;
			lbItemNext = (fftAttrVal*(iGrade+1)).ToString() + addStr;
			
			// The building atlas arrives through a callback, so the icon may appear after the
			// labels.
			BuildingDataInfo.GetBuildingAtalas(ftBless.iAdditionObj, delegate(object reAtlas) {
                spIcon.atlas = (UIAtlas)reAtlas;
            });
		}
		
		
		
		lbCap.text = string.Format("等级：\n\n{0}：",ItemName);
		lbCurr.text = string.Format("lv:{0}\n\n+{1}",iGrade,lbItemCurr);
		lbNext.text = string.Format("lv:{0}\n\n+{1}",iGrade+1,lbItemNext);
		
	}
	
	
	
	
	
	
	
	public static void Show(GameObject parent, int iBlessID)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgBless", null, delegate(GameObject go) {
            ClanDlgBless bless = go.GetComponent<ClanDlgBless>();
            bless.thisiScienceID = iBlessID;
        });
	}

	public static void Hide(GameObject parent)
	{
		// Destroys only the first bless dialog found under the parent.
		ClanDlgBless dlg = parent.GetComponentInChildren<ClanDlgBless>();

		if (dlg)
		{
			GameObject.Destroy(dlg.gameObject);
		}
	}
}
