// 好友数据 (CMD_G_FriendData / CMD_G_PlayerData) 的 iF_Status 值
public enum EFriendMutual
{
    FriendMutual_OnWay = 0,		// 离线 (SocialData 由成员的在线位得出 iF_Status: 在线 1, 否则 0)
    FriendMutual_Double = 1,	// 在线 (WndSocial 按 iF_Status 分成 0/1 两组, 先列 1)
}
