// 世界BOSS奖励类型（WorldBossStruct.GetBossReward 的 iType，G_BossReward.iType）
public static class E_BossRank
{
	// 最后一击奖励。代码里定了的只有 1 为按排名的奖励（WorldBossRankingList），
	// WndWorldBossInfo 预览的两种固定奖励为 2、3，哪一种是最后一击没有出处，取其中第一种 2
	public const int L_AUTO = 2;
}
