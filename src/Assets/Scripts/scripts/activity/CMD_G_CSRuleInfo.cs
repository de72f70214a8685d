// 元素之塔开宝箱任务的宝箱类型（任务参数 iParameter[MissionParameter.MIN]，GuideConfig.GuideTowerChest 用）
public struct CMD_G_CSRuleInfo
{
	public enum ENUM_OPENCHEST_CHESTTYPE
	{
		COMMON = 0,     // 通用宝箱：任务不指定宝箱类型（任务参数 0 表示不限，同 BuildingManager.FindBuilding 的 0）
	}
}
