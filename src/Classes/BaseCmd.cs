/*
 * Defines message structs and two chat enums; the StructLayout and MarshalAs attributes fix each
 * struct's exact byte image, so the interop marshaller can copy it to or from a raw buffer. Every
 * struct uses sequential layout with Pack=4, so fields sit in declaration order and none is
 * aligned past four bytes, which lets a long start at offset 4. Each string field is an inline
 * fixed character buffer of SizeConst characters that always ends in a null.
 */
using UnityEngine;
using System.Runtime.InteropServices;


[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_QHReturn
{
    /// <summary>
    /// ByValTStr with SizeConst=33 reserves 33 characters and the marshaller writes a terminating
    /// null, so at most 32 characters of cID survive and longer strings are cut. With the default
    /// Ansi character set, the seven buffers here total 33+33+129+17+33+65+33 = 343 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cID;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cName;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=129)]
    public string cAvatar;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=17)]
    public string cSex;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cArea;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=65)]
    public string cAccessToken;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cAccount;
}
/// <summary>
/// Values follow declaration order from TOTAL=0 to NUL=5, so inserting a member shifts every later
/// number.
/// </summary>
public enum ChatChannelType
{
    TOTAL,
    WORLD,
    SYSTEM,
    PRIVATE,
    TEAM,
    NUL//空置类型
}
/// <summary>
/// Shared names carry different numbers in ChatChannelType: WORLD is 0 here but 1 there, PRIVATE is
/// 1 versus 3, and TEAM is 2 versus 4, so a plain cast between the two enums lands on a different
/// name.
/// </summary>
public enum ChatShortCutType
{
    WORLD,
    PRIVATE,
    TEAM
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_Register
{
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cUserAccount;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cUserPassWord;
    public LoginInfo loginInfo;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_RegisterLost
{
	public byte iRegisterLost;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_PS_ReturnBind
{
    public byte cbReturnBind;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_UCLogin
{
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=64)]
    public string cSid;
    public LoginInfo loginInfo;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_UCReturn
{
	/// <summary>
	/// Pack=4 puts iUcId at offset 4, right after iState, rather than at 8. cNickName follows at 12
	/// (32 bytes, up to 31 characters) and cAccount at 44, and the struct is padded from 77 to 80
	/// bytes.
	/// </summary>
	public int iState;
	public long iUcId;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)]
    public string cNickName;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cAccount;
};
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_UpdataGame
{
    public byte cTotalServerNum;
    public Game_Server GameServerList;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_Validate
{
	/// <summary>
	/// Layout trace: iUserID takes 0..3, highValidate 4..11, lowvalidate 12..19, bFreeze 20 and
	/// bTalk 21. Two padding bytes then put iAdmin at 24 and iFirstLogin at 28, for 32 bytes in
	/// all.
	/// </summary>
	public uint iUserID;
	public long highValidate;
	public long lowvalidate;
    public byte bFreeze;
    public byte bTalk;
    public int iAdmin;
    public int iFirstLogin;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_PS_VersionValidate
{
	public int iVersion;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cMachineID;
    public int iChannleID;
}
[StructLayout(LayoutKind.Sequential ,Pack=4)]
public struct CMD_PS_VersionValidateFinsh
{
	/// <summary>
	/// The three buffers hold at most 127, 127 and 512 characters. After the four-byte iVersion the
	/// struct comes to 4+128+128+513 = 773 bytes, padded to 776.
	/// </summary>
	public int iVersion;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=128)]
    public string cThunkAddress;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=128)]
    public string cArtAddress;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=513)]
    public string cGameBroad;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_PS_WDJLogin
{
	public long llid;
	[MarshalAs(UnmanagedType.ByValTStr,SizeConst=129)]
	public string cToken;
	public LoginInfo Logininfo;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_PS_WDJReturn
{
	public int iState;
	public long llid;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cAccount;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_PS_WeiXunGameLogin
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cLoginID;
    public LoginInfo loginInfo;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_PS_WeiXunReturn
{
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cAccount;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
public struct CMD_PS_XMLogin
{
    public long iXMId;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cErrcode;
    [MarshalAs(UnmanagedType.Struct)]
    public LoginInfo loginInfo;
    
   
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
public struct CMD_PS_XMReturn
{
	public long iErrcode;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cErrMsg;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cAccount;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_PS_sdkLogin
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cSdkName;
    public LoginInfo loginInfo;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_PS_sdkReturn
{
	public int iCode;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string cUserName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_PS_sdkReturnEx
{
	/// <summary>
	/// This struct matches CMD_PS_sdkReturn field for field, except that cAccount grows from 33 to
	/// 128 characters. Their byte images are 4+32+33 = 69 (padded to 72) and 4+32+128 = 164 bytes,
	/// so neither can be read as the other.
	/// </summary>
	public int iCode;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string cUserName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
	public string cAccount;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
public struct CMD_S_Server_Type
{
    /// <summary>
    /// This struct and CMD_V_ServerType have the same fields but different buffer sizes. Here
    /// cServerName spans 1..32 and cServerAddr 33..96, so wPort aligns to 98 and the struct is 100
    /// bytes. The other uses 33 and 65 characters, which puts wPort at 100 and makes it 102 bytes.
    /// </summary>
    public byte cbServerType;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cServerName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cServerAddr;
    public ushort wPort;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
public struct CMD_TeamFighting
{
    public int bCompression;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_V_CreateLost
{
    public byte cbCreateLost;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_V_CreateRole
{
    /// <summary>
    /// Trace: dwUserID sits at 0, dwGameID at 4, cUserName at 8..40, cProfession at 41, cImsi at
    /// 42..58 and cImei at 59..83, for 84 bytes. cImsi keeps at most 16 characters and cImei at
    /// most 24.
    /// </summary>
    public uint dwUserID;
    public uint dwGameID;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cUserName;
	public byte cProfession;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=17)]
    public string cImsi;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=25)]
    public string cImei;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_V_CreateRoleFail
{
    public byte cbErrorID;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_V_CreateRoleSuccess
{
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cName;
    public byte iSex;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cServerName;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cReverse;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_V_EnterGame
{
    /// <summary>
    /// dwUserID and iSid fill the first 8 bytes, so the two validate halves start at 8 and 16 and
    /// the message is 24 bytes.
    /// </summary>
    public uint dwUserID;
    public int iSid;
	public long highValidate;
	public long lowvalidate;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_V_EnterGameSuccess
{
    public uint dwUserID;
	public long highValidate;
	public long lowvalidate;
    public Game_Server GameServer;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_V_GameInfo
{

    public uint dwGameID;
    public long highValidate;
    public long lowvalidate;
    public Game_Server GameServer;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
struct CMD_V_LeaveGame
{
	public uint dwUserID;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_V_Login
{
    Game_Server GameServer;
    int iGameServerCount;

}
[StructLayout(LayoutKind.Sequential, Pack=4)]
public struct CMD_V_Login_Finish
{
	int	iUserID;
}
[StructLayout(LayoutKind.Sequential, Pack=4)]
public struct CMD_V_Login_Updat
{
	Game_Server GameServerList;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_V_ServerType
{
    public byte cbServerType;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=33)]
    public string cServerName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
    public string cServerAddr;
    public ushort wPort;
}
[StructLayout(LayoutKind.Sequential,Pack=4)]
struct CMD_V_ValidateInfo
{
    /// <summary>
    /// dwGameID takes four bytes and cbValidatInfo one, then Pack=4 pads the struct to 8 bytes.
    /// </summary>
    public uint dwGameID;
    public byte cbValidatInfo;
}
