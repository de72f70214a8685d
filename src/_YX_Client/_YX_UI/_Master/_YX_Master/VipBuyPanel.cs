/*
 * VIP purchase window. On Start it wires the open buttons, creates one VIPItem per grade from the
 * script table, shows the selected grade's privileges and gift, and greets the player by VIP
 * status. Clicking an item changes the shown grade. ClickOpen refuses grades below the player's
 * own; otherwise it opens VIPPayPanel for the selected grade. UpdateDisplay destroys the panel.
 */
using UnityEngine;

public class VIPBuyPanel : MasterWnd
{	
	public GameObject	m_btOpenForFriends;
	public GameObject	m_btOpen;
	public GameObject 	m_vipItemList;
	public GameObject	m_panelOpenForFriends;
	
	public UILabel		m_lbDiamod;
	public UILabel		m_lbPrivilegeInfo;
	public UILabel		m_lbPlayerName;
	public UILabel		m_lbVipName;
	public ItemSlot		m_slotGift;
	public Number		m_PriviNum;
	
	VIPItem	m_cSelectedVIP;
	
	bool m_bOpenForSelf;
	
	/// <summary>
	/// Grade currently drawn. ShowSelectedVipInfo skips its work when asked for this same grade;
	/// the field starts at 0.
	/// </summary>
	int	m_iVipGrade;
	// Use this for initialization
	void Start () 
	{
		RegisterButton ();
		
		LoadAllVipGrade ();
		ShowSelectedVipInfo (m_cSelectedVIP);
		
		m_bOpenForSelf = true;
		
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo ();
		m_lbDiamod.text = GlobalMethod.FormatValue (masterInfo.iDiamond);
		if(masterInfo.cNickName != null)
		{
			int iGrade = VIPData.GetGrade();
			// A grade of zero or less means the player is not a VIP.
			if( iGrade <=0)
			{
				m_lbPlayerName.text = "亲爱的" + masterInfo.cNickName + ",您还不是VIP会员！";
			}
			else
			{
				m_lbPlayerName.text = "您现在是" + VIPMain.GetVipName(iGrade)+"VIP会员";
			}
		}
	}
	
	void RegisterButton()
	{			
		GlobalMethod.RegistObjectMessage(m_btOpenForFriends, gameObject, "ClickOpenForFriends", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(m_btOpen, gameObject, "ClickOpen", UIButtonMessage.Trigger.OnClick);		
	}
	
	void LoadAllVipGrade()
	{
		G_VipGradeList	gradelist = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref gradelist);
		Debug.Log( gradelist.iGradeNum );
		for( int i=0;i<gradelist.iGradeNum;i++ )
		{
			VIPItem.CreateItem(m_vipItemList, gradelist.iGradeList[i],
			delegate(GameObject go)
			{			
				VIPItem vipItem = go.GetComponent<VIPItem>();		
				GlobalMethod.RegistObjectMessage(go, gameObject, "ClickVIPItem", UIButtonMessage.Trigger.OnClick);
				
				// Only the first item whose callback runs becomes the default selection and gets
				// the list mark.
				if( m_cSelectedVIP == null )
				{
					m_cSelectedVIP = vipItem;
					
					m_vipItemList.GetComponent<MarkControl>().SelectedOne( go.name );
				}
			});
		}
	}
	
	void ClickOpenForSelf()
	{
		// Start sets m_bOpenForSelf to true, and no shown code sets it false, so this returns at
		// once.
		if(m_bOpenForSelf == true)
		{
			return;
		}
		
		m_bOpenForSelf = true;
		ShowSelectedVipInfo (m_cSelectedVIP);
	}
	
	void ClickOpenForFriends()
	{
		Toast.Show("此功能尚未开通！", null, "DynamicPrefabs/UIToast/Toast");
	}
	
	void ClickOpen()
	{
		// An equal grade passes, so only grades below the player's current one are refused.
		if(m_cSelectedVIP.GetVipGrade() < VIPData.GetGrade())
		{
			Toast.Show("不能升级为低级VIP", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		VIPPayPanel.Create( m_cSelectedVIP.GetVipGrade(), true);
	}
	
	void ClickVIPItem(GameObject param)
	{
		VIPItem vipItem = param.GetComponent<VIPItem>();
		// Clicking the item already selected does nothing.
		if(m_cSelectedVIP == vipItem)
		{
			return;
		}
		
		m_cSelectedVIP = vipItem;				
		ShowSelectedVipInfo(vipItem);
	}
	
	void ShowSelectedVipInfo( VIPItem item )
	{
		if (m_iVipGrade == item.GetVipGrade())
		{
			return;
		}
		
		m_iVipGrade = item.GetVipGrade();
		m_lbPrivilegeInfo.text = VIPMain.GetVipPrivilegeDesc(m_iVipGrade);
		m_lbVipName.text = item.GetVipName() + "特权:";
		m_PriviNum.SetValue( VIPMain.GetVipRrivilegeCount(m_iVipGrade).ToString());
		// The slot is cleared, then given one of the grade's gift item. When the lookup fails it
		// is only logged, and iGiftID comes from the freshly constructed G_VipType.
		m_slotGift.RemoveObj(null);
		CMD_G_ItemData	data = new CMD_G_ItemData();
		G_VipType vipType = new G_VipType();
		if( ScriptInfo.GetVipTypeInfo(m_iVipGrade, ref vipType)==0 )
		{
			Debug.LogError("error type = " + m_iVipGrade);
		}
		
		data.iID = vipType.iGiftID;
		data.iCount = 1;
		m_slotGift.AddObj(data,null);
	}
	
	public static void Open()
	{
		Create("VIP/VIPBuyPanel");
	}
	
	void BuyVip()
	{
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		G_VipType vipType = new G_VipType();
		ScriptInfo.GetVipTypeInfo(m_cSelectedVIP.GetVipGrade() ,ref vipType);

		//如果钻石不足，则弹出钻石不足界面
		if( -vipType.iDiamod > masterInfo.iDiamond)
		{
			MessageBox.ShosLackDiamond(-vipType.iDiamod - masterInfo.iDiamond);
			return;
		}
		
		VIPNetMsg.SendVIPRequest( m_cSelectedVIP.GetVipGrade(), 0, true);	
	}
	
	void ClickShowPrivilege()
	{	
		VIPCheckPanel.Create(true);
	}
	
	public override void UpdateDisplay(object obj)
	{
		// Any display refresh closes this panel by destroying its GameObject.
		Destroy(this.gameObject);
	}
}
