/*
 * Clan donation dialog for food, one configured item, and diamonds. Start reads the donatable item
 * and diamond amount from config, sets the food amount, wires the buttons, fills each donation
 * frame with owned counts and contribution, then hides and clears the diamond controls. The food
 * amount always passes through the AmountiFood setter, which clamps it and recomputes the
 * contribution label. The donate buttons check holdings before sending through ClanEventSender,
 * and the item path asks for confirmation first.
 */
using System.Text;
using UnityEngine;

public class ClanDlgDonate : BaseDlg
{
    private const int FoodPerAdd = 1000;	// 每次增加食物数量1000
    private const int AmountiItemNum = 1;		// 道具捐献增加1个

	public static int DailyDiamondNum = 0;
	/// <summary>
	/// Scans donate records from index 1 until a lookup returns 0. It returns the iDonateType of
	/// the first record whose iDonateID is the item value type, or 0 if there is none.
	/// </summary>
	public static int ClanDonateItemID
	{
		get
		{
			int iItemId = 0;
			int iLoop = 1;
			while (true)
			{
			    G_FightTeamDonate data;
			    data = new G_FightTeamDonate();
				if (FightTeamStructs.G_GetFightTeamDonate(iLoop, ref data) == 0)break;
				if (data.iDonateID == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM)
				{
					iItemId = data.iDonateType;
					break;
				}
				iLoop = iLoop + 1;
			}
			return iItemId;
		}
	}

    #region children

    public UIImageButton btnDonateFood;
    public UIImageButton btnDonateCard;
    public UIImageButton btnDonateDiamond;


    public UIButton btnMinus;
    public UIButton btnPlus;
    public UIButton btnMax;
    public UILabel lbcurrentFood;
    public UILabel lbcurrentItemNum;
    public UILabel lbcurrentDiamond;
    public UILabel lbDailyDiamondNum;
    public UILabel lbDonateItemNum;
    public UILabel lbDonateDiamond;
    public UILabel lbContribution1;
    public UILabel lbContribution2;
    public UILabel lbContribution3;
    public UISprite sp1;
    public UISprite sp2;
    public UISprite sp3;
    public UIInput inputAmount;

    public UIButton btnExit;

    public ResSlot slotFood;
    public ResSlot slotDiamond;
    public ItemSlot slotItem;

    #endregion
 
    private int donateItem;
    /// <summary>
    /// Replaced in Start by the negated fMinVal of the diamond donate range.
    /// </summary>
    private int AmountiDiamond = 10;
    private int mAmount;
    public int AmountiFood
    {
        get { return mAmount; }
        private set
        {
            CMD_G_MasterData player = TownMain.GetMasterInfo();
            int Food = value;
            if (Food < FoodPerAdd)
            {
                Food = FoodPerAdd;
            }
            if (Food > player.iFood)
            {
                Food = player.iFood;
            }
            
            mAmount = Food;
            inputAmount.text = mAmount.ToString();

            G_FightTeamDonate ftd = new G_FightTeamDonate();
            FightTeamStructs.G_GetFightTeamDonateEx((int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES, ScriptInfo.VALUE_TYPE_FOOD, ref ftd);
            // Contribution is the amount times fDonateDeg, truncated, so 20000 at 0.01 gives 200.
            lbContribution1.text = "[692A00]获得的贡献值:[-][0E7300]"+(int)(mAmount * ftd.fDonateDeg) + "[-]";
        }
    }

    void Start()
    {
        // Must run before InitDonateFrame and slotItem, which both use donateItem.
        donateItem = ClanDonateItemID;
        G_ValueRange value;
        value = new G_ValueRange();
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_DIAMOND_DONATE_AMOUNT, ref value);
        AmountiDiamond = (int)(-value.fMinVal);


        // Set before the frames are built, because InitDonateFrame reads AmountiFood for the food
        // contribution.
        AmountiFood = 20000;
        GlobalMethod.RegistObjectMessage(btnDonateFood.gameObject, gameObject, "OnButtonDonateFood", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnDonateCard.gameObject, gameObject, "OnButtonDonateItem", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnDonateDiamond.gameObject, gameObject, "OnButtonDonateDiamond", UIButtonMessage.Trigger.OnClick);

        GlobalMethod.RegistObjectMessage(btnMinus.gameObject, gameObject, "OnButtonMinus", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnPlus.gameObject, gameObject, "OnButtonPlus", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnMax.gameObject, gameObject, "OnButtonMax", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnExit.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);

        lbDonateDiamond.text = "[0E7300]" + AmountiDiamond + "[-][692A00]钻石[-]";

		G_FightTeamDonate data;
        data = new G_FightTeamDonate();
        FightTeamStructs.G_GetFightTeamDonateEx((int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES, ScriptInfo.VALUE_TYPE_DIAMOND, ref data);
		// The daily limit is the config limit plus the VIP privilege value. Start later blanks
		// this label.
		lbDailyDiamondNum.text = string.Format("[692A00]每天可捐献{0}次[-]",data.iDailyLimit + (int)VIPData.GetPrivilegeByType(E_VIP_Define.VIP_PRIVILEGE_CONTRIBUTE).fPriProperty);
		
        InitDonateFrame(sp1, lbcurrentFood, lbContribution1, (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES, ScriptInfo.VALUE_TYPE_FOOD);
        InitDonateFrame(sp2, lbcurrentItemNum, lbContribution2, (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM, donateItem);
        InitDonateFrame(sp3, lbcurrentDiamond, lbContribution3, (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES, ScriptInfo.VALUE_TYPE_DIAMOND);

        slotFood.AddObj(ScriptInfo.VALUE_TYPE_FOOD, 0);
        slotFood.GetComponentInChildren<UILabel>().text = string.Empty;
        slotDiamond.AddObj(ScriptInfo.VALUE_TYPE_DIAMOND, 0);
        slotDiamond.GetComponentInChildren<UILabel>().text = string.Empty;
        // The item slot shows the donated item, with its count label cleared.
        slotItem.AddObj(new CMD_G_ItemData(){ iID = donateItem, iCount = AmountiItemNum});
        slotItem.Obj.lbCnt.text = string.Empty;

        // 控件屏蔽:
        // sp3, lbcurrentDiamond, lbContribution3 是钻石捐赠  没有开放
        // btnDonateDiamond  是钻石捐赠按钮(该按钮状态为 非激活)
        // lbDonateDiamond 是显示:捐赠钻石数量
        // lbDailyDiamondNum 显示每天可捐献的次数
			
        btnDonateDiamond.gameObject.SetActive(false);
        // Greys the diamond slot to match the hidden diamond button.
        GlobalMethod.SetGameObjectColor(this.slotDiamond.gameObject, Color.grey);
        lbDonateDiamond.text = string.Empty;
        lbDailyDiamondNum.text = string.Empty;
        lbContribution3.text = string.Empty;
    }
	
    

    void Update()
    {
    }

    /// <summary>
    /// For resources, only the owned count is written here. Item frames also get the per-donation
    /// cost and contribution text.
    /// </summary>
    private void InitDonateFrame(UISprite sprite, UILabel labelcount, UILabel labelconbu, int type, int id)
    {
        var donateData = new G_FightTeamDonate();
        FightTeamStructs.G_GetFightTeamDonateEx(type, id, ref donateData);

        string strResName = string.Empty;
        int iSourceNum = 0;
        float iDonateNum = 0;

        if (type == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES) // 捐献：资源
        {
            GWord.dictResType.TryGetValue(id, out strResName);

            CMD_G_MasterData MDN = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            // Reads the owned amount for the resource ID from the master data.
            iSourceNum = TownMain.GetDataByType(ref MDN, id);

            if (id == ScriptInfo.VALUE_TYPE_FOOD)
            {
                iDonateNum = AmountiFood * donateData.fDonateDeg;
            }
            else
            {
                iDonateNum = AmountiDiamond * donateData.fDonateDeg;
            }
        }
        else if (type == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM)    // 捐献：道具
        {
            strResName = Item.GetBase(id).szName.Bytes2String();
            iSourceNum = MasterItem.GetItemCount(id);
            iDonateNum = 1 * donateData.fDonateDeg;

            lbDonateItemNum.text = string.Format("每次捐献消耗\n[0E7300]{0}[-]{1}", AmountiItemNum, strResName);
            labelconbu.text = string.Format("战队获得[0E7300]{0}[-]数量：[0E7300]{1}[-]\n获得的贡献值：[0E7300]{2}[-]", strResName, AmountiItemNum, iDonateNum);
        }

        labelcount.text =  string.Format("拥有数量：[-][0E7300]{0}[-]", iSourceNum);
        
    }

    private void OnButtonDonateFood()
    {
        CMD_G_MasterData src = TownMain.MasterInfo;
        // Food is rechecked because it may have changed since the amount was set. The nonzero test
        // blocks donating when no food is owned.
        if (src.iFood >= AmountiFood && src.iFood != 0)
        {
            var donatefood = new CMD_G_FightTeam_Donate
            {
                dwUserID = PlayerInfo.m_dwGameID,
                dwFTID = ClanData.MyData.ClanID,
                iFood = AmountiFood
            };
            ClanEventSender.Sender.SendClanDonateFood(donatefood);
        }
        else
        {
            StringBuilder sb = new StringBuilder("捐献失败");
            sb.Append("，").Append("食物不足，无法捐献");
            Toast.Show(sb.ToString());
        }
    }

    private void OnButtonDonateItem()
    {
        LackRes[] needs = 
        {
            new LackRes{iType = (int)GuideLack.ELackType.ELT_ITEM, iID = donateItem, iCount = AmountiItemNum}
        };
        // OnDonateItem runs only when the confirmation box calls it back by name on this object.
        if (MasterData.CalcLackResource(ref needs))
        {
            MessageBox.Show(MessageBox.MB.CONFIRM,string.Format("捐献道具\0此次捐献需要消耗1个{0}，是否确认捐献？", Item.GetBase(donateItem).szName.Bytes2String()), gameObject, "OnDonateItem");
        }
    }

    private void OnButtonDonateDiamond()
    {
        StringBuilder sb = new StringBuilder("捐献失败");
		
		// The VIP grade is checked before diamonds. A player below the grade that unlocks the
		// privilege only gets a toast.
		int iVipGrade = VIPData.GetVipGradeByPrivilegeType(E_VIP_Define.VIP_PRIVILEGE_CONTRIBUTE);
		if(iVipGrade > VIPData.GetGrade())
		{
			Toast.Show(string.Format("需要VIP{0}才可以进行钻石捐献，请提升您的VIP等级",iVipGrade));
			return;
		}
		
		CMD_G_MasterData src = TownMain.MasterInfo;
        if (src.iDiamond >= AmountiDiamond)
        {
            var donatediamond = new CMD_G_FightTeam_Donate 
             {
                dwUserID = PlayerInfo.m_dwGameID,
                dwFTID = ClanData.MyData.ClanID,
                iDiamod = AmountiDiamond
            };
            ClanEventSender.Sender.SendClanDonateDiamond(donatediamond);
        }
        else
        {
            sb.Append("，").Append("钻石不足，无法捐献");
            Toast.Show(sb.ToString());
        }
    }

    private void OnDonateItem()
    {
        var donateitem = new CMD_G_FightTeam_Donate
        {
            dwUserID = PlayerData.MyData.UserID,
            dwFTID = ClanData.MyData.ClanID,
            iItemID = donateItem,
            iItemNum = AmountiItemNum
        };
        
        ClanEventSender.Sender.SendClanDonateItem(donateitem);
    }

    private void OnButtonMinus()
    {
        // Steps of FoodPerAdd go through the setter, so the amount never falls below 1000 unless
        // the player owns less than that.
        AmountiFood -= FoodPerAdd;
    }

    private void OnButtonPlus()
    {
        AmountiFood += FoodPerAdd;
    }

    private void OnButtonMax()
    {
        // 部落会最大捐献食物数 = 玩家最大食物拥有数
        AmountiFood = TownMain.GetMasterInfo().iFood;

    }

    private void OnSubmit(string text)
    {
        int value;
        // Text that does not parse leaves the amount unchanged.
        if (int.TryParse(text, out value))
        {
            AmountiFood = value;
        }
    }

    public static void Show(GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgDonate");
    }

    /// <summary>
    /// Refreshes only the owned counts. The food amount and contribution labels keep their values.
    /// </summary>
    public override void UpdateDisplay()
    {
        lbcurrentFood.text = "[692A00]拥有数量：[-][0E7300]" + TownMain.MasterInfo.iFood + "[-]";
        lbcurrentItemNum.text = "[692A00]拥有数量：[-][0E7300]" + MasterItem.GetItemCount(donateItem) + "[-]";
        lbcurrentDiamond.text = "[692A00]拥有数量：[-][0E7300]" + TownMain.MasterInfo.iDiamond + "[-]";
    }

}
