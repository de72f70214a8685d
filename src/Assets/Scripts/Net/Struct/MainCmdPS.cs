// MainCmdPS: 平台服务器的主消息号 (渠道 SDK 登录走客户端主消息 20001, 与 CMD_PlatformServer.MAIN_PS_CLIENT 相同)
public enum MainCmdPS
{
    /// <summary>手机渠道 SDK 登录 (客户端主消息)</summary>
    MDM_PS_MOBILESDK = CMD_PlatformServer.MAIN_PS_CLIENT,
}
