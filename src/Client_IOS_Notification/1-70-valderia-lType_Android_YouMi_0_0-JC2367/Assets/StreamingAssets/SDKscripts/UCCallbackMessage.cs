// UCCallbackMessage: 渠道 SDK 回调的接收物体 (Java 端以 UnitySendMessage 发给名为 UCCallbackMessage 的物体), 创建渠道的 SdkControl; UC 的结果转给 UCLoginControl, 登录场景之外收到的登录结果留到登录界面出现时处理
using LitJson;
using UnityEngine;

public class UCCallbackMessage : MonoBehaviour
{
    /// <summary>
    /// Init creates the receiving GameObject under this name.
    /// </summary>
    private const string OBJECT_NAME = "UCCallbackMessage";
    private const string LOGIN_SCENE = "Login";

    private static UCCallbackMessage m_instance = null;

    // 登录界面出现之前收到的登录结果
    private static bool m_bLoginPending = false;
    private static int m_iLoginCode = 0;
    private static string m_strLoginMsg = string.Empty;

    // 建立回调物体 (切场景不销毁) 与渠道的 SdkControl
    public static void Init()
    {
        // Repeated calls reuse the existing receiver. DontDestroyOnLoad keeps it alive across
        // scene loads so callbacks keep arriving.
        if (m_instance == null)
        {
            GameObject go = new GameObject(OBJECT_NAME);
            DontDestroyOnLoad(go);
            m_instance = go.AddComponent<UCCallbackMessage>();
        }
        if (SdkControl.singleton == null)
        {
            // GetInstance is called only for its side effect of creating the singleton, and only
            // when none exists yet.
            SdkControl.GetInstance();
        }
    }

    // 登录界面已出现: 处理等着的登录结果
    public static void TrySdkMethod()
    {
        // The flag is cleared before the call, so a second TrySdkMethod does not deliver the same
        // result twice.
        if (m_bLoginPending)
        {
            m_bLoginPending = false;
            UCLoginControl.OnLoginResult(m_iLoginCode, m_strLoginMsg);
        }
    }

    // 其他渠道 (Java 端) 的登录结果: 交给渠道的 SdkControl
    void ParseLogin(string info)
    {
        SdkControl.ParseLogin(info);
    }

    // UC SDK 的回调: {"callbackType": 类型, "code": 结果码, "data": 内容}
    void OnUCGameSdkCallback(string jsonstr)
    {
        Debug.Log("UCCallback: " + jsonstr);
        JsonData json = JsonMapper.ToObject(jsonstr);
        string callbackType = (string)json["callbackType"];
        // The code and the callback type are read for every callback. data is cast according to
        // the callback type below.
        int code = (int)json["code"];
        JsonData data = json["data"];

        switch (callbackType)
        {
            case "InitSdk":
                UCLoginControl.OnInitResult(code, (string)data);
                break;
            case "Login":
                // Only while the scene named "Login" is loaded is the result delivered
                // immediately.
                if (Application.loadedLevelName == LOGIN_SCENE)
                {
                    UCLoginControl.OnLoginResult(code, (string)data);
                }
                else
                {
                    // A later login result overwrites an earlier pending one, so only the latest
                    // is delivered.
                    m_bLoginPending = true;
                    m_iLoginCode = code;
                    m_strLoginMsg = (string)data;
                }
                break;
            case "Logout":
                UCLoginControl.OnLogout(code, (string)data);
                break;
            case "FloatMenu":
                UCLoginControl.OnFloatMenu(code, (string)data);
                break;
            case "UserCenter":
                UCLoginControl.OnUserCenter(code, (string)data);
                break;
            case "EnterUI":
                UCLoginControl.OnEnterUI(code, (string)data);
                break;
            case "GetUCVipInfo":
                // This is the only case that forwards data as JsonData. Every other case casts it
                // to string.
                UCLoginControl.OnGetUCVipInfoResult(code, data);
                break;
            default:
                // Unknown callback types are only logged.
                Debug.Log("未处理的 UC 回调: " + callbackType);
                break;
        }
    }
}
