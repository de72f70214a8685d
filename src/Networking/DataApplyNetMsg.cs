/*
 * Handles two server messages: another player's PVP info and fight team search replies. Start
 * registers both main/sub ID pairs, and HandleNetMsg dispatches on the main ID and then the sub
 * ID. Decoded player info is stored in the PlayerData instance for that user. After any message
 * reaches HandleNetMsg, three resource displays are refreshed. The static getters return cached
 * ClanData parts for a team and send a server request through a delegate whenever the cached part
 * is not valid.
 */
using System;
using UnityEngine;

public class DataApplyNetMsg : GameMsgHandler
{
    /// <summary>
    /// Both getters call their senders through these static FunApplyName delegates rather than
    /// directly.
    /// </summary>
    private static FunApplyName m_funApplyFightTeam = new FunApplyName(SendTeamBaseDataApply);
    private static FunApplyName m_funApplyFightMember = new FunApplyName(SendTeamMemberApply);
    // Use this for initialization
    void Start()
    {
        // These pairs are the only ones HandleNetMsg switches on; an ID that is not registered
        // here never reaches a Recv method.
        RegisterNetEvent(CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_ANOTHER_INFO); // 服务器主动下发其它玩家的个人信息数据
        RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SEARCH); // 战队查询
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void RecvAnotherInfo(byte[] bData)
    {
        // The raw payload is decoded with no decompression, and its dwUserID selects which
        // PlayerData instance receives it under PVP_INFO.
        PVPUserInfo escortEnemyInfo = Converter.Bytes2Struct<PVPUserInfo>(bData);
        PlayerData plData = PlayerData.GetInstance(escortEnemyInfo.dwUserID);
        plData[PlayerData.PVP_INFO] = escortEnemyInfo;
    }
    private void RecvFightTeamSearch(byte[] bData)
    {
    }
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_MASTER_EVENT_CITY:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_MASTER_ANOTHER_INFO:
                        RecvAnotherInfo(netData.byteData);
                        break;
                    default:
                        break;
                }
                break;
            case CMD_GAME.MAIN_G_FIGHTTEAM_EVENT:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_FIGHTTEAM_SEARCH:
                        RecvFightTeamSearch(netData.byteData);
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
        // These refreshes run after every message handled here, including ones whose IDs matched
        // no case.
        MasterWnd.UpdateDisplay<ResourceScencePanel>(null);
        ResourceSpotPanel.UpdateSpot();
        BaseResourceGrabPopup.UpdateDisplay();
    }

    public static CMD_G_FightTeamBase GetFightTeamInfo(uint dwTeamID, string strName = "")
    {
        ClanData fightTeamData;
        // The first request for a team creates its ClanData entry with the arguments true and
        // 600f.
        if (!ClanData.hasInstance(dwTeamID))
        {
            fightTeamData = new ClanData(dwTeamID, true, 600f);
        }
        else
        {
            fightTeamData = ClanData.GetInstance(dwTeamID);
        }
        // The data is read before the validity check, so an invalid part is still returned as is
        // while a request is sent; callers must call again once the reply has updated the cache.
        CMD_G_FightTeamBase infoData = fightTeamData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        if (!fightTeamData.IsDataValid(ClanData.BASE))
        {
            m_funApplyFightTeam(dwTeamID, strName);
        }
        return infoData;
    }

    public static CMD_G_FightTeamMember GetFightTeamMember(uint dwTeamID, string strName)
    {
        ClanData fightTeamData;
        if (!ClanData.hasInstance(dwTeamID))
        {
            fightTeamData = new ClanData(dwTeamID, true, 600f);
        }
        else
        {
            fightTeamData = ClanData.GetInstance(dwTeamID);
        }
        // Same pattern as GetFightTeamInfo, but for the MEMBER part and its request sender.
        CMD_G_FightTeamMember infoData = fightTeamData.GetData<CMD_G_FightTeamMember>(ClanData.MEMBER);
        if (!fightTeamData.IsDataValid(ClanData.MEMBER))
        {
            m_funApplyFightMember(dwTeamID, strName);
        }
        return infoData;
    }

    private static void SendTeamBaseDataApply(uint id, string strName)
    {
       
    }

    static void SendTeamMemberApply(uint id,string strName)
    {
        CMD_G_FightTeam_CommonArg ftmemberApply = new CMD_G_FightTeam_CommonArg();
        // The request carries the local player's game ID and the team ID, and is serialized and
        // sent under FIGHTTEAM_EVENT with the MEMBER sub ID.
        ftmemberApply.dwUserID = PlayerInfo.m_dwGameID;
        ftmemberApply.dwFTID = id;
        byte[] msgFtmemberApply = Converter.Struct2Bytes<CMD_G_FightTeam_CommonArg>(ftmemberApply);
        HandleGameNetMessage.SendNetData(msgFtmemberApply, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER);
    }
}
