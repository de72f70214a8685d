// 玩家的VIP状态：等级、剩余时间、每日礼包领取状态（服务器VIP消息下发），特权取自VIP表
using UnityEngine;

/// <summary>
/// All state is static. The remaining time is counted down locally from the moment of receipt, and
/// privileges are looked up in the VIP tables for the stored grade.
/// </summary>
public class VIPData
{
	// 会员等级（0：不是会员）
	private static int m_iGrade = 0;
	// 收到时会员剩余的秒数
	private static int m_iTime = 0;
	// 收到剩余时间的时刻
	private static float m_fRecvTime = 0f;
	// 每日奖励领取状态：0-未领取，1-已领取
	private static int m_iGift = 1;

	/// <summary>
	/// 服务器下发的会员信息（SUB_G_VIP_INFO、SUB_G_VIP_RENEWALS_SUC）
	/// </summary>
	public static void SetVipInfo(int iGrade, int iTime, int iGift)
	{
		m_iGrade = iGrade;
		m_iTime = iTime;
		// realtimeSinceStartup is unaffected by timeScale, so the countdown keeps real time.
		m_fRecvTime = Time.realtimeSinceStartup;
		m_iGift = iGift;
	}

	/// <summary>
	/// 每日礼包的领取状态：0-未领取，1-已领取
	/// </summary>
	public static void SetGiftState(int iGift)
	{
		m_iGift = iGift;
	}

	/// <summary>
	/// 会员到期（或退出登录）
	/// </summary>
	public static void SetTimeOver()
	{
		m_iGrade = 0;
		m_iTime = 0;
		// m_fRecvTime is kept, but with m_iTime at 0, GetLeftTime returns 0 anyway.
		m_iGift = 1;
	}

	public static int GetGrade()
	{
		return m_iGrade;
	}

	public static bool IsVIP()
	{
		return m_iGrade > 0;
	}

	/// <summary>
	/// 是否已是最高等级的VIP
	/// </summary>
	public static bool IsVIPFull()
	{
		G_VipGradeList gradeList = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref gradeList);

		int iMaxGrade = 0;
		// The highest grade in the table is found. The IsVIP check below keeps an empty table from
		// marking a non-member as full.
		for (int i = 0; i < gradeList.iGradeNum; i++)
		{
			if (gradeList.iGradeList[i] > iMaxGrade)
			{
				iMaxGrade = gradeList.iGradeList[i];
			}
		}

		return IsVIP() && m_iGrade >= iMaxGrade;
	}

	/// <summary>
	/// 会员剩余时间（秒）
	/// </summary>
	public static int GetLeftTime()
	{
		// Received with 3600 s left at 100 s, at 400.7 s this gives 3600-300 = 3300. It is clamped
		// at 0.
		int iLeft = m_iTime - (int)(Time.realtimeSinceStartup - m_fRecvTime);
		return iLeft > 0 ? iLeft : 0;
	}

	/// <summary>
	/// 当前等级的VIP类型（不是会员时为空）
	/// </summary>
	public static G_VipType GetVipType()
	{
		G_VipType vipType = new G_VipType();
		// A non-member gets the default struct, so its fields are zero.
		if (IsVIP())
		{
			ScriptInfo.GetVipTypeInfo(m_iGrade, ref vipType);
		}
		return vipType;
	}

	/// <summary>
	/// 今天还可领取的VIP礼包，已领取或不是会员时为0
	/// </summary>
	public static int GetGiftID()
	{
		// Only a value of 0 means unclaimed.
		if (!IsVIP() || m_iGift != 0)
		{
			return 0;
		}
		return GetVipType().iGiftID;
	}

	/// <summary>
	/// 当前等级的该类特权（没有时为空）
	/// </summary>
	public static G_VipPrivilege GetPrivilegeByType(E_VIP_Define eType)
	{
		if (IsVIP())
		{
			foreach (G_VipPrivilege pri in VIPMain.GetVipPrivilegeList(m_iGrade))
			{
				if (pri.iPriType == (int)eType)
				{
					return pri;
				}
			}
		}
		// No matching privilege gives the default struct, so GetPrivilegeInfoByType returns 0.
		return new G_VipPrivilege();
	}

	/// <summary>
	/// 当前等级该类特权的数值（次数、加成），没有此特权时为0
	/// </summary>
	public static float GetPrivilegeInfoByType(E_VIP_Define eType)
	{
		return GetPrivilegeByType(eType).fPriProperty;
	}

	private static bool HasPrivilege(E_VIP_Define eType)
	{
		// A found entry carries eType's value in iPriType, while the empty default keeps 0.
		return GetPrivilegeByType(eType).iPriType == (int)eType;
	}

	/// <summary>
	/// 拥有该类特权的最低VIP等级，没有等级拥有时为VIP_NOT_THIS_PRI
	/// </summary>
	public static int GetVipGradeByPrivilegeType(E_VIP_Define eType)
	{
		G_VipPrivilege pri = new G_VipPrivilege();
		return GetVipGradeByPrivilegeType(eType, ref pri);
	}

	public static int GetVipGradeByPrivilegeType(E_VIP_Define eType, ref G_VipPrivilege privilege)
	{
		G_VipGradeList gradeList = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref gradeList);

		// Grades are scanned in table order, and the first grade that has the privilege is
		// returned and fills privilege.
		for (int i = 0; i < gradeList.iGradeNum; i++)
		{
			foreach (G_VipPrivilege pri in VIPMain.GetVipPrivilegeList(gradeList.iGradeList[i]))
			{
				if (pri.iPriType == (int)eType)
				{
					privilege = pri;
					return gradeList.iGradeList[i];
				}
			}
		}

		return (int)E_VIP_Define.VIP_NOT_THIS_PRI;
	}

	/// <summary>
	/// VIP增加的精英副本次数
	/// </summary>
	public static int GetDuplicateTimeExt()
	{
		// The float value is truncated toward zero, so 2.9 becomes 2.
		return (int)GetPrivilegeInfoByType(E_VIP_Define.VIP_PRIVILEGE_DUPLICATE);
	}

	/// <summary>
	/// VIP增加的钻石祭祀次数
	/// </summary>
	public static int GetSacrificeDiamondTimeExt()
	{
		return (int)GetPrivilegeInfoByType(E_VIP_Define.VIP_PRIVILEGE_SACRIFICE);
	}

	/// <summary>
	/// 强化免除冷却
	/// </summary>
	public static bool GetCanStrengNoCost()
	{
		return HasPrivilege(E_VIP_Define.VIP_PRIVILEGE_CLODDOWN);
	}

	/// <summary>
	/// 一键收获
	/// </summary>
	public static bool GetCanOneKeyHarvest()
	{
		return HasPrivilege(E_VIP_Define.VIP_PRIVILEGE_ONCE);
	}
}
