/*
 * Defines the fixed-layout message bodies that the client exchanges with the login and game
 * servers, along with the enums carried inside them. Structs marked [StructLayout(Sequential, Pack
 * = 4)] map field for field onto a flat block of bytes. Field order, field types and every
 * SizeConst value therefore fix the wire format, and resizing or reordering one field moves every
 * field after it. CMD_Net_Mes is the envelope that pairs a main and sub command ID with a network
 * state and raw payload bytes. The remaining structs are the typed request and reply bodies,
 * grouped by feature region. Most login requests pair provider-specific credential strings with an
 * embedded LoginInfo, and most login replies end in a 33-character cAccount.
 */
using UnityEngine;
using System.Runtime.InteropServices; 
//主动线程----------------------------------------------------
//-主程序输入队列-线程安全,可以主动发送数据.(发送--CBuffer保证线程安全)
public struct CMD_Net_Mes
{
	/// <summary>
	/// Unlike the structs below, this envelope has no layout or MarshalAs attributes, and byteData
	/// is an ordinary managed array reference.
	/// </summary>
	public uint           dwMainID;    	//主ID
	public uint				dwSubID;			//子ID
	/// <summary>
	/// dwDataSize is a separate field from byteData, so nothing in this struct keeps it equal to
	/// byteData.Length; whoever fills the envelope must set both.
	/// </summary>
	public uint				dwDataSize;		//数据大小
	public NetState			nsNet;					//网络状态
	public byte[]			byteData;			//堆栈数组
}
//-一个独立线程输入队列--非线程安全(发送)

//公用命令----------------------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_MemberName
{
	/// <summary>
	/// ByValTStr reserves a fixed buffer of SizeConst characters that includes the terminating
	/// null, so at most 31 characters survive marshaling here. Longer names are truncated rather
	/// than rejected, and the same rule applies to every ByValTStr field in this file.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string 		cName;				//成员名字
};
//网关服务器主机列表子项
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_FastLoginServer
{
	/// <summary>
	/// The message body is just one embedded Game_Server, so its layout comes entirely from that
	/// type.
	/// </summary>
	public Game_Server			GameServer;					//游戏节点
};
/// <summary>
/// Both fields take their width from Define.MAX_PATH, and the port travels as text like the IP.
/// Changing that constant changes this struct's size and the wire format.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_Server_Path
{
	//IP列表
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Define.MAX_PATH)]
	public string 		cIP;					//IP地址
	//端口列表
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)Define.MAX_PATH)]
	public string 		cProt;					//端口
};

//登录----------------------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_Login
{
	/// <summary>
	/// A width of 33 leaves room for 32 characters plus the terminator; this width recurs for
	/// account fields throughout the login messages.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cUserAccount;	//登录账户 货币名
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cUserPassWord;	//登录密码
	/// <summary>
	/// LoginInfo is embedded by value after the two string buffers. Under the default ANSI char set
	/// it starts after 66 bytes of text, plus whatever alignment its own fields need.
	/// </summary>
	public LoginInfo	loginInfo;				//登陸基本信息
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_LoginEx
{
	/// <summary>
	/// This matches CMD_PS_Login field for field, but the account buffer is widened to 128
	/// characters. Because every later offset moves, the two structs cannot be substituted for each
	/// other on the wire.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)128)]
	public string 		cUserAccount;			//登录id
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cUserPassWord;			//登录密码
	public LoginInfo	loginInfo;				//基本登陆信息
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_LoginFinish
{
	public uint dwUserID;
	/// <summary>
	/// A 16-character buffer carries at most 15 characters of cValidat after the terminator.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(16))]
	public string cValidat;	
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_LoginLost
{
	/// <summary>
	/// With a single byte field, the marshaled size is one byte; Pack = 4 only caps alignment and
	/// adds no padding here.
	/// </summary>
	public byte iLoginLost;
}

//爱贝登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_AiBeiLogin
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cUserID;			//登录id
	public LoginInfo	Logininfo;			//基本登陆信息
}
//爱贝返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_AiBeiReturn
{
	public int					iState;		//返回结果
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;  //验证结果
}

//CooGuo登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_CooGuoLogin
{
	public int			iUserID;			//玩家ID
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cTimeStamp;			//时间戳
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cSign;				//签人
	public LoginInfo	Logininfo;			//基本登陆信息
}
//CooGuo返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_CooGuoReturn
{
	public int					iState;		//返回结果
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;  //验证结果
}

//BR登陆
struct CMD_PS_BRLogin
{
	/// <summary>
	/// This struct has no StructLayout attribute, so it uses the C# defaults of sequential layout
	/// with default packing rather than Pack = 4. The token buffer holds 64 characters plus the
	/// terminator.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]//图片浏览版本需要 65长度
	public string 		cToken;			//登录id
	public LoginInfo	Logininfo;			//基本登陆信息
};
//BR返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BRReturn
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cID;  
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cName;  //用户名
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cGender;  //性别
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string cAvatar;  //头馒地址
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(32+1))]
	public string cAccount;  //服务器统一id
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_PiPaWLogin
{
	/// <summary>
	/// These widths are 32, 64 and 32 rather than 33 and 65, so after the terminator they hold at
	/// most 31, 63 and 31 characters.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string cUserName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64))]
	public string cSID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(32))]
	public string cTime;
	public LoginInfo	loginInfo;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_PiPaWReturn
{
	public int iResult;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;
};

//QH登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_QHLogin
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string 		cCode;			//登录Code
	public LoginInfo	Logininfo;			//基本登陆信息
};

//点乐登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DJLogin
{
	/// <summary>
	/// The 8-byte long leads the struct at offset 0. Elsewhere in this file, Pack = 4 caps long
	/// alignment at 4 bytes, so a long after an odd count of 4-byte fields is not pushed to an
	/// 8-byte boundary.
	/// </summary>
	public long			llID;			//登录id
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string		cSessionId;		//每次登陆生成SessionId
	public LoginInfo	Logininfo;				//基本登陆信息
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DJReturn
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;  //验证结果
};

//游娱登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_91HelpLogin
{
	public long		llID;							//用户ID
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string	cSessionID;						//用户SessionID
	public LoginInfo	loginInfo;						//基本登陆信息
};

//游娱助手返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_91Return
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;  //验证结果
}

//百度登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BaiDuHelpLogin
{
	public long			dwBaiDuUID;							//账号BAIDUID
	public LoginInfo	Logininfo;							//基本登陆信息
};

//百度助手返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BaiDuHelpReturn
{
	public long dwBaiDuUID;  //验证结果
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;
}

//百度登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_BaiDuLogin
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)64)]
	public string 		cSessionID;						//用户SessionID
	public LoginInfo	Logininfo;							//基本登陆信息
};

//百度助手返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_BaiReturn
{
	public long dwBaiduUID;  //验证结果
	/// <summary>
	/// cCmFlag holds at most two characters plus its terminator.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(2+1))]
	public string cCmFlag;    //CM标识
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;
}

//IFeng登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_IFengLogin
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)128)]
	public string 		cTicket;	//加密密码串
	
	public LoginInfo		loginInfo;			//基本登陆信息
};

//IFeng返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_IFengReturn
{
	public int iAdult;//年龄状态 1未成年 0成年
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)32)]
	public string cUserName;//用户名
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;  //验证结果
}

//当乐登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DangLeLogin
{
	public long			llMid;						//当乐用的id
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)65)]
	public string 		cToken;						//用户token值
	public LoginInfo	loginInfo;							//基本登陆信息
};

//当乐返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_DangLeReturn
{
	public long				llDLMid;						//当乐用的ID
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string			cDLUserName;					//当乐用户名
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string			cDLNickName;					//当乐用户昵称
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(16+1))]
	public string			cDLGender;						//当乐用户性别
	public int				iLevel;							//当乐用户等级
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string			cAvatarUrl;						//当乐用户头像的url
	public long				llCreateDate;					//当乐用户创建日期距1970-01-01的毫秒数
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string			cToken;							//token
	public int				iErrorCode;						//错误码0正常 1签名异常 2缺少必要参数 3其他异常 4 token 过期 5 服务器异常
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string			cAccount;  //服务器统一id
};
//5GWan登陆
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_5GWanLogin
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string 		cToken;			//登录id
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(64+1))]
	public string 		cSign;			//sig
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)(32+1))]
	public string 		cAppID;	//唯一标识符 AppID
	public LoginInfo	Logininfo;			//基本登陆信息
};
//5GWan返回
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_5GWanReturn
{
	public int iState;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cUserID;  
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 65)]
	public string cUserName;  //用户名
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string cAccount;  //服务器统一id
}

//绑定账号
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_BindAccount
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cOldAccount;				//原始账户
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string 		cNewAccount;				//目标账户
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
	public string		cNewPassWord;				//目标密码
}

#region 世界
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldInfo
{
	/// <summary>
	/// Both arrays must hold exactly seven elements when converted to native form. As a worked
	/// size, 7 bytes of bOpenScene plus 1 padding byte put iSchedule at offset 8, and its 7 ints of
	/// 28 bytes bring the total to 36 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
	public byte[]		bOpenScene;//打开的场景:0未打开,1打开
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
	public int[]		iSchedule;//进度
};

/// <summary>
/// Without a StructLayout attribute, the C# defaults apply. With only 4-byte fields, that yields
/// the same offsets as Pack = 4.
/// </summary>
public struct CMD_G_WorldReward
{
	public int iWorldSceneID;	//场景ID
	public int iRewardID;	//奖励ID
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldScene
{
	public uint		dwUserID;			//用户ID
	public int		iWorldSceneID;		//场景ID
};

/// <summary>
/// This struct also omits StructLayout. Its fields are 4-byte integers and character buffers with
/// no 8-byte members, so default packing gives the same layout as Pack = 4.
/// </summary>
public struct CMD_G_BattleResult
{
	public uint		dwUserID;			//用户ID
	public int		iGuessSceneID;		//场景ID
	public int		iSpotID;			//关卡ID
	/// <summary>
	/// Both the formation data and its flags travel as strings whose buffer width is
	/// Define.MAX_INDEX characters including the terminator.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (short)Define.MAX_INDEX)]
	public string	cIndex;				//阵法数据
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = (short)Define.MAX_INDEX)]
	public string	cFlag;				//阵法标记
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossUserInfo
{
	public uint 	dwUserID;		//用户ID
	/// <summary>
	/// The nickname is kept as 32 raw bytes rather than a marshaled string, so marshaling does no
	/// terminator handling or text conversion; the reader must decode the bytes. As a worked size,
	/// 4 + 32 + 4 + 4 + 4 gives 48 bytes per entry.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[] 	cNickName;		//用户昵称
	public int 		iRanking;		//当前名次、0为没有排名
	public int 		iHurtValue;		//当前伤害
	public float 	fHurtPercent;	//伤害比
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossOtherInfo
{
	public int 		iBattleTime;	//挑战时间
	public int 		iActCoolTime;	//世界BOSS活动CD
	public int 		iEncourageCount;//鼓舞次数
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossEncourage
{
	public uint		dwUserID;			//当前玩家ID
	public int 		iEncourageType;		//鼓舞类型
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossEncourageResult
{
	public uint		dwUserID;			//当前玩家ID
	public int 		iEncourageType;		//鼓舞类型
	public int 		iEncourageCount;	//鼓舞次数
};

public struct CMD_G_WorldBossInfo
{
	public int 		iActivityID;		//活动ID
	/// <summary>
	/// The list is fixed at 11 entries of 48 bytes each, so it takes 528 bytes after the 4-byte
	/// iActivityID, for 532 in total. Unused slots still occupy space, and the array must have
	/// exactly 11 elements when written.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
	public CMD_G_WorldBossUserInfo[] userInfo;//已挑战列表
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossCurrInfo
{
	public int 		iHP;				//剩余HP(百分比*100(支持小数点后两位作为分后面的数字))
	/// <summary>
	/// This has the same shape and 532-byte size as CMD_G_WorldBossInfo, with iHP in place of the
	/// activity ID.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
	public CMD_G_WorldBossUserInfo[] userInfo;//已挑战列表
};

/// <summary>
/// Three ints make this unit 12 bytes, which sets the stride of the reward arrays that embed it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossRewardUnit				// 世界BOSS单次奖励
{
	public int		iType;			// 类型
	public int		iPropID;		// 道具ID
	public int		iPropNum;		// 道具数量
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossActiveReward
{
	/// <summary>
	/// The reward array must hold exactly three units. At 12 bytes each they occupy 36 bytes, so
	/// dwLastUID starts at offset 36.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public CMD_G_WorldBossRewardUnit[] reward;//奖励列表
	public uint				dwLastUID;			// 玩家自己的UID
	/// <summary>
	/// Here the killer's nickname is a marshaled string, whereas CMD_G_WorldBossUserInfo keeps its
	/// nickname as raw bytes, so the two nicknames reach managed code in different forms.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string cLastNickName;	//击杀的玩家昵称
	public int 				iHurtValue;			// 玩家自己的伤害
	public float 			fHurtPercent;		// 玩家自己的伤害百分比
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossFail
{
	public int 				iFailCode;		//失败原因
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossBattle
{
	public uint 	dwUserID;	//用户ID
	public int		iFlag;		//挑战场次
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldBossBattleReward
{
	public int 		iHurt;			//伤害
	public int 		iDiamod;		//砖石数量
	public int 		iGold;			//金币数量
	public int 		iCurrentExp;	//玩家经验
	public int 		iCurHp;	//boss
};

#endregion
//竞技
#region 竞技


[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipRenewal
{
	public uint		dwUserID;		//用户ID
	public int		iType;			//续费类型
	public int 		iItemID;		//续费道具ID(
};

//续费成功
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipRenewalSuc
{
	public uint 	dwUserID;		//用户ID
	public int		iGrade;			//会员等级
	public int 		iTime;			//时间
	public int 		iDiamod;		//钻石数量
	public int 		iGift;			//每日奖励领取状态(会员信息专用)
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipExpire // 会员过期
{
	public uint dwUserID;		//用户ID
	public int iGrade;			//续费等级
	public int iTime;			//续费时间(单位,天)
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipRequest
{
	public uint 	dwUserID;		// 用户ID
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_VipInfo
{
	public uint 	dwUserID;		// 用户ID
	public int 	iGrade;			// 会员等级
	public int 	iTime;			// 会员剩余天数
	public int 	iGift;			// 每日奖励领取状态：0-未领取，1-已领取
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UserInfo
{
	public uint 	dwUserID;								//用户dwUserID
	public int							iGrade;								//用户等级
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string		cUserName;								//主角名字
	public int							iRank;								//队伍排名
	public int							iOccupation;						//主角OccupationID
	/// <summary>
	/// Both equipment arrays are fixed at six entries and must be allocated at that length before
	/// marshaling. Their element types decide most of this struct's size.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_ItemData[] 			EquipedItemData;					//已经装备的道具
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public CMD_G_EquipData[]			EquipmentInfo;						//装备信息
};

//装备出错提示
public enum ENUM_EquipFail
{
	/// <summary>
	/// The first group numbers itself implicitly, from EquipFail_Sucess = 0 through
	/// EquipFail_ZhouMaiNotStart = 10.
	/// </summary>
	EquipFail_Sucess,			//成功
	EquipFail_NoEquipItem,		//道具不存在
	EquipFail_NotEquipItem,		//非装备道具
	EquipFail_CanNotUse,		//无法穿着
	EquipFail_NullityRid,		//角色无效
	EquipFail_NullityItem,		//道具信息无效
	EquipFail_NullityTable,		//装备位异常
	EquipFail_InfoNot,			//装备信息读取失败
	EquipFail_LevelLimit,		//等级不足
	EquipFail_RankLimit,		//品阶不足
	EquipFail_ZhouMaiNotStart,	//灌体周脉未开启
     /// <summary>
     /// The explicit -1 restarts numbering, giving EEF_SUCCESS = 0 through EEF_NO_EQUIP = 4, which
     /// overlap the first group's values. For example, 2 is both EquipFail_NotEquipItem and
     /// EEF_LEVEL_LOW, so a raw code alone does not say which group it belongs to. Such values
     /// cannot appear twice as switch case labels, and calling ToString on them may return either
     /// name.
     /// </summary>
     EEF_DATA_ERROR = -1,
	 EEF_SUCCESS, //使用成功
	 EEF_REPEAT, //修改等级不能跟数据库一样
	 EEF_LEVEL_LOW, //玩家等级过低无法使用
	 EEF_STATE, //FB_MODIFY_FAIL
	 EEF_NO_EQUIP //此类物品无法使用
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ViewUser
{
	public uint 	dwUserID;			// 请求的玩家ID
	public uint 	dwDstUserID;		// 目标玩家ID
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ViewRefresh
{
	public uint 		dwUserID;			//当前玩家ID
	public int 		iDiamond;			//砖石消耗
	/// <summary>
	/// The offsets are 0 for the uint, 4 for the int and 8 for the long, for 16 bytes in total.
	/// Offset 8 is already 8-aligned, so the packing cap changes nothing here.
	/// </summary>
	public long 	lCoolTime;			//冷却时间
}

#endregion
//-装备子界面
#region 
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ItemAmountChange
{
	public uint 		dwUserID;					//玩家ID
	public ST_Item      item;						//道具
} // 道具数量
#endregion

//-宝石镶嵌
#region 
public struct CMD_G_RefiningEnhanceMoney
{
	/// <summary>
	/// Neither refining struct has a StructLayout attribute, but each holds only ints, so the
	/// defaults match Pack = 4.
	/// </summary>
	public int iType;							// 消耗类型
	public int iMoneyType;						// 金钱类型
	public int iCount;							// 消耗数量
};

public struct CMD_G_RefiningEnhanceCost
{
	public int iType;							// 消耗类型
	public int iItemID;							// 道具ID
	public int iItemCount;						// 道具数量
	public int iEquipID;						// 当前装备ID
};
#endregion

//-神兵
#region 
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpdataArmyInfo
{
	public uint 		dwUserID;		//玩家ID
	public int 		iOldArmyID;		//神兵ID
	public int			iFood;			//吞噬神兵获得食灵
	public int			iGold;			//吞噬神兵获得金币
	public ArmyInfo   Armyinfo;
};
#endregion

//-神兵界面
#region 子界面-神兵界面
#endregion

//-物品
#region 道具宏定义

// 道具ID列表
public enum ENUM_ItemServerID
{
	/// <summary>
	/// The values are explicit and non-contiguous, with -1 marking an empty slot. Casting any other
	/// item ID to this enum produces an unnamed value unless it equals one of the listed numbers
	/// exactly.
	/// </summary>
	SroverID_Null	= -1,	// 空道具
	SroverID_Gold = 101000,			// 金币
	SroverID_Talent = 102000,		// 体力
	SroverID_Diamond = 103000,		//钻石
};
#endregion

#region 使用道具
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UseItem
{
	public uint 		dwUserID;					//用户ID
	public int		iIndex;						//位置
	public int		iCount;						//数量
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UseItemSuc
{
	public uint 		dwUserID;					//用户ID
	public uint             key;
	public int 		iIndex;						//位置
	public int 		iItemID;						//道具ID(删除item时为0)
	public int 		iCount;						//物品数量；
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UseItemFail
{
	public uint 		dwUserID;					//用户ID
	public ENUM_UseItemFail			enFail;		//失败原因
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UserItemBuff
{
	public uint 		dwUserID;					//用户ID
	public int 		iGroup;						//数量
	public int 		iID;						//道具ID(详细查看LiBaoTable.XML中的ID)
	/// <summary>
	/// After three 4-byte fields, Pack = 4 places leftTime at offset 12 for a 20-byte struct.
	/// Default packing would move it to offset 16 and make the struct 24 bytes, which is why the
	/// attribute matters here.
	/// </summary>
	public long 	leftTime;						//剩余时间
};
#endregion
//-任务
#region 

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerRaidsApply
{
	public uint		dwUserID;			// 玩家UID
	public int 	iBeginCPID;			// 找回的起始关卡
	public int 	iEndCPID;			// 找回的结束关卡
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerSlotAwardGet
{
	public uint		dwUserID;			// 玩家UID
	public int 	iFloor;				// 层
	public int 	iSlot;				// 槽位索引
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerTreasureAbandon
{
	public uint		dwUserID;			//玩家ID
	public int 	iCPID;				//关卡ID
	public int 	iTreasureID;			//宝箱ID
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerUseTreasure
{
	public uint		dwUserID;			//玩家ID
	public int 	iCPID;				//关卡ID
	public int 	iTreasureID;			//宝箱ID
	public int 	iUseType;				//使用方式(0免费, 1钻石)
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerPassReward
{
	public CMD_G_NormalReward		gReward;			//通关奖励的宝箱信息
	public int 					iCPID;				//宝箱关卡
	public int 					iScore;				//剩余生命的积分
	public int 					iTreasure;			//剩余的宝箱数量
	/// <summary>
	/// iItemID and iItemNum are both fixed at four entries and must each be allocated at that
	/// length before the struct is marshaled.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]				iItemID;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public int[]				iItemNum;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerSlotReward
{
	public CMD_G_NormalReward	gReward;			// 获得的奖励
	public int 				iFloor;				// 层
	public int 				iSlot;				// 槽位
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerTreasureReward
{
	public CMD_G_NormalReward	gCost;				// 消耗
	public CMD_G_NormalReward	gReward;			// 获得的奖励
	public int 				iCPID;				// 关卡ID
	public int 				iTreasureID;		// 宝箱ID
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TowerSlotAward
{
	public uint			dwUserID;			// 找回的玩家ID
	public int 		iFloor;				// 领取的爬塔层
	public int 		iSlot;				// 领取的槽位
	/// <summary>
	/// This reward uses G_NormalReward, a different type from the CMD_G_NormalReward embedded in
	/// the other tower replies, so its size follows that type.
	/// </summary>
	public G_NormalReward		gReward;			// 展示的奖励，最大3个
};

#endregion
#region 成就
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TurntableInfo {
	public int iTurntableID;							// 限时礼包ID
	public int iCount;									// 抽奖次数
	public int iOpen;
	/// <summary>
	/// The reward array must always be allocated with 14 elements, even when fewer rewards are
	/// meaningful, because the marshaled layout reserves all 14 slots.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
	public G_NomalValue[] reward;						// 限时礼包奖励，最多14个
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TurntableDrawRequest {
	public uint dwUserID;								// 用户ID
	public int iTurntableID;							// 面板商品ID
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_TurntableBroadcast {
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string cNickName;							// 玩家昵称
	public int iTurntableID;							// 面板商品ID
	public G_NomalValue reward;						// 玩家获得的奖励
};


#endregion
#region 充值
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipRewardRequest {
	public uint dwUserID;  //领取用户编号
	public int iType;  //Worship_Type_XuNi虚拟商店 Worship_Type_ZuanShi钻石商店 Worship_Type_TiLi体力商店
}

//膜拜领取状态
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipStatusUpdate
{
	public int	iType;//领取类型
	public int iStatus;//领取状态
	public int iXp;
};

//膜拜奖励
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipReward
{
	public int	iType;//领取类型
	public int iGold;//金币
	public int iFood;//食灵
	public int iXp;//经验	
	public int iDiamod;//钻石
	public int iTalent;//体力
};

//膜拜数量改变
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipCountUpdate
{
	public int	iType;//领取类型
	public int iCount;//已经购买数量
};

//膜拜消耗
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorshipCost
{
	public uint 		dwUserID;					//用户ID
	public int			iType;						//膜拜类型
	public int			iItemID;					//消耗道具ID
	public int			iNum;						//消耗道具数量
};
#endregion
#region 城池
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_GesSpotBase
{
	public int iScenceID;
	public int iSpotID;
};
#endregion
#region 充值
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_ShopExchangeRequest
{
	public uint dwUserID;  //领取用户编号
}
#endregion
#region 建筑
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuild {
    public uint dwUserID;
    public int iBuildID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildSpeedUp {
    public uint dwUserID;
    public int iBuildID;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildSpeedUpFail {
    public uint dwUserID;
    public int iBuildID;
    public ENUM_UpgradeBuildSpeedUpFail ubsf;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildSpeedUpSuc {
    public uint dwUserID;
    public int iBuildID;
    public int iDiamod;
};
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingData {
    public int iID;                                    //!< 建筑ID
    public int iNeedLastingTime;    //!< 当前升级所需时间
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingFail {
    public uint dwUserID;
    public int iBid;
    public ENUM_UpgradeBuildingFail cbfCode;
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingFinish {
    public uint dwUserID;
    public int iBID;
    public int iGrade;
    public int iMaxWorker; //玩家建筑系统建筑最大工人数目
    /// <summary>
    /// iWorker is uint here but int in CMD_G_UpgradeBuildingSuc. Both take four bytes, so offsets
    /// agree, but the value is read as unsigned in this struct.
    /// </summary>
    public uint iWorker;   //玩家人物在建筑系统剩余工人数目
    public int iCivil; //玩家人物在建筑系统总的市民数量
    public int iXP; //玩家人物游戏经验
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_UpgradeBuildingSuc {
    public uint dwUserID;
    public int iBID;
    public int iLastingTime;  //升级剩余时间
    public int iGold;
    public int iDiamod;
    public int iMaxWorker; //玩家建筑系统建筑最大工人数目
    public int iWorker;   //玩家人物在建筑系统剩余工人数目
    public int iFood;      //玩家人物在建筑系统剩余食灵
    public int iCiviNum; //玩家人物在建筑系统总的市民数量
};




#endregion
#region 聊天
/// <summary>
/// The values are implicit, running from SendAll = 0 to SendArm = 5. Inserting or reordering a
/// member shifts every later number that the other side expects.
/// </summary>
public enum ENUM_SendChatType
{
	SendAll, 	// 发送给所有
	SendSelf,	// 用于发送给自己的内容，通过服务器转发，各种系统公告等，
	SendFriend,	// 发送给一个好友
	SendWorld,	// 发送给同一世界玩家
	SendTeam,	// 发送给组队
	SendArm,	// 发送给帮派
};

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_G_WorldChat
{
	public uint 		dwUserID;					// 发送聊天的玩家
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string		cUserNickName;				// 发送聊天的玩家名称
	/// <summary>
	/// Under the default ANSI char set, the 32-character name and 256-character chat buffers give 4
	/// + 32 + 256 = 292 bytes. Chat text longer than 255 characters is cut off during marshaling.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
	public string		cChat;						// 聊天内容
};
#endregion
