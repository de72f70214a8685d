/*
 * Lets a VIP player pick a higher grade and see what upgrading costs. InitDisplay waits one frame,
 * then InitPanel rebuilds the grade list with only the grades above the current one, selects the
 * first created item and shows it. ShowSelectedVipInfo stores the chosen grade in m_iVipGrade and
 * calls UpdateDisplay, which fills the name, privileges, gift, diamond balance and both prices for
 * that grade. ClickOpen passes the selected grade on to VIPPayPanel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class VIPUpgradePanel:MasterWnd
{
	public GameObject m_btOpen;
	public GameObject m_vipItemList;
	public Number m_numPri;
	public Number m_oldPrice;
	public Number m_newPrice;
	public ItemSlot m_giftSlot;
	public UILabel m_lbVipName;
	public UILabel m_lbPriInfo;
	public UILabel m_lbDiamond;
	public UILabel m_lbPlayerName;
	/// <summary>
	/// Highlighted item; set by the first item-creation callback and by ClickVIPItem.
	/// </summary>
	private VIPItem m_cSelectedVIP;
	private MyGrid m_grid;
	/// <summary>
	/// Grade currently shown; it starts at 0 and ShowSelectedVipInfo compares against it to skip
	/// redundant redraws.
	/// </summary>
	private int m_iVipGrade;
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage(m_btOpen, gameObject, "ClickOpen", UIButtonMessage.Trigger.OnClick, true);
	}
	
	public static void Create()
	{
		CreateNew("VIP/VIPUpgradePanel");
	}
	
	protected override IEnumerator InitDisplay()
	{
		// yield return 0 resumes on the next frame, so the list is built one frame after the
		// window starts.
		yield return 0;
		InitPanel();
	}
	
	public override void UpdateDisplay(object _obj)
	{
		// Closes instead of drawing when the player is not a VIP or is already at the top grade,
		// as there is no higher grade to show.
		if(!VIPData.IsVIP() || VIPData.IsVIPFull())
		{
			OnClose();
			return;
		}
		
		G_VipType sToVIP = new G_VipType();
		G_VipType sCurVIP = VIPData.GetVipType();
		
		// A 0 return is only logged; drawing continues with the default-constructed sToVIP.
		if(0 == ScriptInfo.GetVipTypeInfo(m_iVipGrade,ref sToVIP))
		{
			Debug.LogError("error type = " + m_iVipGrade);
		}
		
		m_lbVipName.text = Converter.RealTrim(sToVIP.cName) + "特权:";
		m_lbPriInfo.text = VIPMain.GetVipPrivilegeDesc(m_iVipGrade);
		m_numPri.SetValue(VIPMain.GetVipRrivilegeCount(m_iVipGrade).ToString());
		m_giftSlot.RemoveObj(null);
		CMD_G_ItemData sData = new CMD_G_ItemData();
		sData.iID = sToVIP.iGiftID;
		sData.iCount = 1;
		m_giftSlot.AddObj(sData);
		CMD_G_MasterData sPlayerData = TownMain.GetMasterInfo();
		m_lbDiamond.text = GlobalMethod.FormatValue(sPlayerData.iDiamond);
		
		if(sPlayerData.cNickName != null)
		{
			m_lbPlayerName.text = "亲爱的" + sPlayerData.cNickName + ",您现在是" + Converter.RealTrim(sCurVIP.cName) + "会员！";
		}
		
		// Prices are stored negative: the old price is the target's full cost and the new price
		// the difference, e.g. current -300 and target -800 give 800 and 500.
		m_oldPrice.SetValue((-sToVIP.iDiamod).ToString());
		m_newPrice.SetValue((sCurVIP.iDiamod - sToVIP.iDiamod).ToString());
	}

	private void InitPanel()
	{
		LoadAllVipGrade();
		// m_cSelectedVIP is set inside the item-creation callbacks; if none has set it by now, the
		// panel closes with a toast.
		if(null == m_cSelectedVIP)
		{
			OnClose();
			Toast.Show("您的Vip等级已是最高级");
		}
		else
		{
			ShowSelectedVipInfo(m_cSelectedVIP);
		}
		
	}

	private void ClickOpen ()
	{
		// Relies on a selected item; InitPanel closes the panel when there is none.
		VIPPayPanel.Create(m_cSelectedVIP.GetVipGrade(), false);
	}
	
	private void LoadAllVipGrade()
	{
		// Old items are destroyed first so repeated loads do not stack duplicates.
		GlobalMethod.DestroyChildren(m_vipItemList.transform);
		G_VipGradeList vipGradeList = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref vipGradeList);
		for (int i = 0;i < vipGradeList.iGradeNum; i++) 
		{
			// Skips the current grade and every lower one, so only upgrades are listed.
			if(VIPData.GetGrade() >= vipGradeList.iGradeList[i])
			{
				continue;
			}
			
			VIPItem.CreateItem(m_vipItemList, vipGradeList.iGradeList[i], delegate(GameObject go) 
			{
               	VIPItem sVip = go.GetComponent<VIPItem>();
				GlobalMethod.RegistObjectMessage(go, gameObject, "ClickVIPItem", UIButtonMessage.Trigger.OnClick, true);
				// Only the first item created becomes the default selection, marked in MarkControl
				// by its GameObject name.
				if(null == m_cSelectedVIP)
				{
					m_cSelectedVIP = sVip;
					m_vipItemList.GetComponent<MarkControl>().SelectedOne(go.name);
				}
            });
		}

		// The grid is looked up once and cached; SetUpdate then lays out the new children.
		if(null == m_grid)
		{
			m_grid = m_vipItemList.GetComponent<MyGrid>();
		}
		
		m_grid.SetUpdate();
	}
	
	private void ShowSelectedVipInfo(VIPItem item)
	{
		if(m_iVipGrade == item.GetVipGrade())
		{
			return;
		}
		
		m_iVipGrade = item.GetVipGrade();
		UpdateDisplay(null);
	}
	
	private void ClickVIPItem(GameObject param)
	{
		VIPItem sVip = param.GetComponent<VIPItem>();
		
		// Clicking the item that is already selected does nothing.
		if(m_cSelectedVIP == sVip)
		{
			return;
		}
		
		m_cSelectedVIP = sVip;
		ShowSelectedVipInfo(sVip);
	}
}
