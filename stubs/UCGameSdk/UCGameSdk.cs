// Stand-in for the UC game SDK's Unity wrapper (sign-in and payment on the UC platform): no UC platform here, so no call ever signs in or pays, and no session id is given.
public static class UCGameSdk
{
    public static void setOrientation(int orientation)
    {
    }

    public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
    {
    }

    public static void login(bool enableGuest, string guestAccount)
    {
    }

    public static string getSid()
    {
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
