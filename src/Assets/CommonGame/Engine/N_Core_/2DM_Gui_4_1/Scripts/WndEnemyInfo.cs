/*
 * Fills and drives the info window for the dungeon stage picked on the map. Stage data comes from
 * ScriptInfo, looked up by the world, stage and difficulty held in DuplicateWorldMap and
 * DuplicateScenario statics. Start runs InfoInit, which sets button visibility, the labels, the
 * difficulty control and the drop display, and wires the battle, strategy and trusteeship buttons.
 * BattleClick checks remaining attempts and bag space. CheckBattle then checks unlock, food, items
 * and diamonds before sending the enter-scene packet; StrategyClick sends a look-fighting request
 * instead. bExit is true while the window exists.
 */
using UnityEngine;
using System.Text;

public class WndEnemyInfo : MasterWnd
{
    public UILabel labelEnemyName;
    public UILabel labelDescription;
    public UILabel labelConsume;
    public UILabel labelHardEntryNum;
    public UILabel labelStrategy;

    public GameObject difficultyHard;
    public GameObject block;
    public GameObject buttonStrategy;
    public GameObject buttonBattle;

    public GameObject buttonTrusteeship;    //托管按钮

    static public CMD_G_MarkInfo markInfo;
    static public bool isUpdate;
    public static bool bExit;

    /// <summary>
    /// Diamonds sent with the enter request; reset to 0 before the checks start and again after
    /// sending.
    /// </summary>
    public static int m_DiamondNum;

    void Start()
    {
        bExit = true;

        markInfo .bLookFighting = new byte[3];
        InfoInit();

        GuideArrow.Continue();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each read does a new ScriptInfo lookup with 1 added to the stored world and stage IDs, so
    /// every use of scenario below queries the tables again with the current selection.
    /// </summary>
    static G_FightingScene scenario
    {
        get
        {
            G_FightingScene scenario = new G_FightingScene();
            ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1,
                DuplicateScenario.sceneSelectID + 1,
                DuplicateScenario.iDifficultyCur,
                ref scenario);
            return scenario;
        }
    }

    public int m_sceneID
    {
        get
        {
            return DuplicateScenario.sceneSelectID;
        }
    }

    public void InfoInit()
    {
        bool flag = true;

        // The battle button is always enabled here; attempt limits are checked when it is clicked.
        ButtonActive(buttonBattle, flag);

        // Uses the difficulty-0 entry: the trusteeship button shows only if that stage has at
        // least one star.
        SceneInfo m_scene = DuplicateScenario.mSceneInfoEx[DuplicateScenario.sceneSelectID][0].sceneInfo;

        //托管按钮设置
        if (m_scene.iSceneStar > 0)
        {
            buttonTrusteeship.SetActive(true);
        }
        else
        {
            buttonTrusteeship.SetActive(false);
        }

        //难度设置
        if ( scenario.iDifficultyNum > 1 )
        {
            // The hard option shows only when the stage has more than one difficulty and
            // difficulty 1 is open; trusteeship is hidden while difficulty 1 is selected.
            if( !DuplicateData.IsSceneOpen(DuplicateWorldMap.entryWorldSceneID,DuplicateScenario.sceneSelectID,1) )
            {
                difficultyHard.SetActive(false);
            }
            else
            {
                difficultyHard.SetActive(true);
            }

            if (DuplicateScenario.iDifficultyCur == 1)
            {
                buttonTrusteeship.SetActive(false);
            }
        }
        else
        {
            difficultyHard.SetActive(false);
            block.SetActive(false);
        }

        labelEnemyName.text = BytesToString(scenario.cSceneName);
        labelDescription.text = InfoTxt();
        labelConsume.text = ConsumeTxt();


        // The attempt counter always shows difficulty 1, whatever difficulty is selected.
        labelHardEntryNum.text = EntryNumTxt(1);
        labelStrategy.text = "推荐出阵战斗力：" + scenario.iPowerValue;

        StarInit();
        GlobalMethod.RegistObjectMessage(buttonBattle, gameObject, "BattleClick", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonStrategy, gameObject, "StrategyClick", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonTrusteeship, gameObject, "ButtonTrusteeship", UIButtonMessage.Trigger.OnClick, true);

        Transform t = transform.FindChild("Difficulty");

        t.GetComponent<ChangeDifficulty>().init();

        G_SceneReward scenDrop = new G_SceneReward();
        ScriptInfo.GetSceneReward(DuplicateScenario.sceneSelectID, scenario.iReward, ref scenDrop);

        transform.FindChild("DropItem/DropType").GetComponent<DropType>().DropTypeInit( scenDrop.iGoodsID, true);
    }

    // 按钮可不可用 go 按钮对象 flag false 不可用 ，true 可用
    public static void ButtonActive(GameObject go, bool flag)
    {
        if (go == null)
            return;


        // Expects a BoxCollider and a "Background" child with a UISprite; a disabled button is
        // greyed.
        go.GetComponent<BoxCollider>().enabled = flag;
        if (flag == true)
        {
            go.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            go.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
        }
    }


    // 按钮可不可用 flag false 不可用 ，true 可用
    public static void ButtonStrategyActive(bool flag)
    {

    }

    /// <summary>
    /// Remaining attempts are free count plus VIP extra minus attempts made, never below 0. A
    /// negative free count means no limit and returns 999. For example, free 3, extra 2 and 4
    /// fights give 1.
    /// </summary>
    private static int m_EntryNum(int difficulty)
    {
        G_FightingScene scenario = new G_FightingScene();

        ScriptInfo.GetFightingScene(
            DuplicateWorldMap.entryWorldSceneID + 1,
            DuplicateScenario.sceneSelectID + 1,
            difficulty,
            ref scenario);

        SceneInfo m_scene = DuplicateScenario.mSceneInfoEx[DuplicateScenario.sceneSelectID][difficulty].sceneInfo;

        int iplus = scenario.iFreeNum + VIPData.GetDuplicateTimeExt();

        if (scenario.iFreeNum < 0)
            return 999;

        if (m_scene.iFightingNum < iplus)
            return (iplus - m_scene.iFightingNum);

        return 0;
    }

    /// <summary>
    /// Returns "remaining/total", such as "1/5", when iMaxNum is positive, fixed unlimited text
    /// otherwise, and an empty string when the lookup returns 0 or less.
    /// </summary>
    private string EntryNumTxt(int difficulty)
    {
        G_FightingScene scenario = new G_FightingScene();

        if (ScriptInfo.GetFightingScene(DuplicateWorldMap.entryWorldSceneID + 1,
            DuplicateScenario.sceneSelectID + 1,
            difficulty,
            ref scenario) <= 0)
            return string.Empty;

        string str = string.Empty;

        int iplus = scenario.iFreeNum + VIPData.GetDuplicateTimeExt();

        if (scenario.iMaxNum > 0)
        {
            str = m_EntryNum(difficulty) + "/" + iplus;
        }
        else
        {
            str = "次数：无限次";
        }

        return str;
    }
    /// <summary>
    /// Stamina is shown as a bare number, with food and item costs after it, all as magnitudes
    /// through abs; the text ends with NGUI's [-] tag, which closes a colour.
    /// </summary>
    private string ConsumeTxt()
    {
        string txt = string.Empty;
        if (scenario.iPphysical != 0)
            txt += abs(scenario.iPphysical);
        if (scenario.iFood != 0)
            txt += "  食物X" + abs(scenario.iFood);

        if (scenario.iGoods != 0)
        {
            G_ItemBase baseInfo = new G_ItemBase();

            ScriptInfo.GetItemBase(scenario.iGoods, ref baseInfo);

            txt += " " + BytesToString(baseInfo.szName) + "X" + scenario.iCount;
        }
        return txt + "[-]";
    }

    private string InfoTxt()
    {
        return BytesToString(scenario.cDescription);
    }

    public void StarInit()
    {
    }
    // 进入副本按钮
    void BattleClick(GameObject go)
    {
        Debug.Log("Try Dungeon，WID = " + DuplicateWorldMap.entryWorldSceneID +
            ", SID = " + DuplicateScenario.sceneSelectID + ", 难度=" + DuplicateScenario.iDifficultyCur);

        if (MasterData.Status == MasterData.MasterStatus.STAT_BATTLE)
        {
            return;
        }

        // With no attempts left, the message depends on whether VIP is already at its maximum.
        if (m_EntryNum(DuplicateScenario.iDifficultyCur) <= 0)
        {
            if (VIPData.IsVIPFull())
            {
                Toast.Show("您今天的挑战次数已用完");
            }

            else
            {
                Toast.Show("成为或升级VIP后可增加精英攻击次数");
            }

            return;
        }

        // A second limit, checked against the attempts recorded for the selected difficulty.
        if (scenario.iMaxNum > 0)
        {
            if (scenario.iMaxNum <=
                DuplicateScenario.mSceneInfoEx[DuplicateScenario.sceneSelectID][DuplicateScenario.iDifficultyCur].sceneInfo.iFightingNum)
            {
                MessageBox.Show(MessageBox.MB.OK, "您今天的挑战次数已用完");
                return;
            }
        }

        m_DiamondNum = 0;

        int bagSlot = MasterItem.CalcEmptySlot(100);
        if (bagSlot <= 0)
        {
            // With no free bag slot, the player confirms first; the confirm button sends
            // CheckBattleFunc to this object.
            MessageBox.Show(MessageBox.MB.CONFIRM, "您的背包已满，将无法获得奖励物品，是否继续？", gameObject, "CheckBattleFunc", null);
        }
        else
        {
            CheckBattle();
        }
    }

    void CheckBattleFunc()
    {
        CheckBattle();
    }

    /// <summary>
    /// Static and reachable from the confirm dialog, so it repeats the in-battle guard itself.
    /// </summary>
    public static void CheckBattle()
    {
        if (MasterData.Status == MasterData.MasterStatus.STAT_BATTLE)
        {
            return;
        }

        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();

        Debug.Log("体力值：" + masterInfo.iStamina);

        // The selected difficulty must be unlocked.
        if (!DuplicateScenario.mSceneInfoEx
            [DuplicateScenario.sceneSelectID]
            [DuplicateScenario.iDifficultyCur].isOpen)
        {
            MessageBox.Show(MessageBox.MB.F_OK, "请先通过该副本的较低难度");
            return;
        }

        Debug.Log("食物 = " + masterInfo.iFood + " 需要 ：" + scenario.iFood);

        if (masterInfo.iFood < abs(scenario.iFood))
        {
            Toast.Show("食物不足");
            return;
        }

        // The item is found by iGoods, and its count is then checked by the iID from the item
        // table.
        if (scenario.iCount > 0)
        {
            G_ItemBase baseInfo = new G_ItemBase();

            ScriptInfo.GetItemBase(scenario.iGoods, ref baseInfo);

            int count = MasterItem.GetItemCount(baseInfo.iID);

            if (count < scenario.iCount)
            {
                Toast.Show("道具不足");
                return;
            }

        }

        // m_DiamondNum added to the player's diamonds must not go below zero, or the buy-diamond
        // prompt opens instead.
        if ((m_DiamondNum + masterInfo.iDiamond) < 0)
        {
             PopUpWindow.PopUpDiamondAskBuy();
             return;
        }

        CMD_G_EnterScene enter = new CMD_G_EnterScene();

        enter.iWorldSceneID = DuplicateWorldMap.entryWorldSceneID;
        enter.iSceneID = DuplicateScenario.sceneSelectID;
        enter.dwUserID = PlayerInfo.m_dwGameID;
        enter.iDiamon = m_DiamondNum;
        enter.iDifficulty = DuplicateScenario.iDifficultyCur;
        // The request struct is turned into bytes and sent under the duplicate-event main command.
        byte[] b = Converter.Struct2Bytes<CMD_G_EnterScene>(enter);

        HandleGameNetMessage.SendNetData(b, CMD_GAME.MAIN_G_DUPLICATE_EVENT,CMD_GAME.SUB_G_ENTER_SCENE);

        Debug.Log("进入副本，WID = " + DuplicateWorldMap.entryWorldSceneID + ", SID = " + DuplicateScenario.sceneSelectID + ", 难度=" + DuplicateScenario.iDifficultyCur);

        // Marks this request as an entry; StrategyClick sets the flag to true for its
        // look-fighting request.
        DuplicateMessage.IsLookingFighting = false;
        m_DiamondNum = 0;
    }

    /// <summary>
    /// Asks the server for fight records of the selected stage and difficulty, with mark 0.
    /// </summary>
    void StrategyClick(GameObject go)
    {
        CMD_G_LookFighting fighting = new CMD_G_LookFighting();
        fighting.dwUserID = PlayerInfo.m_dwGameID;
        fighting.iWorldSceneID = DuplicateWorldMap.entryWorldSceneID;
        fighting.iSceneID = DuplicateScenario.sceneSelectID;
        fighting.iMarkID = 0;
        fighting.iDifficulty = DuplicateScenario.iDifficultyCur;
        byte[] b = Converter.Struct2Bytes<CMD_G_LookFighting>(fighting);
        HandleGameNetMessage.SendNetData(b, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_LOOK_FIGHTING);
        DuplicateMessage.IsLookingFighting = true;
    }
    void ButtonTrusteeship()
    {
        MasterWnd.Create("Duplicate/WndTrusteeship");
    }

    /// <summary>
    /// Decodes UTF-8 and cuts at the first NUL, so the bytes 'A','B',0,0 give "AB"; a null array
    /// throws in GetString.
    /// </summary>
    public static string BytesToString(byte[] data)
    {
        string s = System.Text.Encoding.UTF8.GetString(data);
        string[] ss = s.Split('\0');
        string sname = ss[0].TrimEnd('\0');

        return sname;
    }

    static int abs(int a)
    {
        return a > 0 ? a : -a;
    }

    protected override void OnDestroy()
    {
        // Cleared before the base teardown so other code sees the window as gone.
        bExit = false;
        base.OnDestroy();
    }
}
