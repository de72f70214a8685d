// The start: plays the Unity player's part (the scene table, the first scene, the frames, taps and typing) for the game's scripts, reading commands from standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;

public static partial class Program
{
    /// <summary>
    /// This is the host and port, in host:port form, used when --platform is not given. SetPlatform
    /// splits it at the colon.
    /// </summary>
    public const string DEFAULT_PLATFORM = "127.0.0.1:9001";

    // 场景表: 各场景的根物体与其脚本 (场景本身不写出); 预制件表同样
    public static void FillScenes()
    {
        // Each scene gets its root objects and their scripts. Login, Town and Battle also get the
        // shared UI tree from AddUI.
        EngineLoop.AddScene("UpdateScene", "GameLauncher", typeof(GameLauncher));
        EngineLoop.AddScene("Login", "InitLoginScenes", typeof(InitLoginScenes));
        AddUI("Login");
        EngineLoop.AddScene("Town", "CityMain", typeof(CityMain));
        AddUI("Town");
        // 主界面: 背包, 好友, 战队按钮是 UIMainButton (MainUI 按此转换)
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnBag", typeof(UIMainButton));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnFriend", typeof(UIMainButton));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnClan", typeof(UIMainButton));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI", typeof(MainUI));
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnSetting", typeof(BtGameSetting));
        // 城镇: 城中事件 (宝箱, 工人事件) 的父物体
        EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/CityEvent");
        // 主界面的任务列表
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/goTask", typeof(TaskListPanel));
        EngineLoop.AddScene("Battle", "BattleMain", typeof(BattleMain));
        AddUI("Battle");
        // 战斗场景的 PanelUI 与 PanelGame 在 AnchorCenter 下 (BattleMain, BattleProgressSkill 按此查找)
        EngineLoop.AddScene("Battle", CENTER + "PanelUI", typeof(UIPanel));
        EngineLoop.AddScene("Battle", CENTER + "PanelGame", typeof(UIPanel));
        // 十个战斗单位 (BattleMain 按名字 "BattleUnit1".."BattleUnit10" 查找, 位置 1-5 为左方, 6-10 为右方)
        for (int i = 1; i <= 10; i++)
            EngineLoop.AddScene("Battle", CENTER + "PanelGame/BattleUnit" + i, typeof(BattleUnit));
        // A second loop writes each unit's position, so BattleUnit1 gets m_iPosition 1 and
        // BattleUnit10 gets 10.
        for (int i = 1; i <= 10; i++)
            EngineLoop.AddScene("Battle", CENTER + "PanelGame/BattleUnit" + i, Field(typeof(BattleUnit), "m_iPosition", i));
        // 领主的能量条 (BattleUnit 按名字 "PlayerMpBar" 查找, 用其前景)
        EngineLoop.AddScene("Battle", CENTER + "PanelUI/PlayerMpBar", typeof(UISlider));
        // Ref's path starts from the scene root, so the full path down to Foreground is spelled
        // out. With no target given, the field receives the Foreground object's component of the
        // field's own type.
        EngineLoop.AddScene("Battle", CENTER + "PanelUI/PlayerMpBar", Ref(typeof(UISlider), "foreground", "Camera/AnchorCenter/PanelUI/PlayerMpBar/Foreground"));
        // 回合数 (BattleProgressStart 按名字 "RoundCount" 查找)
        EngineLoop.AddScene("Battle", CENTER + "PanelUI/RoundCount", typeof(ArtDigits));
        // 预制件表: 名字与脚本不同名的预制件带的脚本, 预制件中的设置
        EngineLoop.AddPrefab("WndSetting", "", typeof(Setting));
        EngineLoop.AddPrefab("WndSetting", "m_btBindAccount", typeof(BtBindAccount));
        EngineLoop.AddPrefab("BindAccountWindow", "", typeof(BindAccount));
        // An empty target path means the prefab root, so each MessageBox button sends its function
        // to the root object.
        EngineLoop.AddPrefab("MessageBox", "ButtonOK", Message("OnButtonOK", ""));
        EngineLoop.AddPrefab("MessageBox", "ButtonCancel", Message("OnButtonCancel", ""));
        EngineLoop.AddPrefab("MessageBox", "ButtonClose", Message("OnClose", ""));
        // Receiver reuses an existing UICheckbox on ckPrompt if there is one, and adds one only
        // when it is missing.
        EngineLoop.AddPrefab("MessageBox", "ckPrompt", Receiver("OnActivate", ""));
        // 物品格的底图: 选中时 Unit.Toggle 按它的图名换样子 (奖励窗口, 首充窗口...)
        EngineLoop.AddPrefab("ItemSlot", "Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
        // 买卖对话框不是商品格 (Item.Init 只查物品的父物体是不是 ShopSlot)
        EngineLoop.AddPrefab("BuyDialog", "", go => EngineLoop.Lacks(go, typeof(ShopSlot)));
        // 战斗结果窗口 (各种战斗共用, WndBattleResult 带 WndBattleResultNew): 打怪胜利与元素之塔通关胜利的两页带 WndBrMobWin
        // (BattleMain 对塔的胜利在其子物体中找它), 各有两个奖励物品格与底图; 返回的按钮
        EngineLoop.AddPrefab("WndBattleResult", "", typeof(WndBattleResultNew));
        // Both win pages get the same setup: WndBrMobWin, two reward slots and two backgrounds,
        // with every path prefixed by the page name.
        foreach (string page in new string[] { "m_WndMobWin", "m_WndTowerWin" })
        {
            EngineLoop.AddPrefab("WndBattleResult", page, typeof(WndBrMobWin));
            EngineLoop.AddPrefab("WndBattleResult", page, Elements(typeof(WndBrMobWin), "itemReward", page + "/Item0", page + "/Item1"));
            EngineLoop.AddPrefab("WndBattleResult", page, Elements(typeof(WndBrMobWin), "m_ItemBg", page + "/ItemBg0", page + "/ItemBg1"));
        }
        EngineLoop.AddPrefab("WndBattleResult", "btBack", typeof(BtBackToDuplicate));
        // 各类玩法的场景与预制件 (各在其文件中)
        FillTown();
        // Each of these adds the entries for its own area, after the shared entries above.
        FillMaster();
        FillShop();
        FillClan();
        FillActivities();
        FillDaily();
        FillLaunch();
    }

    // 界面的锚点: 城镇的代码按 "Anchor/PanelUI", "Anchor/PanelUI 3 Toast" 查找, 战斗的按 "AnchorCenter/PanelUI"
    private const string ANCHOR = "UI Root (2D)/Camera/Anchor/";
    private const string CENTER = "UI Root (2D)/Camera/AnchorCenter/";

    /// <summary>
    /// This adds the UI tree that every scene with UI shares: the root, a camera carrying Camera,
    /// UICamera and ScreenCapture, and the panels under Anchor.
    /// </summary>
    private static void AddUI(string scene)
    {
        const string anchor = ANCHOR;
        EngineLoop.AddScene(scene, "UI Root (2D)", typeof(UIRoot));
        // UI 相机带 ScreenCapture: 进入战斗前截屏 (DuplicateMessage.LoadBattle 等它渲染)
        EngineLoop.AddScene(scene, "UI Root (2D)/Camera", typeof(Camera), typeof(UICamera), typeof(ScreenCapture));
        // Battle keeps its PanelUI under AnchorCenter, so Anchor/PanelUI is added only for the
        // other scenes.
        if (scene != "Battle")
            EngineLoop.AddScene(scene, anchor + "PanelUI", typeof(UIPanel));
        // This is a panel whose name comes from MasterWnd.strRoot.
        EngineLoop.AddScene(scene, anchor + MasterWnd.strRoot, typeof(UIPanel));
        EngineLoop.AddScene(scene, anchor + "PanelUI 2 MessageBox", typeof(UIPanel));
        EngineLoop.AddScene(scene, anchor + "PanelUI 3 Toast", typeof(UIPanel));
    }

    // ---- 表中的设置; 路径从预制件或场景物体的根起, 空为根 ----

    private static GameObject Node(GameObject go, string path)
    {
        // Paths always start at go's root, whichever node the step was registered on, so an empty
        // path means the root itself.
        Transform root = go.transform.root;
        return path.Length == 0 ? root.gameObject : root.Find(path).gameObject;
    }

    // 按钮消息: 点击时把 function 发给 target
    public static Action<GameObject> Message(string function, string target)
    {
        return go =>
        {
            // Each call adds a new UIButtonMessage, and nothing checks for one that is already
            // there.
            UIButtonMessage m = go.AddComponent<UIButtonMessage>();
            m.target = Node(go, target);
            m.functionName = function;
        };
    }

    // 复选框的接收者
    public static Action<GameObject> Receiver(string function, string target)
    {
        return go =>
        {
            // An existing UICheckbox is reused, so a checkbox set up in the prefab keeps its other
            // settings.
            UICheckbox cb = go.GetComponent<UICheckbox>() ?? go.AddComponent<UICheckbox>();
            cb.eventReceiver = Node(go, target);
            cb.functionName = function;
        };
    }

    // 物体的名字 (代码读名字时)
    public static Action<GameObject> Name(string name)
    {
        return go => go.name = name;
    }

    // 组件的字段值
    public static Action<GameObject> Field(Type type, string field, object value)
    {
        // This finds the field by name among type's public and non-public instance fields and
        // writes value into go's component of that type. The value has to fit the field's type.
        return go => type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(go.GetComponent(type), value);
    }

    // 指向预制件或场景中另一物体 (或其上 target 类型的组件, 默认为字段的类型) 的字段, path 从根起, 空为根;
    // 不用为字段给的空白子物体
    public static Action<GameObject> Ref(Type type, string field, string path, Type target = null)
    {
        return go =>
        {
            Component c = go.GetComponent(type);
            FieldInfo f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // If the field already holds a component or GameObject whose object is named exactly
            // like the field, that object is a blank placeholder. It is destroyed before the field
            // is pointed elsewhere.
            UnityEngine.Object value = (UnityEngine.Object)f.GetValue(c);
            GameObject blank = value is Component ? ((Component)value).gameObject : value as GameObject;
            if (blank != null && blank.name == field)
                UnityEngine.Object.DestroyImmediate(blank);
            GameObject node = Node(go, path);
            // Without an explicit target, the field's declared type picks the component to store.
            // A target of GameObject stores the node itself, as with m_PnChallenge in FillClan.
            Type t = target ?? f.FieldType;
            f.SetValue(c, t == typeof(GameObject) ? (object)node : node.GetComponent(t));
        };
    }

    // 数组 (或 List<>) 字段的元素: 各路径上的物体 (或其上元素类型的组件)
    public static Action<GameObject> Elements(Type type, string field, params string[] paths)
    {
        return go =>
        {
            FieldInfo f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // For an array field this is the array's element type; otherwise it is the field
            // type's first generic argument, such as T of a List<T>.
            Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            Array a = Array.CreateInstance(element, paths.Length);
            for (int i = 0; i < paths.Length; i++)
            {
                GameObject node = Node(go, paths[i]);
                // GameObject elements are the nodes themselves. Other elements are the node's
                // component of that type, which is added when the node lacks it.
                a.SetValue(element == typeof(GameObject) ? (object)node : node.GetComponent(element) ?? node.AddComponent(element), i);
            }
            // Arrays are stored as they are. Any other field type is built by passing the array to
            // its constructor, which for List<T> gives a list with the same items in order.
            f.SetValue(go.GetComponent(type), f.FieldType.IsArray ? a : Activator.CreateInstance(f.FieldType, a));
        };
    }

    // 窗口的导航按钮 (ButtonWnd) path<first>, path<first + 1>, ...: 依次打开 windows 的窗口, 本窗口的那个开始时选中
    private static void NavigationButtons(string path, int first, params string[] windows)
    {
        // The loops are nested, so every window prefab receives every button and n windows make
        // n×n entries. The ButtonWnd whose StrWnd equals the prefab's own name is the only one
        // that starts checked.
        foreach (string window in windows)
        {
            for (int i = 0; i < windows.Length; i++)
            {
                EngineLoop.AddPrefab(window, path + (first + i), typeof(ButtonWnd));
                EngineLoop.AddPrefab(window, path + (first + i), Field(typeof(ButtonWnd), "StrWnd", windows[i]));
                EngineLoop.AddPrefab(window, path + (first + i), Field(typeof(ButtonWnd), "startsChecked", window == windows[i]));
            }
        }
    }

    // 单选组: owner 的数组 field 的各项, 接收者是窗口的 OnActivate, 第一项开始时选中
    private static void RadioGroup(string prefab, Type owner, string field, params string[] boxes)
    {
        // The order of boxes fixes both the array order and which box starts checked, namely
        // boxes[0].
        EngineLoop.AddPrefab(prefab, "", Elements(owner, field, boxes));
        foreach (string box in boxes)
        {
            EngineLoop.AddPrefab(prefab, box, Receiver("OnActivate", ""));
            // radioButtonRoot is the prefab root's Transform, so all the boxes in one prefab form
            // one group.
            EngineLoop.AddPrefab(prefab, box, Ref(typeof(UICheckbox), "radioButtonRoot", "", typeof(Transform)));
            EngineLoop.AddPrefab(prefab, box, Field(typeof(UICheckbox), "startsChecked", box == boxes[0]));
        }
    }

    // 预制件不带与其同名的脚本 (代码放好物体后才加上它)
    public static void NoScript(string prefab, Type script)
    {
        // This removes only the component of type script on the prefab root, not scripts on its
        // children.
        EngineLoop.AddPrefab(prefab, "", go => UnityEngine.Object.DestroyImmediate(go.GetComponent(script)));
    }

    // 应用的 Java 部分: 包信息与 manifest 的 meta-data (平台地址来自 --platform, 渠道来自 --channel)
    public static void SetPlatform(string platform, string channel)
    {
        // platform must have the form host:port, and the part after the first colon is parsed as
        // an int.
        string[] hostPort = platform.Split(':');
        string host = hostPort[0];
        int port = int.Parse(hostPort[1]);
        // Each Answer handles one Java class and method through a lambda that gets the call's
        // arguments. This one returns JSON holding only the version code.
        AndroidJavaObject.Answer("com.calriren.game.util.SetupApk", "getAppInfo", args => "{\"versionCode\":" + VersionDefine.APK_VER + "}");
        // 渠道 (ENUM_SDKAPP 的名字): 默认 ZH, 没有渠道 SDK、用游戏自己的账号 (可绑定快速登录账号) 的包
        AndroidJavaObject.Answer("com.calriren.game.util.MetaData", "getString", args => (string)args[1] == "HostPlatform" ? host : (string)args[1] == "SDKAPP" ? channel : args[2]);
        // 百度渠道的 Java 部分: 没有百度的登录服务, 登录被拒 (结果码不是 "1"), 如 Java 端在下一帧回调渠道的回调物体
        if (channel == "DU")
            AndroidJavaObject.Answer("com.unity3d.player.UnityPlayer.currentActivity", "StartLogin", args => Refuse("{\"code\":\"0\"}"));
        // args[1] is the key being asked for and args[2] is the default, which is returned for any
        // key other than PlatPort.
        AndroidJavaObject.Answer("com.calriren.game.util.MetaData", "getInt", args => (string)args[1] == "PlatPort" ? port : args[2]);
        // 设备信息: 本机的系统
        AndroidJavaObject.Answer("com.calriren.game.util.GetDevInfo", "GetOSInfo", args => JsonSerializer.Serialize(new Dictionary<string, string> { { "OS", RuntimeInformation.OSDescription } }));
        // 应用的确认框 (Dialog.Alert, 如退出游戏): 游戏建的 AndroidDialog 物体下的 Positive/Negative 两个按钮, 点击时如 Java 端回调
        AndroidJavaObject.Answer("com.calriren.game.util.Dialog", "Alert", args => DialogButtons(GameObject.Find("AndroidDialog")));
        // Only the host, without the port, is stored in VersionDefine.m_strTestPlatformIP.
        VersionDefine.m_strTestPlatformIP = host;
    }

    /// <summary>
    /// This adds two child buttons, Positive and Negative, under the found dialog. A click sends
    /// OnPosivite or OnNegative to the dialog with the button name as the argument, and the method
    /// returns null as the Java call's result.
    /// </summary>
    private static object DialogButtons(GameObject dialog)
    {
        foreach (string button in new string[] { "Positive", "Negative" })
        {
            string function = button == "Positive" ? "OnPosivite" : "OnNegative";
            GameObject go = NGUITools.AddChild(dialog);
            go.name = button;
            // function and button are declared inside the loop, so each click handler keeps its
            // own pair.
            UIEventListener.Get(go).onClick = delegate { dialog.SendMessage(function, button); };
        }
        return null;
    }

    private static object Refuse(string info)
    {
        // The login result is posted rather than sent at once, so it reaches the callback object
        // after StartLogin returns. That object is looked up by name only when the posted delegate
        // runs.
        EngineLoop.Post(() => GameObject.Find("UCCallbackMessage").SendMessage("ParseLogin", info));
        return null;
    }

    // 表模块的行 (--tables 的文件, 见 Payload.Tables)
    private static byte[] s_Tables;

    // 表的行写进游戏交给表模块的目录 (persistentDataPath/config/), 每帧写, 直到模块读了它 (ScriptInfo.Awake):
    // 新装的游戏首次启动时, 启动器 (GameLauncher.Prepare) 会删掉这个目录
    private static void WriteTables()
    {
        // There is nothing to write without --tables, and nothing once ScriptInfo.bInit is set.
        if (s_Tables == null || ScriptInfo.bInit)
            return;
        string config = Path.Combine(Application.persistentDataPath, "config");
        Directory.CreateDirectory(config);
        // The file is overwritten on each call, and the line above recreates the config directory
        // if it has been deleted.
        File.WriteAllBytes(Path.Combine(config, Payload.TABLES_FILE), s_Tables);
    }

    public static int Main(string[] args)
    {
        string platform = DEFAULT_PLATFORM;
        string channel = "ZH";
        // Each option consumes the next argument, and a repeated option replaces the earlier
        // value.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--platform")
                platform = args[++i];
            else if (args[i] == "--channel")
                channel = args[++i];
            else if (args[i] == "--tables")
                s_Tables = Payload.Tables(File.ReadAllText(args[++i]));
        }
        Console.OutputEncoding = Encoding.UTF8;
        // The Java answers and the scene and prefab tables are set up before the first scene
        // loads.
        SetPlatform(platform, channel);
        FillScenes();
        // UpdateScene is the scene registered with GameLauncher in FillScenes.
        Application.LoadLevel("UpdateScene");
        string line;
        // The loop reads commands until a quit is requested or input ends, and both of those
        // return 0, as the quit command does.
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            // The line is split at its first space only, giving the command word and then the
            // rest.
            string[] words = line.Split(new char[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            string text;
            // The path and trailing text are parsed for every command, and each case uses what it
            // needs: frames reads rest as a count, show uses the path, which may be empty.
            string path = PathArg(rest, out text);
            switch (words[0])
            {
                case "frames":
                    Frames(int.Parse(rest));
                    break;
                case "tap":
                    Tap(path);
                    break;
                case "type":
                    Type(path, text);
                    break;
                case "drag":
                    string ignored;
                    // The text after the first path is parsed again for the second path, and
                    // anything after that is dropped.
                    Drag(path, PathArg(text, out ignored));
                    break;
                case "show":
                    Show(path);
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("commands: frames N, tap PATH, type PATH TEXT, drag PATH PATH, show [PATH], quit (a PATH with spaces in quotes)");
                    break;
            }
        }
        return 0;
    }

    // PATH 有空格时加引号: "UI Root (2D)/Camera" 之后是其余的文字
    public static string PathArg(string rest, out string text)
    {
        // A quoted path ends at the next quote and an unquoted one at the first space. For
        // example, "\"UI Root (2D)/Camera\" hi" yields the path UI Root (2D)/Camera with text
        // "hi". With no closing quote or space, the whole rest becomes the path and the text is
        // empty.
        int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
        if (end < 0)
        {
            text = string.Empty;
            return rest.Trim('"');
        }
        text = rest.Substring(end + 1).TrimStart();
        return rest.Substring(0, end).Trim('"');
    }

    // 帧按游戏时间走; 每帧稍等, 让本机的服务器有时间回复
    public static void Frames(int count)
    {
        // Each frame writes the tables if they are still needed, runs one engine frame, then
        // sleeps 10 ms. The loop stops early once a quit is requested.
        for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
        {
            WriteTables();
            EngineLoop.RunFrame();
            Thread.Sleep(10);
        }
    }

    // 路径: 从根开始以 "/" 连接的名字 (不创建物体, 同名时先取激活的)
    public static GameObject Find(string path)
    {
        Transform found = null;
        foreach (string part in path.Trim('/').Split('/'))
        {
            Transform next = null;
            if (found == null)
            {
                foreach (GameObject root in EngineLoop.Roots())
                {
                    // Among roots with the same name, the last active one wins if there is any;
                    // otherwise the first one found is kept.
                    if (root.name == part && (next == null || root.activeInHierarchy))
                        next = root.transform;
                }
            }
            else
            {
                // "名字#N": 同名子物体中的第 N 个 (从 0 起), 如代码建出的同名菜单项
                int hash = part.LastIndexOf('#');
                int nth = -1;
                // A part is split only when its text after the last # parses as an integer and #
                // is not the first character. For example, "Item#1" picks the second child named
                // Item, whether or not it is active.
                string name = hash > 0 && int.TryParse(part.Substring(hash + 1), out nth) ? part.Substring(0, hash) : part;
                for (int i = 0; i < found.childCount; i++)
                {
                    Transform child = found.GetChild(i);
                    // With #N, nth-- counts down through the same-named children and matches when
                    // it reaches zero. Without it, the same active-first rule as for roots
                    // applies.
                    if (child.name == name && (name != part ? nth-- == 0 : next == null || child.gameObject.activeInHierarchy))
                        next = child;
                }
            }
            // Any segment with no match ends the search and returns null.
            if (next == null)
                return null;
            found = next;
        }
        return found == null ? null : found.gameObject;
    }

    // 如 NGUI 的相机: 选中, 按下, 抬起, 点击
    public static bool Tap(string path)
    {
        GameObject go = Find(path);
        // A missing or inactive object is refused with a message, and Tap returns false.
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("no active object at " + path);
            return false;
        }
        EngineLoop.Post(delegate
        {
            // 事件期间的相机与触摸 (位置为物体在屏幕上的位置), 如 NGUI 的相机所设
            UICamera ui = UICamera.FindCameraForLayer(go.layer);
            UICamera.currentCamera = ui != null ? ui.cachedCamera : null;
            UICamera.currentTouch = new UICamera.MouseOrTouch { pressed = go, current = go, pos = ui != null ? UICamera.currentCamera.WorldToScreenPoint(go.transform.position) : Vector3.zero };
            // The messages go in NGUI's order of select, press down, press up, click, and an
            // object without a receiver for one of them is not an error.
            go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // The touch is cleared so that code outside this event sees no current touch.
            UICamera.currentTouch = null;
        });
        // One frame is run after the event is posted.
        Frames(1);
        return true;
    }

    // 拖放, 如 NGUI 的相机: 在 FROM 上按下, 按住 (微微移动) 拖动 0.6 秒 (长按在 0.5 秒), 触点再移到 TO 在屏幕上的位置,
    // 在 TO 上放开: 射线打中 TO, FROM 收到 OnPress(false), TO 收到 OnDrop(FROM)
    public static bool Drag(string from, string to)
    {
        GameObject src = Find(from);
        GameObject dst = Find(to);
        if (src == null || !src.activeInHierarchy || dst == null || !dst.activeInHierarchy)
        {
            Console.WriteLine("no active objects at " + from + " and " + to);
            return false;
        }
        UICamera ui = UICamera.FindCameraForLayer(src.layer);
        Camera cam = ui != null ? ui.cachedCamera : null;
        // Both screen positions are taken once, before the drag starts, and both are zero when no
        // camera draws src's layer.
        Vector2 start = cam != null ? (Vector2)cam.WorldToScreenPoint(src.transform.position) : Vector2.zero;
        Vector2 end = cam != null ? (Vector2)cam.WorldToScreenPoint(dst.transform.position) : Vector2.zero;
        // This one touch object is shared by every posted step below, so position changes build up
        // across them.
        UICamera.MouseOrTouch touch = new UICamera.MouseOrTouch { pressed = src, current = src, pos = start };
        EngineLoop.Post(delegate
        {
            UICamera.currentCamera = cam;
            UICamera.currentTouch = touch;
            src.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            src.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            UICamera.currentTouch = null;
        });
        // There are sixteen passes, i from 0 to 15: fifteen 1-pixel moves along x while held, then
        // one jump to the target. For example, from (100, 200) the touch reaches (115, 200), and
        // the last delta is end minus that point.
        for (int i = 0; i <= 15; i++)
        {
            Frames(1);
            // held is a new local in each pass, so each posted delegate sees its own value.
            bool held = i < 15;
            EngineLoop.Post(delegate
            {
                touch.delta = held ? new Vector2(1f, 0f) : end - touch.pos;
                touch.pos += touch.delta;
                UICamera.currentTouch = touch;
                src.SendMessage("OnDrag", touch.delta, SendMessageOptions.DontRequireReceiver);
                UICamera.currentTouch = null;
            });
        }
        Frames(1);
        EngineLoop.Post(delegate
        {
            // lastHit is set to dst's collider before the release, so anything that reads the last
            // raycast during OnPress(false) or OnDrop sees the drop target.
            UICamera.lastHit = new RaycastHit { collider = dst.collider };
            UICamera.currentTouch = touch;
            src.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            dst.SendMessage("OnDrop", src, SendMessageOptions.DontRequireReceiver);
            UICamera.currentTouch = null;
        });
        Frames(1);
        return true;
    }

    // 输入文字: 设 UIInput.text, 再发 OnSubmit
    public static bool Type(string path, string text)
    {
        GameObject go = Find(path);
        // Only the first UIInput on the object is used, and a missing object or input prints a
        // message and returns false.
        UIInput[] inputs = go == null ? new UIInput[0] : go.GetComponents<UIInput>();
        UIInput input = inputs.Length > 0 ? inputs[0] : null;
        if (input == null)
        {
            Console.WriteLine("no input at " + path);
            return false;
        }
        EngineLoop.Post(delegate
        {
            // Text longer than a positive maxChars is cut, so maxChars 8 turns "abcdefghij" into
            // "abcdefgh". A maxChars of zero or less leaves the text whole.
            input.text = input.maxChars > 0 && text.Length > input.maxChars ? text.Substring(0, input.maxChars) : text;
            // OnSubmit carries the text as stored, after any cut.
            go.SendMessage("OnSubmit", input.text, SendMessageOptions.DontRequireReceiver);
        });
        Frames(1);
        return true;
    }

    public static void Show(string path)
    {
        // An empty path prints every root's tree.
        if (path.Length == 0)
        {
            foreach (GameObject root in EngineLoop.Roots())
                Show(root.transform, 0);
            return;
        }
        GameObject go = Find(path);
        if (go == null)
            Console.WriteLine("nothing at " + path);
        else
            Show(go.transform, 0);
    }

    // 激活的物体, 各带其文字或图名
    private static void Show(Transform t, int depth)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeInHierarchy)
            return;
        StringBuilder sb = new StringBuilder();
        // Each depth level adds two spaces of indent.
        sb.Append(' ', depth * 2).Append(t.name);
        // GetComponents 不会在占位物体上添加组件
        UILabel[] labels = t.GetComponents<UILabel>();
        UISprite[] sprites = t.GetComponents<UISprite>();
        // A label's text is printed in quotes. A sprite name is printed in brackets only when
        // there is no label and the name is not empty.
        if (labels.Length > 0)
            sb.Append(" \"").Append(labels[0].text).Append('"');
        else if (sprites.Length > 0 && !string.IsNullOrEmpty(sprites[0].spriteName))
            sb.Append(" [").Append(sprites[0].spriteName).Append(']');
        Console.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++)
            Show(t.GetChild(i), depth + 1);
    }
}
