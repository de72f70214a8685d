// 战队科技 (G_FightTeamBless.iAdditionType) 的加成类型
public enum FT_ADDITION_TYPE
{
	FIGHT_ADDITION_TYPE_OBJECT = 1,		// 建筑: iAdditionObj 为建筑类型, 加成其产量 (BlessEntry: "1.建筑")
	FIGHT_ADDITION_TYPE_ATTRIBUTE = 2,	// 属性: iAdditionObj 为兵种, 加成 iAttrID 属性 (BlessEntry: "2.道具", MasterData 按兵种计算)
}
