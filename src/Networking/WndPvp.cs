/*
 * Receives PVP server messages and decodes them into static fields that other UI code reads, with
 * an _Init flag beside most fields. It also updates master data, shows toasts and drives the PVP
 * window. Start registers seven sub IDs under MAIN_G_PVP_EVENT, and OnDestroy unregisters the same
 * set. HandleNetMsg ignores every other main ID. Fighting record and PVP info payloads are
 * LZF-decompressed before decoding; the other payloads are decoded raw. Cases that end with break
 * fall through to UpdatePvpWnd, while the fighting record case and the pending-battle branch
 * return early and skip it.
 */
using System;

using UnityEngine;

public class WndPvpMsg : GameMsgHandler
{
    public static CMD_G_PVPFightingRecord m_PVPFightingInfo;

    /// <summary>
    /// While true, UpdatePvpWnd skips its window refresh, and the next SUB_G_PVP_INFO clears the
    /// flag and starts the battle load.
    /// </summary>
    public static bool m_bReadyToLoadPvpBattle = false;

    public static CMD_G_PVPDegree m_PVPDegree;
    /// <summary>
    /// Each flag becomes true once its struct has been decoded; in this file only
    /// m_b_ViewRefresh_Init is ever set back to false.
    /// </summary>
    public static bool m_b_PVPFightingInfo_Init = false;
    public static bool m_b_PVPDegree_Init = false;

    public static CMD_G_ViewRefresh m_ViewRefresh;
    public static bool m_b_ViewRefresh_Init = false;
    public static CMD_G_PVPErrorInfo m_PVPErrorInfo;
    public static CMD_G_UserInfo m_UserInfo;
    public static bool m_b_UserInfo_Init = false;

    /// <summary>
    /// This list must stay identical to UnRNE, so that every event registered on Start is released
    /// on destroy.
    /// </summary>
    private void RNE()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING_RECORD);
        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_CHEST_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_ERROR_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_USER_INFO);

        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_DEGREE);
        RegisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_VIEW_REFRESH);
    }

    private void UnRNE()
    {
        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING_RECORD);
        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_INFO);
        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_CHEST_INFO);
        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_ERROR_INFO);
        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_USER_INFO);

        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_DEGREE);
        UnregisterNetEvent(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_VIEW_REFRESH);
    }

    void OnDestroy()
    {
        UnRNE();
    }

    void UpdatePvpWnd()
    {
        // The refresh is skipped while a battle load is pending, so the window is not rebuilt
        // during the transition.
        if (!m_bReadyToLoadPvpBattle)
        {
            //update 
            WndPvp wndPvp = MasterWnd.GetInstance<WndPvp>();
            if (wndPvp != null)
            {
                wndPvp.RefreshDataFromMsg();
            }
        }
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        if (netData.dwMainID != (uint)CMD_GAME.MAIN_G_PVP_EVENT)
        {
            return;
        }

        switch ((CMD_GAME)netData.dwSubID)
        {
            case CMD_GAME.SUB_G_PVP_FIGHTING_RECORD:
                {
                    Debug.Log("SUB_G_PVP_FIGHTING_RECORD");
                    // The record payload arrives compressed and must be decompressed with CLZF2
                    // before it can be mapped to the struct.
                    m_PVPFightingInfo = Converter.Bytes2Struct<CMD_G_PVPFightingRecord>(CLZF2.DllDecompress(netData.byteData));
                    m_b_PVPFightingInfo_Init = true;

                    // Only the first record entry is examined; an iWiner of 1 resets the local
                    // continuous-win count to 0 and writes the master data back.
                    if (m_PVPFightingInfo.PVPFightinginfo[0].iWiner == 1)
                    {

                        CMD_G_MasterData tMasterData = TownMain.GetMasterInfo();
                        tMasterData.iCurrentContinuousWin = 0;
                        TownMain.SetMasterInfo(tMasterData, false);
                    }

                    // The window is refreshed only when the challenger is not the local player,
                    // and m_b_ViewRefresh_Init is true only for the duration of that refresh call.
                    if (m_PVPFightingInfo.PVPFightinginfo[0].dwChallengUserID != PlayerInfo.m_dwGameID)
                    {
                        WndPvp wndPvp = MasterWnd.GetInstance<WndPvp>();
                        if (wndPvp != null)
                        {
                            m_b_ViewRefresh_Init = true;
                            wndPvp.Refresh_SUB_G_PVP_FIGHTING_RECORD();
                            m_b_ViewRefresh_Init = false;
                        }
                    }

                }
                // This uses return rather than break, so UpdatePvpWnd does not run for this
                // message.
                return;
            case CMD_GAME.SUB_G_PVP_INFO:
                {
                    // 玩家PVP信息
                    Debug.Log("++pvp info@wndpvpmsg");
                    BtPvp.m_PvpInfoData = Converter.Bytes2Struct<CMD_G_PVPInfo>(CLZF2.DllDecompress(netData.byteData));
                    Debug.Log("chances:" + BtPvp.m_PvpInfoData.iFightingCount);
                    // The server sends a relative refresh delay, and it is turned into an absolute
                    // time: a current time of 1000 s plus an lRefreshTime of 300 stores 1300.
                    BtPvp.m_lRefreshTimeStamp = GlobalMethod.CalcTotalSeconds(System.DateTime.Now) + BtPvp.m_PvpInfoData.lRefreshTime;

                    // A pending battle consumes this message: the flag is cleared and the battle
                    // loads, returning before both the window display and UpdatePvpWnd.
                    if (m_bReadyToLoadPvpBattle)
                    {
                        m_bReadyToLoadPvpBattle = false;
                        DuplicateMessage.LoadBattle();
                        return;
                    }
                    else
                    {
                        MasterWnd.UpdateDisplay<WndPvp>(BtPvp.m_PvpInfoData);
                    }
                }
                break;
            case CMD_GAME.SUB_G_PVP_DEGREE:
                {
                    // Degree and view refresh payloads are decoded without decompression.
                    m_PVPDegree = Converter.Bytes2Struct<CMD_G_PVPDegree>(netData.byteData);
                    m_b_PVPDegree_Init = true;
                }
                break;
            case CMD_GAME.SUB_G_VIEW_REFRESH:
                {
                    m_ViewRefresh = Converter.Bytes2Struct<CMD_G_ViewRefresh>(netData.byteData);
                    m_b_ViewRefresh_Init = true;
                }
                break;

            case CMD_GAME.SUB_G_CHEST_INFO:
                {
                    CMD_G_ChestInfo tChestInfo = Converter.Bytes2Struct<CMD_G_ChestInfo>(netData.byteData);

                    CMD_G_MasterData tMasterData = TownMain.GetMasterInfo();

                    // Chest rewards are added onto the cached master data: gold to gold, talent to
                    // potential and prestige to rank XP. For example, 500 gold plus a chest's 120
                    // gives 620.
                    tMasterData.iGold += tChestInfo.iGold;
                    tMasterData.iPotential += tChestInfo.iTalentNum;
                    tMasterData.iRankXp += tChestInfo.iPrestige;

                    TownMain.SetMasterInfo(tMasterData, false);
                }
                break;
            case CMD_GAME.SUB_G_PVP_ERROR_INFO:
                m_PVPErrorInfo = Converter.Bytes2Struct<CMD_G_PVPErrorInfo>(netData.byteData);
                print(m_PVPErrorInfo.iErrorInfo);
                print(m_PVPErrorInfo.iPayDiamond);
                switch ((PVPERROR)m_PVPErrorInfo.iErrorInfo)
                {
                    case PVPERROR.PAY_FIGHTING:
                        // The diamond cost arrives as a negative number, and the message shows its
                        // negation; an iPayDiamond of -20 displays a cost of 20.
                        WndPvp.m_iFightDiamondCost = m_PVPErrorInfo.iPayDiamond;
                        // display confirm window
                        GameObject confirmWindow = GameObject.Find("WndPvp").GetComponent<WndPvp>().m_WndDiamondFight;
                        confirmWindow.SetActive(true);
                        // The current diamonds plus the negative cost decide the prompt: 15 +
                        // (-20) = -5 shows the not-enough-diamonds text, while 30 + (-20) = 10
                        // shows the cost text.
                        if ((TownMain.GetMasterInfo().iDiamond + m_PVPErrorInfo.iPayDiamond) < 0)
                        {
                            confirmWindow.transform.FindChild("Wnd/lbMessage").GetComponent<UILabel>().text = "钻石不足，是否充值?";
                        }
                        else
                        {
                            confirmWindow.transform.FindChild("Wnd/lbMessage").GetComponent<UILabel>().text = "消耗" + (-WndPvp.m_iFightDiamondCost) + "钻石进行战斗";
                        }

                        break;
                    case PVPERROR.SLOT_FULL:
                        // When the bag is full, a toast is shown and the chest button is
                        // re-enabled so the player can try again.
                        Toast.Show("背包空间不足!", null, "DynamicPrefabs/UIToast/Toast");
                        WndPvp nowWnd = GameObject.Find("WndPvp").GetComponentInChildren<WndPvp>();
                        nowWnd.m_BtChallengeChest.GetComponent<BtChallengeChest>().EnableChest();
                        break;
                    case PVPERROR.FIGHTING_MAX:
                        Toast.Show("挑战次数已达每日上限，请明天再来挑战呀嘿，巴扎伊呀嘿~", null, "DynamicPrefabs/UIToast/Toast");
                        break;
                    default:
                        // Error codes without a case are only logged.
                        Debug.Log("SUB_G_PVP_ERROR_INFO:" + (PVPERROR)m_PVPErrorInfo.iErrorInfo);
                        break;
                }
                break;
            case CMD_GAME.SUB_G_USER_INFO:
                m_UserInfo = Converter.Bytes2Struct<CMD_G_UserInfo>(netData.byteData);
                m_b_UserInfo_Init = true;
                break;
            default:
                break;
        }
        // This is reached by every case that ends with break, including unknown sub IDs.
        UpdatePvpWnd();
    }
    void Start()
    {
        RNE();
    }

}
