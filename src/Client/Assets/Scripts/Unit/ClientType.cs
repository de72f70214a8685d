// 条目所示数据的类型, 即它在 ClanData 中存放的位置
public enum ClientType
{
    CT_CLAN = ClanData.G_LIST,          // 战队列表: CMD_G_FightTeamInfo, 键为战队ID
    CT_CLAN_INVITE = ClanData.G_INVITE, // 邀请我的战队: CMD_G_FightTeamInfo, 键为战队ID
    CT_CLAN_MEMBER = ClanData.MEMBER,   // 战队成员: CMD_G_FightTeamMember, 键为玩家ID
}
