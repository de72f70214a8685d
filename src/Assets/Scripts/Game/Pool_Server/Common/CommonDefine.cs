#if UNITY_IOS
#define UNIT_BUFF //使用固定长度缓存
#endif

using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using System.Reflection;

public class InfoDefine
{
    public const int NAME_SIZE = 32;  //角色名称长度
    public const int ACCOUNT_SIZE = 32;  //账户名称长度
    public const int ACCOUNT_SIZE_EX = 128;  //账户名称长度
    public const int PASS_WORD = 32;  //密码长度
    public const int ROOM_NAME = 32;  //桌子名称
    public const int ROOM_ADDR = 64;  //桌子密码
    public const int ADDRESS = 255;    //地址长度
    public const int IDCARDNO = 32;  //身份证号码
    public const int IPAddrEx = 64;  //IP地址长度
    public const int QQ = 32;  //QQ号码
    public const int MAIL = 32;  //邮箱
    public const int MOBILE = 16;  //号码长度
    public const int BIRTHDAY = 32;  //生日
    public const int VALIDATE = 16;  //验证码
    public const int TIME_LEN = 32;  // 时间缓冲长度
    public const int CHAT_LEN = 256;  // 聊天长度
    public const int PET_NAME_SIZE = 32;  //角色名称长度
    public const int DOWNLOAD_ADDRESS = 128;  //下载地址
    public const int EMAIL_TITLE_SIZE = 32;	//邮件标题长度
    public const int EMAIL_CONTENT_SIZE = 256;//邮件内容长度
    public const int TIME_SIZE = 32;  //时间长度
    public const int EXORDER_NO_LEN = 64; //第三方订单号
    public const int IMSI_SIZE = 16;//国际移动用户识别码
    public const int IMEI_SIZE = 24; //国际移动设备标识
    public const int MACHINE_SIZE = 32; //手机型号信息
    public const int MACHINE_NAME = 32; //手机名称信息
    public const int RESOLUTION_RATIO = 32; //像素点总数
    public const int MAC_SIZE = 32;                         //mac地址信息
    public const int OS_SIZE = 32;                          //操作系统
    public const int GAME_BROAD = 512;  //广播数量
    public const int AREA_NAME = 32;  //区服名字

    public const int FEEDBACK_CONTENT_SIZE = 256;
    public const int DESCRIPTION_SIZE = 64;

    public const int SPOT_GUARD_MEMBER = 3;//驻守队伍数，不认为拥有者
    public const int SPOT_VECTORY_SIGN_SIZE = 64;//胜利宣言
    public const int CDKEY_SIZE = 32;      //CDKEY长度
    public const int FAILED_DESC_LEN = 255;	    // 原因描述长度
    public const int HELP_SUMMON_COUNT = 6;//助战英灵
    public const int GENDER_SIZE = 16; // 用户性别信息大小

    public const int PLAT_HTTP_ADDR_SIZE = 64;                  //平台IP地址大小
    public const int ANNOUNCEMENT_CONTENT_LEN = 4096;                     //公告内容
    public const int PRESENT_DESC_SIZE = 255;    //	描述长度

    public const int PLAT_UID_SIZE = 64;                        //游戏用户UID大小
    public const int PLAT_SESSION_SIZE = 64;                    //平台认证因子大小
    public const int PLAT_TOKEN_SIZE = 128;                     //平台认证因子大小

    public const int PLAT_APIKEY_SIZE = 64;                        //游戏用户apikey大小
    public const int PLAT_APPID_SIZE = 64;                        //游戏用户apikey大小

    public const int UC_SID = 64; //	UC sid缓冲长度
    public const int UC_NICKNAME = 32; //	UC昵称缓冲长度

    public const int XM_SESSION_SIZE = 64; //	小米用户session长度.
    public const int XM_ERRMSG_SIZE = 32; //	小米返回错误码的消息体长度.

    public const int QH_CODE_SIZE = 64; //360认证返回结果的字符缓冲长度.
    public const int QH_ID_SIZE = 32;   //360用户id缓冲长度.
    public const int QH_NAME_SIZE = 32;   //360用户账户名长度.
    public const int QH_AVATAR_SIZE = 128;   //360用户头像地址长度.

    public const int QH_SEX_SIZE = 16;   //360用户性别缓冲长度.
    public const int QH_AREA_SIZE = 32;   //360用户地区缓冲长度.

    public const int QH_GRANT_TYPE_SIZE = 32; //360获取access_token接口grant type 字符串的缓冲长度.
    public const int QH_CLIENT_ID_SIZE = 64;//360获取access_token接口client id 的字符缓冲长度.
    public const int QH_CLIENT_SECRET_SIZE = 64;//360获取access_token接口Client Secret的字符缓冲长度
    public const int QH_REDIRECT_URI_SIZE = 32;//360获取access_token接口 redirect uri 的字符缓冲长度.

    public const int QH_ADDR_SIZE = 64; //360域名地址的字符缓冲长度.

    public const int QH_ACCESS_TOKEN_SIZE = 64;//360获取access_token接口返回的 access token 的缓冲长度

    public const int BAIDU_UID_SIZE = 8;//百度应用通用平台的用户的UID缓冲的长度
    public const int BAIDU_SESSION_SIZE = 64;//百度应用通用SDK登录返回的SessionId缓冲的长度
    public const int BAIDU_CMFLAG_SIZE = 3;//百度应用通用SDK登录返回的CmFlag缓冲的长度

    public const int DANGLE_APPID_SIZE = 64;//当乐AppId的长度
    public const int DANGLE_TOKEN_SIZE = 64;//当乐当前用户凭证的长度

    public const int WEIXUN_ACC_SIZE = 64;//腾讯微讯帐号的长度

    public const int WDJ_TOKEN_SIZE = 128;//豌豆荚SDK登录返回的uapToken的长度

    public const int BR_TOKEN_SIZE = 64;//非官网平台帐户token
    public const int BR_APPID_SIZE = 64;//非官网平台AppId
    public const int BR_ID_SIZE = 32;//非官网平台帐户唯一ID
    public const int BR_NAME_SIZE = 32;//非官网平台帐户昵称
    public const int BR_GENDER_SIZE = 32;//非官网平台帐户性别
    public const int BR_AVATAR_SIZE = 64;//非官网平台帐户头像URL

    public const int FGWAN_APPID_SIZE = 32;//非官网平台AppId
    public const int FGWAN_SIGN_SIZE = 64;//非官网平台帐户token
    public const int FGWAN_TOKEN_SIZE = 64;//非官网平台帐户token
    public const int FGWAN_USERID_SIZE = 32;//非官网平台帐户唯一ID
    public const int FGWAN_NAME_SIZE = 64;//非官网平台帐户昵称

    public const int COOGUO_USERID_SIZE = 32;//酷果帐户唯一ID
    public const int COOGUO_SIGN_SIZE = 32;//酷果帐户sign

    public const int AIBEI_USERID_SIZE = 32;//爱贝帐户唯一ID

    public const int PIPAW_SIGN_SIZE = 64;//啪啪玩帐户sign
    public const int PIPAW_USERID_SIZE = 32;//啪啪玩帐户唯一ID
    public const int PIPAW_TIME_SIZE = 32;//啪啪玩相关时间

    public const int IFENG_TICKET_SIZE = 128;//ifeng
    public const int IFENG_MSG_SIZE = 32;//ifeng

    //用户性别
    public const int ERROR_GENDER = 0; //错误
    public const int MAN = 1; //男
    public const int WOMAN = 2; //女

    //用户状态
    public const int UserStateFree = 0; //空闲状态
    public const int UserStatePlay = 100; //游戏状态
    public const int UserStateLeave = 200; //离开游戏(服务器使用)
    public const int UserStateMiss = 300; //掉线状态(服务器使用)

    //服务器类型
    public const int ERROR_SERVER = 0; //错误
    public const int VALIDATE_SERVER = 1; //验证服
    public const int GAME_SERVER = 2; //游戏服
    public const int PLATFORM_SERVER = 3; //平台服
    //for cnet.h
    public const int CENTER_MESSAGE = 10;  //中心服务消息
    public const int PLATFORM_MESSAGE = 50;  //平台服务消息
    public const int GAME_MESSAGE = 100;  //游戏消息
    public const int CLIENT_MESSAGE = 150;  //客户机消息
    public const int SERVER_MESSAGE = 200;  //服务器消息
    public const int VALIDAT_MESSAGE = 250;  //验证服务器消息
    public const int MAIN_MESSAGE = 10000;  //总消息

    //命令定义范围
    public const int MAIN_CENTER = 10000;  //CMD_CENTER
    public const int MAIN_PLATFORM = 20000;  //CMD_PLATFORM
    public const int MAIN_GAME = 30000;  //CMD_GAME
    public const int MAIN_CLIENT = 40000;  //CMD_CLIENT
    public const int MAIN_VALIDAT = 50000;  //CMD_VALIDAT

    //宝石上限
    public const int GEM_COUNTS = 6;

    public const int FORGE_ATTRS = 2;

    public const int MAX_SIGN_TIMES = 5;

    //每日活跃激活点
    public const int MAX_ACITVE_GRADE = 5;

    //每个背包格子里的物品个数
    public const int EACH_BAG_SLOT = 5;

    public const int EQUIPED_SKILL_COUNTS = 3;

    //英灵宝库最大格数
    public const int ELM_SLOT_COUNT = 60;

    //玩法
    public const int FLAG_SLOT_COUNT = 6;

    //军团攻城队伍数量
    public const int CLAN_CRUSADE_MEMBER = 3;

    //军团最大人数
    public const int CLAN_MAX_MEMBER = 32;

    //军团贡献值类型数
    public const int CONTRIBUTE_TYPE = 3;

    //召唤师仓库英灵最大格子数
    public const int SUMMON_MAX = 6;

    //道具
    public const int ITEM_MAGIC_BOX = 1;
    public const int ITEM_RUNE_BAG = 2;

    //英灵旗最大灵气栏
    public const int BATTLE_FLAG_ELM_COUNT = 20;

    //英灵旗吃英灵最大数量
    public const int ELM_EAT_COUNT = 60;
    //英灵旗吃化可锁定栏数
    public const int ELM_LOCK_COUNT = 4;
    //每个英灵栏的格子数
    public const int EACH_ELM_SLOT = 4;

    public const int CROSS_SERVER_FINAL_EIGHT = 8;
    public const int CROSS_SERVER_FIGHT_RECORD = 5;
    public const int CROSS_SERVER_SUPPORT_NUM = 3;
    public const int CROSS_SERVER_FINAL_EIGHT_RECORD = 7;
    /// <summary>
    /// 龙珠
    /// </summary>
    public const int DRAGON_BALL_COUNT = 7; //龙珠数量
    public const int DRAGONBALL_COSTRES_NUM = 4;//龙珠道具配置最大

    public const int APPLE_PRODUCT_ID_LEN = 64;//苹果支付ID长度
};

public class CMD_BATTLE
{
    public enum TargetType
    {
        Null = 0x0000,
        Heal    = 0x0001,
        Damage  = 0x0002,
        Critical= 0x0004,
        Dead    = 0x0008,
        SkillAffect1 = 0x0010,
        SkillAffect2 = 0x0020,
        SkillAffect3 = 0x0040,
        SkillAffect4 = 0x0080,
    }

    public const int GAME_PLAYER = 10;//游戏人数

    public const int STATUSEX = 6;//按道理装备英灵数最大应该是STAND_GU，但堆功能要求部分英灵坐站不同/同位置  
	public const int POST_COUNT = 10;//站位数量

    public const int WINER_NULL = 0x0;  //和局
    public const int WINER_RIGHT = 0x1;  //右边胜利
    public const int WINER_LEFT = 0x2;	 //左边胜利
    public const int WINER_DRAW = 0x3;  //和局

    public const int WORLD_SCENE_COUNT = 7; //世界场景数
    public const int SCENE_COUNT = 40;
    public const int SCENE_DIFFICULTY = 3;//加一个mode的单位

    public const int RECORD = 1;
    public const int REWARD = 8;
    public const int GOODS_COUNT = 16;
    public const int TEAM_NUM = 3;
    public const int FIGHTING_NUM = 5;

    public const int SKILL_ENUIP_COUNT = 12;//已装备技能栏数，（玩家已经装备的技能栏）

    public enum BulletOrbitType
    {
        Flat = 1,
        Drop = 2,
        Wave = 3,
        HalfScreen = 4,
        FlatStealth = 5,
    }
}

public class PVP_EVENT
{
    // 物品个数
    public const int PVP_GOODS_COUNT = 4;
    // 战斗个数
    public const int PVP_FIGHTING_COUNT = 5;
	// 战斗索引
	public const int PVP_FIGHTING_INDEX = 5;
    // 排行个数
    public const int PVP_RANKING_COUNT = 25;
	// 排行索引
	public const int PVP_RANKING_INDEX = 5;
    // 挑战个数
    public const int PVP_CHALLENGE_COUNT = 8;
    // 宝箱个数
    public const int PVP_CHEST_COUNT = 2;
    // 已装备的数量
    public const int EQUIPED_ITEM_COUNT = 6;
}
#region
internal class ItemStructs
{
    public static int GetItemEffect(int iID, ref G_ItemEffect gie)
    {
        int iRet = ScriptInfo.G_GetItemEffect(iID, ref gie);

        if (iRet !=1)
            Debug.LogError("error id = " + iID);

        return iRet;
    }



    //调用后清除iGroupID数组对应的记录，把得到的装备返回。
    public static List<TeamItem> GetMustDrop(int[] iGroupID)
    {
        List<TeamItem> teamItemList = new List<TeamItem>();

        G_GoodsGroup ggoodsGroup ;
        ggoodsGroup = new G_GoodsGroup();

        G_GoodsWeights ggoodWeights  ;
        ggoodWeights = new G_GoodsWeights();

        G_GoodsCount ggoodsCount;
        ggoodsCount = new G_GoodsCount();

        TeamItem teamItem;
        teamItem = new TeamItem();

        foreach(int id in iGroupID)
        {
            if(id == 0)continue;

            if (ScriptInfo.GetGoodsGroup(id, ref ggoodsGroup) == 0)
            {
                Debug.LogError("error goods group id = " + id);
                continue;
            }

            if (ScriptInfo.GetGoodsWeights(id, ref ggoodWeights) == 0)
            {
                Debug.LogError("error goods group id = " + id);
                continue; 
            }

            int drop = 0;
            foreach(int w in ggoodWeights.Weights)
            {
                if(w != 0)drop++;
            }

            if(drop <= ggoodWeights.iDropCount)
            {
                if (ScriptInfo.GetGoodsCount(id, ref ggoodsCount) == 0)
                {
                    Debug.LogError("error groupid = " + id);
                    continue;
                }

                for(int item = 0; item < ggoodsGroup.iGoodsID.Length; item++)
                {
                    if(ggoodsGroup.iGoodsID[item] != 0)
                    {
                        teamItem.iID = ggoodsGroup.iGoodsID[item];
                        teamItem.iNum = ggoodsCount.Count[item];
                        teamItemList.Add(teamItem);
                    }
                }
            }else{
                teamItemList.Clear();
                break;
            }
        }

        return teamItemList;
    }
}
#endregion

#region 战斗结构
/// <summary>
/// 战斗过程记录
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 
public struct CMD_G_FightingSave
{
    public int cbRound;			// 战斗动作
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
    public int[] cbStatus;     //英灵状态，未用
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public int[] iSkillStatusHP;   //技能类型1状态
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public int[] iSkillStatusMP;   //技能类型2状态
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CMD_BATTLE.GAME_PLAYER)]
    public int[] iReduceHP;    //减血HP
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CMD_BATTLE.GAME_PLAYER)]
    public int[] iReduceMP;    //减血MP
    public int cbAction;	    //战斗动作，1普攻，2技能
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public byte[] cbTarget;     //攻击目标
    public byte cbAttackUser;   //攻击方

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendFormat("[CMD_G_FightingSave]ROUND:{0},ATTACKER:{1},ACT:{2}"
            ,cbRound, cbAttackUser,cbAction);

        sb.Append("\nSTATUS:");
        foreach( int status in cbStatus)
            sb.Append(status).Append(' ');
        
        sb.Append("\nHP_STATUS:");
        foreach( int hpstatus in iSkillStatusHP)
            sb.Append(hpstatus).Append(' ');  

        sb.Append("\nMP_STATUS:");
        foreach( int mpstatus in iSkillStatusMP)
            sb.Append(mpstatus).Append(' ');          

        sb.Append("\nHP_REDUCE:");
        foreach( int hp in iReduceHP)
            sb.Append(hp).Append(' ');        

        sb.Append("\nMP_REDUCE:");
        foreach( int mp in iReduceMP)
            sb.Append(mp).Append(' ');        

        sb.Append("\nTARGET:");
        foreach( byte target in cbTarget)
            sb.Append(target).Append(' ');    

        return sb.ToString();
    }
};
#endregion

#region 召唤获得返回的已装备技能列表数据
// 英灵召唤
//召唤结果
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 
public struct EnuipSkillInfo
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CMD_BATTLE.SKILL_ENUIP_COUNT)]
    public int[] iSkillEquip;//装备技能1-12
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = CMD_BATTLE.SKILL_ENUIP_COUNT)]
    public int[] iSkillCount;//装备技能等级1-12

    /// <summary>
    /// 初始化
    /// </summary>
    public EnuipSkillInfo(bool flag)
    {
        iSkillCount = new int[CMD_BATTLE.SKILL_ENUIP_COUNT];
        iSkillEquip = new int[CMD_BATTLE.SKILL_ENUIP_COUNT];
    }
};
#endregion

#region 吃英灵数据包
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 

//backpack and elment block begin
public struct CMD_G_EatSomeElm
{
    public uint dwUserID;
    public int iIdxSrc;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = InfoDefine.ELM_SLOT_COUNT)]
    public int[] arrayDst;  //强行吃的灵气.

    public byte[] toBytes()
    {
        byte[] b = null;

        Converter.Pack(ref b, dwUserID);
        Converter.Pack(ref b, iIdxSrc);

        foreach (var c in arrayDst)
            Converter.Pack(ref b, c);

        return b;
    }

};

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 
public struct CMD_G_EatAllElm
{
    public uint dwUserID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] arrayLock;

    public byte[] toBytes()
    {
        byte[] b = null;

        Converter.Pack(ref b, dwUserID);

        foreach (var c in arrayLock)
            Converter.Pack(ref b, c);

        return b;
    }
};
#endregion




/// <summary>
/// 每日活跃
/// </summary>
/// 
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 
public struct CMD_G_ActiveData
{
    public int iLevel;                              //等级
    public int iActive;                             //活跃值
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = InfoDefine.MAX_ACITVE_GRADE)]
    public byte[] bReward;							// 奖励是否已领取(bit 位表示第几个阶需要参与领取)

    public CMD_G_ActiveData(int n)
    {
        iLevel = 0;
        iActive = 0;
        bReward = new byte[n];

    }
};

/// <summary>
/// /据点信息。
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 
public struct CMD_G_ResSpotInfo
{
    public uint dwUserID;
    public int iScenceID;
    public int iSpotID;
    public ResFightTeamInfo teamInfo;    //队伍信息
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = InfoDefine.SPOT_GUARD_MEMBER)]
    public ResFightTeamMemInfo[] dependPlayers;       //队员
    public ENUM_RES_SPOT_STATUS iStatuts;        //状态
    public int iResType;
    public int iResID;
    public int iOutput;
    public int iLeftProductTime;
    public int iLeftProtectTime;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string cVictorySign;
    public int iLeftOccupyTime;

    /// <summary>
    /// 初始化
    /// </summary>
    public CMD_G_ResSpotInfo(int iScenceID, int iSpotID)
    {
        this.dwUserID = 0;
        this.iScenceID = iScenceID;
        this.iSpotID = iSpotID;
        teamInfo = new ResFightTeamInfo();
        teamInfo.cName = "";
        dependPlayers = new ResFightTeamMemInfo[InfoDefine.SPOT_GUARD_MEMBER];
        for (int i = 0; i < dependPlayers.Length; i++)
        {
            dependPlayers[i].cNickName = "";
        }
        this.iStatuts = ENUM_RES_SPOT_STATUS.SPOT_IDLE;
        this.iResType = 1;
        this.iOutput = 0;
        this.iResID = 0;
        this.iLeftProductTime = 0;
        this.iLeftProtectTime = 0;
        this.cVictorySign = "";
        this.iLeftOccupyTime = 0;
    }
};



/// <summary>
/// 元素保护塔，英灵塔
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]//4字节对齐 
public struct CMD_G_ElementTowerInfo
{
    /// <summary>
    /// 选择进入塔。从客服器返回时为当前的塔。
    /// </summary>
    public int iTower;
    /// <summary>
    /// 返回的最大楼层。点击升级的层数。
    /// </summary>
    public int iFoor;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = InfoDefine.HELP_SUMMON_COUNT)]
    public ElemTowerSlotInfo[] slotInfo;

    public CMD_G_ElementTowerInfo(int iInit)
    {
        this.iTower = 0;
        this.iFoor = 0;
        this.slotInfo = new ElemTowerSlotInfo[InfoDefine.HELP_SUMMON_COUNT];
        for (int i = 0; i < slotInfo.Length; i++)
        {
            slotInfo[i].iHelpFriend = new uint[10];
            slotInfo[i].userInfo.cNickName = "";
        }
    }
};
#region //script api

public class SCPvPStruct
{
    public static int GetCSFightBet(int iRound, int iIndex, ref G_CSFightBet pCSFightBet)
    {
         return ScriptInfo.G_GetCSFightBet(iRound, iIndex, ref pCSFightBet);
    }
    public static int GetCSFinalEightReward(int iRound, int iWin, ref G_CSFinalEightReward pCSFinalEightReward)
    {
        return ScriptInfo.G_GetCSFinalEightReward(iRound, iWin, ref pCSFinalEightReward);
    }

    public static int GetCSFightInspire(int iInspireID, int iGrade, ref G_CSFightInspire pCSFightInspire)
    {
        return ScriptInfo.G_GetCSFightInspire(iInspireID, iGrade, ref pCSFightInspire);
    }
    public static int GetCSFightBetList(int iRound, ref int[] idList)
    {
        int size = Marshal.SizeOf(typeof(int));
        IntPtr ptr = Marshal.AllocHGlobal(idList.Length * size);
        int num = 0;
        try
        {
            num = ScriptInfo.G_GetCSFightBetList(iRound, ref ptr, (idList.Length * size));
            Marshal.Copy(ptr, idList, 0, num);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return num;

    }
    public static int GetCSActivityInfo(int iActiveID, ref G_CSActivityInfo pCSActivityInfo)
    {
        return ScriptInfo.G_GetCSActivityInfo(iActiveID, ref pCSActivityInfo);
    }
    public static int GetCSActivityList(ref int[] idList)
    {
        int size = Marshal.SizeOf(typeof(int));
        IntPtr ptr = Marshal.AllocHGlobal(idList.Length * size);
        int num = 0;
        try
        {
            num = ScriptInfo.G_GetCSActivityList(ref ptr, (idList.Length * size));
            Marshal.Copy(ptr, idList, 0, num);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return num;
    }

}
#endregion
#region 任务结构
public static class TaskStructs
{
    [DllImport("ScriptModule")]
    private static extern int G_GetTaskSystem(int iSubID, ref G_TaskSystem ts);
    public static G_TaskSystem GetTaskSystem(int iSubID)
    {
        G_TaskSystem ts = new G_TaskSystem();

        G_GetTaskSystem(iSubID, ref ts);
        
        return ts;
    }

}
#endregion


#region
public struct G_TowerAreaList
{
    public int iCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public int[] iList;
    public G_TowerAreaList(int iParam)
    {
        iCount = 0;
        iList = new int[10];
    }
}
#endregion

#region 客户端硬编码数据
public class VersionDefine
{
    //渠道整改临时贴
    public  static LordsProfession m_defaultPro = LordsProfession.FirePriest;

    public const int limitFrameRate = 25;
    public const int MAIN_VER = 1;
    public const int SUB_VER = 302; //每次修改后加1，用于检查重新下载最新数据文件

    private static string mstrQQ = null;
    /// <summary>
    /// QQ群号,用于兑换等需要加QQ群的指向
    /// </summary>
    public static string m_strQQ
    {
        get
        {
            if (mstrQQ == null)
            {
                mstrQQ = MetaData.getString("STR-QQ", string.Empty);            
            }
            return mstrQQ;
        }
    }

    private static string mstrTEL = null;
    public static string m_strTEL
    {
        get
        {
            if (mstrTEL == null)
            {
                mstrTEL = MetaData.getString("STR-TEL", string.Empty);            
            }
            return mstrTEL;
        }
    }
   


    //渠道名字
    public static string sdkName = string.Empty;

    private static ENUM_SDKAPP msdkApp = ENUM_SDKAPP.PC;
    public static ENUM_SDKAPP m_SDKApp
    {
        get
        {
            if (msdkApp == ENUM_SDKAPP.PC)
            {
                sdkName = MetaData.getString("SDKAPP", string.Empty);              
                if (Enum.IsDefined(typeof(ENUM_SDKAPP), sdkName))
                {
                    msdkApp = (ENUM_SDKAPP)Enum.Parse(typeof(ENUM_SDKAPP), sdkName);
                }
                else                 
                {
                    msdkApp = ENUM_SDKAPP.Common;
                }
            }

            return msdkApp;
        }
    }

    private static ENUM_VANDORID mVandor = ENUM_VANDORID.E_INTRACOMPATY;
    public static ENUM_VANDORID m_vandorID
    {
        get
        {
            if (mVandor == ENUM_VANDORID.E_INTRACOMPATY)
            {
                mVandor = (ENUM_VANDORID)MetaData.getInt("VANDOR", (int)ENUM_VANDORID.E_INTRACOMPATY);
            }
            return mVandor;
        }
    }
    
    private static uint mPort = 0;
    public static uint m_dwPlatPort
    {
        get
        {
            if (mPort == 0)
            {
                mPort = (uint)MetaData.getInt("PlatPort", 0);
            }
            return mPort;
        }
    }

    private static string mHost = null;
    public static string hostPlatform
    {
        get
        {
            if (mHost == null)
            {
                mHost = MetaData.getString("HostPlatform", string.Empty);
            }
            return mHost;
        }
    }
	
    public static string m_strTestPlatformIP = "test.platform.example";
    public static string m_platformServerIP = hostPlatform;
    public static uint m_dwPlatServerPort = m_dwPlatPort;

    public static readonly string hostPatches = hostPlatform;

    public static int APK_VER = 65838;//apk 标识版本号
    public static bool ZH_LOGIN_PANEL
    {
        get { return !SdkControl.IsValid(); }
    }
}
#endregion

#region
public class WorldBossStruct
{
    public static int GetBossBase(int iAEID, ref G_BossBase pBossBase)
    {
        return ScriptInfo.G_GetBossBase(iAEID, ref pBossBase);    
    }
    public static int GetBossAEIDList(ref int[] idList)
    {
        int size = Marshal.SizeOf(typeof(int));
        IntPtr ptr = Marshal.AllocHGlobal(idList.Length * size);
        int num = 0;
        try
        {
            num = ScriptInfo.G_GetBossAEIDList(ref ptr, (idList.Length * size));
            Marshal.Copy(ptr, idList, 0, num);
        }
        finally
        {
            Marshal.FreeHGlobal(ptr);
        }
        return num;
    }
    public static int GetBossReward(int iType,int iTop,ref G_BossReward pBossReward)
    {
        return ScriptInfo.G_GetBossReward(iType, iTop, ref pBossReward);
    }
    public static int GetBossAct(int iActType, ref G_BossAct pBossAct)
    {
        return ScriptInfo.G_GetBossAct(iActType, ref pBossAct);
    }
    public static int GetBossActEffect(int iActNum, ref G_BossActEffect pBAE)
    {
        return ScriptInfo.G_GetBossActEffect(iActNum, ref pBAE);    
    }
    public static int GetBossActMax(ref int iActMaxNum,ref int iCourageMax)
    {
        return ScriptInfo.G_GetBossActMax(ref iActMaxNum, ref iCourageMax);
    }
    public static int GetBossActHurtMax(ref float iActHurtMax)
    {
        int iActMaxNum=0,iCourageMax=0;
        if (GetBossActMax(ref iActMaxNum, ref iCourageMax) <= 0)
            return 0;

        G_BossActEffect gBAE = new G_BossActEffect();
        if (GetBossActEffect(iActMaxNum, ref gBAE) <= 0)
            return 0;
        iActHurtMax = gBAE.iAttack;
        return 1;
    }
}
#endregion
#region 按钮动画
public class DBButtonFind : MonoBehaviour
{
    const float TIME_SPACING = 0.2f;
    public GameObject goBackground;
    public GameObject goEffect;

    public bool bAnimation = false;

    private float timeDelay = 0.3f;   // 每帧间隔时间
    private int frameMax = 7;


    private Vector3 startPos;

    private float nowTimeDelay = 0;
    private int frame = 0;

    void Start()
    {
        startPos = goBackground.transform.localPosition;
    }

    void Update()
    {
        if (bAnimation)
            Animation();

    }
    void Animation()
    {
        nowTimeDelay += Time.deltaTime;

        // 为了动画暂停，用于调整位置
        if (frame == frameMax)
        {
            if (nowTimeDelay < 5)
                return;
            frame = 0;
            nowTimeDelay = 0;
        }
        goEffect.SetActive(((frame % 2 == 1) ? true : false));
        goBackground.transform.localPosition = startPos;

        if (frame == frameMax - 2)
        {
            goBackground.transform.localPosition = new Vector3(startPos.x, startPos.y - 3, startPos.z);
        }
        else if (frame == 0)
        {
            goBackground.transform.localPosition = startPos;
        }

        if (frame >= frameMax)
            frame = 0;

        if (nowTimeDelay >= timeDelay)
        {
            nowTimeDelay = 0;
            frame++;

        }
    }
    /// <summary>
    /// 开始动画
    /// </summary>
    public void StartAnimation()
    {
        bAnimation = true;
    }
    /// <summary>
    /// 停止动画
    /// </summary>
    public void StopAnimation()
    {
        bAnimation = false;
        goEffect.SetActive(false);
        goBackground.transform.localPosition = startPos;
    }
}
#endregion
#region 龙珠
public class DragonBallData
{
    private const int wishState = 127;

    public static DragonBallData myData
    {
        get
        {
            if (PlayerData.MyData[PlayerData.DragonBall] == null)
                PlayerData.MyData[PlayerData.DragonBall] = new DragonBallData();
            DragonBallData m_myData = (DragonBallData)PlayerData.MyData[PlayerData.DragonBall];
            return m_myData;
        }
    }
    public CMD_G_ActiveEventRewardUpdate activeData
    {
        get
        { 
            ActivitiesData mActiveData = ActivitiesData.GetFirstDataByType((int)ENUM_ActiveType.ACTIVE_WISHING);
            return mActiveData.GetNetData();
        }
    }
    private int ballState
    {
        get { return activeData.iActiveQuanity; }
    }
    public int GetBallState()
    { 
        return ballState;
    }
    public bool GetBallOpen(int id)
    {
        Debug.LogError(ballState + "=============");
        int k=1;
        if (id > 1)
            k = 1 << (id - 1);
        return (ballState & k) != 0;
    }
    public bool CanWising()
    {
        if (ballState == wishState)
            if (activeData.iActiveStatus != (int)ENUM_ActiveStatus.ACTIVE_RECEVED)
                return true;
        return false;
    }
    public int GetBallNum()
    {
        int n = 0;
        for (int i = 0; i < InfoDefine.DRAGON_BALL_COUNT; i++)
        {
            if (GetBallOpen(i+1))
                n++;
        }
        return n;
    }
    public bool CanFindBall()
    {
        if (activeData.iActiveStatus == (int)ENUM_ActiveStatus.ACTIVE_COMPLETED || CanWising())
            return true;
        else
            return false;

    }
    public bool WisingFinish()
    {
        if(ballState == wishState)
            if (activeData.iActiveStatus == (int)ENUM_ActiveStatus.ACTIVE_RECEVED)
            
                return true;
            
        return false;
        
    }
}


public class DragonBallSlot : MonoBehaviour
{
    public UISprite spIcon;
    public int index;
    string[] spriteName = new string[] { "icon_longzhu" };

    void Start()
    {
     
    }
    void Update()
    {

    }

    public void InitDisplay(bool bOpen)
    {
        string name = "icon_longzhu";
        name = name + index;
        if (!bOpen)
            name = name + "_1";
        spIcon.spriteName = name;
        spIcon.MakePixelPerfect(); 
    }
}
#endregion
