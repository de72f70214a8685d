/*
 * Turns fight-team server messages under MAIN_G_FIGHTTEAM_EVENT into client state and UI
 * refreshes. Each handler decodes nm.byteData with Converter into one struct or an array of
 * structs. It then writes the result into one of three stores: ClanData.GlobalData for teams seen
 * while browsing (recruit, list and invite maps), ClanData.MyData for the player's own team (base,
 * members, players, requests, events and summon data), or PlayerData.MyData for the player's own
 * resources. Finally it refreshes the matching view through MasterWnd, MainUI, Toast or
 * MessageBox. SUB_G_FIGHTTEAM_BASE creates ClanData.MyData when it is null, and most own-team
 * handlers read MyData without a null check, so they depend on a base message having arrived
 * first. Quitting, being fired and disbanding clean MyData and set it back to null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class ClanEventParser : EventParser
{
    public ClanEventParser()
        : base()
    {
    }

    /// <summary>
    /// Every value in listSubMessages belongs to this main message, and each listed value has a
    /// handler method below with exactly the same name.
    /// </summary>
    public override CMD_GAME MainMessage { get { return CMD_GAME.MAIN_G_FIGHTTEAM_EVENT; } }
    /// <summary>
    /// Builds a new list on every read, so a caller that changes the returned list does not affect
    /// later reads.
    /// </summary>
    public override List<CMD_GAME> listSubMessages
    {
        get
        {
            List<CMD_GAME> listSUB = new List<CMD_GAME>();
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKRECRUIT);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_LIST);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE_LIST);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_BASE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_PLAY_LIST);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQ_LIST);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT_S);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SEARCH);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_CREATE_SUC);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_CREATE_FAIL);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST_FAIL);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_REJECT_S);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_AGREE_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_AGREE_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_QUIT_S);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_ELITE_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_ELITE_FAIL);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISBAND_S);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKFIGHT_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_RECRUIT_SURE);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE_SUC);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE_RETURN);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_SUC);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_RETURN);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_FAIL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_TOWER_MAXCPID);

             //战队主动推送
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_HELP_SUMMON_INFO);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_INFO);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_CLEAR);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_INVITE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_AGREE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_DISBAND);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_DEL);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_REQUEST);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_GUARD);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_REF);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_LINE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_ELITE);

            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_FIGHTING_INFO);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_UP_GRADE);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_INVIT);
            listSUB.Add(CMD_GAME.SUB_G_FIGHTTRAM_CS_FAIL);

            return listSUB;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // ======================================================
    // 战队查找
    // ======================================================

    void SUB_G_FIGHTTEAM_LOOKRECRUIT(CMD_Net_Mes nm)
    {
        // Entries whose dwFTID is 0 are dropped. For example, records with ids 5, 0 and 9 give a
        // map holding only keys 5 and 9.
        CMD_G_FightTeamRecruit[] rets = Converter.Bytes2Structs<CMD_G_FightTeamRecruit>(nm.byteData);

        XMap<long, ValueType> dictFightTeam = new XMap<long, ValueType>();

        if (rets != null)
        {
            foreach (CMD_G_FightTeamRecruit data in rets)
            {
                if (data.dwFTID != 0)
                    dictFightTeam.Add(data.dwFTID, data);
            }
        }

        // Replaces the whole recruit map instead of merging, so teams missing from this reply
        // vanish from G_RECRUIT. A null array stores an empty map.
        ClanData.GlobalData[ClanData.G_RECRUIT] = dictFightTeam;

        {
            MasterWnd.UpdateDisplay<ClanSeekRecruit>(dictFightTeam);
        }
    }

    /// <summary>
    /// The team list handler keeps the locally set iIcon mark across refreshes, so a team the
    /// player already applied to stays marked.
    /// </summary>
    void SUB_G_FIGHTTEAM_LIST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInfo[] rets = Converter.Bytes2Structs<CMD_G_FightTeamInfo>(nm.byteData);

        XMap<long, ValueType> dictFightTeam = new XMap<long, ValueType>();

        // The previous list is read before it is overwritten at the end. If the old entry for FTID
        // 12 has iIcon 1 (set by SUB_G_FIGHTTEAM_REQUEST_S) and the new record has 0, the stored
        // copy keeps 1. A nonzero local mark also replaces any nonzero value from the server.
        XMap<long, ValueType> dictLocalTeam = ClanData.GlobalData.GetDict(ClanData.G_LIST);

        if (rets != null)
        {
            foreach (CMD_G_FightTeamInfo data in rets)
            {
                // The foreach variable is a read-only struct copy, so the icon merge is done on
                // data2, and data2 is what gets stored.
                CMD_G_FightTeamInfo data2 = data;
                if (data.dwFTID != 0)
                {
                    if (dictLocalTeam.ContainsKey(data.dwFTID))
                    {
                        CMD_G_FightTeamInfo local = (CMD_G_FightTeamInfo)dictLocalTeam[data.dwFTID];
                        if (dictLocalTeam != null)
                        {
                            if (local.iIcon != 0)
                                data2.iIcon = local.iIcon;
                        }
                    }
                    // When one FTID appears twice, the first record is kept and the later one only
                    // produces an error log.
                    if (!dictFightTeam.ContainsKey(data.dwFTID))
                        dictFightTeam.Add(data2.dwFTID, data2);
                    else
                        Debug.LogError("[CLAN] The same FTID: " + data2.dwFTID);
                }
            }
        }

        ClanData.GlobalData[ClanData.G_LIST] = dictFightTeam;

        {
            MasterWnd.UpdateDisplay<ClanSeekList>(dictFightTeam);
        }
    }

    /// <summary>
    /// Invitations from other teams are stored under G_INVITE. MainUI.UpdateLayout is called here
    /// and in every handler that changes G_INVITE or the request map.
    /// </summary>
    void SUB_G_FIGHTTEAM_INVITE_LIST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInfo[] rets = Converter.Bytes2Structs<CMD_G_FightTeamInfo>(nm.byteData);

        XMap<long, ValueType> dictFightTeam = new XMap<long, ValueType>();

        if (rets != null)
        {
            foreach (CMD_G_FightTeamInfo data in rets)
            {
                if (data.dwFTID != 0)
                    dictFightTeam.Add(data.dwFTID, data);
            }
        }

        ClanData.GlobalData[ClanData.G_INVITE] = dictFightTeam;
        MainUI.UpdateLayout(null);

        {
            MasterWnd.UpdateDisplay<ClanSeekInvitation>(dictFightTeam);
        }
    }

    // ======================================================
    // 战队交互
    // ======================================================

    void SUB_G_FIGHTTEAM_CREATE_SUC(CMD_Net_Mes nm)
    {
        // The reply's iCode is assigned as the player's gold amount, replacing the cached value
        // instead of being subtracted from it. The town header is then redrawn from the updated
        // copy.
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);

        CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        masterData.iGold = rt.iCode;
        TownMain.SetMasterInfo(masterData);
    }

    /// <summary>
    /// Shared by SUB_G_FIGHTTEAM_REQUEST_FAIL and SUB_G_FIGHTTEAM_ACCEPT_FAIL. For FT_LEAVE_TIME it
    /// reads the cooldown record stored under SUB_G_FIGHTTEAM_CREATE and appends the remaining time
    /// to the error text.
    /// </summary>
    void SUB_G_FIGHTTEAM_CREATE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        if (rt.iCode == (int)ENUM_FightTeamFail.FT_LEAVE_TIME)
        {
            CMD_G_CooldownData data3 = PlayerData.MyData.GetData<CMD_G_CooldownData>(PlayerData.CD, (int)CMD_GAME.SUB_G_FIGHTTEAM_CREATE);
            // leftTime is compared on the same seconds scale as CalcTotalSeconds(Now), so the
            // difference is the number of seconds still to wait.
            long coolDown = data3.leftTime - GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
            StringBuilder msg = new StringBuilder();
            // The strict comparisons decide which units appear. For example, 3725 seconds gives
            // "1小时2分5秒". Exactly 3600 skips hours and gives "60分0秒", and exactly 60 gives "60秒".
            if (coolDown > 3600)
            {
                msg.AppendFormat("{0}小时", coolDown / 3600);
                coolDown = coolDown % 3600;
            }
            if (coolDown > 60)
            {
                msg.AppendFormat("{0}分", coolDown / 60);
                coolDown = coolDown % 60;
            }
            msg.AppendFormat("{0}秒", coolDown);
            Toast.Show(GSTR.dictClanErrorTxt[rt.iCode] + msg.ToString());
        }
        else
        {
            // Every other code goes to Toast.Error, which receives the error table and the code.
            Toast.Error(GSTR.dictClanErrorTxt, rt.iCode);
        }        
    }

    /// <summary>
    /// The reply's dwUserID is used as the key into both browse maps. A matching entry gets iIcon
    /// 1, which SUB_G_FIGHTTEAM_LIST keeps across refreshes and SUB_G_FIGHTTEAM_AGREE resets.
    /// </summary>
    void SUB_G_FIGHTTEAM_REQUEST_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse data = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);

        XMap<long, ValueType> team2 = ClanData.GlobalData.GetDict(ClanData.G_RECRUIT);
        XMap<long, ValueType> team1 = ClanData.GlobalData.GetDict(ClanData.G_LIST);

        if (team2.ContainsKey(data.dwUserID))
        {
            // Map values are boxed structs, so the unboxed copy is changed and then written back
            // under its own dwFTID.
            CMD_G_FightTeamRecruit team = (CMD_G_FightTeamRecruit)team2[data.dwUserID];
            team.iIcon = 1;
            team2[team.dwFTID] = team;

            MasterWnd.UpdateDisplay<ClanSeekRecruit>(team2);
        }
        if (team1.ContainsKey(data.dwUserID))
        {
            CMD_G_FightTeamInfo team = (CMD_G_FightTeamInfo)team1[data.dwUserID];
            team.iIcon = 1;
            team1[team.dwFTID] = team;

            MasterWnd.UpdateDisplay<ClanSeekList>(team);
        }

        Toast.Show("申请已发送");
    }

    /// <summary>
    /// Request failures use the create-failure path, including the cooldown text for FT_LEAVE_TIME.
    /// </summary>
    void SUB_G_FIGHTTEAM_REQUEST_FAIL(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_CREATE_FAIL(nm);
    }

    /// <summary>
    /// Runs SUB_G_FIGHTTEAM_BASE on the same bytes, so this reply must have the CMD_G_FightTeamBase
    /// layout. That call has to come first, because the toast reads the team name it has just
    /// stored.
    /// </summary>
    void SUB_G_FIGHTTEAM_ACCEPT_S(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_BASE(nm);
        CMD_G_FightTeamBase data1 = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        Toast.Show("你加入了战队[00FF00]" + data1.cFightTeamName + "[-]");
        // Joining a team drops all pending invitations by setting G_INVITE to null.
        // SUB_G_FIGHTTEAM_INVITE then skips storing new ones while it stays null.
        ClanData.GlobalData[ClanData.G_INVITE] = null;
        MainUI.UpdateLayout(null);
    }

    void SUB_G_FIGHTTEAM_ACCEPT_FAIL(CMD_Net_Mes nm)
    {
        SUB_G_FIGHTTEAM_CREATE_FAIL(nm);
    }

    /// <summary>
    /// The reply's dwUserID selects the invitation entry, which is set to null before the main
    /// layout and the invitation window are refreshed.
    /// </summary>
    void SUB_G_FIGHTTEAM_REJECT_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse data1 = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);

        ClanData.GlobalData[ClanData.G_INVITE, data1.dwUserID] = null;
        MainUI.UpdateLayout(null);
        MasterWnd.UpdateDisplay<ClanSeekInvitation>(ClanData.GlobalData.GetDict(ClanData.G_INVITE));
    }

    /// <summary>
    /// An empty payload shows a not-found toast. Otherwise the single result replaces all of
    /// G_LIST, so the list window shows only that team, and the next SUB_G_FIGHTTEAM_LIST merges
    /// against it.
    /// </summary>
    void SUB_G_FIGHTTEAM_SEARCH(CMD_Net_Mes nm)
    {
        if (nm.byteData.Length > 0)
        {
            CMD_G_FightTeamInfo fti = Converter.Bytes2Struct<CMD_G_FightTeamInfo>(nm.byteData);
            XMap<long, ValueType> dictFightTeam = new XMap<long, ValueType>();
            dictFightTeam.Add(fti.dwFTID, fti);

            ClanData.GlobalData[ClanData.G_LIST] = dictFightTeam;

            {
                MasterWnd.UpdateDisplay<ClanSeekList>(dictFightTeam);
            }
        }
        else
        {
            Toast.Show("没有找到战队!");
        }
    }

    /// <summary>
    /// Forwards the unchanged message to MasterMessage under MAIN_G_ENTER_ENV, so science info is
    /// parsed there rather than here.
    /// </summary>
    void SUB_G_FIGHTTEAM_SCIENCE_INFO(CMD_Net_Mes nm)
    {
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_FIGHTTEAM_SCIENCE_INFO, nm);
    }

    /// <summary>
    /// Drops the summon state (help-summon info, accumulated summon resources and reward items) but
    /// keeps the team's base, members and requests. Unlike most own-team handlers, this one
    /// tolerates a null MyData.
    /// </summary>
    void SUB_G_FIGHTTEAM_CLEAR(CMD_Net_Mes nm)
    {
        if (ClanData.MyData != null)
        {
            ClanData.MyData[ClanData.HelpSummonInfo] = null;
            ClanData.MyData[ClanData.SummonRes] = null;
            ClanData.MyData[ClanData.SummonItem] = null;
         }
    }

    /// <summary>
    /// Central store for the team's base record. SUB_G_FIGHTTEAM_ACCEPT_S and SUB_G_FIGHTTEAM_AGREE
    /// also call it with their own payloads.
    /// </summary>
    void SUB_G_FIGHTTEAM_BASE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase ftb1 = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);

        { // 初始化
            // The store is created only when none exists. A later base message for a different
            // dwFTID still writes into the existing store.
            if (ClanData.MyData == null)
                ClanData.MyData = new ClanData(ftb1.dwFTID, false, 600.0f);
        }

        ClanData.MyData[ClanData.BASE] = ftb1;
        // If a team window is open, it is recreated as WndClanInfo to show the new base. Otherwise
        // the member list is requested, but only while no member map is cached.
        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.CreateNew("WndClanInfo", null);
        }
        else if (!ClanData.MyData.hasData(ClanData.MEMBER))
        {
            ClanEventSender.Sender.SendClanListMember();
        }

        // The door state is also refreshed by the quit, fire and disband handlers, after they have
        // set MyData to null.
        BuildingModel.SDoorUpdateState();
    }

    void SUB_G_FIGHTTEAM_MEMBER(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember[] data2 = Converter.Bytes2Structs<CMD_G_FightTeamMember>(nm.byteData);

        XMap<long, ValueType> dictClanMember = new XMap<long, ValueType>();

        // The team id comes from the first member with a nonzero dwUserID. GetInstance(ftid)
        // selects where the map is stored, rather than always using MyData.
        uint ftid = 0;
        // A null or empty array stores nothing, but the windows below are still refreshed, with an
        // empty map.
        if (data2 != null && data2.Length > 0)
        {
            foreach (CMD_G_FightTeamMember ftm in data2)
            {
                if (ftm.dwUserID == 0)
                    continue;
                if (ftid == 0)
                    ftid = ftm.dwFTID;
                Debug.Log("FTMember: " + ftm.dwFTID + ", " + ftm.dwUserID + ", " + ftm.iStatus);
                dictClanMember.Add(ftm.dwUserID, ftm);
            }
            ClanData.GetInstance(ftid)[ClanData.MEMBER] = dictClanMember;
        }

        MasterWnd.UpdateDisplay<ClanViewInfo>(dictClanMember);
        MasterWnd.UpdateDisplay<ClanViewManage>(dictClanMember);
        WndBase.UpdateDisplay<WndInvite>(null);
        SocialWnd.UpdateDisplayEx("WndSocial", SocialType.Team);
    }

    void SUB_G_FIGHTTEAM_PLAY_LIST(CMD_Net_Mes nm)
    {
        // The player records stored here, keyed by dwPlayerID, are the second lookup
        // SUB_G_FIGHTTEAM_INVITE_S uses when marking an invited player.
        CMD_G_PlayerData[] data6 = Converter.Bytes2Structs<CMD_G_PlayerData>(nm.byteData);

        XMap<long, ValueType> dictPlayerInfo = new XMap<long, ValueType>();
        if (data6 != null)
        {
            foreach (CMD_G_PlayerData pdat in data6)
            {
                if (pdat.dwPlayerID != 0)
                    dictPlayerInfo.Add(pdat.dwPlayerID, pdat);
            }
        }

        ClanData.MyData[ClanData.PLAYER] = dictPlayerInfo;

        // The as cast yields null when another window is open, and in that case the manage dialog
        // is not redrawn.
        ClanViewManage wndManage = MasterWnd.Wnd as ClanViewManage;
        if(wndManage)
            wndManage.UpdateDialog();
    }

    void SUB_G_FIGHTTEAM_REQ_LIST(CMD_Net_Mes nm)
    {
        // Join applications are keyed by applicant dwUserID. This lets SUB_G_FIGHTTEAM_AGREE_S and
        // SUB_G_FIGHTTEAM_DISAGREE_S clear one entry by id, and SUB_G_FIGHTTEAM_REQUEST add one.
        CMD_G_FightTeamMember[] data6 = Converter.Bytes2Structs<CMD_G_FightTeamMember>(nm.byteData);

        XMap<long, ValueType> dictClanMember = new XMap<long, ValueType>();
        if (data6 != null)
        {
            foreach (CMD_G_FightTeamMember data7 in data6)
            {
                if (data7.dwUserID != 0)
                    dictClanMember.Add(data7.dwUserID, data7);
            }
        }

        ClanData.MyData[ClanData.REQUEST] = dictClanMember;
        MainUI.UpdateLayout(null);

        ClanViewManage wndManage = MasterWnd.Wnd as ClanViewManage;
        if(wndManage)
            wndManage.UpdateDialog();
    }

    void SUB_G_FIGHTTEAM_LOOKEVENT_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamEventLog[] rets = Converter.Bytes2Structs<CMD_G_FightTeamEventLog>(nm.byteData);

        XMap<long, ValueType> dicEvent = new XMap<long, ValueType>();

        if (rets != null)
        {
            // Keys are array positions, so a skipped record leaves a gap. Three records with the
            // second one's lDate at 0 give keys 0 and 2. SUB_G_FIGHTTEAM_LOOKEVENT later appends
            // at key dicEvent.Count.
            for (int i = 0; i < rets.Length; i++)
            {
                if (rets[i].lDate != 0)
                    dicEvent.Add(i, rets[i]);
            }
        }

        ClanData.MyData[ClanData.EVENT] = dicEvent;
        MasterWnd.UpdateDisplay<ClanViewEventLog>(dicEvent);
    }

    void SUB_G_FIGHTTEAM_AGREE_S(CMD_Net_Mes nm)
    {
        // Setting the applicant's REQUEST entry to null removes the approved application from the
        // manage dialog's data. DISAGREE_S does the same for a rejection.
        CMD_G_FightTeam_Browse data1 = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        ClanData.MyData[ClanData.REQUEST, data1.dwUserID] = null;
        MainUI.UpdateLayout(null);

        ClanViewManage wndManage = MasterWnd.Wnd as ClanViewManage;
        if(wndManage)
            wndManage.UpdateDialog();

        Debug.Log("Clan Agree Player: " + data1.dwUserID);
    }

    void SUB_G_FIGHTTEAM_AGREE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        // Looks the code up in dictClanErrorTxt directly, the same pattern the other failure
        // handlers below use.
        Toast.Show(GSTR.dictClanErrorTxt[rt.iCode]);
    }

    void SUB_G_FIGHTTEAM_DISAGREE_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse data1 = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        ClanData.MyData[ClanData.REQUEST, data1.dwUserID] = null;
        MainUI.UpdateLayout(null);

        ClanViewManage wndManage = MasterWnd.Wnd as ClanViewManage;
        if(wndManage)
            wndManage.UpdateDialog();

        Debug.Log("Clan Disagree Player: " + data1.dwUserID);
    }

    void SUB_G_FIGHTTEAM_SET_DESC_S(CMD_Net_Mes nm)
    {
        // Same change as SUB_G_FIGHTTEAM_SET_DESC plus a success toast. GetData returns a struct
        // copy, so the new description only takes effect after the copy is written back.
        CMD_G_FightTeam_Announce_Suc rt = Converter.Bytes2Struct<CMD_G_FightTeam_Announce_Suc>(nm.byteData);
        CMD_G_FightTeamBase data1 = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        data1.cDescription = rt.cAnnounce;
        ClanData.MyData[ClanData.BASE] = data1;

        Toast.Show("设置成功");

        MasterWnd.UpdateDisplay<ClanViewInfo>(null);
    }

    void SUB_G_FIGHTTEAM_QUIT_S(CMD_Net_Mes nm)
    {
        // The team name is read before Clean so the toast can still show it. From here until the
        // next base message, MyData is null.
        CMD_G_FightTeamBase data1 = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        ClanData.MyData.Clean();
        ClanData.MyData = null;

        // The current window is closed without checking its type, unlike the disband and fire
        // handlers, which close it only when it is a ClanWndBase.
        MasterWnd.Wnd.OnButtonExit(null);
        Toast.Show("你退出了战队[00FF00]" + data1.cFightTeamName + "[-]");

        BuildingModel.SDoorUpdateState();
    }

    void SUB_G_FIGHTTEAM_ELITE_S(CMD_Net_Mes nm)
    {
        // Applies the lineup through SUB_G_FIGHTTEAM_ELITE, so this reply must have the
        // CMD_G_FightTeam_Crusade layout.
        SUB_G_FIGHTTEAM_ELITE(nm);
        Toast.Show("出战设置成功");
    }

    void SUB_G_FIGHTTEAM_ELITE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[rt.iCode]);
    }

    void SUB_G_FIGHTTEAM_INVITE_S(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse data = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);
        
        CMD_G_PlayerData player = new CMD_G_PlayerData();

        // The invited id is looked up first among friends, then among the team's player records
        // from SUB_G_FIGHTTEAM_PLAY_LIST. Each store uses its own FLAG_INVITE constant, and the
        // flag is set on the copy, which is then written back under dwPlayerID.
        if (PlayerData.MyData.tryGetData<CMD_G_PlayerData>(PlayerData.FRIEND, data.dwUserID, out player))
        {
            ClientData.SetStatus(PlayerData.FLAG_INVITE, ref player.iF_Status); ;
            PlayerData.MyData[PlayerData.FRIEND, player.dwPlayerID] = player;
        }
        else if (ClanData.MyData.tryGetData<CMD_G_PlayerData>(ClanData.PLAYER, data.dwUserID, out player))
        {
            ClientData.SetStatus(ClanData.FLAG_INVITE, ref player.iF_Status);
            ClanData.MyData[ClanData.PLAYER, player.dwPlayerID] = player;
        }
        else return;

        Toast.Show("已成功发出邀请");

        ClanViewManage wndManage = MasterWnd.Wnd as ClanViewManage;
        if(wndManage)
            wndManage.UpdateDialog();
    }

    void SUB_G_FIGHTTEAM_INVITE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[rt.iCode]);
    }

    void SUB_G_FIGHTTEAM_CONTRIBUTE_S(CMD_Net_Mes nm)
    {
    }

    void SUB_G_FIGHTTEAM_CONTRIBUTE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[rt.iCode]);
    }

    void SUB_G_FIGHTTEAM_UP_GRADE_RETURN(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamUpGradeReturn rt = Converter.Bytes2Struct<CMD_G_FightTeamUpGradeReturn>(nm.byteData);

        // FT_NO_PASS_BOSS opens the boss check in the upgrade dialog. Every other error id is
        // shown as text.
        if (rt.iErrorID == (int)ENUM_FightTeamFail.FT_NO_PASS_BOSS)
        {
            ClanDlgFightTeamUpgrade.CheckFightTeamBoss(true);
        }
        else
        {
            Toast.Show(GSTR.dictClanErrorTxt[rt.iErrorID]);
        }
    }

    void SUB_G_FIGHTTEAM_UP_GRADE_SUC(CMD_Net_Mes nm)
    {
        // The whole base is replaced by the reply, so member count, lineup and description all
        // come from the server copy. SUB_G_FIGHTTEAM_UP_GRADE also runs this.
        CMD_G_FightTeamBase rt = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        ClanData.MyData[ClanData.BASE] = rt;

        {
            Toast.Show("你的战队升到了" + rt.iGrade + "级！");

            MasterWnd.UpdateDisplay<ClanViewInfo>(null);
        }
    }

    void SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamScienceUpGradeSuc rt = Converter.Bytes2Struct<CMD_G_FightTeamScienceUpGradeSuc>(nm.byteData);

        // The member's contribution is updated before the status is checked, so it changes on
        // failure as well as on success.
        XMap<long, ValueType> dicClanMember = ClanData.MyData.GetDict(ClanData.MEMBER);
        CMD_G_FightTeamMember member = ClanData.MyData.GetData<CMD_G_FightTeamMember>(ClanData.MEMBER, rt.dwUserID);
        member.iContribution = rt.iContribution;
        dicClanMember[member.dwUserID] = member;
        // On success, a stored NumberScience whose iScienceID is 0 gets rt.iScienceID filled in,
        // and then its grade is raised by one. It is stored under that id, so the next success for
        // the same science finds it.
        if (rt.iScienceStatus == (int)ENUM_FightTeamFail.FT_SCIENCE_UP_GRADE_SUC)
        {
            NumberScience number = PlayerData.MyData.GetData<NumberScience>(PlayerData.BLESS, rt.iScienceID);
            if (number.iScienceID == 0)
            {
                number.iScienceID = rt.iScienceID;
            }
            number.iScienceGrade++;
            PlayerData.MyData[PlayerData.BLESS, number.iScienceID] = number;

            MasterWnd.UpdateDisplay<ClanViewScience>(number);
        }
        else if (rt.iScienceStatus == (int)ENUM_FightTeamFail.FT_SCIENCE_UP_GRADE_FAIL)
        {
            MasterWnd.UpdateDisplay<ClanViewScience>(null);
        }

        // The status code is always passed to Toast.Error, whatever its value, so the result text
        // for success and failure both come from dictClanErrorTxt.
        Toast.Error(GSTR.dictClanErrorTxt, rt.iScienceStatus);
    }

    void SUB_G_FIGHTTEAM_SCIENCE_UP_GRADE_RETURN(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamScienceUpGradeReturn rt = Converter.Bytes2Struct<CMD_G_FightTeamScienceUpGradeReturn>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[rt.iErrorID]);
    }

    void SUB_G_FIGHTTEAM_TOWER_MAXCPID(CMD_Net_Mes nm)
    {
    }

    void SUB_G_FIGHTTEAM_LOOKFIGHT_FAIL(CMD_Net_Mes nm)
    {
        Toast.Show("没有找到战报");
    }

    void SUB_G_FIGHTTEAM_RECRUIT(CMD_Net_Mes nm)
    {
        // Like the gold in SUB_G_FIGHTTEAM_CREATE_SUC, iCode is assigned as the player's diamond
        // amount, replacing the cached value.
        CMD_G_FightTeam_RetCode data1 = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);

        CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        masterData.iDiamond = data1.iCode;
        TownMain.SetMasterInfo(masterData);

        Toast.Show("发布招募成功!");
    }

    void SUB_G_FIGHTTEAM_RECRUIT_SURE(CMD_Net_Mes nm)
    {
        // The \0 separators split the text into title, body and two button labels. The decoded
        // recruit struct is passed to SendRecruitmentSure on the sender's game object when the
        // player confirms.
        CMD_G_FightTeam_Recruit data2 = Converter.Bytes2Struct<CMD_G_FightTeam_Recruit>(nm.byteData);
        MessageBox.Show(MessageBox.MB.CONFIRM,
                             "提示\0招募信息仍未过期，需要重新发布吗？\0重新发布\0不发布",
                             ClanEventSender.Sender.gameObject,
                             "SendRecruitmentSure",
                             data2);
    }

    void SUB_G_FIGHTTEAM_TRANSFER_S(CMD_Net_Mes nm)
    {
        // The full base with the new cBossName is stored on the instance for the reply's dwFTID,
        // the same steps as SUB_G_FIGHTTEAM_TRANSFER.
        CMD_G_FightTeamBase data1 = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        ClanData.GetInstance(data1.dwFTID)[ClanData.BASE] = data1;

        MasterWnd.UpdateDisplay<ClanWndView>(null);
        Toast.Show("[00FF00]" + data1.cBossName + "[-]成为了战队队长");
    }

    void SUB_G_FIGHTTEAM_MEMBER_FIRE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_RetCode rt = Converter.Bytes2Struct<CMD_G_FightTeam_RetCode>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[rt.iCode]);
    }

    void SUB_G_FIGHTTEAM_DISBAND_S(CMD_Net_Mes nm)
    {
        // The team window is closed first, then the name is read before Clean, the same order
        // SUB_G_FIGHTTEAM_DISBAND uses.
        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.Wnd.OnButtonExit(null);
        }
        CMD_G_FightTeamBase _fightTeamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        Toast.Show("战队[00FF00]" + _fightTeamBase.cFightTeamName + "[-]已经解散了");

        ClanData.MyData.Clean();
        ClanData.MyData = null;

        BuildingModel.SDoorUpdateState();
    }

    void SUB_G_FIGHTTEAM_SUMMON_BOSS_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamHelpSummonInfo rt = Converter.Bytes2Struct<CMD_G_FightTeamHelpSummonInfo>(nm.byteData); 
        // A zero iBossIndex means the summon failed, and iErrorID picks the message. Otherwise the
        // info is stored for the relic fight views.
        if (rt.iBossIndex != 0) // 召唤boss信息
        {
            ClanData.MyData[ClanData.HelpSummonInfo] = rt;
            // The summoning player opens the fight window. Every other member gets a toast and a
            // ClanWndBase refresh with the info.
            if (rt.dwUserID == PlayerData.MyData.UserID)
            {
                ClanRelicFight.Create();
            }
            else
            {
                Toast.Show("战队BOSS已经被召唤！");
                MasterWnd.UpdateDisplay<ClanWndBase>(rt);
            }
        }
        else
        {
            Toast.Show(GSTR.dictClanErrorTxt[rt.iErrorID]);
        }
    }

    void SUB_G_FIGHTTEAM_HELP_SUMMON_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamHelpSummonInfo rt = Converter.Bytes2Struct<CMD_G_FightTeamHelpSummonInfo>(nm.byteData);
        // The relic fight window is looked up before either branch. In the dissolve branch it is
        // closed if it is open, and the stored info is cleared.
        ClanRelicFight wndClanRelicFight = MasterWnd.Wnd as ClanRelicFight;
        if(rt.dwHelpSummonID[0]==0) // 召唤法阵解散了 
        {
            ClanData.MyData[ClanData.HelpSummonInfo] = null;
            if (wndClanRelicFight)
            {
                MasterWnd.CloseCurWnd();
            }
            Toast.Show("召唤法阵解散了");
        }
        else // 加入法阵，或者，召唤成功
        {
            // The incoming iErrorID is kept in em, and the copy is overwritten with FT_SUMMON_SUC.
            // Any info stored here therefore carries the success code until
            // SUB_G_FIGHTTEAM_SUMMON_FIGHTING_INFO sets FT_SUMMON_WIN.
            ENUM_FightTeamFail em = (ENUM_FightTeamFail)rt.iErrorID;
            rt.iErrorID = (int)ENUM_FightTeamFail.FT_SUMMON_SUC;
            if (rt.iBossIndex != 0)
                ClanData.MyData[ClanData.HelpSummonInfo] = rt;
            // The player's own leave is checked before the boss branch. If this player left, only
            // a toast is shown, even though the info may already have been stored above.
            if (em == ENUM_FightTeamFail.FT_SUMMON_LEAVE_SUC && rt.dwUserID == PlayerData.MyData.UserID)
            {
                Toast.Show("您离开了召唤法阵");
            }
            else if (rt.iBossIndex != 0)
            {
                // An open fight window is updated in place. Otherwise only the player named in
                // dwUserID gets the window opened.
                if (wndClanRelicFight)
                {
                    wndClanRelicFight.UpdateDisplay(rt);
                }   
                else if (rt.dwUserID == PlayerData.MyData.UserID)
                    ClanRelicFight.Create();
            }
            else
            {
                // Reached only when iBossIndex is 0. Since iErrorID was set to FT_SUMMON_SUC
                // above, the text comes from that entry, not from the code kept in em.
                Toast.Show(GSTR.dictClanErrorTxt[rt.iErrorID]);
            }
        }
    }

    void SUB_G_FIGHTTEAM_SUMMON_REWARD_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamSummonRewardFail rt = Converter.Bytes2Struct<CMD_G_FightTeamSummonRewardFail>(nm.byteData);
        Toast.Show(GSTR.dictClanErrorTxt[rt.iErrorID]);
    }

    void SUB_G_FIGHTTEAM_SUMMON_REWARD_INFO(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamSummonRewardInfo rt = Converter.Bytes2Struct<CMD_G_FightTeamSummonRewardInfo>(nm.byteData);
        Debug.Log("ClanBoss Reward: " + rt.dwUserID + "->" + rt.iChestIndex);
        // Reward messages for other members change nothing here.
        if (rt.dwUserID == PlayerData.MyData.UserID)
        {
            CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            // SetDataByType applies each of the four resource slots to masterData through ref. Its
            // return value replaces the slot's count in rt, and that rt is what ClanRelicReward
            // receives.
            rt.Res.iResNum0 = TownMain.SetDataByType(rt.Res.iResType0, rt.Res.iResNum0, ref masterData);
            rt.Res.iResNum1 = TownMain.SetDataByType(rt.Res.iResType1, rt.Res.iResNum1, ref masterData);
            rt.Res.iResNum2 = TownMain.SetDataByType(rt.Res.iResType2, rt.Res.iResNum2, ref masterData);
            rt.Res.iResNum3 = TownMain.SetDataByType(rt.Res.iResType3, rt.Res.iResNum3, ref masterData);
            TownMain.SetMasterInfo(masterData);

            // ResetPlayerRes gives a map keyed by resource type, and the four slots are summed
            // into it. Two slots of type 3 with 100 and 50 therefore give 150 under key 3.
            XMap<int, int> res = MasterData.ResetPlayerRes();
            res[rt.Res.iResType0] += rt.Res.iResNum0;
            res[rt.Res.iResType1] += rt.Res.iResNum1;
            res[rt.Res.iResType2] += rt.Res.iResNum2;
            res[rt.Res.iResType3] += rt.Res.iResNum3;
            // Only nonzero totals are added to SummonRes. It accumulates per resource type across
            // reward messages until SUB_G_FIGHTTEAM_CLEAR nulls it.
            foreach(KeyValuePair<int,int> ret in res)
            {
                if(ret.Value!=0)
                {
                    int num = ClanData.MyData.GetData<int>(ClanData.SummonRes, ret.Key);
                    ClanData.MyData[ClanData.SummonRes, ret.Key] = num+ret.Value;

                    Debug.Log("BOSS RES:"+GWord.dictResType[ret.Key]+":"+ret.Value);
                }
            } 

            MasterWnd.UpdateDisplay<ClanRelicReward>(rt);
        }
    }

    void SUB_G_FIGHTTEAM_SUMMON_REWARD_ITEM(CMD_Net_Mes nm)
    {
        // Each item is stored under its iChestIndex, so a later item for the same chest replaces
        // the earlier one. An empty or null array skips the window refresh.
        FightTeamSummonItem[] fsi = Converter.Bytes2Structs<FightTeamSummonItem>(nm.byteData);
        if (fsi != null && fsi.Length > 0)
        {
            foreach (FightTeamSummonItem fs in fsi)
            {
                ClanData.MyData[ClanData.SummonItem, fs.iChestIndex] = fs;
                Debug.Log("BOSS ITEM: " + fs.dwUserID + ", " + fs.iChestIndex + ", " + fs.iItemID + "," + fs.iCount);
            }
            MasterWnd.UpdateDisplay<ClanRelicReward>(fsi);
        }
    }

    void SUB_G_FIGHTTEAM_INVITE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInfo data = Converter.Bytes2Struct<CMD_G_FightTeamInfo>(nm.byteData);

        // The as cast gives null when no invite list is loaded or after joining has set it to
        // null. The invite is then not stored, but the popup still appears.
        XMap<long, ValueType> dictFightTeam = ClanData.GlobalData[ClanData.G_INVITE] as XMap<long, ValueType>;
        if (dictFightTeam != null)
            dictFightTeam.Add(data.dwFTID, data);

        MainUI.UpdateLayout(null);

        {
            MasterWnd.UpdateDisplay<ClanSeekInvitation>(dictFightTeam);
        }

        // While a confirm box titled 战队邀请 is showing, no second one is opened, so invitations in a
        // row produce one popup while the map still gets each one. Confirming sends this player's
        // game id and the team's dwFTID to SendServedClan.
        MessageBox wndMb = PopupWnd.Instance as MessageBox;
        if (!wndMb || wndMb.Title != "战队邀请")
        {
            MessageBox.Show(MessageBox.MB.CONFIRM,
                                "战队邀请\0[00ff00]" + data.cMember[0].cName + "[-]邀请你加入[FFEEAC]" + data.cFightTeamName + "[-]战队\0加入\0拒绝",
                                ClanEventSender.Sender.gameObject,
                                "SendServedClan",
                                new CMD_G_FightTeam_Served()
                                {
                                    dwUserID = PlayerInfo.m_dwGameID,
                                    dwFTID = data.dwFTID,
                                }
                            );
        }
    }

    void SUB_G_FIGHTTEAM_AGREE(CMD_Net_Mes nm)
    {
        // The player has been accepted into a team. The base is stored first, then both browse
        // maps are rebuilt with every iIcon reset to 0, because foreach values are read-only
        // struct copies.
        SUB_G_FIGHTTEAM_BASE(nm);

        XMap<long, ValueType> dictTeam1 = ClanData.GlobalData.GetDict(ClanData.G_RECRUIT);
        XMap<long, ValueType> newDict1 = new XMap<long, ValueType>();
        // The foreach casts assume every value in G_RECRUIT is a CMD_G_FightTeamRecruit and every
        // value in G_LIST is a CMD_G_FightTeamInfo.
        foreach (CMD_G_FightTeamRecruit dt in dictTeam1.Values)
        {
            CMD_G_FightTeamRecruit dt2 = dt;
            dt2.iIcon = 0;
            newDict1.Add(dt2.dwFTID, dt2);
        }
        ClanData.GlobalData[ClanData.G_RECRUIT] = newDict1;

        dictTeam1 = ClanData.GlobalData.GetDict(ClanData.G_LIST);
        XMap<long, ValueType> newDict2 = new XMap<long, ValueType>();
        foreach (CMD_G_FightTeamInfo dt in dictTeam1.Values)
        {
            CMD_G_FightTeamInfo dt2 = dt;
            dt2.iIcon = 0;
            newDict2.Add(dt2.dwFTID, dt2);
        }
        ClanData.GlobalData[ClanData.G_LIST] = newDict2;
    }

    void SUB_G_FIGHTTEAM_DISAGREE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember_Disagree info = Converter.Bytes2Struct<CMD_G_FightTeamMember_Disagree>(nm.byteData);
        Toast.Show("你的加入战队[00FF00]" + info.cFightTeamName + "[-]的申请被拒绝了");
    }

    void SUB_G_FIGHTTEAM_TRANSFER(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamBase info = Converter.Bytes2Struct<CMD_G_FightTeamBase>(nm.byteData);
        // The base is stored on the instance for info.dwFTID, so the new captain name is shown
        // from that store.
        ClanData.GetInstance(info.dwFTID)[ClanData.BASE] = info;

        MasterWnd.UpdateDisplay<ClanWndView>(null);
        Toast.Show("[00FF00]" + info.cBossName + "[-]成为了战队队长");
    }

    void SUB_G_FIGHTTEAM_MEMBER_ADD(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember info = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);

        // A member already in the map is ignored, so a repeated add message does not increase
        // nMember twice.
        if (ClanData.MyData.hasData(ClanData.MEMBER, info.dwUserID))
            return;

        CMD_G_FightTeamBase teamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        // nMember is raised before the member map is checked for null, so the count goes up even
        // when no member map is loaded.
        ++teamBase.nMember;
        ClanData.MyData[ClanData.BASE] = teamBase;

        XMap<long, ValueType> dictClanMember = ClanData.MyData.GetDict(ClanData.MEMBER);
        if (dictClanMember != null)
            dictClanMember.Add(info.dwUserID, info);

        MasterWnd.UpdateDisplay<ClanWndView>(dictClanMember);
        Toast.Show("新的战队成员[00FF00]" + info.cNickName + "[-]");
    }

    void SUB_G_FIGHTTEAM_MEMBER_DEL(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse info = Converter.Bytes2Struct<CMD_G_FightTeam_Browse>(nm.byteData);

        CMD_G_FightTeamBase teamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        // nMember drops without checking that the member was known. Only the first elite slot
        // holding the id is zeroed: dwElite {4, 9, 0} with id 9 gives {4, 0, 0}. dwElite is an
        // array, so the copy shares it with the stored base.
        --teamBase.nMember;
        for (int i = 0; i < teamBase.dwElite.Length; i++)
        {
            if (teamBase.dwElite[i] == info.dwUserID)
            {
                teamBase.dwElite[i] = 0;
                break;
            }
        }
        ClanData.MyData[ClanData.BASE] = teamBase;

        // The member is read before its entry is nulled so the toast can show the name. The toast
        // is skipped when the copy's dwUserID is 0.
        CMD_G_FightTeamMember member = ClanData.MyData.GetData<CMD_G_FightTeamMember>(ClanData.MEMBER, info.dwUserID);
        ClanData.MyData[ClanData.MEMBER, info.dwUserID] = null;

        MasterWnd.UpdateDisplay<ClanWndView>(ClanData.MyData.GetDict(ClanData.MEMBER));
        if (member.dwUserID != 0)
            Toast.Show("[00FF00]" + member.cNickName + "[-]离开了战队");
    }

    void SUB_G_FIGHTTEAM_REQUEST(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMember info = Converter.Bytes2Struct<CMD_G_FightTeamMember>(nm.byteData);

        // The as cast gives null when no request list is loaded. The application is then dropped,
        // but the layout and dialog are still refreshed.
        XMap<long, ValueType> dictClanApply = ClanData.MyData[ClanData.REQUEST] as XMap<long, ValueType>;
        if (dictClanApply != null)
            dictClanApply.Add(info.dwUserID, info);

        MainUI.UpdateLayout(null);

        ClanViewManage wndManage = MasterWnd.Wnd as ClanViewManage;
        if(wndManage)
            wndManage.UpdateDialog();
    }

    void SUB_G_FIGHTTEAM_MEMBER_FIRE(CMD_Net_Mes nm)
    {
        // This player was removed from the team. The name is read before Clean, and MyData is
        // cleared before the window closes. The window is closed only when it is a ClanWndBase.
        CMD_G_FightTeamBase _fightTeamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        ClanData.MyData.Clean();
        ClanData.MyData = null;

        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.Wnd.OnButtonExit(null);
        }
        Toast.Show("你离开了战队[00FF00]" + _fightTeamBase.cFightTeamName + "[-]");

        BuildingModel.SDoorUpdateState();
    }

    void SUB_G_FIGHTTEAM_ACCEPT(CMD_Net_Mes nm)
    {

    }

    void SUB_G_FIGHTTEAM_CONTRIBUTE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_DonateRet info = Converter.Bytes2Struct<CMD_G_FightTeam_DonateRet>(nm.byteData);

        CMD_G_FightTeamBase ftb = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        // The reply carries new totals, so the donated amounts are the differences from the cached
        // values, taken before the cache is overwritten. Cached iResource 500 and reply 800 give
        // contrRes 300.
        int contrRes = info.iResource - ftb.iResource;
        int contrRBItem = info.iItemRes - ftb.iItemCount;
        ftb.iResource = info.iResource;
        ftb.iItemCount = info.iItemRes;
        ClanData.MyData[ClanData.BASE] = ftb;

        XMap<long, ValueType> dict = ClanData.MyData.GetDict(ClanData.MEMBER);
        // dwPlay must already be in the member map, because the unboxing cast needs a stored
        // CMD_G_FightTeamMember.
        CMD_G_FightTeamMember memberInfo = (CMD_G_FightTeamMember)(dict[info.dwPlay]);
        // The member's contribution change is also added to iContributeGross. A move from 40 to 70
        // adds 30.
        int contrDiamond = info.iContribution - memberInfo.iContribution;
        memberInfo.iContribution = info.iContribution;
        memberInfo.iContributeGross += contrDiamond;
        dict[memberInfo.dwUserID] = memberInfo;

        // Only the donating player's own food and diamonds are replaced from the reply.
        if (info.dwPlay == PlayerData.MyData.UserID)
        {
            CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
            masterData.iFood = info.iFood;
            masterData.iDiamond = info.iDiamond;
            TownMain.SetMasterInfo(masterData);
        }

        MasterWnd.UpdateDisplay<ClanViewInfo>(dict);

        ClanViewInfo wndInfo = MasterWnd.Wnd as ClanViewInfo;
        if (wndInfo)
            wndInfo.UpdateDialog();

        if (info.dwPlay == PlayerData.MyData.UserID)
        {
            // The toast is built from parameters: the success text first, then an icon and an
            // amount for each positive delta. Zero and negative deltas are left out.
            List<string> content = new List<string>();
            content.Add(Toast.MakeParam("string", "捐献成功"));
            if (contrRes > 0)
            {
                content.Add(Toast.MakeParam("icon", "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_FOOD], "0", "35"));
                content.Add(Toast.MakeParam("string", "[0eff00]+" + contrRes + "[-]"));
            }
            if (contrRBItem > 0)
            {
                content.Add(Toast.MakeParam("icon", "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_FT_ITEM], "0", "35"));
                content.Add(Toast.MakeParam("string", "[0eff00]+" + contrRBItem + "[-]"));
            }
            if (contrDiamond > 0)
            {
                content.Add(Toast.MakeParam("icon", "Atlas/UI/UICommon", CRes.dictIconName[ScriptInfo.VALUE_TYPE_DIAMOND], "0", "35"));
                content.Add(Toast.MakeParam("string", "[0eff00]+" + contrDiamond + "[-]"));
            }
            Toast.Show(Toast.JoinParam(content));
        }
    }

    void SUB_G_FIGHTTEAM_LOOKEVENT(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamEventLog eventlog = Converter.Bytes2Struct<CMD_G_FightTeamEventLog>(nm.byteData);

        // The event is appended at key dicEvent.Count. When no event map is loaded, the event is
        // dropped and the prompt receives 0.
        XMap<long, ValueType> dicEvent = ClanData.MyData[ClanData.EVENT] as XMap<long, ValueType>;
        if (dicEvent != null)
            dicEvent.Add(dicEvent.Count, eventlog);

        MasterWnd.UpdateDisplay<ClanViewEventLog>(dicEvent);
        // Only events with a nonzero iReport trigger the guide prompt, which receives the current
        // event count.
        if(eventlog.iReport != 0)
            GuidePrompt.PromptSpotEvent(dicEvent == null ? 0 : dicEvent.Count);
    }

    void SUB_G_FIGHTTEAM_SET_DESC(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Announce_Suc rt = Converter.Bytes2Struct<CMD_G_FightTeam_Announce_Suc>(nm.byteData);
        CMD_G_FightTeamBase data1 = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        data1.cDescription = rt.cAnnounce;
        ClanData.MyData[ClanData.BASE] = data1;
        MasterWnd.UpdateDisplay<ClanViewInfo>(null);
    }

    void SUB_G_FIGHTTEAM_GUARD(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Browse[] guardList = Converter.Bytes2Structs<CMD_G_FightTeam_Browse>(nm.byteData);

        XMap<long, ValueType> members = ClanData.MyData.GetDict(ClanData.MEMBER);

        XMap<long, ValueType> newMembers = new XMap<long, ValueType>();
        // The member map is rebuilt so the guard flag matches the list exactly. Members in
        // guardList get FLAG_GUARD set, and all others have it cleared. Guards {3} over members
        // {3, 5} leave 3 flagged and 5 unflagged.
        foreach (CMD_G_FightTeamMember member in members.Values)
        {
            bool isFound = false;
            foreach (CMD_G_FightTeam_Browse guard in guardList)
            {
                if (guard.dwUserID == member.dwUserID)
                {
                    CMD_G_FightTeamMember member2 = member;
                    ClientData.SetStatus(ClanData.FLAG_GUARD, ref member2.iStatus);
                    newMembers.Add(member2.dwUserID, member2);
                    isFound = true;
                    break;
                }
            }
            if (!isFound)
            {
                CMD_G_FightTeamMember member2 = member;
                ClientData.UnsetStatus(ClanData.FLAG_GUARD, ref member2.iStatus);
                newMembers.Add(member2.dwUserID, member2);
            }
        }
        ClanData.MyData[ClanData.MEMBER] = newMembers;


        MasterWnd.UpdateDisplay<ClanViewInfo>(newMembers);
        MasterWnd.UpdateDisplay<ClanViewManage>(newMembers);
    }

    void SUB_G_FIGHTTEAM_MEMBER_REF(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamMemberRef memberInfo = Converter.Bytes2Struct<CMD_G_FightTeamMemberRef>(nm.byteData);

        XMap<long, ValueType> dict = ClanData.MyData.GetDict(ClanData.MEMBER);

        ValueType tdict;
        // Only grade and fighting power are copied. A user not in the map is ignored, and the
        // windows are not refreshed.
        if (dict.TryGetValue(memberInfo.dwUserID, out tdict))
        {
            CMD_G_FightTeamMember member = (CMD_G_FightTeamMember)tdict;
            member.iGrade = memberInfo.iGrade;
            member.iFightingPower = memberInfo.iFightingPower;
            dict[member.dwUserID] = member;

            MasterWnd.UpdateDisplay<ClanViewInfo>(dict);
            MasterWnd.UpdateDisplay<ClanViewManage>(dict);
        }
    }

    void SUB_G_FIGHTTEAM_MEMBER_LINE(CMD_Net_Mes nm)
    {
        // The handler does nothing when MyData is null.
        if (ClanData.MyData != null)
        {
            CMD_G_FightTeam_Line memberLine = Converter.Bytes2Struct<CMD_G_FightTeam_Line>(nm.byteData);

            XMap<long, ValueType> dict = ClanData.MyData.GetDict(ClanData.MEMBER);

            ValueType tdict;
            if (dict.TryGetValue(memberLine.dwUserID, out tdict))
            {
                CMD_G_FightTeamMember member = (CMD_G_FightTeamMember)tdict;
                // Any iLine other than CLIENT_LINE_ONLINE counts as offline. Going offline also
                // sets iLastExitTime to the client's current time in seconds and posts a team chat
                // line.
                if (memberLine.iLine == (int)ClientData.em_Line.CLIENT_LINE_ONLINE)
                {
                    ClientData.SetStatus(ClanData.FLAG_ONLINE, ref member.iStatus);
                    ChatMessage.SetStringToTeam(member.cNickName, memberLine.dwUserID, "上线了!", true);
                }
                else
                {
                    ClientData.UnsetStatus(ClanData.FLAG_ONLINE, ref member.iStatus);
                    ChatMessage.SetStringToTeam(member.cNickName, memberLine.dwUserID, "下线了!", true);
                    member.iLastExitTime = GlobalMethod.CalcTotalSeconds(System.DateTime.Now);
                }
                dict[member.dwUserID] = member;
                Debug.Log("Clan Member Line: "+memberLine.iLine +"; ID=" + member.dwUserID + "; Stat: " + member.iStatus);

                MasterWnd.UpdateDisplay<ClanViewInfo>(dict);
                MasterWnd.UpdateDisplay<ClanViewManage>(dict);
            }
        }
    }

    void SUB_G_FIGHTTEAM_ELITE(CMD_Net_Mes nm)
    {
        CMD_G_FightTeam_Crusade pkc = Converter.Bytes2Struct<CMD_G_FightTeam_Crusade>(nm.byteData);
        // GetInstance picks the store by the reply's dwFTID, not MyData.
        ClanData cData = ClanData.GetInstance(pkc.dwFTID);

        CMD_G_FightTeamBase ftb = cData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        // Copies ftb.dwElite.Length slots one by one, so pkc.dwPlayerID needs at least that many
        // entries.
        for (int i = 0; i < ftb.dwElite.Length; i++)
        {
            ftb.dwElite[i] = pkc.dwPlayerID[i];
        }
        cData[ClanData.BASE] = ftb;

        MasterWnd.UpdateDisplay<ClanWndBase>(null);
    }

    void SUB_G_FIGHTTEAM_DISBAND(CMD_Net_Mes nm)
    {
        if (MasterWnd.Wnd is ClanWndBase)
        {
            MasterWnd.Wnd.OnButtonExit(null);
        }

        CMD_G_FightTeamBase ftb = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        Toast.Show("战队[00FF00]" + ftb.cFightTeamName + "[-]已经解散了");

        ClanData.MyData.Clean();
        ClanData.MyData = null;

        BuildingModel.SDoorUpdateState();
    }

    void SUB_G_FIGHTTEAM_SUMMON_FIGHTING_INFO(CMD_Net_Mes nm)
    {
        // No payload is read. The stored help-summon info is marked FT_SUMMON_WIN, and lastWindow
        // is set to the reward window's name.
        CMD_G_FightTeamHelpSummonInfo info = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(ClanData.HelpSummonInfo);

        info.iErrorID = (int)ENUM_FightTeamFail.FT_SUMMON_WIN;

        ClanData.MyData[ClanData.HelpSummonInfo] = info;

        MasterWnd.lastWindow = "WndClanRelicReward";
    }

    void SUB_G_FIGHTTEAM_UP_GRADE(CMD_Net_Mes nm)
    {
        // An unprompted upgrade notice is handled exactly like a successful upgrade reply.
        SUB_G_FIGHTTEAM_UP_GRADE_SUC(nm);
    }

    void SUB_G_FIGHTTEAM_SUMMON_INVIT(CMD_Net_Mes nm)
    {
        CMD_G_FightTeamInvit rt = Converter.Bytes2Struct<CMD_G_FightTeamInvit>(nm.byteData);
        // Only members other than the summoner who are not already in the relic fight window get
        // the prompt. Confirming calls SendSummomHelp on MasterMessage's object with no argument.
        if (rt.dwUserID != PlayerData.MyData.UserID && !(MasterWnd.Wnd is ClanRelicFight))
        {
            MessageBox.Show(MessageBox.MB.CONFIRM,
                                 "协助召唤\0战队队长邀请您协助召唤战队BOSS\0协助",
                                 MasterMessage.Instance.gameObject,
                                 "SendSummomHelp",
                                 null);
        }
    }

    void SUB_G_FIGHTTRAM_CS_FAIL(CMD_Net_Mes nm)
    {
        // The payload is ignored, and the text is always the one for FT_CS_FIGHT.
        Toast.Show(GSTR.dictClanErrorTxt[(int)ENUM_FightTeamFail.FT_CS_FIGHT]);
    }

}
