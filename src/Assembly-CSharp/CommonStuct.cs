using System;


/// <summary>
/// Field order and the SizeConst byte counts fix the marshaled layout: buffers of 32, 32 and 256
/// bytes follow the numeric fields, so reordering or resizing any field moves every offset after
/// it.
/// </summary>
public struct EmailDataInfo
{
	public int iIndex;
	public int iType;
	public int iBeReaded;
	public int iBeReviced;
	public int iUserID;
	/// <summary>
	/// iTime is 8 bytes wide. The five ints before it end at byte 20, so under default packing it
	/// starts at 24, after 4 padding bytes.
	/// </summary>
	public long iTime;
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[] szTitle;
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
	public byte[] szName;
	[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 256)]
	public byte[] szContent;
}

public struct EmailHeader
{
    private int iIndex;
    private int iType;
    private int iBeReaded;
}

public struct ElmAttr
{
	public int iAID;
	public float fMin;
	public float fMax;
}



/// <summary>
/// Pack = 4 caps alignment at 4 bytes, so this record is 4 + 32 + 4 = 40 bytes with no padding.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 4)]
public struct CisBase
{
    //玩家ID
    public UInt32 dwUserID;
    //名字
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] cName;
    //职业
    public int iOccupation;
};
public enum ENUM_RoleType
{
	eAnyOne = 0,
	eSage,
	eBusinessman,
	eSaintess,
	eBlacksmith,
}

public delegate void FastMoveEnd();//飞屏滚动结束回调函数

/// <summary>
/// Several names share a value: E_TEM and E_KKFRIEND are both 102011, E_101011 and E_ZIYOU both
/// 101011, E_DOUWAN and E_F_VG_2 both 502011, and E_V5_1 and E_F_VG_3 both 503011. Turning such a
/// value back into a name gives only one of each pair, and a switch cannot list both as separate
/// cases.
/// </summary>
public enum ENUM_VANDORID
{
    E_INTRACOMPATY = 0,/*<20111 内部*/
    E_DOUWAN = 502011,   /* 豆玩发行*/
    E_V5_1 = 503011,    /*V5平台*/
    E_V5_2 = 503021,    /*V5平台2*/
    E_V5_3 = 503031,    /*V5平台3*/
    E_V5_4 = 503041,    /*V5平台4*/
    E_UC = 205001,
    E_MI = 206010,       /*小米-普遍海外*/
    E_QIHOO = 207000, /*360平台*/
    E_BAIDU = 208011,     /*百度平台*/
    E_BAIFU = 209011,     /*百付平台*/
    E_WDJ = 210011,     /*豌豆荚平台*/
    E_DOWNJOY = 211011, /*当乐平台*/
    E_91HELP = 212011,/* 91助手*/
    E_TEM = 102011,   /*推广少铁匠*/
    E_ECS_1 = 107011, /*推广嘉年华1*/
    E_ECS_2 = 107021, /*推广嘉年华2*/
    E_WENWO_1 = 108011, /*推广联通手机支付，服务费1元*/
    E_WENWO_2 = 112011, /*推广联通手机支付，服务费2元*/
    E_WENWO_3 = 113011, /*推广联通手机支付，服务费3元*/
    E_ZHUOQU = 109011,  /*推广卓趣手机支付*/
    E_BUDING_1 = 110011,     /*推广补丁手机游戏平台玩家独代理版本*/
    E_BUDING_2 = 110021,  /*推广补丁手机游戏平台官方调度独代理版本*/
    E_101011 = 101011,
    E_KKFRIEND = 102011,
    E_JIGUANG = 103011,
    E_ECS_107031 = 107031,/*推广嘉年华3*/
    E_ECS_107041 = 107041, /*推广嘉年华4*/
    E_ECS_107051 = 107051, /*推广嘉年华5*/
    E_ECS_104011 = 104011,
    E_91CPT_105011 = 105011,
    E_HEFU_300101 = 300101,
    E_VG_1 = 115011, /*VG安卓库*/
    E_VG_2 = 115021, /*VG安卓库*/
    E_VG_3 = 115031, /*VG安卓库*/
    E_VG_4 = 115041, /*VG安卓库*/
    E_VG_5 = 115051, /*VG安卓库*/
    E_VG_6 = 115061, /*VG安卓库*/
    E_VG_7 = 115071, /*VG安卓库*/
    E_VG_8 = 115081, /*VG安卓库*/
    E_VG_9 = 115091, /*VG安卓库*/
    E_VG_10 = 115101, /*VG安卓库*/
    E_VG_11 = 115111, /*VG安卓库*/
    E_ZIYOU = 101011, /** 自由*/
    E_F_UC_1 = 601011, /*发行UC*/
    E_F_QIHOO_1 = 602011, /*发行QIHOO*/
    E_F_DOWNJOY_1 = 603011,/*发行DOWNJOY*/
    E_F_MI_1 = 604011,      /*发行MI*/
    E_F_WDJ_1 = 605011,     /*发行WDJ*/
    E_F_DU_1 = 606011,      /*发行DU 豆玩*/
    E_F_BAIFU_1 = 607011,   /*发行BAIFU 百付*/
    E_F_RB_1 = 608011,      /*发行RB 91*/
    E_F_JIUYI_1 = 609011,   /*发行JIUYI 机锋*/
    E_F_VG_1 = 501011, /*发行VG*/
    E_F_VG_2 = 502011, /*发行VG*/
    E_F_VG_3 = 503011, /*发行VG*/
    E_F_VG_4 = 504011, /*发行VG*/
    E_F_VG_5 = 505011, /*发行VG*/
    E_F_VG_6 = 506011, /*发行VG*/
    E_F_VG_7 = 507011, /*发行VG*/
    E_F_VG_8 = 508011, /*发行VG*/
    E_F_VG_9 = 509011, /*发行VG*/
    E_F_VG_10 = 510011, /*发行VG*/
    E_F_VG_11 = 511011, /*发行VG*/
    E_F_VG_12 = 512011, /*发行VG*/
    E_F_VG_13 = 513011, /*发行VG*/
    E_F_VG_14 = 514011, /*发行VG*/
    E_F_VG_15 = 515011, /*发行VG*/
    E_F_VG_16 = 516011, /*发行VG*/
    E_F_VG_17 = 517011, /*发行VG*/
    E_F_VG_18 = 518011, /*发行VG*/
    E_F_VG_19 = 519011, /*发行VG*/
    E_F_VG_20 = 520011, /*发行VG*/
    E_F_VG_21 = 521011, /*发行VG*/
    E_F_VG_22 = 522011, /*发行VG*/
    E_F_VG_23 = 523011, /*发行VG*/
    E_F_VG_24 = 524011, /*发行VG*/
    E_F_VG_25 = 525011, /*发行VG*/
    E_F_VG_26 = 526011, /*发行VG*/
    E_F_VG_27 = 527011, /*发行VG*/
    E_F_VG_28 = 528011, /*发行VG*/

    E_F_ZH_1 = 701011,
    E_F_ZH_2 = 701021,
};

/// <summary>
/// Values are implicit and count up from PC = 0, ending at ZH_iapppay = 24. Inserting or reordering
/// a member changes the number of every member after it.
/// </summary>
public enum ENUM_SDKAPP
{
    PC = 0/*PC*/,
    Common, /** 安卓版 ,默认为安卓版*/
    UC,/*U9平台*/
    DownJoy,/*当乐*/
    MI,/*小米平台*/
    WDJ,/*豌豆荚平台*/
    DU,/*豆玩平台*/
    Baifu,/*百付平台*/
    QiHoo,/*360平台*/
    BR,/*91平台*/
    JiuYi,/*机锋*/
    VG,/*VG海外平台*/
    ZH,/*IOS平台*/
    DianJin,/*点金*/
    Fgwan,/*飞狗玩平台*/
    Cooguo,/*酷果平台*/
    YYH,/*YY语音*/
    TTDT,/* 天天动听*/
    PipaW,/*琵琶网*/
    IFeng,/*IFeng凤凰网*/
    MM,/*MM平台*/
    Unicom,/*联通平台*/
    iapppay,//爱贝SDK
    haima,//海马SDK
    ZH_iapppay //IOSSDK
};
