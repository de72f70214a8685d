/*
 * Builds the popup shown when the master reaches a new grade: a single row of icon slots for
 * everything unlocked at exactly that grade. Create opens the prefab with the grade as its
 * parameter, and Init stores that grade in iGrade. Start then fills the row by cloning the goSlot
 * template under pnFunc: first buildings whose iMasterGrade matches, then function-open records
 * found in the main table, then those found in the sub table. All three builders share the counter
 * n, so slots continue left to right across the groups. Icons load asynchronously, so sprite names
 * are applied in load callbacks.
 */
using UnityEngine;

public class MasterUpgradeWnd : PopupWnd
{
    /// <summary>
    /// Each value holds three '|'-separated fields read by index after Split. info[0] is the label
    /// text, info[1] is the atlas path passed to AssetBundleLoader.LoadAtlas, and info[2] is the
    /// sprite name. Keys are MainUI.FUNC values compared with CMD_G_FunctionOpen.iType.
    /// </summary>
    static readonly XMap<int, string> dictMainFunc = new XMap<int, string>()
    {
       {(int)MainUI.FUNC.FirstCharge, "首次充值奖励|Atlas/UI/UIMain|sys_14"},
       {(int)MainUI.FUNC.VIPReward, "VIP奖励|Atlas/UI/UIMain/|sys_15"},
       {(int)MainUI.FUNC.Activity, "活动|Atlas/UI/UIMain|sys_16"},
       {(int)MainUI.FUNC.Daily, "签到/活跃度|Atlas/UI/UIMain|sys_17"},
       {(int)MainUI.FUNC.Dungeon, "副本|Atlas/UI/UIMain|sys_18"},
       {(int)MainUI.FUNC.Bag, "背包|Atlas/UI/UIMain|sys_7"},
       {(int)MainUI.FUNC.Skill, "技能|Atlas/UI/UIMain|sys_8"},
       {(int)MainUI.FUNC.Array, "阵法|Atlas/UI/UIMain|sys_9"},
       {(int)MainUI.FUNC.Clan, "战队|Atlas/UI/UIMain|sys_20"},
       {(int)MainUI.FUNC.Mall, "商城|Atlas/UI/UIMain|sys_11"},
       {(int)MainUI.FUNC.Setting, "设置|Atlas/UI/UIMain|sys_13"},
       {(int)MainUI.FUNC.Chat, "聊天|Atlas/UI/UIMain|sys_21"},
       {(int)MainUI.FUNC.Friend, "好友|Atlas/UI/UIMain|sys_12"},
       {(int)MainUI.FUNC.TeamDuplicate, "组队|Atlas/UI/UIMain|sys_23"},
       {(int)MainUI.FUNC.OnlineGift, "在线奖励|Atlas/UI/UIMain|sys_24"},
       {(int)MainUI.FUNC.Rank, "排行榜|Atlas/UI/UIMain|sys_28"},
    };

    /// <summary>
    /// Uses the same three-field format as dictMainFunc, but the icons come from the TaskIcon atlas
    /// and InitSubFunc shows info[0] as the label. Rank is a key in both tables, so a Rank record
    /// at this grade produces two slots.
    /// </summary>
    static readonly XMap<int, string> dictSubFunc = new XMap<int, string>()
    {
       {(int)MainUI.FUNC.Talent, "神器|DynamicPrefabs/Icon/TaskIcon|mi_18"},
       {(int)MainUI.FUNC.Rank, "称号|DynamicPrefabs/Icon/TaskIcon|mi_31"},
       {(int)MainUI.FUNC.Enchant, "附魔|DynamicPrefabs/Icon/TaskIcon|mi_37"},
       {(int)MainUI.FUNC.Forge, "强化|DynamicPrefabs/Icon/TaskIcon|mi_24"},
       {(int)MainUI.FUNC.Design, "洗炼|DynamicPrefabs/Icon/TaskIcon|mi_25"},
       {(int)MainUI.FUNC.Embed, "镶嵌|DynamicPrefabs/Icon/TaskIcon|mi_26"},
       {(int)MainUI.FUNC.Smithing, "合成|DynamicPrefabs/Icon/TaskIcon|mi_36"},
       {(int)MainUI.FUNC.SignIn, "签到|DynamicPrefabs/Icon/TaskIcon|mi_30"},
       {(int)MainUI.FUNC.Active, "活跃度|DynamicPrefabs/Icon/TaskIcon|mi_41"},
       {(int)MainUI.FUNC.ProfiteerModel, "黑市|DynamicPrefabs/Icon/TaskIcon|mi_7"},
    };

    /// <summary>
    /// The grade whose unlocks are listed. Init sets it from the Create parameter, and every Init*
    /// builder filters by it, so it must be set before Start runs.
    /// </summary>
    public int iGrade;
    public Number numGrade;
    public UIImageButton btnConfirm;
    public UIPanel pnFunc;
    public GameObject goSlot;

    /// <summary>
    /// Index of the next slot, shared by all three builders. Slot k sits at x = k * 90, so the
    /// fourth slot (n = 3) lands at x = 270.
    /// </summary>
    private int n = 0;

    void Awake()
    {
        transform.localPosition += new Vector3(0f, 10f, 0f);
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, gameObject,
            "OnClose", UIButtonMessage.Trigger.OnClick, true);

        // This call order sets the on-screen order, because each builder appends at the current n:
        // buildings first, then main functions, then sub functions.
        InitStat();
        InitBuilding();
        InitMainFunc();
        InitSubFunc();
        // The template stays active while it is being cloned, so the clones start active. It is
        // hidden only after all the builders have run.
        goSlot.SetActive(false);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_MASTER_UP);
    }

    void Update()
    {

    }

    private void InitStat()
    {
        numGrade.SetValue(iGrade.ToString());
    }

    private void InitMainFunc()
    {
        // Scans every function-open record and keeps those unlocked at exactly iGrade whose type
        // has an entry in dictMainFunc; all other records are skipped.
        var dict = PlayerData.MyData.GetDict(20);
        foreach (CMD_G_FunctionOpen st in dict.Values)
        {
            if (st.iGrade != iGrade) continue;

            string str;
            if (!dictMainFunc.TryGetValue(st.iType, out str)) continue;

            GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
            Transform tr = go.transform;

            UISprite spIcon = tr.Find("Icon").GetComponent<UISprite>();
            UILabel lbName = tr.Find("Label").GetComponent<UILabel>();

            tr.localPosition = new Vector3(n++ * 90f, 0f, 0f);
            string[] info = str.Split('|');
            // The atlas loads asynchronously. Because info is declared inside the loop, each
            // callback applies the sprite name of its own entry.
            AssetBundleLoader.LoadAtlas(info[1], spIcon,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.spriteName = info[2];
                    sp.MakePixelPerfect();
                });
            // Main-function slots show only their icon; the label is cleared.
            lbName.text = string.Empty;
        }
    }

    private void InitSubFunc()
    {
        // Same scan as InitMainFunc but against dictSubFunc; here the slot also shows the entry's
        // label text from info[0].
        var dict = PlayerData.MyData.GetDict(20);
        foreach (CMD_G_FunctionOpen st in dict.Values)
        {
            if (st.iGrade != iGrade) continue;

            string str;
            if (!dictSubFunc.TryGetValue(st.iType, out str)) continue;

            GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
            Transform tr = go.transform;

            UISprite spIcon = tr.Find("Icon").GetComponent<UISprite>();
            UILabel lbName = tr.Find("Label").GetComponent<UILabel>();

            tr.localPosition = new Vector3(n++ * 90f, 0f, 0f);
            string[] info = str.Split('|');
            AssetBundleLoader.LoadAtlas(info[1], spIcon,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.spriteName = info[2];
                    sp.MakePixelPerfect();
                });
            lbName.text = info[0];
        }
    }

    private void InitBuilding()
    {
        // Looks up the static data of each building in buildingDataList and adds a slot for those
        // whose iMasterGrade equals iGrade. The label is the E_BuildingID enum member name.
        foreach (BuildingDataInfo data in BuildingManager.buildingDataList.Values)
        {
            G_Building info = new G_Building();
            ScriptInfo.GetBuildingData(data.iBuildingID, ref info);
            if (info.iMasterGrade == iGrade)
            {
                GameObject go = NGUITools.AddChild(pnFunc.gameObject, goSlot);
                Transform tr = go.transform;

                UISprite sp = tr.Find("Icon").GetComponent<UISprite>();
                UILabel lbName = tr.Find("Label").GetComponent<UILabel>();

                tr.localPosition = new Vector3(n++ * 90f, 0f, 0f);
                data.GetBuildingAtlas(delegate(object atlas) { sp.atlas = (UIAtlas)atlas; }, -1);
                lbName.text = ((E_BuildingID)data.iBuildingID).ToString();

                GlobalMethod.ScaleSprite(sp, 0f, 59f);
            }
        }
    }

    protected override void Init(object param)
    {
        transform.localPosition = Vector3.zero;
        // param must be a boxed int; any other type throws InvalidCastException here. iGrade is
        // assigned before base.Init runs.
        iGrade = (int)param;
        base.Init(param);
    }

    protected override void OnDestroy()
    {
        AssetBundleLoader.UnloadAssetBundle("ui_4008_2.Texture", false);
        base.OnDestroy();
    }

    public static void Create(int iGrade)
    {
        // Opens the upgrade popup prefab with iGrade as the param that Init later casts back to
        // int.
        Create("DynamicPrefabs/WndMasterUpgrade", iGrade, false);
    }
}
