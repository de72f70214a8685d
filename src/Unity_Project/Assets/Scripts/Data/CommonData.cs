/*
 * Declares shared data shapes for the game: structs carrying army, award, player, animation and
 * message fields, enums naming states, error codes and types, and delegate signatures used as
 * callbacks. Nothing here holds behavior or state. ArmyInfo and ActiveDsc alone declare sequential
 * layout packed to 4 bytes, so their field order and sizes fix how they map to unmanaged memory.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Security.Cryptography;

using CInt32 = System.UInt32;
using CInt64 = System.UInt64;

// All the 'data exchange' entity

#region 路径配置
#endregion

#region 常用参策恳一觉
//将毫秒格式化为时间字符串，e.g. 01:06:10:330
public delegate string DelegateMillisecondsFormat(long lMilliseconds);
#endregion

#region 玩家角色
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ArmyInfo
{
    public int iArmyID;
    public int iArmyGrade;
}

/// <summary>
/// Numbering starts at 1, so the default value 0 of this enum has no named member.
/// </summary>
public enum ArmyReturnInfo
{
    ARMY_ERROR_FOOD = 1,
    ARMY_ERROR_GOLD = 2,
    ARMY_ERROR_GOODS = 3,
    ARMY_ERROR_BUILD = 4,
    ARMY_ERROR_ARMY = 5,
    ARMY_ERROR_DATA = 6,
}

public enum BattleInitState
{
    Normal,
    BG,
    LeftData,
    RightData,
    SceneData,
    SkillEffect,          //加载技能效果
    Move,                 //移动
    MoveBack,             //移动回自身
    SkillAction,          //本体动作
    BulletMove,           //子弹动作
    BulletHit,              //子弹技能攻击
}
public struct AwardItemsInfo
{
    public int iGold;
    public int iCivi;
    public int iFood;
    public int iXp;
    public int iProp1;
    public int iPropNum1;
    public int iProp2;
    public int iPropNum2;

};
public enum AwardType
{
    eMoney = 0,
    eCivilization,
    eFood,
    eProp,
    eXP,
}

/// <summary>
/// Backed by int explicitly; NONE is 0, so a zero-initialized field reads as NONE.
/// </summary>
public enum CD_DATATYPE: int
{
    NONE = 0,		//无	
    SMITHING = 1,	//打造
    BLACKSHOP=2,//黑市
    MALLSHOP=3,//雷神之光
    FTNUMBERLEAVE = 4,//死亡试炼剩余次数
    TOP_CHALLENGE = 5,          //群雄逐鹿
}

public enum BuildingMainState
{
    eFree = 0,
    eHavest,
    eHavested,
    eUpGrading,
    eUpGraded,
    eEvent,
    eEvented,
    eEventTimeOut,
    eProducting,
    eProducted,
}



public struct CLI_Resource
{
    public G_Resource[] reses;
}

//保存建筑升级前信息
public struct BoxInfoEx
{
    public int iMapID;
    public CityObject cityObject;
}

public struct G_Player
{
    public int iPhysics;
    public int iMagic;
    public long iExp;
}

public delegate void BuildingFun(int id);
public delegate void DelegateCD_DATATYPE(CD_DATATYPE msg);
public delegate void ButtonMessageFun();
public delegate void ButtonMessageFunObj(object obj);
public delegate void ButtonMsg();
#endregion

#region XMap
public enum AniType
{
    Transform,
    Slider,
    StringNum,
}


public struct AniObject
{
    public UnityEngine.Object obj;
    public AniType type;
    public float size;
    public float alpha;
    public Vector3 originSize;
    public float startValue;
    public float finalValue;
}
#endregion

#region 消息
/// <summary>
/// Three 32-bit unsigned fields, 12 bytes in sequential order with no padding between them.
/// </summary>
internal struct CMD_Command
{
    public uint dwMainID;
    public uint dwSubID;
    public uint dwDataSize;
}
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ActiveDsc
{
    public int iType;
    /// <summary>
    /// Marshaled as a fixed inline buffer of 256 characters rather than a pointer, so the struct's
    /// unmanaged size stays constant and longer strings are cut to fit.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
	public string cBuf;
}
#endregion
