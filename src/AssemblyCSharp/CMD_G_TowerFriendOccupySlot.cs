/*
 * Notice that a friend, identified by ID and nickname, occupies a slot in a tower stage.
 */
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TowerFriendOccupySlot
{
    public uint dwFriendID;              //玩家
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cNickName;			//玩家昵称
    public int iCPID;				    //关卡ID
    public int iSlotID;				    //卡牌ID

};
