// 条目所示数据的类型, 即它在 ClientData (PlayerData / ClanData) 中存放的位置
public enum Entry
{
	Science = PlayerData.BLESS,			// 战队科技: PlayerData 中的 NumberScience, 键为科技ID
	ClanRecruit = ClanData.G_RECRUIT,	// 招募中的战队: ClanData.GlobalData 中的 CMD_G_FightTeamRecruit, 键为战队ID
	ClanDisplay = ClanData.MEMBER,		// 战队成员: CMD_G_FightTeamMember, 键为玩家ID
	MemberRequest = ClanData.REQUEST,	// 入队申请: CMD_G_FightTeamMember, 键为玩家ID
}
