/*
 * Shows a tabbed leaderboard window. It loads a panel prefab for the active tab and fills the
 * header with the player's own rank and its change. It then either asks the server for that tab's
 * list or, when a cached list exists and has not expired, builds the rows at once. List replies
 * arrive in HandleNetMsg, which decodes them, stores them in PlayerData with a time stamp and
 * rebuilds the rows through WriteData. The lists and stamps are static or held in PlayerData, so a
 * later instance of the window reuses them. Net events are registered in Start and released in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using System;

using System.Collections.Generic;

public class WndLeaderboard : MasterWnd 
{
    const int LIST_COUNT = 50;
    /// <summary>
    /// Twelve hours in seconds (43200). listStamp steps by this value and by twice it when
    /// CheckDataExpired looks for the next refresh point.
    /// </summary>
    const int REQUEST_DATA_COOLTIME = 12 * 3600; // second

    /// <summary>
    /// UI references assigned on the prefab. The indicator, change label, rank digits and arrow are
    /// null-checked before each use. m_lbCooltime must be assigned, because RequestData uses it
    /// directly. WriteData uses m_ListGrid directly.
    /// </summary>
    public UIGrid m_ListGrid;
    public UILabel m_lbSelfIndicator;
    public UILabel m_lbChange;
    public ArtDigits m_adRank;
    public UISprite m_spArrow;
    public UILabel m_lbCooltime;

    /// <summary>
    /// Member names are joined into prefab paths (PnLb&lt;name&gt; and LB&lt;name&gt;Item). The int
    /// value is the RANKLIST key read in RequestData. Renaming or reordering members therefore
    /// changes which assets and status entries are used.
    /// </summary>
    public enum EActiveLeaderboard
    {
        Level = 0,
        Power,
        Name,
        Chain,
        Team,
        Flag,
    }

    /// <summary>
    /// Static, so it outlives a single window instance. InitTab sets it back to Level when the
    /// display is initialised.
    /// </summary>
    public static EActiveLeaderboard m_eActiveTab = EActiveLeaderboard.Level;
    /// <summary>
    /// Instance of the current tab's panel prefab. CloseTab destroys it before OpenTab loads the
    /// next one.
    /// </summary>
    GameObject m_goActiveTabe = null;

    /// <summary>
    /// Time, in GlobalMethod.CalcTotalSeconds units, at which each list last arrived. The stamps
    /// are static, so a cached list stays valid across window instances. A stamp of zero means
    /// never fetched, and CheckDataExpired reports it as expired at any moment after today's
    /// midnight.
    /// </summary>
    static float m_iNameDataStamp = 0;
    static float m_iLevelDataStamp = 0;
    static float m_iPowerDataStamp = 0;
    static float m_iTeamDataStamp = 0;
    static float m_iChainDataStamp = 0;
    static float m_iFlagDataStamp = 0;

    /// <summary>
    /// Each list property only forwards to a PlayerData array, so downloaded lists are held outside
    /// this window and remain cached after it closes.
    /// </summary>
    static CMD_G_TopRanking[] m_NameData
    {
        get
        {
            return PlayerData.arraryNameData;
        }
        set
        {
            PlayerData.arraryNameData = value;
        }
    }

    static CMD_G_TopGrade[] m_LevelData
    {
        get
        {
            return PlayerData.arraryLevelData;
        }
        set
        {
            PlayerData.arraryLevelData = value;
        }
    }

    static CMD_G_TopFightingPower[] m_PowerData
    {
        get
        {
            return PlayerData.arraryPowerData;
        }
        set
        {
            PlayerData.arraryPowerData = value;
        }
    }

    static CMD_G_TopFightingTeam[] m_TeamData
    {
        get
        {
            return PlayerData.arraryTeamData;
        }
        set
        {
            PlayerData.arraryTeamData = value;
        }
    }

    static CMD_G_TopContinuousWin[] m_ChainData
    {
        get
        {
            return PlayerData.arraryChainData;
        }
        set
        {
            PlayerData.arraryChainData = value;
        }
    }

    static CMD_G_TopFightingFlag[] m_FlagData
    {
        get
        {
            return PlayerData.arraryFlagData;
        }
        set
        {
            PlayerData.arraryFlagData = value;
        }
    }

    /// <summary>
    /// Steps that CheckDataExpired adds to today's midnight: first 12 hours, then 24 more. This
    /// gives refresh points at noon today and noon tomorrow.
    /// </summary>
    static List<float> listStamp = new List<float>()
	{
		REQUEST_DATA_COOLTIME,
		REQUEST_DATA_COOLTIME * 2,
	};

    /// <summary>
    /// Registers the net events when the component starts, so replies to requests sent by the first
    /// tab are routed to HandleNetMsg.
    /// </summary>
    void Start()
    {
        RNE();
    }

    /// <summary>
    /// Waits one frame before opening the first tab.
    /// </summary>
    protected override IEnumerator InitDisplay()
    {
        yield return null;
        InitTab();
    }

    /// <summary>
    /// Releases the events added in RNE so that a destroyed window no longer receives leaderboard
    /// replies.
    /// </summary>
    protected override void OnDestroy()
    {
		base.OnDestroy();
		UnregisterNetEventSelf();
	}

    void InitTab()
    {
        // Starts on the Level tab no matter which tab was left active by an earlier window.
        m_eActiveTab = EActiveLeaderboard.Level;
        OpenTab();

        Debug.Log(Time.time);
    }

    /// <summary>
    /// Subscribes to the six list replies, to the fight message under MAIN_G_FIGHTING_EVENT and to
    /// the challenge failure reply. HandleNetMsg switches on their sub IDs.
    /// </summary>
    void RNE()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_RANKING_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_GRADE_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_FIGHTINGPOWER_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_FIGHTINGTEAM_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_CONTINUOUS_WIN_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_FIGHTINGFLAG_INFO);

        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOP_FIGHTING);

		RegisterNetEvent(CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_RETURN_FAIL);
    }

    /// <summary>
    /// Choosing the tab already shown does nothing. Otherwise the new value is stored before
    /// OpenTab runs, because OpenTab builds its prefab path from m_eActiveTab.
    /// </summary>
    public void ChangeTab(EActiveLeaderboard activeTab)
    {
        if (m_eActiveTab == activeTab) return;

        m_eActiveTab = activeTab;
        
        CloseTab();
        OpenTab();
    }

    /// <summary>
    /// Removes the tab panel and every row under the grid; Unity destroys these objects at the end
    /// of the frame. WriteData only appends rows, so this is the step that clears the previous
    /// list.
    /// </summary>
    void CloseTab()
    {
        if (null != m_goActiveTabe)
        {
            Destroy(m_goActiveTabe);
            m_goActiveTabe = null;
        }

        if (null != m_ListGrid)
        {
            foreach (Transform trans in m_ListGrid.transform)
            {
                Destroy(trans.gameObject);
            }
        }
    }

    /// <summary>
    /// Loads the panel through AssetBundleLoader. Data is requested only inside the load callback,
    /// after the panel has been placed at z = -1. The floating menu is closed after the request.
    /// </summary>
    void OpenTab()
    {
        // For the Level tab this yields DynamicPrefabs/Leaderboard/PnLbLevel.
        string strPath = "DynamicPrefabs/Leaderboard/PnLb" + m_eActiveTab;
		AssetBundleLoader.AddChild(gameObject, strPath, null, delegate(GameObject go){
            m_goActiveTabe = go;
            m_goActiveTabe.transform.localPosition = new Vector3(0, 0, -1);

			RequestData();

            UIFloatMenu.Close();

		});
    }

    /// <summary>
    /// Decides whether a list fetched at stamp should be requested again. Starting from today's
    /// midnight, it adds 12 hours and then 24 more until the point passes stamp or the steps run
    /// out. The list counts as expired once now is past that point. Example: stamp 10:00 today
    /// gives noon today; stamp 14:00 gives noon tomorrow; a stamp from yesterday leaves the point
    /// at midnight today, so the list is already expired.
    /// </summary>
    bool CheckDataExpired(float stamp)
    {
        float iNow = GlobalMethod.CalcTotalSeconds(DateTime.Now);
        float iToday = GlobalMethod.CalcTotalSeconds(DateTime.Today);
        int index = 0;
        while (iToday < stamp && index < listStamp.Count)
        {
            iToday += listStamp[index++];
        }

        Debug.Log("[Leaderboard] >> " + (int)iNow + "|" + (int)iToday);

        return iNow > iToday;
    }

    /// <summary>
    /// Runs once a second while the Chain tab is active. leftTime is compared with the current
    /// CalcTotalSeconds value, so it is an absolute end time. While that time lies in the future,
    /// the label shows the TOPCHALLENGE_TIME text followed by the remaining time; otherwise the
    /// label is hidden.
    /// </summary>
    void UpdateChallengeCooltime()
    {
        CMD_G_CooldownData cooldownData = PlayerData.MyData.GetData<CMD_G_CooldownData>(PlayerData.CD, (int)CD_DATATYPE.TOP_CHALLENGE);

        long iTimeDelta = cooldownData.leftTime - GlobalMethod.CalcTotalSeconds(DateTime.Now);

        if (iTimeDelta > 0)
        {
            m_lbCooltime.gameObject.SetActive(true);
            m_lbCooltime.text = GSTR.dictTopChallengErrorTxt[ENUM_TopChallenge.TOPCHALLENGE_TIME] + GlobalMethod.GetLeftTime(cooldownData.leftTime);
        }
        else
        {
            m_lbCooltime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills the header for the active tab, then either sends a request or redraws from the cache.
    /// A list is requested again when CheckDataExpired reports its stamp as stale or when no list
    /// is cached. In that case the rows are drawn later, by HandleNetMsg when the reply arrives.
    /// </summary>
    void RequestData()
    {
        Debug.Log("RequestData");

        CMD_G_PVPRanking pvpRanking = new CMD_G_PVPRanking() { dwUserID = PlayerInfo.m_dwGameID};

        // One request body carrying the player's game ID is built and serialised, whichever tab
        // needs data.
        byte[] bData = Converter.Struct2Bytes(pvpRanking);

        // The cooldown label and its timer are reset first, so leaving the Chain tab stops the
        // per-second update. Only the Chain case starts the timer again.
        m_lbCooltime.gameObject.SetActive(false);

        CancelInvoke("UpdateChallengeCooltime");

        switch (m_eActiveTab)
        {
            case EActiveLeaderboard.Chain:
                if (null != m_lbSelfIndicator)
                {
                    m_lbSelfIndicator.text = "我的连胜排行:";
                }

                // Status entries are keyed by the tab's int value. The change is shown as a
                // magnitude plus an arrow: an iRankingChange of -3 shows 3 with win_jiantou2, and
                // 0 also gets win_jiantou2.
                CMD_G_RankingListStatus statusChain = PlayerData.MyData.GetData<CMD_G_RankingListStatus>(PlayerData.RANKLIST, (int)m_eActiveTab);

                int iRankingChangeChain = statusChain.iRankingChange;
                int iChangeAbsChain = iRankingChangeChain > 0 ? iRankingChangeChain : -iRankingChangeChain;
                if (null != m_lbChange)
                {
                    // The [0e7300]…[-] wrapper is NGUI colour markup around the number.
                    m_lbChange.text = "[0e7300]" + iChangeAbsChain + "[-]位";
                }

                if (null != m_adRank)
                {
                    m_adRank.SetValue(statusChain.iRankingCur, ArtDigits.EAlign.Middle);
                }

                if (null != m_spArrow)
                {
                    m_spArrow.spriteName = iRankingChangeChain > 0 ? "win_jiantou1" : "win_jiantou2";
                }

                if (CheckDataExpired(m_iChainDataStamp) || null == m_ChainData)
                {
                     HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_CONTINUOUS_WIN);
                }
                else
                {
                    WriteData();
                }

                // Fires immediately, then every second, until the next RequestData cancels it.
                InvokeRepeating("UpdateChallengeCooltime", 0, 1);

                break;
            case EActiveLeaderboard.Level:
			{
				if (null != m_lbSelfIndicator)
				{
					m_lbSelfIndicator.text = "我的等级排行:";
				}
				
				// Same header steps as the Chain case, but without the cooldown timer.
				CMD_G_RankingListStatus status = PlayerData.MyData.GetData<CMD_G_RankingListStatus>(PlayerData.RANKLIST, (int)m_eActiveTab);

                int iRankingChange = status.iRankingChange;
                int iChangeAbs = iRankingChange > 0 ? iRankingChange : -iRankingChange;
                if (null != m_lbChange)
                {
                    m_lbChange.text = "[0e7300]" + iChangeAbs + "[-]位";
                }
                
                if (null != m_adRank)
                {
                    m_adRank.SetValue(status.iRankingCur, ArtDigits.EAlign.Middle);
                }

                if (null != m_spArrow)
                {
                    m_spArrow.spriteName = iRankingChange > 0 ? "win_jiantou1" : "win_jiantou2";
                }

                if (CheckDataExpired(m_iLevelDataStamp) || null == m_LevelData)
                {
                    HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_GRADE);
                }
                else
                {
                    WriteData();
                }
			} break;
            case EActiveLeaderboard.Name:
                if (null != m_lbSelfIndicator)
                {
                    m_lbSelfIndicator.text = "我的称号排行:";
                }

                CMD_G_RankingListStatus statusName = PlayerData.MyData.GetData<CMD_G_RankingListStatus>(PlayerData.RANKLIST, (int)m_eActiveTab);

                int iRankingChangeName = statusName.iRankingChange;
                int iChangeAbsName = iRankingChangeName > 0 ? iRankingChangeName : -iRankingChangeName;
                if (null != m_lbChange)
                {
                    m_lbChange.text = "[0e7300]" + iChangeAbsName + "[-]位";
                }

                if (null != m_adRank)
                {
                    m_adRank.SetValue(statusName.iRankingCur, ArtDigits.EAlign.Middle);
                }

                if (null != m_spArrow)
                {
                    m_spArrow.spriteName = iRankingChangeName > 0 ? "win_jiantou1" : "win_jiantou2";
                }

                if (CheckDataExpired(m_iNameDataStamp) || null == m_NameData)
                {
                    HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_RANKING);
                }
                else
                {
                    WriteData();
                }
                break;
            case EActiveLeaderboard.Power:
                if (null != m_lbSelfIndicator)
                {
                    m_lbSelfIndicator.text = "我的战斗力排行:";
                }

                CMD_G_RankingListStatus statusPower = PlayerData.MyData.GetData<CMD_G_RankingListStatus>(PlayerData.RANKLIST, (int)m_eActiveTab);

                int iRankingChangePower = statusPower.iRankingChange;
                int iChangeAbsPower = iRankingChangePower > 0 ? iRankingChangePower : -iRankingChangePower;
                if (null != m_lbChange)
                {
                    m_lbChange.text = "[0e7300]" + iChangeAbsPower + "[-]位";
                }

                if (null != m_adRank)
                {
                    m_adRank.SetValue(statusPower.iRankingCur, ArtDigits.EAlign.Middle);
                }

                if (null != m_spArrow)
                {
                    m_spArrow.spriteName = iRankingChangePower > 0 ? "win_jiantou1" : "win_jiantou2";
                }

                if (CheckDataExpired(m_iPowerDataStamp) || null == m_PowerData)
                {
                    HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_FIGHTINGPOWER);
                }
                else
                {
                    WriteData();
                }
                break;
            case EActiveLeaderboard.Team:
                if (null != m_lbSelfIndicator)
                {
                    m_lbSelfIndicator.text = "我的战队排行:";
                }

                // The team tab reads clan data instead of a RANKLIST entry. The change is iPrevTop
                // minus iTop and stays 0 when iPrevTop is 0. For example, iPrevTop 8 and iTop 5
                // give 3 with the win_jiantou1 arrow. Without clan data, the fields of a freshly
                // constructed value are used.
                int iClanRank = 0;
                CMD_G_FightTeamBase fightingFlag = new CMD_G_FightTeamBase();
                if (null != ClanData.MyData)
                {
                    fightingFlag = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
                }
                if ((fightingFlag.iPrevTop!=0) )
                {
                    iClanRank = fightingFlag.iPrevTop - fightingFlag.iTop;
                }

                int iClanRankingChange = iClanRank;
                int iClanChangeAbs = iClanRankingChange > 0 ? iClanRankingChange : -iClanRankingChange;
                if (null != m_lbChange)
                {
                    m_lbChange.text = "[0e7300]" + iClanChangeAbs + "[-]位";
                }

                if (null != m_adRank)
                {
                    m_adRank.SetValue(fightingFlag.iTop, ArtDigits.EAlign.Middle);
                }

                if (null != m_spArrow)
                {
                    m_spArrow.spriteName = iClanRankingChange > 0 ? "win_jiantou1" : "win_jiantou2";
                }

                if (CheckDataExpired(m_iTeamDataStamp) || null == m_TeamData)
                {
                    HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_FIGHTINGTEAM);
                }
                else
                {
                    WriteData();
                }
                break;
            case EActiveLeaderboard.Flag:
                if (null != m_lbSelfIndicator)
                {
                    m_lbSelfIndicator.text = "我的纹章排行:";
                }

                CMD_G_RankingListStatus statusFlag = PlayerData.MyData.GetData<CMD_G_RankingListStatus>(PlayerData.RANKLIST, (int)m_eActiveTab);

                int iRankingChangeFlag = statusFlag.iRankingChange;
                int iChangeAbsFlag = iRankingChangeFlag > 0 ? iRankingChangeFlag : -iRankingChangeFlag;
                if (null != m_lbChange)
                {
                    m_lbChange.text = "[0e7300]" + iChangeAbsFlag + "[-]位";
                }

                if (null != m_adRank)
                {
                    m_adRank.SetValue(statusFlag.iRankingCur, ArtDigits.EAlign.Middle);
                }

                if (null != m_spArrow)
                {
                    m_spArrow.spriteName = iRankingChangeFlag > 0 ? "win_jiantou1" : "win_jiantou2";
                }

                if (CheckDataExpired(m_iFlagDataStamp) || null == m_FlagData)
                {
                    HandleGameNetMessage.SendNetData(bData, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_FIGHTINGFLAG);
                }
                else
                {
                    WriteData();
                }
                break;
        }
    }

    /// <summary>
    /// Creates one row prefab under m_ListGrid for each entry of the active tab's cached list, then
    /// scrolls the list back to the top. Earlier rows are not removed here; CloseTab does that. A
    /// null list creates no rows, but the scroll reset still runs.
    /// </summary>
    void WriteData()
    {
        Debug.Log("WriteData");
        switch (m_eActiveTab)
        {
            case EActiveLeaderboard.Chain:
                {
                    // Row prefab path, for example LBChainItem for the Chain tab. Each row is
                    // created asynchronously, and its SetData receives index as the rank position.
                    string strPath = "DynamicPrefabs/Leaderboard/LB" + m_eActiveTab + "Item";
                    if (m_ChainData != null)
                    {
                        for (int index = 0; index < m_ChainData.Length; index++)
                        {
                            AssetBundleLoader.AddChild(m_ListGrid.gameObject, strPath,null, delegate (GameObject go) {
                                // Rows are stacked downward by hand: the y offset is -index times
                                // the grid's cellHeight, so index 2 with a cellHeight of 60 gives
                                // -120.
                                go.transform.localPosition = new Vector3(0, -index * m_ListGrid.cellHeight, -1);

                                go.GetComponent<LBChainItem>().SetData(m_ChainData[index].dwUserID,
                                index,
                                            m_ChainData[index].iContinuousWinNum,
                                            m_ChainData[index].iOccupation,
                                            m_ChainData[index].iGrade,
                                            Converter.RealTrim(ref m_ChainData[index].cName),
                                            m_ChainData[index].iFightingPower);

                                //排行名次
                                go.name = index.ToString();
                            });                        
                        }
                    }
                }
                break;
            case EActiveLeaderboard.Level:
                {
                    string strPath = "DynamicPrefabs/Leaderboard/LB" + m_eActiveTab + "Item";
                    if (m_LevelData != null)
                    {
                        for (int index = 0; index < m_LevelData.Length; index++)
                        {
                            AssetBundleLoader.AddChild(m_ListGrid.gameObject, strPath,null, delegate (GameObject go) { 

                                //每个列表的位置设置
                                go.transform.localPosition = new Vector3(0, -index * m_ListGrid.cellHeight, -1);

                                go.GetComponent<LBLevelItem>().SetData(m_LevelData[index].dwUserID,
                                                                       index,
                                                                           Converter.RealTrim(ref m_LevelData[index].cName),
                                                                           m_LevelData[index].iGrade,
                                                                           m_LevelData[index].iOccupation,
                                                                           m_LevelData[index].iFightingPower,
                                                                           Converter.RealTrim(ref m_LevelData[index].cFightingTeam));

                                //排行名次
                                go.name = index.ToString();
                            });  
                        }
                    }
                }
                break;
            case EActiveLeaderboard.Name:
                {
                    // rs is a single shared value. ScriptInfo.GetRankStatus fills it for each
                    // entry just before that entry's row is requested.
                    G_RankStatus rs = new G_RankStatus();

                    string strPath = "DynamicPrefabs/Leaderboard/LB" + m_eActiveTab + "Item";
                    if (m_NameData != null)
                    {
                        for (int index = 0; index < m_NameData.Length; index++)
                        {
                            ScriptInfo.GetRankStatus(m_NameData[index].iRankingGrade, ref rs);

                            AssetBundleLoader.AddChild(m_ListGrid.gameObject, strPath,null, delegate (GameObject go) {
                                go.transform.localPosition = new Vector3(0, -index * m_ListGrid.cellHeight, -1);

                                go.GetComponent<LBNameItem>().SetData(    m_NameData[index].dwUserID,
                                                                         index,
                                                                         m_NameData[index].iWinTimes,
                                                                         m_NameData[index].iOccupation,
                                                                         m_NameData[index].iGrade,
                                                                         Converter.RealTrim(ref m_NameData[index].cName),
                                                                         m_NameData[index].iFightingPower,
                                                                         Converter.RealTrim(ref rs.strName));

                                //排行名次
                                go.name = index.ToString();

                            });   
                        }
                    }
                }
                break;
            case EActiveLeaderboard.Power:
				{
					string strPath = "DynamicPrefabs/Leaderboard/LB" + m_eActiveTab + "Item";
					if (m_PowerData != null)
					{
						for (int index = 0; index < m_PowerData.Length; index++)
						{
                            AssetBundleLoader.AddChild(m_ListGrid.gameObject, strPath,null, delegate (GameObject go) {
                                go.transform.localPosition = new Vector3(0, -index * m_ListGrid.cellHeight, -1);

                                go.GetComponent<LBPowerItem>().SetData(m_PowerData[index].dwUserID,
                                                                       index,
                                                                       Converter.RealTrim(ref m_PowerData[index].cName),
                                                                       m_PowerData[index].iGrade,
                                                                       m_PowerData[index].iOccupation,
                                                                       m_PowerData[index].iFightingPower,
                                                                       Converter.RealTrim(ref m_PowerData[index].cFightingTeam));

                                //排行名次
                                go.name = index.ToString();
                            });   
                        }
					}
				}
                break;
            case EActiveLeaderboard.Team:
                {
                    string strPath = "DynamicPrefabs/Leaderboard/LB" + m_eActiveTab + "Item";
                    if (m_TeamData != null)
                    {
                        for (int index = 0; index < m_TeamData.Length; index++)
                        {
                            AssetBundleLoader.AddChild(m_ListGrid.gameObject, strPath,null, delegate (GameObject go) {
                                go.transform.localPosition = new Vector3(0, -index * m_ListGrid.cellHeight, -1);

                                go.GetComponent<LBTeamItem>().SetData(  m_TeamData[index].dwFightingTeamID,
                                                                        index,
                                                                        Converter.RealTrim(ref m_TeamData[index].cMasterName),
                                                                        m_TeamData[index].iPlayerNum,
                                                                        Converter.RealTrim(ref m_TeamData[index].cFightingTeamName),
                                                                        m_TeamData[index].iFightingPower);

                                //排行名次
                                go.name = index.ToString();
                            });   
                        }
                    }
                }
                break;
            case EActiveLeaderboard.Flag:
                {
                    string strPath = "DynamicPrefabs/Leaderboard/LB" + m_eActiveTab + "Item";
                    if (m_FlagData != null)
                    {
                        for (int index = 0; index < m_FlagData.Length; index++)
                        {
                            AssetBundleLoader.AddChild(m_ListGrid.gameObject, strPath,null, delegate (GameObject go) { 
                                go.transform.localPosition = new Vector3(0, -index * m_ListGrid.cellHeight, -1);

                                go.GetComponent<LBFlagItem>().SetData(m_FlagData[index].dwUserID,
                                        index,
                                            Converter.RealTrim(ref m_FlagData[index].cName),
                                            m_FlagData[index].iGrade,
                                            m_FlagData[index].iOccupation,
                                            m_FlagData[index].iFightingFlagPower,
                                            Converter.RealTrim(ref m_FlagData[index].cFightingTeam));

                                //排行名次
                                go.name = index.ToString();
                            });   
                        }
                    }
                }
                break;
        }

        // Moves the scroll panel back to y = 0 and sets the clip range's y to -15. Refreshing the
        // panel then shows the new rows from the top of the list.
        Vector3 posY = m_ListGrid.transform.parent.localPosition;
        posY.y = 0;
        m_ListGrid.transform.parent.localPosition = posY;

        posY = m_ListGrid.transform.parent.localPosition;
        posY.y = 0;
        m_ListGrid.transform.parent.localPosition = posY;

        UIPanel panel = m_ListGrid.transform.parent.GetComponent<UIPanel>();
        Vector4 v = panel.clipRange;
        v.y = -15;
        panel.clipRange = v;
        panel.Refresh();
    }

    
    /// <summary>
    /// Splits a list reply into its CMD_G_TOPINFO header and its payload. The header is copied
    /// through unmanaged memory and marshalled into the struct. Everything after it is the payload,
    /// decompressed with CLZF2.DllDecompress when bCompression is nonzero. The input must be at
    /// least the header's size, or Marshal.Copy throws.
    /// </summary>
    byte[] DecodeNetMsg(byte[] bData)
    {

        int iStructSize = Marshal.SizeOf(typeof (CMD_G_TOPINFO));
        IntPtr intptrStruct = Marshal.AllocHGlobal(iStructSize);
        Marshal.Copy(bData, 0, intptrStruct, iStructSize);
        CMD_G_TOPINFO topInfo = (CMD_G_TOPINFO)Marshal.PtrToStructure(intptrStruct, typeof(CMD_G_TOPINFO));
        Marshal.FreeHGlobal(intptrStruct);

        byte[] bDecompressData = new byte[bData.Length - iStructSize];

        Array.Copy(bData, iStructSize, bDecompressData, 0, bData.Length - iStructSize);

        Debug.Log("compress:" + topInfo.bCompression);
        if (topInfo.bCompression != 0)
        {
            bDecompressData = CLZF2.DllDecompress(bDecompressData);
        }

        return bDecompressData;
    }

    /// <summary>
    /// Each list reply is decoded, stored in its PlayerData array and stamped with the current
    /// time. The stamp is taken on arrival, so CheckDataExpired measures freshness from the reply
    /// and not from the request.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        Debug.Log("Recieved Data");
        switch (netData.dwSubID)
        {
            case (uint)CMD_GAME.SUB_G_TOP_RANKING_INFO:
                //称号排行
                m_NameData = Converter.Bytes2Structs<CMD_G_TopRanking>(DecodeNetMsg(netData.byteData),0);
                m_iNameDataStamp = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                break;
            case (uint)CMD_GAME.SUB_G_TOP_GRADE_INFO:
                //等级
                m_LevelData = Converter.Bytes2Structs<CMD_G_TopGrade>(DecodeNetMsg(netData.byteData), 0);
                m_iLevelDataStamp = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                break;
            case (uint)CMD_GAME.SUB_G_TOP_FIGHTINGPOWER_INFO:
                //战斗力
                m_PowerData = Converter.Bytes2Structs<CMD_G_TopFightingPower>(DecodeNetMsg(netData.byteData), 0);
                m_iPowerDataStamp = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                break;
            case (uint)CMD_GAME.SUB_G_TOP_FIGHTINGTEAM_INFO:
                //战队
                m_TeamData = Converter.Bytes2Structs<CMD_G_TopFightingTeam>(DecodeNetMsg(netData.byteData), 0);
                m_iTeamDataStamp = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                break;
            case (uint)CMD_GAME.SUB_G_TOP_CONTINUOUS_WIN_INFO:
                //连胜
                m_ChainData = Converter.Bytes2Structs<CMD_G_TopContinuousWin>(DecodeNetMsg(netData.byteData), 0);
                m_iChainDataStamp = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                break;
            case (uint)CMD_GAME.SUB_G_TOP_VIEW_USER_INFO:
                //查看玩家信息 对应SUB_G_TOP_RANKING_INFO什么也不做
                break;
            case (uint)CMD_GAME.SUB_G_TOP_FIGHTINGFLAG_INFO:
                //纹章
                m_FlagData = Converter.Bytes2Structs<CMD_G_TopFightingFlag>(DecodeNetMsg(netData.byteData), 0);
                m_iFlagDataStamp = GlobalMethod.CalcTotalSeconds(DateTime.Now);
                break;
            // Passes the whole message to BattleMultiplayer.SetTeamPVP, then calls
            // DuplicateMessage.LoadBattle.
            case (uint)CMD_GAME.SUB_G_TOP_FIGHTING:
               //战斗
                BattleMultiplayer.SetTeamPVP(netData);
                DuplicateMessage.LoadBattle();
                break;
            // The error code selects the text from GSTR.dictTopChallengErrorTxt. For
            // TOPCHANLLENGE_PAY, the text is formatted with the absolute diamond amount, and
            // confirming calls LBChainItem.Challenge again with the same target and diamond value.
            // For TOPCHALLENGE_TIME, the remaining time is appended. Other codes show the text
            // alone.
            case (uint)CMD_GAME.SUB_G_TOP_RETURN_FAIL:
			{
				CMD_G_TopChallengeFail data = Converter.Bytes2Struct<CMD_G_TopChallengeFail>(netData.byteData);
                
                switch((ENUM_TopChallenge)data.iErrorCode)
                {
                case ENUM_TopChallenge.TOPCHANLLENGE_PAY:
                    MessageBox.Show(MessageBox.MB.CONFIRM, string.Format(GSTR.dictTopChallengErrorTxt[(ENUM_TopChallenge)data.iErrorCode], Mathf.Abs(data.iDiamond)), ()=>{
                            LBChainItem.Challenge(data.dwDstUserID, data.iDiamond);
                    }, null);
                    break;
                case ENUM_TopChallenge.TOPCHALLENGE_TIME:
                    Toast.Show(GSTR.dictTopChallengErrorTxt[(ENUM_TopChallenge)data.iErrorCode] + GlobalMethod.GetLeftTime(data.lLeftTime));
                    break;
                default:
                    Toast.Show(GSTR.dictTopChallengErrorTxt[(ENUM_TopChallenge)data.iErrorCode]);
                    break;
                }
            } break;
        }

        // Runs after every sub ID except 130018, including fight and failure replies. It appends
        // rows from whatever list is cached for the active tab.
        if (netData.dwSubID != 130018u) {
            WriteData();
        }
    }
}
