/*
 * VIP status window opened through MasterWnd2. Create passes bOnlyCheck as the load parameter, and
 * Ready builds the grade list with it. In check-only mode the renew button is hidden, and the
 * labels are then filled. UpdateDisplay rewrites the greeting and diamond count from current
 * master data, then redraws the selected grade's privileges, name and duration. ClickRenew opens
 * VIPPayPanel only for grades at or above the player's own.
 */
using UnityEngine;

public class VIPCheckPanel : MasterWnd2
{
	public	UILabel		m_lbPlayerName;
	public GameObject 	m_vipItemList;
	public UILabel		m_lbPrivilegeInfo;
	public UILabel		m_lbVipName;
	public Number		m_PriviNum;
	public GameObject	m_btRenew;
	public PropItem		m_propDiamond;
	public UILabel		m_lbVIPName;
	public UILabel		m_lbVIPTime;
	
	//默认
	VIPItem			m_cSelectedVIP;
	private bool	m_bOnlyCheck;
	int				m_iVipGrade;
	
	// Use this for initialization
	void Start () 
	{
		GlobalMethod.RegistObjectMessage(m_btRenew, gameObject, "ClickRenew", UIButtonMessage.Trigger.OnClick);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public static void Create( bool bOnlyCheck ){
		MasterWnd2.Create("VIP/VIPCheckPanel", null, bOnlyCheck);
	}	
	
	void Ready( object param )
	{
		// The cast throws unless the parameter is a boxed bool, which is what Create passes.
		InitPanel((bool)param);
	}
	
	
	void InitPanel( bool bOnlyCheck ){
		m_bOnlyCheck = bOnlyCheck;
		LoadAllVipGrade ();		

		m_btRenew.SetActive(!m_bOnlyCheck);
		
		UpdateDisplay(null);
	}

	public override void UpdateDisplay( object obj )
	{
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();		
				
		if(VIPData.IsVIP())
		{					
			G_VipType vipType = VIPData.GetVipType();
			m_lbPlayerName.text =  GlobalMethod.getIDStr(VIPData.GetGrade())+GlobalMethod.SetStringColor("您现在是 ", "934e01") + GlobalMethod.SetStringColor(Converter.RealTrim(vipType.cName) , vipType.iR ,vipType.iG, vipType.iB, 255); 
			// Grades 1 and 2 also get the red hint to upgrade; grades 3 and up do not.
			if(VIPData.GetGrade() < 3)
			{
				m_lbPlayerName.text += GlobalMethod.SetStringColor("(提升VIP等级可获得更多特权)", "ff0000"); 
			}
		}
		else
		{
			m_lbPlayerName.text = GlobalMethod.SetStringColor("亲爱的" + masterInfo.cNickName + ",您还不是VIP会员！" , "934e01");
		}
		
		G_NomalValue	item =new G_NomalValue();
		item.iType = 1;
		item.iID   = 2;
		item.iCount =  masterInfo.iDiamond;
		
		m_propDiamond.SetInfoNew( item, 0, 0 );
		ShowSelectedVipInfo(m_cSelectedVIP);
		
		
	}
	
	void LoadAllVipGrade()
	{
		G_VipGradeList	gradelist = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref gradelist);
		Debug.Log( gradelist.iGradeNum );
		
		// iSelect is the player's grade minus one, floored at 0. Each item's callback compares it
		// with the loop index to pick the default.
		int iSelect = VIPData.GetGrade();
		if( iSelect > 0)
		{
			iSelect--;
		}
		
		for( int i=0 ; i < gradelist.iGradeNum; i++ )
		{
			VIPItem.CreateItem(m_vipItemList, gradelist.iGradeList[i], delegate(GameObject go)
			{			
				VIPItem vipItem = go.GetComponent<VIPItem>();	
				GlobalMethod.RegistObjectMessage(go, gameObject, "ClickVIPItem", UIButtonMessage.Trigger.OnClick);
				
				if( m_cSelectedVIP == null && iSelect == i)
				{
					m_cSelectedVIP = vipItem;
					m_vipItemList.GetComponent<MarkControl>().SelectedOne( go.name );
				}
			});
		}
	}
	void ShowSelectedVipInfo( VIPItem item )
	{
		// Unlike the buy panel, there is no same-grade shortcut, so every UpdateDisplay redraws
		// all these labels.
		m_iVipGrade = item.GetVipGrade();
		
		G_VipType vipType = new G_VipType();
		if( ScriptInfo.GetVipTypeInfo(m_iVipGrade, ref vipType)==0 )
		{
			Debug.LogError("error id = " + m_iVipGrade);
		}
		string strVipName = Converter.RealTrim(vipType.cName);
		
		m_lbPrivilegeInfo.text = VIPMain.GetVipPrivilegeDesc(m_iVipGrade);
		m_lbVipName.text = strVipName + "特权:";
		m_PriviNum.SetValue( VIPMain.GetVipRrivilegeCount(m_iVipGrade).ToString());
		
		m_lbVIPName.text = GlobalMethod.SetStringColor("续费预览：","934e01") + GlobalMethod.SetStringColor(strVipName, "1D8001");
		// iTime is shown as a number of days.
		m_lbVIPTime.text = GlobalMethod.SetStringColor("持续时间：","934e01") + GlobalMethod.SetStringColor(vipType.iTime + "天","1D8001");
		

		
	}
	
	void ClickVIPItem(GameObject param)
	{
		VIPItem vipItem = param.GetComponent<VIPItem>();
		if(m_cSelectedVIP == vipItem)
		{
			return;
		}
		
		m_cSelectedVIP = vipItem;				
		ShowSelectedVipInfo(vipItem);
	}
	
	void ClickRenew()
	{
		// An equal grade is allowed; only grades below the player's current one are refused.
		if (VIPData.GetGrade() > m_cSelectedVIP.GetVipGrade()){
			Toast.Show("只能续费同等级或更高级的VIP", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}else{
			VIPPayPanel.Create( m_cSelectedVIP.GetVipGrade(), true);
		}
	}
}
