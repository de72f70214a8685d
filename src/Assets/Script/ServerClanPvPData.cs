/*
 * Holds one client-side snapshot of the cross-server clan PvP activity: the current phase,
 * seat-fight data, the final-eight bracket, the supported teams and the rewards. The bracket is
 * stored only as one iWiner code per position 1–8, with the round in the tens digit and 0 pending,
 * 1 lost or 2 won in the units digit. posWinList replays that bracket by pairing neighbouring
 * positions round by round. finalEightRecord turns each decided pairing into a fight record, and
 * the per-clan and support queries filter those records. UpdateFinalEightInfo writes a received
 * result back into the codes, and SetState picks which phase the qualification and support checks
 * use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;

public class ServerClanPvPData
{
    /// <summary>
    /// Multiplier that packs a position into a bracket entry (pos * 100 + iWiner); GetPosToList,
    /// GetPosWin and CheckClansOut use the literal 100, so both must stay equal.
    /// </summary>
    const int POS_VALUE = 100;
    /// <summary>
    /// Lazily created instance behind myData; it lives for the whole process once created.
    /// </summary>
    static ServerClanPvPData curData = null;
    /// <summary>
    /// Caches the instance last fetched from PlayerData.GlobalData by LastData; it is reassigned on
    /// every get.
    /// </summary>
    static ServerClanPvPData lastData = null;

    /// <summary>
    /// Phase that drives qualification, the support checks and the index into the per-stage support
    /// arrays.
    /// </summary>
    ServerClanPvPState activityState;
    public bool bPopupBattleInfo = false; // 弹出展示信息（防止刷新弹出多次）
    bool bSeatQualification = false;  // 席位战比赛资格
    public bool bLastActivity = false;  // 历届活动
    public CMD_G_CSReadyInfo battleReadyInfo;  // 战术和可选职业
    public SeatFightInfo seatFightInfo = new SeatFightInfo();  // 席位战战队信息
    public List<CMD_G_CSFightRecord> seatRecord = new List<CMD_G_CSFightRecord>();  // 席位战战斗记录
    /// <summary>
    /// Indexed by (int)activityState in SetSupportClanInfo(uint, int), SupportStatus and
    /// IsMySupport, but by stage i in GetSupportClanRecordList, where round i + 1 is matched.
    /// </summary>
    public uint[] supportClanID = new uint[3] { 0, 0, 0 };  // 各阶段支持战队id
    public int[] supportClanGSID = new int[3] { 0, 0, 0 };  // 各阶段支持战队区服id
    /// <summary>
    /// Bracket queries such as GetPosToList and GetPosStateMax read keys 1 through 8 directly, so
    /// all eight positions must be present before posWinList or finalEightRecord is used.
    /// </summary>
    public XMap<int, FinalEight> finalEightInfo = new XMap<int, FinalEight>();   //8强战队，key=玩法编号，从上至下
    /// <summary>
    /// Filled by UpdateFinalEightInfo under the number parsed from the record's index, and read by
    /// finalEightRecord under the 1-based count of decided matches.
    /// </summary>
    public XMap<int, string> finalEightRecordIndexs = new XMap<int, string>();  // 每场战斗记录临时存储，key=战斗序号
    public List<CMD_G_CSRewardInfo> rewardList = new List<CMD_G_CSRewardInfo>();  // 领取奖励

    public ServerClanPvPData()
    {
    }

    /// <summary>
    /// Returns the same instance on every call, creating it on first access.
    /// </summary>
    public static ServerClanPvPData myData
    {
        get
        {
            if (curData == null)
            {
                curData = new ServerClanPvPData();
            }
            return curData;
        }
    }
    /// <summary>
    /// Keeps a second, separate instance for a past activity inside the shared
    /// PlayerData.GlobalData slot, creating an empty one when the slot is null.
    /// </summary>
    public static ServerClanPvPData LastData
    {
        get
        {
            if (PlayerData.GlobalData[28] == null)
            {
                PlayerData.GlobalData[28] = new ServerClanPvPData();
            }
            // The slot holds object, so the cast throws if another type was ever stored there.
            lastData = (ServerClanPvPData)PlayerData.GlobalData[28];
            return lastData;
        }
    }
    /// <summary>
    /// 初始化八强数据
    /// </summary>
    public void initt()
    {
        // Fills positions 1–8 with placeholder teams: odd positions get iWiner 11 (lost round 1)
        // and even ones get 12 (won round 1), all on server 1.
        for (int i = 0; i < 8; i++)
        {
            var fe = new FinalEight();
            fe.iPos = i + 1;
            fe.iWiner = 11 + i % 2;
            fe.iGameServerID = 1;
            fe.FightTeamInfo = new CMD_G_FightTeamInfo
            {
                cFightTeamName = (i + 1).ToString(),
                dwFTID = (uint)(i + 1)
            };
            finalEightInfo.Add(i + 1, fe);
        }
    }
    /// <summary>
    /// 8强资格
    /// 返回0表示没有资格
    /// </summary>
    private int finalEightQualification
    {
        get
        {
            // Qualification exists only between Final_Eight and Final_Two inclusive; any other
            // phase returns 0.
            int minValue = (int)ServerClanPvPState.Final_Eight;
            int maxValue = (int)ServerClanPvPState.Final_Two;
            if ((int)activityState < minValue || (int)activityState > maxValue)
            {  // 非【决赛阶段】直接返回没有资格
                return 0;
            }

            CMD_G_FightTeamBase data = GetFightTeamBase();
            foreach (var item in finalEightInfo)
            {
                // Entries with a zero server or team id are empty bracket slots and can never
                // match.
                if (item.Value.iGameServerID == 0 || item.Value.FightTeamInfo.dwFTID == 0) continue;
                if (item.Value.iGameServerID == TownMain.GameServerID && item.Value.FightTeamInfo.dwFTID == data.dwFTID)
                {
                    // The team qualifies only while its round digit equals the current phase and
                    // it has not lost that round; for example, in phase 2 a code of 20 or 22
                    // returns its position, but 21 does not.
                    if (item.Value.iWiner / 10 == (int)activityState && item.Value.iWiner % 10 != 1)
                    {
                        return item.Value.iPos;
                    }
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// Builds one record per decided pairing in posWinList order, so round 1 records come first;
    /// undecided pairings (win 0) produce nothing.
    /// </summary>
    public List<CMD_G_CSFightRecord> finalEightRecord
    {
        get
        {
            List<CMD_G_CSFightRecord> fertList = new List<CMD_G_CSFightRecord>();
            int index = 0;
            foreach (var item in posWinList)
            {
                if (item.win == 0)
                {
                }
                else
                {
                    var fert = new CMD_G_CSFightRecord();
                    // Integer division by POS_VALUE strips the iWiner part, so for example entry
                    // 412 gives key 4.
                    var leftFE = finalEightInfo[item.leftPos / POS_VALUE];
                    fert.cLeftFightTeamName = leftFE.FightTeamInfo.cFightTeamName;
                    fert.iLeftGameServerID = finalEightInfo[item.leftPos / POS_VALUE].iGameServerID;
                    var rightFE = finalEightInfo[item.rightPos / POS_VALUE];
                    fert.cRightFightTeamName = rightFE.FightTeamInfo.cFightTeamName;
                    fert.iRightGameServerID = finalEightInfo[item.rightPos / POS_VALUE].iGameServerID;
                    // Looks up the stored record id by the running 1-based count of decided
                    // matches, not by bracket slot.
                    fert.index = finalEightRecordIndexs[index + 1];
                    fert.iLeftPos = item.leftPos / POS_VALUE;
                    fert.iRightPos = item.rightPos / POS_VALUE;
                    // The remainders are the two teams' iWiner codes.
                    int leftHand = item.leftPos % POS_VALUE;
                    int rightHand = item.rightPos % POS_VALUE;
                    // The smaller code belongs to the team that stopped in this match, so its tens
                    // digit is the match round, and the units digit becomes the PosWin side code
                    // (2 left won, 1 right won). For example, codes 22 and 21 with win 2 give 22;
                    // codes 11 and 22 with win 1 give 11.
                    fert.iWiner = (leftHand > rightHand ? rightHand : leftHand) / 10 * 10 + item.win;
                    index++;

                    fertList.Add(fert);
                }
            }

            return fertList;
        }
    }
    /// <summary>
    /// 我的8强战绩
    /// </summary>
    public List<CMD_G_CSFightRecord> myFinalEightRecord
    {
        get
        {
            List<CMD_G_CSFightRecord> fertList = new List<CMD_G_CSFightRecord>();
            CMD_G_FightTeamBase data = GetFightTeamBase();
            // Each access to finalEightRecord rebuilds the list from posWinList, so this reflects
            // the bracket at the time of the call.
            foreach (var item in finalEightRecord)
            {
                if (CheckClanInRecord(item, data.dwFTID, TownMain.GameServerID))
                {
                    fertList.Add(item);
                }
            }
            return fertList;
        }
    }
    /// <summary>
    /// 资格
    /// </summary>
    /// <returns></returns>
    public bool GetQualification()
    {
        // Seat phases use the flag set by SetSeatQualification; Close always denies; every other
        // phase falls back to the final-eight check.
        switch (activityState)
        {
            case ServerClanPvPState.Seat_Fight:
            case ServerClanPvPState.Seat_Fight_Before:
                return bSeatQualification;
            case ServerClanPvPState.Close:
                return false;
            default:
                return finalEightQualification > 0 ? true : false;
        }
    }
    public void SetSeatQualification(bool flag)
    {
        bSeatQualification = flag;
        Debug.LogError(bSeatQualification + "-----席位资格改变=====================");
    }
    /// <summary>
    /// 获取当前状态
    /// </summary>
    /// <returns></returns>
    public ServerClanPvPState GetState()
    {
        return activityState;
    }
    /// <summary>
    /// 设置当前状态
    /// </summary>
    public void SetState(ServerClanPvPState state)
    {
        activityState = state;
    }
    /// <summary>
    /// 检测席位是否存在
    /// </summary>
    /// <returns></returns>
    public bool IsSeatExis()
    {
        // A value of 1 in any seat slot means the clan already holds a seat.
        foreach (var item in seatFightInfo.iPos)
        {
            if (item == 1)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否可以占领席位
    /// </summary>
    /// <returns></returns>
    public bool CanSeatOccupy(int seatID)
    {
        Debug.LogError("bSeatQualification:::" + bSeatQualification + ",  " + seatFightInfo.coolTime + ",, " + IsSeatExis());
        // All three must hold: the clan is qualified, the seat cooldown still reports remaining
        // time, and no seat is held yet.
        if (bSeatQualification && seatFightInfo.coolTime.GetRemaingTime() > 0 && !IsSeatExis())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 设置席位战战队信息
    /// </summary>
    public void SetSeatFightClanData(CMD_G_CSSeatFightReady[] sfcDatas)
    {
        seatFightInfo.clanData.Clear();
        foreach (var item in sfcDatas)
        {
            seatFightInfo.clanData.Add(item);
        }
    }
    /// <summary>
    /// 设置支持战队信息
    /// </summary>
    /// <param name="iFTID"></param>
    /// <param name="iGameServerID"></param>
    public void SetSupportClanInfo(uint[] iFTID, int[] iGameServerID)
    {
        // The caller's arrays are stored by reference, so later writes through
        // SetSupportClanInfo(uint, int) also change them.
        supportClanID = iFTID;
        supportClanGSID = iGameServerID;
    }
    public void SetSupportClanInfo(uint iFTID, int iGameServerID)
    {
        // Stores the choice for the current phase only, using the phase number as the array index.
        supportClanID[(int)activityState] = iFTID;
        supportClanGSID[(int)activityState] = iGameServerID;
    }
    /// <summary>
    /// 获取指定战队战绩
    /// </summary>
    /// <param name="iFTID">战队ID</param>
    /// <param name="iGameServerID">战队区服</param>
    /// <returns></returns>
    public List<CMD_G_CSFightRecord> GetFinalEightRecordList(uint iFTID, int iGameServerID)
    {
        List<CMD_G_CSFightRecord> fertList = new List<CMD_G_CSFightRecord>();
        foreach (var item in finalEightRecord)
        {
            if (CheckClanInRecord(item, iFTID, iGameServerID))
            {
                fertList.Add(item);
            }
        }
        return fertList;
    }
    /// <summary>
    /// 获取支持战队战绩
    /// </summary>
    /// <returns></returns>
    public List<CMD_G_CSFightRecord> GetSupportClanRecordList()
    {
        List<CMD_G_CSFightRecord> fertList = new List<CMD_G_CSFightRecord>();
        // Always returns exactly three entries, one per stage, in stage order.
        for (int i = 0; i < 3; i++)
        {
            CMD_G_CSFightRecord fert = new CMD_G_CSFightRecord();
            // A placeholder with an empty index marks a stage in which the supported team has no
            // record.
            fert.index = string.Empty;
            fertList.Add(fert);
            foreach (var item in finalEightRecord)
            {
                // Takes the first record of round i + 1 that involves the team supported at stage
                // i and swaps it in for the placeholder.
                if (item.iWiner / 10 == i + 1 && CheckClanInRecord(item, supportClanID[i], supportClanGSID[i]))
                {
                    fertList.RemoveAt(fertList.Count - 1);
                    fertList.Add(item);
                    break;
                }
            }
        }

        return fertList;
    }
    /// <summary>
    /// 检测是否是战队的战报
    /// </summary>
    /// <param name="record"></param>
    /// <param name="iFTID"></param>
    /// <param name="iGameServerID"></param>
    /// <returns></returns>
    public bool CheckClanInRecord(CMD_G_CSFightRecord record, uint iFTID, int iGameServerID)
    {
        // A record with both server ids 0 is a bye and belongs to no clan.
        if (record.iLeftGameServerID == 0 && record.iRightGameServerID == 0) { return false; }  // 轮空
        if (iFTID == 0 || iGameServerID == 0) { return false; }
        // Because && binds tighter than ||, the clan matches if either the left pair (server and
        // name) or the right pair matches. Names are resolved through GetClanName, so only teams
        // present in finalEightInfo can be recognised.
        if (record.iLeftGameServerID == iGameServerID && record.cLeftFightTeamName == GetClanName(iFTID, iGameServerID) ||
                    record.iRightGameServerID == iGameServerID && record.cRightFightTeamName == GetClanName(iFTID, iGameServerID))
        {
            return true;
        }
        return false;
    }
    public int CheckClanInRecordWin(CMD_G_CSFightRecord record, uint iFTID, int iGameServerID)
    {
        int win = 0;
        if (iFTID == 0 || iGameServerID == 0) { return 0; }
        if (record.iLeftGameServerID == iGameServerID && record.cLeftFightTeamName == GetClanName(iFTID, iGameServerID))
        {
            win = record.iWiner;
        }
        else if (record.iRightGameServerID == iGameServerID && record.cRightFightTeamName == GetClanName(iFTID, iGameServerID))
        {
            // Converts the record code to the right team's view by swapping units 2 and 1 while
            // keeping the round; for example, 22 (left won) becomes 21. A left-side team gets the
            // code unchanged, and a team in neither side gets 0.
            win = record.iWiner / 10 * 10 + (record.iWiner % 10 == 2 ? 1 : 2);
        }
        return win;
    }
    /// <summary>
    /// 检测并且返回我的战队在某场战报中的胜负状态
    /// </summary>
    /// <param name="record"></param>
    /// <returns>0：检测此战报不是我的战队, 
    /// 11：此战队是左侧，且输了，
    /// 12：此战队是左侧，且赢了，
    /// 21：此战队是右侧，且输了，
    /// 22：此战队是右侧，且赢了</returns>
    public int CheckMyClanRecordWin(CMD_G_CSFightRecord record)
    {
        int win = 0;
        string clanName = GetFightTeamBase().cFightTeamName;
        int GSID = TownMain.GameServerID;
        if (string.IsNullOrEmpty(clanName) || GSID == 0) { return 0; }
        if (record.iLeftGameServerID == GSID && record.cLeftFightTeamName == clanName)
        {
            // The left side won when the units digit is 2, giving 12; otherwise it gives 11.
            win = 10 + (record.iWiner % 10 == 2 ? 2 : 1);
        }
        else if (record.iRightGameServerID == GSID && record.cRightFightTeamName == clanName)
        {
            // The right side won unless the units digit is 2, so 22 (left won) gives 21 and 21
            // gives 22.
            win = 20 + (record.iWiner % 10 == 2 ? 1 : 2);
        }
        return win;
    }

    /// <summary>
    /// 获取战队名称
    /// </summary>
    /// <param name="iFTID"></param>
    /// <param name="iGameServerID"></param>
    /// <returns></returns>
    public string GetClanName(uint iFTID, int iGameServerID)
    {
        // Linear search by team id and server; returns an empty string when the map is null or no
        // entry matches.
        if (finalEightInfo == null) { return string.Empty; }
        foreach (var item in finalEightInfo)
        {
            if (item.Value.FightTeamInfo.dwFTID == iFTID && item.Value.iGameServerID == iGameServerID)
            {
                return item.Value.FightTeamInfo.cFightTeamName;
            }
        }

        return string.Empty;
    }
    /// <summary>
    /// 获取战队位置
    /// </summary>
    /// <param name="dwFTID"></param>
    /// <param name="iGameServerID"></param>
    /// <returns>若返回-1未查询到战队位置</returns>
    int GetClanPosition(uint dwFTID, int iGameServerID)
    {
        // Unlike the two GetPos methods, which return 0, this returns -1 when no entry matches.
        foreach (var item in finalEightInfo)
        {
            if (item.Value.FightTeamInfo.dwFTID == dwFTID && item.Value.iGameServerID == iGameServerID)
            {
                return item.Value.iPos;
            }
        }
        return -1;
    }
    /// <summary>
    /// 更新8强信息
    /// </summary>
    /// <param name="record"></param>
    public void UpdateFinalEightInfo(CMD_G_CSFightRecord record)
    {
        int recordNum = 0;
        // If the index string does not parse, recordNum stays 0 and the record id is stored under
        // key 0.
        int.TryParse(record.index, out recordNum);
        var leftData = finalEightInfo[record.iLeftPos];
        var rightData = finalEightInfo[record.iRightPos];
        int leftRecordNum = record.iLeftPos;
        int rightRecordNum = record.iRightPos;
        Debug.LogError("reocrdnum = " + recordNum + ", winer=" + record.iWiner + ",," + leftRecordNum
               + ",," + record.cLeftFightTeamName + ", right = " + rightRecordNum + ",, " + record.cRightFightTeamName
               + "==" + leftData.iPos + ".." + rightData.iPos);
        // The units digit of the result follows the same convention as finalEightRecord: 2 means
        // the left team won and 1 means the right team won. Both teams get the same round digit.
        switch (record.iWiner % 10)
        {
            case 2:
                // Each entry is assigned back into the map under its own position, so the stored
                // entry carries the new code whether FinalEight is a class or a struct.
                leftData.iWiner = record.iWiner / 10 * 10 + 2;
                finalEightInfo[leftData.iPos] = leftData;
                rightData.iWiner = record.iWiner / 10 * 10 + 1;
                finalEightInfo[rightData.iPos] = rightData;
                break;
            case 1:
                rightData.iWiner = record.iWiner / 10 * 10 + 2;
                finalEightInfo[rightData.iPos] = rightData;
                leftData.iWiner = record.iWiner / 10 * 10 + 1;
                finalEightInfo[leftData.iPos] = leftData;
                break;
            default:
                Toast.Show("错误：无胜利方", null, "DynamicPrefabs/UIToast/Toast");
                break;
        }
        // The id is stored even when the result has no winner and the bracket codes are left
        // unchanged.
        finalEightRecordIndexs[recordNum] = record.index;
    }
    /// <summary>
    /// 查询战队信息传递到详情
    /// </summary>
    /// <param name="name"></param>
    /// <param name="iGameServerID"></param>
    /// <returns></returns>
    public FinalEight GetClanData(string name, int iGameServerID)
    {
        foreach (var item in finalEightInfo)
        {
            var fe = item.Value;
            if (fe.FightTeamInfo.cFightTeamName == name && fe.iGameServerID == iGameServerID)
            {
                return item.Value;
            }
        }

        Debug.LogError("clan not find: name = " + name + ", gameserverID = " + iGameServerID);
        // When nothing matches, it logs the miss and returns a default FinalEight instead of null.
        return new FinalEight();
    }
    /// <summary>
    /// 获取8强各状态列表
    /// </summary>
    public List<int> GetFinalEightFightState()
    {
        // One code per bracket pairing in posWinList order: four round 1 pairings, then round 2,
        // then the final, with 0 pending, 1 right won and 2 left won.
        List<int> fightState = new List<int>();
        foreach (var item in posWinList)
        {
            fightState.Add(item.win);
        }
        return fightState;
    }
    /// <summary>
    /// 获取全部战报数量
    /// </summary>
    /// <returns></returns>
    public int GetFinalEightRecordNum()
    {
        // Every entry of finalEightRecord comes from a decided pairing, so this returns the number
        // of decided matches.
        int recordNum = 0;
        foreach (var item in finalEightRecord)
        {
            if (item.iWiner % 10 == 0) break;
            recordNum++;
        }
        return recordNum;
    }
    /// <summary>
    /// 获取观看状态
    /// </summary>
    /// <returns></returns>
    public RecordLook GetRecordLookState(int iRecordPos)
    {
        // iRecordPos is a 1-based pairing number in posWinList; anything past the end counts as
        // not watchable.
        if (iRecordPos > posWinList.Count) { return RecordLook.NO; }
        // Only a decided pairing (1 or 2) can be watched.
        switch (posWinList[iRecordPos - 1].win)
        {
            case 1:
            case 2:
                return RecordLook.YES;
            case 0:
                break;
        }
        return RecordLook.NO;
    }
    /// <summary>
    /// 设置战术孔位
    /// </summary>
    /// <param name="id"></param>
    /// <param name="grade"></param>
    /// <param name="exp"></param>
    public void SetPersonPowerInfo(int id, int grade, int exp)
    {
        // Overwrites the tactic slot id, grade and experience held in the ready info for the
        // coming battle.
        battleReadyInfo.iPersonPowerId = id;
        battleReadyInfo.iPersonPowerGrade = grade;
        battleReadyInfo.iPersonPowerXp = exp;
    }
    /// <summary>
    /// 活动是否开启
    /// </summary>
    /// <returns></returns>
    public static bool ActivitySupportOpen()
    {
        // Collects every activity of the given type and reports true as soon as one is open.
        var list = new List<object>();
        ActivitiesData.GetDataByType(39, list);
        foreach (var item in list)
        {
            if (((ActivitiesData)item).GetOpenStatus() == ActivityStatusControl.E_Status.eOpen)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 支持是否展示
    /// </summary>
    /// <param name="flag">是否检测挑战战队出局</param>
    /// <returns>true：展示应援badge， false：不展示</returns>
    public bool SupportStatus(bool flag, int pos = 0)
    {
        // Historical data never shows the support badge.
        if (bLastActivity) { return false; }
        var state = GetState();
        // Outside the final phases no badge is shown; inside them, an existing support choice for
        // the current phase also hides it.
        if (state >= ServerClanPvPState.Final_Eight && state <= ServerClanPvPState.Final_Two)
        {
            if (supportClanID[(int)state] != 0)
            {
                return false;
            }
        }
        else { return false; }
        if (!ActivitySupportOpen()) { return false; }
        // Members of a clan that is itself in the final eight are not offered support.
        if (IsInFinalEight()) { return false; }
        // With flag set, a bracket position that is 0 or whose team has lost also hides the badge.
        if (flag)
        {
            if (CheckClanOut(pos))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 是否是支持的战队
    /// </summary>
    /// <param name="finalEight"></param>
    /// <returns></returns>
    public bool IsMySupport(FinalEight finalEight)
    {
        var state = GetState();
        if (state >= ServerClanPvPState.Final_Eight && state <= ServerClanPvPState.Final_Two)
        {
            // A zero id or server means nothing was chosen this phase.
            if (supportClanID[(int)state] == 0 || supportClanGSID[(int)state] == 0) { return false; }
            if (supportClanID[(int)state] == finalEight.FightTeamInfo.dwFTID && supportClanGSID[(int)state] == finalEight.iGameServerID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 检测本帮是否在8强中
    /// </summary>
    public bool IsInFinalEight()
    {
        var data = GetFightTeamBase();
        // A team id of 0 means the player has no clan team, including when GetFightTeamBase
        // returns a default object because ClanData.MyData is null.
        if (data.dwFTID == 0) return false;
        foreach (var item in finalEightInfo)
        {
            if (item.Value.iGameServerID == TownMain.GameServerID && item.Value.FightTeamInfo.dwFTID == data.dwFTID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 查看我的战队战报
    /// </summary>
    /// <returns>返回是否机有战报，返回false时不跳且Toast</returns>
    public bool LookMyLastRecord(ref CMD_G_CSFightRecord record)
    {
        // Returns the latest record involving the player's team, since finalEightRecord is in
        // bracket order.
        if (myFinalEightRecord.Count > 0)
        {
            record = myFinalEightRecord[myFinalEightRecord.Count - 1];
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测是否可以领取奖励
    /// </summary>
    /// <returns></returns>
    public bool CanGetReward()
    {
        return rewardList.Count > 0 ? true : false;
    }
    /// <summary>
    /// 获取区服名字（）
    /// </summary>
    public static string GetServerName(int iGSID)
    {
        // Formats a server label with full-width brackets; for example, 5 gives "（5服）".
        return "（" + iGSID + "服）";
    }
    /// <summary>
    /// 8强战绩
    /// </summary>
    public List<PosWin> posWinList
    {
        get
        {
            // Replays the bracket from the stored codes: each round pairs neighbouring entries,
            // and each pairing's winner moves into the next round's list.
            List<PosWin> list = new List<PosWin>();
            int minPosCount = 1;
            // Plays one round beyond the highest recorded round, so the next, still undecided
            // pairings also appear.
            int maxPosCount = (GetPosStateMax() + 1);
            List<int> posInts = GetPosToList();
            // Round 1 yields 4 pairings, round 2 yields 2 and round 3 yields 1; later passes have
            // a single entry and add nothing, so the list never exceeds 7.
            for (int posCount = minPosCount; posCount <= maxPosCount; posCount++)
            {
                List<int> currPosToList = new List<int>();
                // Steps over the current list two entries at a time; an odd last entry would be
                // left unpaired.
                for (int i = posInts.Count, posIndex = 0; posIndex < i - 1; posIndex += 2)
                {
                    PosWin posWin = new PosWin();
                    currPosToList.Add(GetPosWin(posInts[posIndex], posInts[posIndex + 1], ref posWin));
                    list.Add(posWin);
                }
                // The winners of this pass become the entrants of the next pass.
                posInts = currPosToList;
            }
            return list;
        }
    }
    /// <summary>
    /// 将位置信息栈转换为位置信息列表
    /// </summary>
    /// <returns></returns>
    private List<int> GetPosToList()
    {
        List<int> posInts = new List<int>();
        for (int pos = 1; pos <= 8; pos++)  // 索引：百位代表pos，十位代表轮次，个位代表状态（0未决，1输了，2赢了）
        {
            // For example, position 3 with iWiner 21 (lost round 2) gives entry 321.
            posInts.Add(pos * 100 + finalEightInfo[pos].iWiner);
        }
        return posInts;
    }
    /// <summary>
    /// 获取8强最大轮数:当没有数据时返回0
    /// </summary>
    /// <returns></returns>
    public int GetPosStateMax()
    {
        int posStateMax = 0;
        for (int pos = 1; pos <= 8; pos++)
        {
            // The tens digit of iWiner is the last round the position reached; the result is 0
            // when every code is 0.
            int currPosState = finalEightInfo[pos].iWiner / 10;
            posStateMax = currPosState > posStateMax ? currPosState : posStateMax;
        }
        return posStateMax;
    }
    /// <summary>
    /// 获取胜利队伍（计算用 , 1右胜利, 2左胜利， 0未决）
    /// </summary>
    /// <param name="leftPos">左侧位置</param>
    /// <param name="rightPos">右侧位置</param>
    /// <returns>胜利方的位置信息，未决时返回左侧</returns>
    private int GetPosWin(int leftPos, int rightPos, ref PosWin posWin)
    {
        posWin.leftPos = leftPos;
        posWin.rightPos = rightPos;
        // Compares only the iWiner parts. A higher round wins, and at the same round a win (2)
        // beats a loss (1); for example, 312 against 411 gives win 2 and returns 312. Equal codes,
        // such as 12 against 12 before the next result arrives, give 0 and pass the left entry on.
        if (leftPos % 100 < rightPos % 100)
        {
            posWin.win = 1;
            return rightPos;
        }
        else if (leftPos % 100 > rightPos % 100)
        {
            posWin.win = 2;
            return leftPos;
        }
        posWin.win = 0;
        return leftPos;
    }
    /// <summary>
    /// 检测战队是否出局
    /// </summary>
    /// <param name="posWin"></param>
    public bool CheckClansOut(PosWin posWin)
    {
        // The position checked is the left one when the left side won, and otherwise the right
        // one, which includes the pending case.
        int pos = 0;
        if (posWin.win == 2)
        {
            pos = posWin.leftPos / 100;
        }
        else
        {
            pos = posWin.rightPos / 100;
        }
        // A team whose round digit is below the highest round reached in the bracket stopped
        // earlier and counts as out; for example, code 12 with a maximum round of 2 is out.
        if (finalEightInfo[pos].iWiner / 10 < GetPosStateMax())  // 检测轮空情况
        {
            return true;
        }
        if (posWin.win == 0)  // 战队未出结果
        {
            return false;
        }
        // At the latest round, only a recorded win keeps the team in.
        if (finalEightInfo[pos].iWiner % 10 == 2)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 检测战队是否出局（战队没有筛选的情况）
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool CheckClanOut(int pos)
    {
        // Position 0 means no team, which is treated as out.
        if (pos == 0) { return true; }
        int iwin = finalEightInfo[pos].iWiner;
        // A pending (0) or won (2) last result keeps the team in; only a loss (1) puts it out.
        if (iwin % 10 == 0 || iwin % 10 == 2)
        {
            return false;
        }
        return true;
    }

    public static CMD_G_FightTeamBase GetFightTeamBase()
    {
        // Falls back to an empty team base with zero ids when no clan data is loaded.
        return ClanData.MyData == null ? new CMD_G_FightTeamBase() : ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
    }

    /// <summary>
    /// Same lookup as the instance GetPos, but against any given data object, such as LastData, and
    /// without the zero-id guard; it returns 0 when no entry matches.
    /// </summary>
    public static int GetPos(ServerClanPvPData scPvPData, uint dwFTID, int iGSID)
    {
        foreach (var item in scPvPData.finalEightInfo)
        {
            if (dwFTID == item.Value.FightTeamInfo.dwFTID && iGSID == item.Value.iGameServerID)
            {
                return item.Value.iPos;
            }
        }
        return 0;
    }
    /// <summary>
    /// 获取决赛冠军队伍
    /// </summary>
    /// <returns>决赛冠军队伍</returns>
    public FinalEight GetChampionClan()
    {
        // Seven pairings mean the final (the seventh entry) exists; its winner is the left team
        // for code 2 and the right team for code 1.
        if (posWinList.Count == 7)
        {
            // Each access to posWinList rebuilds the whole list.
            var posWin = posWinList[6];
            switch (posWin.win)
            {
                case 2:
                    return finalEightInfo[posWin.leftPos / 100];
                case 1:
                    return finalEightInfo[posWin.rightPos / 100];
            }
        }
        return new FinalEight();
    }

    /// <summary>
    /// 获取冠军队伍名（）
    /// </summary>
    /// <returns></returns>
    public string GetChampionClanName()
    {
        var clanData = GetChampionClan();
        // A default FinalEight has server id 0, which signals that there is no champion yet, so an
        // empty name is returned.
        if (clanData.iGameServerID != 0)
        {
            return clanData.FightTeamInfo.cFightTeamName + GetServerName(clanData.iGameServerID);
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取战队位置
    /// </summary>
    /// <returns></returns>
    public int GetPos(uint dwFTID, int iGSID)
    {
        // Zero ids never match and return 0, the same value as not found.
        if (dwFTID == 0 || iGSID == 0) { return 0; }
        foreach (var item in finalEightInfo)
        {
            if (dwFTID == item.Value.FightTeamInfo.dwFTID && iGSID == item.Value.iGameServerID)
            {
                return item.Value.iPos;
            }
        }
        return 0;
    }
    /// <summary>
    /// 展示最后一场战斗的位置
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="state"></param>
    /// <returns></returns>
    public int GetPosRecord(int pos, ServerClanPvPState state)
    {
        int index = 0;
        foreach (var item in finalEightRecord)
        {
            // The counter is incremented before the test, so the returned value is the 1-based
            // position in finalEightRecord, and 0 means no record of that round involves the
            // position.
            index++;
            if (item.iWiner / 10 == (int)state)
            {
                if (item.iLeftPos == pos || item.iRightPos == pos)
                {
                    return index;
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// One bracket pairing built by posWinList. leftPos and rightPos hold pos * 100 + iWiner, and
    /// win is 0 pending, 1 right won or 2 left won.
    /// </summary>
    public struct PosWin
    {
        public int leftPos;
        public int rightPos;
        public int win;
    }
}
