/*
 * Builds and sends the client's fight-team requests to the game server. Every request goes out
 * under main type CMD_GAME.MAIN_G_FIGHTTEAM_EVENT with a fixed sub type. The struct is either
 * passed in by the caller or built here from PlayerInfo.m_dwGameID and ClanData.MyData.ClanID. It
 * is turned into bytes by Converter.Struct2Bytes, handed to HandleGameNetMessage.SendNetData and
 * then logged. Replies to invitations and applications also remove the handled entry from a cached
 * ClanData dictionary and redraw ClanSeekInvitation at once, without waiting for a server answer.
 * Other code reaches the component through the static Sender, which is only set once Start has
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClanEventSender : MonoBehaviour
{
    /// <summary>
    /// Backing field for Sender. It holds whichever instance ran Start most recently and is null
    /// before any has.
    /// </summary>
    private static ClanEventSender mSender;
    public static ClanEventSender Sender
    {
        get
        {
            return mSender;
        }      
    }
	
	// Use this for initialization
	void Start()
    {
        // Calls through Sender made before this runs, for example from another component's Awake,
        // see null.
        mSender = this;
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    #region SendClanMessage
    /// <summary>
    /// Main type : CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, 
    /// Sub type : any CMD_GAME.SUB_G_FIGHTTEAM_*
    /// </summary>
    /// <typeparam name="T">クラス名</typeparam>
    /// <param name="st">データ構造</param>
    /// <param name="sub">サブタイプ</param>
    public void SendClanMessage<T>(T st, CMD_GAME sub) where T : struct
    {
        byte[] temp_bytes;
        // The named Send methods below repeat this serialize-and-send pair with a fixed sub type.
        // This generic form lets a caller choose any struct and sub type, as SendSummomHelp does.
        temp_bytes = Converter.Struct2Bytes(st);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, sub);
    }


    public void SendSeekClan(CMD_G_FightTeam_Seek stSeek)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stSeek);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SEARCH);
        Debug.Log("Send Req: Seek FightTeam " + stSeek.dwFITD + ", " + stSeek.cFightTeamName);
    }

    public void SendJoinClan(CMD_G_FightTeam_ARG stJoin)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stJoin);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REQUEST);
        Debug.Log("Send Req: Join FightTeam " + stJoin.dwFTID + ", " + stJoin.cFightTeamName);
    }

    public void SendServedClan(CMD_G_FightTeam_Served stServed)
    {
        // The accept is only sent when the player has no clan data, meaning they are in no fight
        // team. Otherwise nothing goes to the server and a toast says the player has already
        // joined a fight team.
        if (ClanData.MyData == null)
        {
            byte[] temp_bytes;
            temp_bytes = Converter.Struct2Bytes(stServed);
            HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT);
            // The accepted team's ID is removed from the global dictionary kept under key 5, and
            // the invitation view is redrawn right away, before any server reply.
            XMap<long, ValueType> dict = ClanData.GlobalData.GetDict(5);
            dict.Remove(stServed.dwFTID);
            MasterWnd.UpdateDisplay<ClanSeekInvitation>(dict);
            Debug.Log("Send Req: Served FightTeam " + stServed.dwFTID);
        }
        else
        {
            Toast.Show("你已经加入了一个战队");
        }
    }

    public void SendRejectClan(CMD_G_FightTeam_Reject stReject)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stReject);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REJECT);

        // Unlike accepting, a rejection is sent without a membership check. It then drops the team
        // from the same dictionary under key 5 so the view stops listing it.
        XMap<long, ValueType> dict = ClanData.GlobalData.GetDict(5);
        dict.Remove(stReject.dwFTID);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(dict);
        Debug.Log("Send Req: Reject FightTeam " + stReject.dwFTID);
    }

    public void SendCreateClan(CMD_G_FightTeam_Create stCreate)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stCreate);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CREATE);
        Debug.Log("Send Req: Create FightTeam " + stCreate.cFightTeamName + ", " + stCreate.cDescription);
    }

    public void SendInvitation(CMD_G_FightTeamMember_ARG stInvite)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stInvite);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_INVITE);
        Debug.Log("Send Req: Invitation " + stInvite.dwPlayerID + ", " + stInvite.cNickName);
    }

    public void SendRecruitment(CMD_G_FightTeam_Recruit stRecruit)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stRecruit);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT);
        Debug.Log("Send Req: Recruitment");
    }
    /// <summary>
    /// This takes the same struct type as SendRecruitment but sends the separate
    /// SUB_G_FIGHTTEAM_RECRUIT_SURE sub type.
    /// </summary>
    public void SendRecruitmentSure(CMD_G_FightTeam_Recruit stRecruit)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stRecruit);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT_SURE);
        Debug.Log("Send Req: Recruitment Sure");
    }

    public void SendClanEmploy(CMD_G_FightTeam_Employ stEmploy)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stEmploy);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_AGREE);

        // The handled applicant is removed from dictionary 9 of the player's own clan data, using
        // the player ID as key, and the view is redrawn. ClanData.MyData must be non-null here, or
        // this throws after the request has already been sent.
        XMap<long, ValueType> dict = ClanData.MyData.GetDict(9);
        dict.Remove(stEmploy.dwPlayerID);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(dict);
        Debug.Log("Send Req: Clan Employ " + stEmploy.dwPlayerID);
    }

    public void SendClanDisagree(CMD_G_FightTeam_Disagree stDisagree)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stDisagree);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE);

        // Same local clean-up as SendClanEmploy, keyed by the refused player's ID.
        XMap<long, ValueType> dict = ClanData.MyData.GetDict(9);
        dict.Remove(stDisagree.dwPlayerID);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(dict);
        Debug.Log("Send Req: Clan Disagree " + stDisagree.dwPlayerID);
    }

    public void SendClanAnnounce(CMD_G_FightTeam_Announce stAnnounce)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stAnnounce);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC);
        Debug.Log("Send Req: Clan Announce");
    }

    public void SendClanCrusade(CMD_G_FightTeam_Crusade stCrusade)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stCrusade);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ELITE);
        // This only builds a log line, since the IDs already went out in the serialized bytes. For
        // dwPlayerID holding 12 and 7 the text is ":12 7 ".
        string str = ":";
        foreach (var item in stCrusade.dwPlayerID)
        {
            int id = (int)item;
            str += id + " ";
        }
        Debug.Log("Send Req: Clan Crusade " + str);
    }

    public void SendFireClanMember(CMD_G_FightTeamMember_Fire stFire)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stFire);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE);
        Debug.Log("Send Req: Fire Member " + stFire.dwPlayerID);
    }

    public void SendDismissClan()
    {
        // The request is filled from the logged-in user and the current clan. ClanData.MyData must
        // therefore be set; if it is null, a NullReferenceException is thrown before anything is
        // sent.
        CMD_G_FightTeam_Dismiss stDismiss = new CMD_G_FightTeam_Dismiss
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stDismiss);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISBAND);
        Debug.Log("Send Req: Clan Dismiss");
    }

    public void SendTransferClan(CMD_G_FightTeamMember_Transfer stTransfer)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stTransfer);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER);
        Debug.Log("Send Req: Clan Transfer to " + stTransfer.dwPlayerID);
    }

    public void SendClanDonateFood(CMD_G_FightTeam_Donate stDonate)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stDonate);
        // All three donate methods send the same struct type under the same
        // SUB_G_FIGHTTEAM_CONTRIBUTE sub type and differ only in which field is logged. The fields
        // the caller fills in are all that tells food, item and diamond donations apart.
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
        Debug.Log("Send Req: Clan Donate " + stDonate.iFood);
    }

    public void SendClanDonateItem(CMD_G_FightTeam_Donate stDonate)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stDonate);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
        Debug.Log("Send Req: Clan Donate " + stDonate.iItemNum);
    }

    public void SendClanDonateDiamond(CMD_G_FightTeam_Donate stDonate)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stDonate);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
        Debug.Log("Send Req: Clan Donate " + stDonate.iDiamod);
    }

    public void SendClanUpGrade(CMD_G_FightTeam_UpGrade stUpGrade)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stUpGrade);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE);

        Debug.Log("Send Req: Clan UpGrade " + stUpGrade.dwFTID);
    }

    public void SendClanBlessUpGrade(CMD_G_FightTeamScienceUpGrade stSciUpGrade)
    {
        byte[] temp_bytes = Converter.Struct2Bytes(stSciUpGrade);
        // This uses the science upgrade sub type, not the SUB_G_FIGHTTEAM_UP_GRADE sent by
        // SendClanUpGrade.
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE);
        Debug.Log("Send Req: Clan ScienceUpGrade" + stSciUpGrade.dwFTID) ;
    }

    public void SendQuitClan()
    {
        // Like SendDismissClan, this is built from the current user and clan, so it needs
        // ClanData.MyData to be non-null.
        CMD_G_FightTeam_Quit stQuit = new CMD_G_FightTeam_Quit
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stQuit);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_QUIT);
        Debug.Log("Send Req: Clan Quit");
    }

    public void SendLookClanFight(CMD_G_FightTeam_Fight stFight)
    {
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stFight);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKFIGHT);
        Debug.Log("Send Req: Clan Fight " + stFight.iReport);
    }
    #endregion

    #region LOAD
    /// <summary>
    /// The browse requests in this region carry only the user ID, so they work for a player with no
    /// clan. The member, event-log and resume requests also send ClanData.MyData.ClanID and need
    /// the player to be in a clan.
    /// </summary>
    public void SendClanListRecruit()
    {
        CMD_G_FightTeam_Browse stBrowse = new CMD_G_FightTeam_Browse
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stBrowse);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKRECRUIT);
        Debug.Log("Send Req: Clan Recruit List");
    }
    public void SendClanListRequest()
    {
        CMD_G_FightTeam_Browse stBrowse = new CMD_G_FightTeam_Browse
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stBrowse);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LIST);
        Debug.Log("Send Req: Clan List");
    }

    public void SendClanListInvite()
    {
        CMD_G_FightTeam_Browse stBrowse = new CMD_G_FightTeam_Browse
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stBrowse);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_INVITE_LIST);
        Debug.Log("Send Req: Clan Invite List");
    }

    public void SendClanListMember()
    {
        CMD_G_FightTeam_CommonArg stArg = new CMD_G_FightTeam_CommonArg
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stArg);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER);
        Debug.Log("Send Req: Clan Members UID = " + stArg.dwUserID + ", FTID = " + stArg.dwFTID);
    }

    public void SendClanListEventLog()
    {
        CMD_G_FightTeam_CommonArg stArg = new CMD_G_FightTeam_CommonArg
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stArg);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT);
        Debug.Log("Send Req: Clan EventLog");
    }

    public void SendClanListResume()
    {
        CMD_G_FightTeam_CommonArg stArg = new CMD_G_FightTeam_CommonArg
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stArg);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REQ_LIST);
        Debug.Log("Send Req: Clan Resume");
    }

    public void SendClanListPlayer()
    {
        CMD_G_FightTeam_Browse stBrowse = new CMD_G_FightTeam_Browse
        {
            dwUserID = PlayerInfo.m_dwGameID,
        };
        byte[] temp_bytes;
        temp_bytes = Converter.Struct2Bytes(stBrowse);
        HandleGameNetMessage.SendNetData(temp_bytes, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_PLAY_LIST);
        Debug.Log("Send Req: Clan Player");
    }

    #endregion

    public void SendSummomHelp()
    {
        // No help summons is sent while ClanRelicFight is the open master window. In every other
        // case the request goes through the static Sender, so Start must have run on some
        // instance.
        if (MasterWnd.Wnd is ClanRelicFight)
        {
            // nothing
        }
        else
        {
            Sender.SendClanMessage<CMD_G_FightTeamHelpSummon>(
                new CMD_G_FightTeamHelpSummon { dwFTID = ClanData.MyData.ClanID, dwUserID =PlayerData.MyData.UserID },
                CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON);
        }
    }
}
