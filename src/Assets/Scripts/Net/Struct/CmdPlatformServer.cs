/*
 * Defines the platform-service protocol: integer main and sub command codes, two sets of result
 * codes, and two fixed-layout structs sent as message bodies. Sub codes 51 to 113 cover
 * registration, login, account binding, version checks and login/return pairs for each channel,
 * with gaps at 77–79 and 84–89. The first result set (AccountSame to DBError) and the second
 * (BindFinish to BindLost) reuse the same small integers. For example, 0 is both AccountSame and
 * BindFinish, so a caller must know which reply it is decoding. InteropServices is imported for
 * the StructLayout and MarshalAs attributes that fix the byte layout of the structs.
 */
using System.Runtime.InteropServices;

/// <summary>平台服务网络消息定义</summary>
public class CMD_PlatformServer
{
    /// <summary>客户端主消息</summary>
    public const int MAIN_PS_CLIENT = 20001;
    /// <summary>平台校验主消息</summary>
    public const int MAIN_V_VALIDAT = 20002;

    /// <summary>下发配置</summary>
    public const int SUB_PS_SERVER_TYPE = 51;
    /// <summary>注册请求</summary>
    public const int SUB_PS_REGISTER = 52;
    /// <summary>平台注册完成</summary>
    public const int SUB_PS_REGISTER_FINISH = 53;
    /// <summary>平台请求注册失败</summary>
    public const int SUB_PS_REGISTER_LOST = 54;
    /// <summary>请求登录</summary>
    public const int SUB_PS_LOGIN = 55;
    /// <summary>同意更新游戏</summary>
    public const int SUB_PS_UPDATA_GAME = 56;
    /// <summary>游戏登录验证失败</summary>
    public const int SUB_PS_LOGIN_LOST = 57;
    /// <summary>玩家登录通过</summary>
    public const int SUB_PS_LOGIN_FINISH = 58;
    /// <summary>广播游戏页玩家离开</summary>
    public const int SUB_PS_USER_LEAVE = 59;
    /// <summary>账号验证</summary>
    public const int SUB_PS_VALIDATE = 60;
    /// <summary>快速登陆</summary>
    public const int SUB_PS_FAST_LOGIN = 61;
    /// <summary>绑定账号</summary>   
    public const int SUB_PS_BIND_ACCOUNT = 62;
    /// <summary>还原账号</summary>
    public const int SUB_PS_RETURN_BIND = 63;
    /// <summary>版本号验证</summary>
    public const int SUB_PS_VERSION_VALIDATE = 64;
    /// <summary>服务器维护</summary>
    public const int SUB_PS_SERVER_MAINTAIN = 65;
    /// <summary>请求超时</summary>
    public const int SUB_PS_OUT_TIME = 66;
    /// <summary>验证登陆连接 请求从指定服务器登陆</summary>
    public const int SUB_PS_LINK_VALIDAT = 67;
    /// <summary>更新服务器玩家数量</summary>
    public const int SUB_PS_UPDATA_PLAYERCOUNT = 68;
    /// <summary>快速登陆指定服务器</summary>
    public const int SUB_PS_FAST_LOGIN_SERVER = 69;
    /// <summary>从游戏页的UC登陆切换到游戏</summary>
    public const int SUB_PS_UCLOGIN = 70;
    /// <summary>UC登陆验证</summary>
    public const int SUB_PS_UCVALIDATE = 71;
    /// <summary>小米登陆验证</summary>
    public const int SUB_PS_XMLOGIN = 72;
    /// <summary>小米账户返回</summary>
    public const int SUB_PS_XMRETURN = 73;
    /// <summary>游戏页的广播信息</summary>
    public const int SUB_PS_GAMEBROAD = 74;
    /// <summary>奇虎账户登录</summary>
    public const int SUB_PS_QHLOGIN = 75;
    /// <summary>奇虎账户返回</summary>
    public const int SUB_PS_QHRETURN = 76;
    /// <summary>百度账户登录</summary>
    public const int SUB_PS_BAIDULOGIN = 80;
    /// <summary>百度账户返回</summary>
    public const int SUB_PS_BAIDURETURN = 81;
    /// <summary>百度端游账户登录</summary>
    public const int SUB_PS_BAIDUHELP_LOGIN = 82;
    /// <summary>百度端游账户返回</summary>
    public const int SUB_PS_BAIDUHELP_RETURN = 83;
    /// <summary>豌豆荚账户登录</summary>
    public const int SUB_PS_DANGLE_LOGIN = 90;
    /// <summary>豌豆荚账户返回</summary>
    public const int SUB_PS_DANGLE_RETURN = 91;
    /// <summary>微讯 长果苹果平台 账户登录</summary>
    public const int SUB_PS_WEIXUN_LOGIN = 92;
    /// <summary>微讯 长果苹果平台 登录返回</summary>
    public const int SUB_PS_WEIXUN_RETURN = 93;
    /// <summary>豌豆荚账户登录</summary>
    public const int SUB_PS_WDJ_LOGIN = 94;
    /// <summary>豌豆荚账户返回</summary>
    public const int SUB_PS_WDJ_RETURN = 95;
    /// <summary>91账户登入</summary>
    public const int SUB_PS_91_LOGIN = 96;
    /// <summary>91账户登入返回</summary>
    public const int SUB_PS_91_RETURN = 97;
    /// <summary>BR账户登入</summary>
    public const int SUB_PS_BR_LOGIN = 98;
    /// <summary>BR账户登入返回</summary>
    public const int SUB_PS_BR_RETURN = 99;
    /// <summary>当乐游戏戏登陆</summary>
    public const int SUB_PS_DJ_LOGIN = 100;
    /// <summary>当乐账户返回</summary>
    public const int SUB_PS_DJ_RETURN = 101;
    /// <summary>5GWAN游戏登陆</summary>
    public const int SUB_PS_5GWAN_LOGIN = 102;
    /// <summary>5GWAN账户返回</summary>
    public const int SUB_PS_5GWAN_RETURN = 103;
    /// <summary>酷果网游戏登陆</summary>
    public const int SUB_PS_COOGUO_LOGIN = 104;
    /// <summary>酷果网账户返回</summary>
    public const int SUB_PS_COOGUO_RETURN = 105;
    /// <summary>爱贝游戏登陆</summary>
    public const int SUB_PS_AIBEILOGIN = 106;
    /// <summary>爱贝账户返回</summary>
    public const int SUB_PS_AIBEIRETURN = 107;
    /// <summary>琵琶网游戏登陆</summary>
    public const int SUB_PS_PIPAW_LOGIN = 108;
    /// <summary>琵琶网账户返回</summary>
    public const int SUB_PS_PIPAW_RETURN = 109;
    /// <summary>游戏登陆</summary>
    public const int SUB_PS_IFENG_LOGIN = 110;
    /// <summary>账户返回</summary>
    public const int SUB_PS_IFENG_RETURN = 111;
    /// <summary>游戏登陆</summary>
    public const int SUB_PS_SDK_LOGIN = 112;
    /// <summary>账户返回</summary>
    public const int SUB_PS_SDK_RETURN = 113;


    /// <summary>客户端连接失败</summary>
    public const int SUB_PS_CLIENT_FAIL = 151;

    /// <summary>游戏连接请求</summary>
    public const int SUB_V_VALIDATE = 251;

    /// <summary>账号相同</summary>
    public const int AccountSame = 0;
    /// <summary>账号过短</summary>
    public const int AccountSize = 2;
    /// <summary>账号有非法字符</summary>
    public const int AccountError = 3;
    /// <summary>原账号密码错误</summary>
    public const int AccountPassError = 4;
    /// <summary>数据库返回错误</summary>
    public const int DBError = 10;

    /// <summary>绑定成功</summary>
    public const int BindFinish = 0;
    /// <summary>没有原账户</summary>
    public const int NoOldAccount = 1;
    /// <summary>新账户和老账户名称相同</summary>
    public const int NewAccountSame = 2;
    /// <summary>新账户名太小</summary>
    public const int NewAccountSize = 3;
    /// <summary>新账户错误</summary>
    public const int NewAccountError = 4;
    /// <summary>已绑定其他账户</summary>
    public const int BindLost = 5;
}

/// <summary>
/// Sequential layout with Pack = 4 keeps the fields in declaration order with at most 4-byte
/// alignment: two 4-byte ints, then inline character buffers of 32 and 255. Reordering or resizing
/// a field changes what the other end reads.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
struct CMD_PS_ClientFail
{
    public int iChannelID;                      //渠道
    public int iVersionID;                      //版本号
    /// <summary>
    /// ByValTStr with SizeConst 32 embeds a fixed 32-character buffer that includes the terminating
    /// null. At most 31 characters of cOperation are sent, and longer text is cut off.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string cOperation;                   //方式   
    /// <summary>
    /// The same rule applies to cInfo: up to 254 characters fit in the 255-character buffer.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
    public string cInfo;                        //详细说明 

    /// <summary>
    /// The flag chooses how the strings start: true sets them to empty and false leaves them null.
    /// The two ints start at 0 either way, and new CMD_PS_ClientFail() without the flag also gives
    /// null strings.
    /// </summary>
    public CMD_PS_ClientFail(bool bAuto)
    {
        iChannelID = 0;
        iVersionID = 0;
        if (bAuto)
        {
            cOperation = string.Empty;
            cInfo = string.Empty;
        }
        else
        {
            cOperation = null;
            cInfo = null;
        }
    }
}

/// <summary>
/// Body for a fast-login request: two 33-character inline strings, each holding up to 32 characters
/// plus the terminating null, followed by a LoginInfo field, laid out in sequence with 4-byte
/// packing.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CMD_PS_FastLogin
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cUserAccount;                //快速登陆时使用的账号
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string cUserPassWord;               //密码
    public LoginInfo loginInfo;

    /// <summary>
    /// bAutoArray chooses empty strings (true) or null strings (false). loginInfo is set to new
    /// LoginInfo() in both cases, so only the two strings depend on the flag.
    /// </summary>
    public CMD_PS_FastLogin(bool bAutoArray)
    {
        loginInfo = new LoginInfo();
        if (bAutoArray)
        {
            cUserAccount = string.Empty;
            cUserPassWord = string.Empty;
        }
        else
        {
            cUserAccount = null;
            cUserPassWord = null;
        }


    }
}
