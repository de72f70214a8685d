/*
 * Handles PvP network messages. It stores the latest PvP info and fight record for the PvP window
 * and collects the four messages a battle needs (fight data, rival, master and reward) before
 * starting it. The messages may arrive in any order: each sets its own flag, and CheckLoadBattle
 * runs after every fighting-event message. A player fight also updates the local win streak.
 * Handlers are registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using System;

public class BtPvp : GameMsgHandler 
{
    public static bool m_bReopenWndPvp = false;

    /// <summary>
    /// ClickPvp opens the window with whatever info last arrived, so this holds default values
    /// until SUB_G_PVP_INFO is received.
    /// </summary>
    public static CMD_G_PVPInfo m_PvpInfoData;

	/// <summary>
	/// An absolute time in seconds: the current time from GlobalMethod.CalcTotalSeconds plus the
	/// received lRefreshTime.
	/// </summary>
	public static long m_lRefreshTimeStamp;

	/// <summary>
	/// There is one flag per message a battle needs, and all four must be set before
	/// CheckLoadBattle starts the battle.
	/// </summary>
	bool m_bReceivedFight = false;
	bool m_bReceivedEnemy = false;
	bool m_bReceivedMaster = false;
	bool m_bReceivedReward = false;

	/// <summary>
	/// Records whether the last fight data was a player fight or a watched one, so CheckLoadBattle
	/// picks the matching start path.
	/// </summary>
	BattleMain.BattleType m_BattleType;

    public enum CHESTSTATUS
    { 
        CHEST_STATUS_CLOSE,//关闭
        CHEST_STATUS_OPEN,//打开
        CHEST_STATUS_RECEIVE,//领取
    }

	// Use this for initialization
	void Start () 
    {
        RNE();
	}

    /// <summary>
    /// UnRNE mirrors this list, so the two must be kept in step when a message is added.
    /// </summary>
    void RNE()
    {
        print("BtPvp Register Net Event");
        RegisterNetEvent( CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PVP_INFO );

        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PVP_FIGHTING_RECORD);

        RegisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_PVP );
        RegisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_RIVAL );
        RegisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_MASTER );
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_PVPLOOK);
        RegisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING_REWARD );
    }

    void UnRNE()
    {
        UnregisterNetEvent( CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PVP_INFO );

        UnregisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PVP_FIGHTING_RECORD);

        UnregisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_PVP );
        UnregisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_RIVAL );
        UnregisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_MASTER );
        UnregisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_INFO_PVPLOOK);
        UnregisterNetEvent( CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING_REWARD );
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_PVP_FIGHTING_RECORD:
                        Debug.Log("++fighting record");
                        // The payload is LZF-compressed and is decompressed before it is mapped to
                        // the struct.
                        var record = Converter.Bytes2Struct<CMD_G_PVPFightingRecord>
                            (CLZF2.DllDecompress(netData.byteData));

                        // Handed to the PvP message window through static fields, and the flag
                        // tells it the record is present.
                        WndPvpMsg.m_PVPFightingInfo = record;
                        WndPvpMsg.m_b_PVPFightingInfo_Init = true;
                        break;

                    case CMD_GAME.SUB_G_PVP_INFO:
                        Debug.Log("++pvp info@btpvp");

                        var data = Converter.Bytes2Struct<CMD_G_PVPInfo>
                            (CLZF2.DllDecompress(netData.byteData));
                        m_PvpInfoData = data;

                        Debug.Log("chances:" + m_PvpInfoData.iFightingCount);

                        // The window is updated only if it is already open. Otherwise ClickPvp
                        // uses the stored info the next time it opens the window.
                        GameObject wndPvp = GameObject.Find("WndPvp");
                        if (null != wndPvp)
                        {
                            wndPvp.GetComponent<WndPvp>().SetPvpInfo(m_PvpInfoData);
                        }

						// For example, lRefreshTime 600 received when CalcTotalSeconds gives T
						// yields a timestamp of T + 600.
						m_lRefreshTimeStamp = GlobalMethod.CalcTotalSeconds( System.DateTime.Now ) + m_PvpInfoData.lRefreshTime;

                        break;
                }
                break;

            case CMD_GAME.MAIN_G_FIGHTING_EVENT:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_FIGHTING_INFO_PVP:

                        BattleMain.m_iSceneBg = 11;
                        BattleMain.SetFightData(netData);
                        m_BattleType = BattleMain.BattleType.PVP;
                        m_bReceivedFight = true;

                        // The streak is updated locally from the result. m_iFinalWinner equal to 2
                        // raises the current streak and lifts the best streak if it is passed, and
                        // any other value resets the current streak to 0. For example, current 3
                        // and max 3 both become 4 after a win.
                        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
                        if (2 == BattleMain.m_iFinalWinner)    // 玩家胜利
                        {
                            ++masterData.iCurrentContinuousWin;
                            if (masterData.iMaxContinuousWin < masterData.iCurrentContinuousWin)
                            {
                                masterData.iMaxContinuousWin = masterData.iCurrentContinuousWin;
                            }
                        }
                        else
                        {
                            masterData.iCurrentContinuousWin = 0;
                        }

                        TownMain.SetMasterInfo(masterData, false);

                        break;

                    // A watched fight stores the same data but is marked Watch, and it leaves the
                    // win streak unchanged.
                    case CMD_GAME.SUB_G_FIGHTING_INFO_PVPLOOK:

                        BattleMain.m_iSceneBg = 11;
                        BattleMain.SetFightData(netData);
                        m_BattleType = BattleMain.BattleType.Watch;
                        m_bReceivedFight = true;

                        break;

                    case CMD_GAME.SUB_G_FIGHTING_RIVAL:

                        BattleMain.SetPvpEnemyData(netData);
                        m_bReceivedEnemy = true;
						
                        break;

                    case CMD_GAME.SUB_G_FIGHTING_MASTER:

                        BattleMain.SetMasterData(netData);
                        m_bReceivedMaster = true;

						break;

                    case CMD_GAME.SUB_G_PVP_FIGHTING_REWARD:
						
                        BattleMain.SetPvpResultData(netData);
                        m_bReceivedReward = true;
						
						break;

                    default:
                        print("sub id:" + netData.dwSubID);
                        break;
                }
                // Runs after every fighting sub-message, including unknown ones, which are only
                // logged.
                CheckLoadBattle();
                break;
        }
    }

    void CheckLoadBattle()
    {
        // The flags are cleared before loading so that the next set of four messages can start
        // another battle.
        if (m_bReceivedFight && m_bReceivedMaster && m_bReceivedEnemy && m_bReceivedReward)
        {
            m_bReceivedFight = false;
            m_bReceivedMaster = false;
            m_bReceivedReward = false;
            m_bReceivedEnemy = false;

            BattleMain.m_BattleType = m_BattleType;

            // A PvP battle is only flagged for WndPvpMsg to start, while a watched battle loads
            // immediately.
            if (BattleMain.m_BattleType == BattleMain.BattleType.PVP)
            {
                WndPvpMsg.m_bReadyToLoadPvpBattle = true;
            }
            else
            {
                DuplicateMessage.LoadBattle();
            }
        }
        else
            Debug.Log("CheckLoadBattle:" + m_bReceivedFight + m_bReceivedMaster + m_bReceivedEnemy + m_bReceivedReward);
    }

	void ClickPvp()
	{
        // Once the window is created, it is filled with the stored PvP info.
        MasterWnd.Create("WndPvp", null, (go) =>
        {
            go.GetComponent<WndPvp>().SetPvpInfo(m_PvpInfoData);
        });
	}

	void OnDestroy()
	{
        UnRNE();
	}
}
