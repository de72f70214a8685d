/*
 * Runs the PVP window. Start opens the challenge tab, fills it from BtPvp.m_PvpInfoData through
 * SetPvpInfo, and puts refresh into paid mode. It then applies cached server data from WndPvpMsg,
 * where each part is skipped until its init flag is set, and loads the player's avatar. Update
 * counts down to BtPvp.m_lRefreshTimeStamp and switches refresh to free at zero. UpdateDisplay
 * reruns SetPvpInfo when a new CMD_G_PVPInfo arrives.
 */
using UnityEngine;

public class WndPvp : MasterWnd {
    
#region define
    private const int SECONDS_PER_MINUTE = 60;
    private const int SECONDS_PER_HOUR = 3600;
    private const int SECONDS_PER_DAY = 86400;// 60 * 60 * 24;
#endregion

    /// <summary>
    /// One flag per opponent slot, true when that slot's fighting status is 0; it is sized for the
    /// eight slots that SetPvpInfo fills.
    /// </summary>
    public static bool[] m_bPlayerFighted = new bool[8];
    /// <summary>
    /// BtChallengeChest reads this for its progress bar and label. It is set from the PVP info and
    /// again from cached degree data.
    /// </summary>
    public static int m_iChallengePoint = 0;
    public static int m_iChestDiamondCost = 0;
    /// <summary>
    /// Stored as a negative number and added to the diamond count; BtChallengeRefresh overwrites it
    /// from a value range before each paid refresh.
    /// </summary>
    public static int m_iRefreshDiamondCost = 0;
    
    public UILabel m_txtChances;
    public UILabel m_txtCoolTime;
    public UILabel m_txtName;
    public UILabel m_txtLevel;
    public UILabel m_txtRank;
    public UILabel m_txtCurrComboKill;
    public UILabel m_txtMaxComboKill;
    public UISprite spTime;
    public UISprite m_spRefreshButton;
    public UISprite m_spMasterAvatar;
    public GameObject m_btGetFightChance;
    public BtChallengeRefresh m_btChallengeRefresh;
    public GameObject m_PnChallenge;
    public Transform m_tFightSaveListGrid;
    public UILabel[] m_FightSaveListShort;
    public BtChallengeChest m_BtChallengeChest;
    public GameObject m_WndDiamondFight;

    /// <summary>
    /// Only 挑战 shows m_PnChallenge and lets Update run the refresh countdown.
    /// </summary>
    public enum ETabState
    {
        挑战 = 0,
        排行 = 1
    };
    public static ETabState m_TabState = ETabState.挑战;

    private static int m_iRefreshTimeLeft = 0;
    /// <summary>
    /// False while the cooldown runs; Update recalculates only while it is false and sets it true
    /// when the time is up.
    /// </summary>
    public static bool m_bRefreshEnable = false;
    /// <summary>
    /// Remaining fights from the last PVP info; at 0, BtChallengePlayerFight records its target for
    /// DiamondFightYes.
    /// </summary>
    public static int m_iFightChance = 0;
    /// <summary>
    /// Added to the diamond count in DiamondFightYes, so a cost is kept as a negative number.
    /// </summary>
    public static int m_iFightDiamondCost = 0;

    void Start () {
        Init();

        m_TabState = ETabState.挑战;
        SetTabState(m_TabState);

        // SetPvpInfo runs before RefreshDataFromMsg, so cached degree data, once received,
        // overrides the challenge points taken from the PVP info.
        SetPvpInfo(BtPvp.m_PvpInfoData);

        // Refresh starts in paid mode and becomes free only when Update finds the cooldown over.
        m_spRefreshButton.color = Color.grey;
        BtChallengeRefresh.m_bDiamondRefresh = true;
        if (m_btChallengeRefresh != null)
        {
            m_btChallengeRefresh.SetText(false);
        }

        RefreshDataFromMsg();

        string szPath = "DynamicPrefabs/BattleUnitAvatar/tx_";
        CMD_G_MasterData sMaster = TownMain.GetMasterInfo();
        AssetBundleLoader.LoadAtlas(szPath + sMaster.iOccupation.ToString(), m_spMasterAvatar, 
            delegate(UIAtlas atlas, UISprite sp)
            { 
                    if (sp)
                    {
                        sp.MakePixelPerfect();
                    }
            }
        );
    }

    void Update()
    {
        if (m_TabState == ETabState.挑战)
        {
            // A stamp of 0 means no cooldown is known yet, so the label is left alone.
            if (!m_bRefreshEnable && BtPvp.m_lRefreshTimeStamp != 0)
            {
                // Remaining seconds are the stamp minus the current time, both in CalcTotalSeconds
                // units; 0 or less ends the cooldown.
                m_iRefreshTimeLeft = (int)(BtPvp.m_lRefreshTimeStamp - GlobalMethod.CalcTotalSeconds(System.DateTime.Now));
                if (m_iRefreshTimeLeft <= 0)
                {
                    spTime.gameObject.SetActive(false);
                    m_bRefreshEnable = true;
                    m_txtCoolTime.text = "可以刷新";
                    m_spRefreshButton.color = Color.white;
                    BtChallengeRefresh.m_bDiamondRefresh = false;

                    if (m_btChallengeRefresh != null)
                    {
                        m_btChallengeRefresh.SetText(true);
                    }
                }
                else
                {
                    spTime.gameObject.SetActive(true);

                    // With 93784 seconds left, this gives 1 day, and the remaining 7384 give 2
                    // hours. 93784 mod 3600 = 184 gives 3 minutes, and 4 seconds are left. Zero
                    // days, hours or minutes are omitted but seconds always show, so 65 seconds
                    // reads 1分钟5秒.
                    int iDays = m_iRefreshTimeLeft / SECONDS_PER_DAY;
                    int iHours = (m_iRefreshTimeLeft % (SECONDS_PER_DAY)) / SECONDS_PER_HOUR;
                    int iMinutes = (m_iRefreshTimeLeft % (SECONDS_PER_HOUR)) / SECONDS_PER_MINUTE;
                    int iSeconds = m_iRefreshTimeLeft % (SECONDS_PER_MINUTE);

                    m_txtCoolTime.text = "" + (iDays == 0? "":(iDays + "天")) + (iHours == 0? "":(iHours + "小时")) + (iMinutes == 0? "":(iMinutes + "分钟")) + iSeconds + "秒";
                }
            }
        }
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        
    }


    /// <summary>
    /// Only the challenge panel is toggled here; BtTabRank calls this with the ranking value.
    /// </summary>
    public void SetTabState(ETabState et)
    {
        m_TabState = et;
        m_PnChallenge.SetActive(et == ETabState.挑战);
    }

#region msg data
    /// <summary>
    /// Writes five fight records into the grid rows and the first two into the short list. The grid
    /// needs at least five children and the short list at least two labels.
    /// </summary>
    public void Refresh_SUB_G_PVP_FIGHTING_RECORD()
    {
        if (!WndPvpMsg.m_b_PVPFightingInfo_Init)
        {
            return;
        }
        Transform t = m_tFightSaveListGrid; 
        for (int i = 0; i < 5; ++i)
        {
            string szInfo = string.Empty;
            string szMasterName = Converter.RealTrim(ref WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].cUserName);
            // Per the case comments, winner 2 is the player's win and 1 a loss. When the record's
            // user ID equals the challenger ID, the line says the opponent challenged the player;
            // otherwise it says the player challenged the opponent. The [RRGGBB]…[-] parts are
            // NGUI colour tags.
            switch (WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].iWiner)
            {
                case 2: //my success
                    if (WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].dwUserID == WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].dwChallengUserID)
                    {
                        szInfo = "[A55300]" + szMasterName + "[-][633100]挑战你失败了。";
                    }
                    else
                    {
                        szInfo = "[633100]你挑战[-][A55300]" + szMasterName + "[-][633100]胜利了。";
                    }
                    break;
                case 1: //my failed
                    if (WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].dwUserID == WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].dwChallengUserID)
                    {
                        szInfo = "[A55300]" + szMasterName + "[-][633100]挑战你胜利了。";
                    }
                    else
                    {
                        szInfo = "[633100]你挑战[-][A55300]" + szMasterName + "[-][633100]失败了。";
                    }
                    break;
                default:
                    szInfo = string.Empty;
                    break;
            }

            if (i < 2)
            {
                m_FightSaveListShort[i].text = szInfo;
            }
            t.GetChild(i).FindChild("ButtonPlayerInfo/Label").GetComponent<UILabel>().text = szInfo;
            t.GetChild(i).FindChild("ButtonPlayerInfo").GetComponent<BtBattleSavePlayerInfo>().SetPlayerID(WndPvpMsg.m_PVPFightingInfo.UserData[i]);
            // A record with a winner gets a watch button set to this row's index and opponent
            // name; a record with winner 0 hides the button.
            if (WndPvpMsg.m_PVPFightingInfo.PVPFightinginfo[i].iWiner != 0)
            {
                t.GetChild(i).FindChild("ButtonWatchBattle").GetComponent<BtWatchBattle>().SetIndex(i);
                t.GetChild(i).FindChild("ButtonWatchBattle").GetComponent<BtWatchBattle>().SetName(szMasterName);
            }
            else
            {
                t.GetChild(i).FindChild("ButtonWatchBattle").gameObject.SetActive(false);
            }
        }


    }

    private void Refresh_SUB_G_PVP_DEGREE()
    {
        if (!WndPvpMsg.m_b_PVPDegree_Init)
        {
            return;
        }

        // Points and chest cost come from the cached degree data, and the chest state is
        // re-derived with the same value range 503 threshold.
        m_iChallengePoint = WndPvpMsg.m_PVPDegree.iPVPDegree;
        m_iChestDiamondCost = WndPvpMsg.m_PVPDegree.iDiamod;
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(503, ref valueRange);
        m_BtChallengeChest.SetChestState((m_iChallengePoint >= valueRange.fMaxVal) ? 1 : 0);
    }

    private void Refresh_SUB_G_VIEW_REFRESH()
    {
        if (!WndPvpMsg.m_b_ViewRefresh_Init)
        {
            return;
        }
        m_iRefreshDiamondCost = WndPvpMsg.m_ViewRefresh.iDiamond;
        // The relative cooldown becomes an absolute stamp: now 1000 and cool time 300 give 1300,
        // so Update shows 50 seconds left at 1250.
        BtPvp.m_lRefreshTimeStamp = GlobalMethod.CalcTotalSeconds(System.DateTime.Now) + WndPvpMsg.m_ViewRefresh.lCoolTime;
        //refresh time stamp
    }

    private void Refresh_SUB_G_USER_INFO()
    {
        if (!WndPvpMsg.m_b_UserInfo_Init)
        {
            return;
        }
    }

    public void RefreshDataFromMsg()
    {
        // Each part returns early until its own data has arrived, so this can run before all data
        // is in; the parts do not depend on one another.
        Refresh_SUB_G_PVP_FIGHTING_RECORD();
        Refresh_SUB_G_PVP_DEGREE();
        Refresh_SUB_G_VIEW_REFRESH();
        Refresh_SUB_G_USER_INFO();
    }
#endregion

    void DiamondFightYes()
    {
        m_WndDiamondFight.SetActive(false);
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        // The cost is negative: 10 diamonds with a cost of -20 give -10, which opens the recharge
        // window instead of fighting.
        if (masterInfo.iDiamond + m_iFightDiamondCost < 0)
        {
            MasterWnd.Create("WndCharge");
        }
        else
        {
            // Diamonds are taken locally before the request is sent; the target, slot and name
            // come from the statics that TryFight recorded.
            masterInfo.iDiamond += m_iFightDiamondCost;
            TownMain.SetMasterInfo(masterInfo, false);
            CMD_G_PVPFighting MsgSend = new CMD_G_PVPFighting();
            MsgSend.dwUserID = PlayerInfo.m_dwGameID;
            MsgSend.dwDstUserID = BtChallengePlayerFight.m_uiDiamondFightDestID;
            MsgSend.iIndex = BtChallengePlayerFight.m_iDiamondFightIndex;
            MsgSend.iDiamond = m_iFightDiamondCost;
            BattleMain.m_szPvpMasterName = BtChallengePlayerFight.m_szDiamondFightMasterName;
            byte[] data = Converter.Struct2Bytes<CMD_G_PVPFighting>(MsgSend);
            HandleGameNetMessage.SendNetData(data, CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING);
        }
    }

    void DiamondFightNo()
    {
        m_WndDiamondFight.SetActive(false);
    }

    /// <summary>
    /// Fills the player's name, level, rank, fight count and win streaks, then resets refresh to
    /// paid mode so Update resumes the countdown. It re-derives the chest state and fills the eight
    /// opponent slots CP0 to CP7.
    /// </summary>
    public void SetPvpInfo(CMD_G_PVPInfo data)
    {
        CMD_G_MasterData sMaster = TownMain.GetMasterInfo();

        m_txtName.text = sMaster.cNickName;
        m_txtLevel.text = sMaster.iGrade.ToString();
        m_txtRank.text = "排名:" + sMaster.iRanking;
        m_txtChances.text = "今天可挑战次数\n[A75301]" + data.iFightingCount + "[-]";
        m_txtCurrComboKill.text = "当前连胜次数:" + sMaster.iCurrentContinuousWin;
        m_txtMaxComboKill.text = "历史连胜次数:" + sMaster.iMaxContinuousWin;

        m_iFightChance = data.iFightingCount;

        m_bRefreshEnable = false;
        m_spRefreshButton.color = Color.grey;
        BtChallengeRefresh.m_bDiamondRefresh = true;
        if (m_btChallengeRefresh != null)
        {
            m_btChallengeRefresh.SetText(false);
        }

        m_iChallengePoint = data.iPVPDegree;
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(503, ref valueRange);
        m_BtChallengeChest.SetChestState((m_iChallengePoint >= valueRange.fMaxVal) ? 1 : 0);

        for (int i = 0; i < 8; ++i)
        {
            BtChallengePlayer challengeInfo = transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo").GetComponent<BtChallengePlayer>();
            if (challengeInfo != null)
            {
                // A missing opponent array shows a toast and stops, so later slots stay as they
                // were.
                if (data.ChallengUserInfo == null)
                {
                    Toast.Show("无挑战数据", null, "DynamicPrefabs/UIToast/Toast");
                    return;
                }
                challengeInfo.SetPlayerInfo(data.ChallengUserInfo[i], i);
            }
            // A non-zero status shows the result sprite and label. Win and lose each set their own
            // sprite, text and colour, and any other non-zero status keeps what was there.
            if (data.ChallengUserInfo[i].bFightingStatus != 0)
            {
                transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/Result").gameObject.SetActive(true);
                transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/ResultLabel").gameObject.SetActive(true);
                switch ((ENUM_PVP_CHALLENG_STATUS)data.ChallengUserInfo[i].bFightingStatus)
                {
                    case ENUM_PVP_CHALLENG_STATUS.STATUS_WIN:
                        transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/Result").GetComponent<UISprite>().spriteName = "win_hongtiao";
                        transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/ResultLabel").GetComponent<UILabel>().text = "胜利";
                        transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/ResultLabel").GetComponent<UILabel>().color = Color.yellow;
                        break;
                    case ENUM_PVP_CHALLENG_STATUS.STATUS_LOSE:
                        transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/Result").GetComponent<UISprite>().spriteName = "win_lantiao";
                        transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/ResultLabel").GetComponent<UILabel>().text = "失败";
                        transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/ResultLabel").GetComponent<UILabel>().color = Color.white;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/Result").gameObject.SetActive(false);
                transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/ResultLabel").gameObject.SetActive(false);
            }
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + data.ChallengUserInfo[i].iOccupation.ToString(), transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtInfo/Avatar").GetComponent<UISprite>());

            BtChallengePlayerFight fight = transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtFight").GetComponent<BtChallengePlayerFight>(); 
            fight.SetInfo(i, data.ChallengUserInfo[i].dwUserID, Converter.RealTrim(ref data.ChallengUserInfo[i].cUserName));
            // The fight button is hidden only for status 1, while m_bPlayerFighted is true only
            // for status 0.
            transform.FindChild("PnTbChallenge/ChallengePlayers/CP" + i.ToString() + "/BtFight").gameObject.SetActive(!(1 == data.ChallengUserInfo[i].bFightingStatus));
            m_bPlayerFighted[i] = (0 == data.ChallengUserInfo[i].bFightingStatus);
        }
    }

    public override void UpdateDisplay(object obj)
    {
        // Other object types are ignored.
        if (obj is CMD_G_PVPInfo)
        {
            SetPvpInfo((CMD_G_PVPInfo)obj);
        }
    }
}
