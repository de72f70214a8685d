// VIP表的查询：各等级的名称与特权，建筑、生产模式是否需要更高的VIP等级
using System.Collections.Generic;
using System.Text;

public class VIPMain
{
	/// <summary>
	/// 该等级拥有的全部特权
	/// </summary>
	public static List<G_VipPrivilege> GetVipPrivilegeList(int iGrade)
	{
		List<G_VipPrivilege> list = new List<G_VipPrivilege>();

		G_VipPriList priList = new G_VipPriList();
		ScriptInfo.GetVipPriList(iGrade, ref priList);
		// A privilege ID that GetVipPrivilege can't find (returns 0) is skipped, so this list can
		// be shorter than GetVipRrivilegeCount.
		for (int i = 0; i < priList.iPriNum; i++)
		{
			G_VipPrivilege pri = new G_VipPrivilege();
			if (ScriptInfo.GetVipPrivilege(priList.iPriList[i], ref pri) != 0)
			{
				list.Add(pri);
			}
		}

		return list;
	}

	/// <summary>
	/// 该等级的特权数量
	/// </summary>
	public static int GetVipRrivilegeCount(int iGrade)
	{
		G_VipPriList priList = new G_VipPriList();
		ScriptInfo.GetVipPriList(iGrade, ref priList);
		// Counts every ID in the grade's list, including any that GetVipPrivilegeList would skip.
		return priList.iPriNum;
	}

	/// <summary>
	/// 该等级的特权说明，每条一行
	/// </summary>
	public static string GetVipPrivilegeDesc(int iGrade)
	{
		StringBuilder sb = new StringBuilder();
		foreach (G_VipPrivilege pri in GetVipPrivilegeList(iGrade))
		{
			// The newline goes only between entries: one privilege gives no trailing newline, and
			// none gives an empty string.
			if (sb.Length > 0)
			{
				sb.Append("\n");
			}
			sb.Append(Converter.RealTrim(pri.cPrides));
		}
		return sb.ToString();
	}

	public static string GetVipName(int iGrade)
	{
		G_VipType vipType = new G_VipType();
		// The lookup result is not checked here, unlike in VIPItem.Ready.
		ScriptInfo.GetVipTypeInfo(iGrade, ref vipType);
		return Converter.RealTrim(vipType.cName);
	}

	/// <summary>
	/// 建筑是否已开启（不需要VIP，或当前VIP等级拥有开启它的特权）
	/// </summary>
	public static bool CheckBuildingOpenOr(int iBuildingID)
	{
		int iGrade = 0;
		return CheckBuildingOpenOr(iBuildingID, ref iGrade);
	}

	/// <param name="iGrade">开启该建筑需要的最低VIP等级</param>
	public static bool CheckBuildingOpenOr(int iBuildingID, ref int iGrade)
	{
		int iPriID = ScriptInfo.GetVipPriIDByBuildID(iBuildingID);
		// A building with no linked privilege (ID 0 or below) needs no VIP and counts as open.
		if (iPriID <= 0)
		{
			return true;
		}

		G_VipGradeList gradeList = new G_VipGradeList();
		ScriptInfo.GetVipGradeList(ref gradeList);
		// Grades are scanned in table order and the first one holding the privilege is kept; if
		// none holds it, iGrade keeps whatever the caller passed in.
		for (int i = 0; i < gradeList.iGradeNum; i++)
		{
			if (HasPrivilegeID(gradeList.iGradeList[i], iPriID))
			{
				iGrade = gradeList.iGradeList[i];
				break;
			}
		}

		// iGrade is filled even when this returns true; the answer depends only on whether the
		// player's current grade holds the privilege, not on its being at or above iGrade.
		return VIPData.IsVIP() && HasPrivilegeID(VIPData.GetGrade(), iPriID);
	}

	/// <summary>
	/// 建筑的生产模式是否已开启（所在建筑是否需要更高的VIP等级），未开启时提示
	/// </summary>
	public static bool CheckProductOpenOr(int iProductID)
	{
		G_BuildingProduct product = new G_BuildingProduct();
		ScriptInfo.GetProductTypeByProductID(iProductID, ref product);
		// Only the product's building type is used; any toast comes from CheckBuildingTypeOpenOr.
		return CheckBuildingTypeOpenOr(product.iBuildType);
	}

	/// <summary>
	/// 洞穴的探索模式是否已开启（洞穴是否需要更高的VIP等级），未开启时提示
	/// </summary>
	public static bool CheckCaveProductOpenOr(int iProductID)
	{
		// iProductID is not used; the check always covers the cave building type.
		return CheckBuildingTypeOpenOr((int)E_BuildingType.洞穴);
	}

	/// <summary>
	/// VIP可以直接查看战斗结果
	/// </summary>
	public static bool CanCheckRetNow()
	{
		return VIPData.IsVIP();
	}

	private static bool CheckBuildingTypeOpenOr(int iBuildingType)
	{
		// Each building of the type in BuildingManager.buildingDataList must be open. The first
		// one that is not shows a toast with the lowest grade that opens it and stops the check.
		// With no building of the type, the result is true.
		foreach (BuildingDataInfo info in BuildingManager.buildingDataList.Values)
		{
			if (info.iBuildingType != iBuildingType)
			{
				continue;
			}

			int iGrade = 0;
			if (!CheckBuildingOpenOr(info.iBuildingID, ref iGrade))
			{
				Toast.Show("需要VIP[ff0000]" + GetVipName(iGrade) + "[-]才能开启");
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// This is a linear search of the grade's privilege ID list.
	/// </summary>
	private static bool HasPrivilegeID(int iGrade, int iPriID)
	{
		G_VipPriList priList = new G_VipPriList();
		ScriptInfo.GetVipPriList(iGrade, ref priList);
		for (int i = 0; i < priList.iPriNum; i++)
		{
			if (priList.iPriList[i] == iPriID)
			{
				return true;
			}
		}
		return false;
	}
}
