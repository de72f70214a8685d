/*
 * Shows the player's current VIP status: grade name and colour, remaining time, privilege text and
 * count, diamond balance and a one-item gift slot, all read from VIPData, ScriptInfo and TownMain
 * each time it draws. Start wires the other-VIP button, attaches a MyPopupList to the renew
 * button, then draws once through UpdateDisplay, which ends with SetVipLeftInfo and InitGift.
 * Opening the popup first opens VIPCheckPanel, and choosing a grade in it opens VIPPayPanel for
 * that grade. The panel keeps no VIP state of its own, so calling UpdateDisplay again redraws from
 * the shared data.
 */
using System;
using UnityEngine;
using System.Text;
using System.IO;

public class VIPTimePanel:MasterWnd
{
	public GameObject m_btRenew;
	public GameObject m_btShowOtherVIP;
	public CityTime m_cLeftTime;
	public UILabel m_lbVipName;
	public ItemSlot m_itemSlot;
	public UILabel m_lbPrivilege;
	public PropItem m_propDiamond;
	public Number m_priCount;
	/// <summary>
	/// Created in Start rather than set in the inspector, so it is null until Start has run.
	/// </summary>
	private MyPopupList m_popRenew;
	private int m_iTotalPage;
	private int m_iCurPage;
	private int m_iToBuyGrade;
	
	//-------------------------------------------
	// Invoke
	//-------------------------------------------
	void Start()
	{	
		RegisterButtonMsg();
		// The popup is added to the renew button at runtime; its callbacks are set here, before
		// any click can reach them.
		m_popRenew = m_btRenew.AddComponent<MyPopupList>();
		m_popRenew.m_clickFun = ClickPopBt;
		m_popRenew.m_initFun = InitBeforeClick;
		m_popRenew.m_prefabPath = "DynamicPrefabs/VIP/MyPopupContentBase";
		m_popRenew.m_bgName = "win_tipsbeijing";
	
		// Null is passed because UpdateDisplay does not read its argument.
		UpdateDisplay(null);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	//--------------------Click methods--------
	private void RegisterButtonMsg ()
	{
		GlobalMethod.RegistObjectMessage(m_btShowOtherVIP, gameObject, "ClickShowOtherPrivilege", UIButtonMessage.Trigger.OnClick, true);
	}

	private void SetVipLeftInfo ()
	{
		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(VIPData.GetGrade(), ref vipType);
		// cName is a fixed byte buffer; the UTF-8 decode keeps its trailing NUL padding, which
		// TrimEnd strips before the name is coloured with the grade's RGB values.
		m_lbVipName.text = GlobalMethod.getIDStr(VIPData.GetGrade()) + GlobalMethod.SetStringColor("您现在是 ", "934e01") + GlobalMethod.SetStringColor(Encoding.UTF8.GetString(vipType.cName).TrimEnd(new char[]{(char)0}), (int)vipType.iR, (int)vipType.iG, (int)vipType.iB, 255);
		
		if(!VIPData.IsVIPFull())
		{
			// The red hint is appended only when the player is below the top grade.
			m_lbVipName.text += "       " + GlobalMethod.SetStringColor("(提升VIP等级可获得更多特权)", "ff0000");
		}
		
		m_cLeftTime.m_eTimeType = E_TimeType.ett_ss_ff;
		// Counts down from VIPData's remaining time in the ett_ss_ff format.
		m_cLeftTime.SetTime(VIPData.GetLeftTime(), false, null);
	}

	/// <summary>
	/// Clears the slot and adds one gift item; a gift ID of 0 from VIPData falls back to the
	/// current grade's default iGiftID.
	/// </summary>
	private void InitGift()
	{
		m_itemSlot.RemoveObj(null);
		
		int id = VIPData.GetGiftID();
		if(id == 0)
		{
			id = VIPData.GetVipType().iGiftID;
		}
		
		CMD_G_ItemData sData = new CMD_G_ItemData();
		sData.iID = id;
		sData.iCount = 1;
		m_itemSlot.AddObj(sData);
	}

	private void ClickRenew ()
	{
		VIPPayPanel.Create(VIPData.GetGrade(), true);
	}

	private void ClickShowOtherPrivilege ()
	{
		VIPCheckPanel.Create(true);
	}
	
	public static void Create()
	{
		Create("VIP/VIPTimePanel");
	}

	private void BuyVIP ()
	{
		CMD_G_MasterData sData = TownMain.GetMasterInfo();
		G_VipType vipData = new G_VipType();
		ScriptInfo.GetVipTypeInfo(m_iToBuyGrade, ref vipData);
		
		// The price is stored as a negative number and negated here; e.g. iDiamod -300 with 200
		// diamonds reports a shortfall of 100.
		if (-vipData.iDiamod > sData.iDiamond) 
		{
			MessageBox.ShosLackDiamond(-vipData.iDiamod - sData.iDiamond);
		}
		else
		{
			VIPNetMsg.SendVIPRequest(VIPData.GetGrade());
		}
	}

	private void ClickRightArrow ()
	{
		if (m_iCurPage < m_iTotalPage) 
		{
			m_iCurPage ++;
		}
	}

	private void ClickGet ()
	{	
		// Only a nonzero gift ID sends the claim request; 0 shows a toast instead.
		if(VIPData.GetGiftID() != 0)
		{
			VIPNetMsg.SendVIPGiftRequest();
		}
		else
		{
			Toast.Show("今天您已领取过礼包，明天再来吧！");
		}
	}
	
	public override void	UpdateDisplay (object _obj)
	{
		m_lbPrivilege.text = VIPMain.GetVipPrivilegeDesc(VIPData.GetGrade());
		CMD_G_MasterData sPlayerData = TownMain.GetMasterInfo();
		G_NomalValue nomalValue = new G_NomalValue();
		nomalValue.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
		nomalValue.iID = (int)E_PropItemType.eDiamond;
		nomalValue.iCount = sPlayerData.iDiamond;
		// The diamond widget takes a resource-type value built from the player's current diamond
		// count.
		m_propDiamond.SetInfoNew(nomalValue);
		m_priCount.SetValue(VIPMain.GetVipRrivilegeCount(VIPData.GetGrade()).ToString());
		SetVipLeftInfo();
		InitGift();
	}
	
	private void InitBeforeClick(MyPopupList param)
	{
		// Passes false to VIPCheckPanel.Create, whereas ClickShowOtherPrivilege passes true.
		VIPCheckPanel.Create(false);
	}
	
	private void ClickPopBt(object iIndex)
	{
		// The popup hands back the chosen entry as an object that must unbox to an int grade; any
		// other type throws InvalidCastException.
		int iGrade = (int)iIndex;
		VIPPayPanel.Create(iGrade, true);
	}
}
