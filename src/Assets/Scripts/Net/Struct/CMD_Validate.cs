/// <summary>
/// Integer command codes for the validation exchange: four main codes from 50001 to 50004 and sub
/// codes 251 to 260 under them. SUB_V_ENTER_GAME has the same value, 251, as
/// CMD_PlatformServer.SUB_V_VALIDATE, so a sub code only has meaning together with its main code.
/// </summary>
class CMD_Validate {
    public const int MAIN_V_CLIENT = 50001;
    public const int MAIN_V_PLATFORM = 50002;
    public const int MAIN_DB_DEVIANT = 50003;
    public const int MAIN_SERVER_DEVIANT = 50004;

    /// <summary>进入游戏</summary>
    public const int SUB_V_ENTER_GAME = 251;
    /// <summary>账户通过</summary>
    public const int SUB_V_VALIDATE_INFO = 252;
    /// <summary>账户密码通过</summary>
    public const int SUB_V_VALIDATE_SUCCESS = 253;
    /// <summary>发送玩家游戏数据</summary>
    public const int SUB_V_GAME_INFO = 254;
    /// <summary>创建角色协议</summary>
    public const int SUB_V_CREATE_ROLE = 255;
    /// <summary>创建角色失败</summary>
    public const int SUB_V_CREATE_LOST = 256;
    /// <summary>下发服务器配置</summary>
    public const int SUB_V_SERVER_TYPE = 257;
    /// <summary>角色注册成功</summary>
    public const int SUB_V_REGISTER_FINISH = 258;
    /// <summary>超时</summary>
    public const int SUB_V_TIME_OUT = 259;
    /// <summary>重复登陆</summary>
    public const int SUB_REPEAT_LOGIN = 260;
}
