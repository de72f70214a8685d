// SubCmdPS: 平台服务器的子消息号: 各渠道 SDK 登录请求 (号码同 CMD_PlatformServer, 回复是下一个号, 由 PlatformServer 交给 SdkControl.OnLoginReturn)
public enum SubCmdPS
{
    /// <summary>小米登陆验证 (回复 73)</summary>
    SUB_PS_XMLOGIN = 72,
    /// <summary>奇虎账户登录 (回复 76)</summary>
    SUB_PS_QHLOGIN = 75,
    /// <summary>当乐账户登录 (回复 91)</summary>
    SUB_PS_DLLOGIN = 90,
    /// <summary>91助手账户登入 (回复 97)</summary>
    SUB_PS_91HLOGIN = 96,
    /// <summary>点金游戏登陆 (回复 101)</summary>
    SUB_PS_DJLOGIN = 100,
    /// <summary>酷果网游戏登陆 (回复 105)</summary>
    SUB_PS_COOGUOLOGIN = 104,
    /// <summary>琵琶网游戏登陆 (回复 109)</summary>
    SUB_PS_PPWLOGIN = 108,
    /// <summary>凤凰游戏登陆 (回复 111)</summary>
    SUB_PS_IFENGLOGIN = 110,
    /// <summary>通用 SDK 游戏登陆 (回复 113)</summary>
    SUB_PS_SDKLOGIN = 112,
}
