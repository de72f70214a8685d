// Stand-in for the UC game SDK's Unity wrapper (sign-in and payment on the UC platform): no UC platform here, so no call ever signs in or pays, and no session id is given; a log-in is answered refused through the SDK's callback object.
using UnityEngine;

public static class UCGameSdk
{
    public static void setOrientation(int orientation)
    {
    }

    public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
    {
    }

    // 没有 UC 平台: 登录失败, 如 SDK 在下一帧以 UnitySendMessage 回调名为 UCCallbackMessage 的物体
    public static void login(bool enableGuest, string guestAccount)
    {
        EngineLoop.Post(delegate
        {
            GameObject receiver = GameObject.Find("UCCallbackMessage");
            if (receiver != null)
                receiver.SendMessage("OnUCGameSdkCallback", "{\"callbackType\":\"Login\",\"code\":-2,\"data\":\"无法连接UC平台\"}");
        });
    }

    public static string getSid()
    {
        // Never a session id here, since no log-in in this stub succeeds.
        return string.Empty;
    }

    public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo)
    {
    }

    public static void logout()
    {
    }

    public static void exitSDK()
    {
    }

    public static void createFloatButton()
    {
    }

    public static void showFloatButton(float x, float y, bool visible)
    {
    }
}
