// VIP开通/续费/升级的付款确认窗口(DynamicPrefabs/VIP/VIPPayPanel)：所选VIP等级与要付的钻石，确认后发送开通请求
using UnityEngine;

public class VIPPayPanel : MasterWnd2
{
	public UILabel m_lbVipName;
	public PropItem m_propCost;
	public GameObject m_btPay;

	private int m_iGrade;
	private bool m_bFullPrice;

	struct Param
	{
		public int iGrade;
		public bool bFullPrice;
	}

	/// <summary>
	/// 打开付款窗口
	/// </summary>
	/// <param name="iGrade">要开通的VIP等级</param>
	/// <param name="bFullPrice">true: 开通、续费，付该等级的全价; false: 从当前等级升级，付两级的差价(同 VIPUpgradePanel 显示的新价格)</param>
	public static void Create(int iGrade, bool bFullPrice)
	{
		Param p = new Param();
		p.iGrade = iGrade;
		p.bFullPrice = bFullPrice;
		// The Param struct is boxed as the window parameter and unboxed again in Ready.
		MasterWnd2.Create("VIP/VIPPayPanel", null, p);
	}

	void Start()
	{
		// ClickPay is reached by message when the pay button is clicked.
		GlobalMethod.RegistObjectMessage(m_btPay, gameObject, "ClickPay", UIButtonMessage.Trigger.OnClick);
	}

	void Ready(object param)
	{
		Param p = (Param)param;
		m_iGrade = p.iGrade;
		m_bFullPrice = p.bFullPrice;
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(object obj)
	{
		G_VipType vipType = new G_VipType();
		if (ScriptInfo.GetVipTypeInfo(m_iGrade, ref vipType) == 0)
		{
			Debug.LogError("error type = " + m_iGrade);
		}

		m_lbVipName.text = GlobalMethod.SetStringColor(Converter.RealTrim(vipType.cName), vipType.iR, vipType.iG, vipType.iB, 255);

		G_NomalValue cost = new G_NomalValue();
		cost.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
		cost.iID = (int)E_PropItemType.eDiamond;
		cost.iCount = GetCostDiamond();
		m_propCost.SetInfoNew(cost);
	}

	/// <summary>
	/// 要付的钻石 (表里的价格是负数)
	/// </summary>
	private int GetCostDiamond()
	{
		G_VipType toVip = new G_VipType();
		ScriptInfo.GetVipTypeInfo(m_iGrade, ref toVip);
		// Table prices are negative. For a grade priced -300, the full price is 300. Upgrading
		// from a current grade priced -100 costs -100 - (-300) = 200.
		if (m_bFullPrice)
		{
			return -toVip.iDiamod;
		}
		return VIPData.GetVipType().iDiamod - toVip.iDiamod;
	}

	void ClickPay()
	{
		int iCost = GetCostDiamond();
		int iDiamond = TownMain.GetMasterInfo().iDiamond;
		// If diamonds are short, the shortfall is shown and no request is sent; for example, a
		// cost of 200 with 150 owned shows 50.
		if (iCost > iDiamond)
		{
			MessageBox.ShosLackDiamond(iCost - iDiamond);
			return;
		}

		// The window closes as soon as the request is sent, without waiting for a reply.
		VIPNetMsg.SendVIPRequest(m_iGrade);
		OnButtonExit(null);
	}
}
