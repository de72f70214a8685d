/*
 * Turns a server battle message into static playback data and sets BattleMain's battle mode. Each
 * public Set* method picks the scene background, the multiplayer flag and the battle type, then
 * passes the message to one of two parsers. The PVE parser builds the opposing side from monster
 * records, and the PVP parser takes it from rival player records. Both parsers strip a fixed
 * header, decompress the body when flagged, read a summary struct, then read the per-frame fight
 * records that follow it. The static arrays are shared with the playback classes, which read
 * m_FightData by move index; ClearData empties them between battles.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

// 本类用于多人对战战斗数据解析和响应
public class BattleMultiplayer : MonoBehaviour
{
    //纹章层数的变化: 技能释放失败时减少的层数 (值没有在别处定出, 取出招时减少的 1)
    public enum EHeraldryEffectState
    {
        HESKillFailure = 1,
    }

    /// <summary>
    /// One entry per fight; the parsers sum them into BattleMain.m_iBattleTotalFrames.
    /// </summary>
    public static int[] m_iLengths; //每场战斗的播放时长数组
    /// <summary>
    /// An entry may be 1, 2 or another value; the parsers take the last 1 or 2 as the final winner.
    /// </summary>
    public static int[] m_iWinners; //每场战斗的胜者数组
    public static CMD_G_MasterInfo[] m_LeftUnitsData = new CMD_G_MasterInfo[3]; //我方角色数据
    public static CMD_G_MasterInfo[] m_RightUnitsData = new CMD_G_MasterInfo[3]; //对方角色数据
    /// <summary>
    /// These three arrays line up with m_RightUnitsData: entry i describes opposing team i.
    /// </summary>
    public static int[] m_RightUnitTopLevels = new int[3]; //对方每队中最高的等级
    public static int[] m_RightUnitTopAvatars = new int[3]; //对方每队中等级最高者的职业，精灵用
    public static string[] m_RightUnitTopNames = new string[3]; //对方每队中等级最高者的名字
    /// <summary>
    /// Records read from the body after the summary struct; BattleProgressCaster indexes them by
    /// move index and also reads the record before it.
    /// </summary>
    public static CMD_G_FightingSave[] m_FightData;//每场战斗的战斗数据

    //清除所有相关数据，进入子场景前一定要调用
    public static void ClearData()
    {
        // This also nulls the arrays that start preallocated, so nothing may index them until a
        // Set* call has parsed a new message.
        m_iLengths = null;
        m_iWinners = null;
        m_FightData = null;

        m_LeftUnitsData = null;
        m_RightUnitsData = null;
        m_RightUnitTopAvatars = null;
        m_RightUnitTopLevels = null;
        m_RightUnitTopNames = null;

        BattleMain.ClearResultData();

        // GC.Collect blocks until a full collection has run.
        System.GC.Collect();
    }

    public static bool SetTeamPVE(CMD_Net_Mes netData)
    {
        // The background is derived from the message length and falls in 1..6; for example, 100
        // bytes gives 100 % 6 = 4, so background 5.
        BattleMain.m_iSceneBg = netData.byteData.Length % 6 + 1;
        // Team modes mark the battle as multiplayer, while the tower and world boss modes set it
        // to false.
        BattleMain.m_bMultiplayerBattle = true;
        BattleMain.m_BattleType = BattleMain.BattleType.TeamPVE;
        return ParseTeamPVE(netData);
    }

    public static bool SetTeamPVP(CMD_Net_Mes netData)
    {
        BattleMain.m_iSceneBg = netData.byteData.Length % 6 + 1;
        BattleMain.m_bMultiplayerBattle = true;
        BattleMain.m_BattleType = BattleMain.BattleType.PVP;
        return ParseTeamPVP(netData);
    }

    /// <returns><c>true</c>, if tower PVE was set, <c>false</c> otherwise.</returns>
    /// <param name="netData">Net data.</param>
    public static bool SetTowerPVE(CMD_Net_Mes netData)
    {
        // ORs a fixed set of flags into the init state without clearing other bits; the tower
        // setters leave m_iSceneBg at its previous value.
        BattleMain.m_BattleDataInitState |= 273;
        BattleMain.m_bMultiplayerBattle = false;
        BattleMain.m_BattleType = BattleMain.BattleType.TowerPVE;
        return ParseTeamPVE(netData);
    }

    public static bool SetTowerPVP(CMD_Net_Mes netData)
    {
        BattleMain.m_BattleDataInitState |= 273;
        BattleMain.m_bMultiplayerBattle = false;
        BattleMain.m_BattleType = BattleMain.BattleType.TowerPVP;
        return ParseTeamPVP(netData);
    }
	
	public static bool SetWorldBossPVE(CMD_Net_Mes netData)
    {
        BattleMain.m_BattleDataInitState |= 273;
        BattleMain.m_iSceneBg = netData.byteData.Length % 6 + 1;
        BattleMain.m_bMultiplayerBattle = false;
        BattleMain.m_BattleType = BattleMain.BattleType.WorldBossPVE;
		// Both boss modes reset the scenario-passed flag before parsing.
		BattleMain.m_bScenarioPassed = false;
        return ParseTeamPVE(netData);
    }
	public static bool SetTeamBossPVE(CMD_Net_Mes netData)
    {
        BattleMain.m_iSceneBg = netData.byteData.Length % 6 + 1;
        BattleMain.m_bMultiplayerBattle = true;
        BattleMain.m_BattleType = BattleMain.BattleType.TeamBossPVE;
		BattleMain.m_bScenarioPassed = false;
        return ParseTeamPVE(netData);
    }
    /// <summary>
    /// Expects a CMD_TeamFighting header, then a body holding a FightingTeamPVE summary followed by
    /// CMD_G_FightingSave records. The body goes through CLZF2.DllDecompress when the header flag
    /// is nonzero. Returns true on every path that reaches the end; a message shorter than the
    /// header throws from the copies instead of returning false.
    /// </summary>
    private static bool ParseTeamPVE(CMD_Net_Mes netData)
    {
        int iSizeOfNetHead = Marshal.SizeOf(typeof(CMD_TeamFighting));
        // The header is read through unmanaged memory: copied into an HGlobal block, read back as
        // the struct, then freed.
        IntPtr pHeadData = Marshal.AllocHGlobal(iSizeOfNetHead);
        Marshal.Copy(netData.byteData, 0, pHeadData, iSizeOfNetHead);
        CMD_TeamFighting NetHeadData = (CMD_TeamFighting)Marshal.PtrToStructure(pHeadData, typeof(CMD_TeamFighting));
        Marshal.FreeHGlobal(pHeadData);

        // The body is everything after the header.
        byte[] bNetBodyData = new byte[netData.byteData.Length - iSizeOfNetHead];
        Array.Copy(netData.byteData, iSizeOfNetHead, bNetBodyData, 0, netData.byteData.Length - iSizeOfNetHead);

        Debug.Log("compress:" + NetHeadData.bCompression);
        if (NetHeadData.bCompression != 0)
        {
            bNetBodyData = CLZF2.DllDecompress(bNetBodyData);
        }
        Debug.Log("bNetBodyData length:" + bNetBodyData.Length);
        FightingTeamPVE fightingTeamPVEDes = StructTool.StructFromBytes<FightingTeamPVE>(bNetBodyData);
        m_iLengths = fightingTeamPVEDes.iLen;
		// Reset before summing so that the previous battle's total does not carry over.
		BattleMain.m_iBattleTotalFrames = 0;
		foreach(int il in m_iLengths)
		{
			BattleMain.m_iBattleTotalFrames += il;
		}

        m_iWinners = fightingTeamPVEDes.iWiner;
        // Scans from the last fight backwards and skips values other than 1 or 2; for {1, 2, 0},
        // index 2 is skipped and index 1 gives 2. If nothing matches, m_iFinalWinner keeps its
        // earlier value.
        for (int iWinnerIndex = m_iWinners.Length - 1; iWinnerIndex >= 0; --iWinnerIndex)
        {
            if (m_iWinners[iWinnerIndex] == 1 || m_iWinners[iWinnerIndex] == 2)
            {
                BattleMain.m_iFinalWinner = m_iWinners[iWinnerIndex];
                break;
            }
        }

        // The left side uses the player records as sent; the right side is rebuilt from the three
        // monster teams.
        m_LeftUnitsData = fightingTeamPVEDes.MasterInfo;
        m_RightUnitsData = new CMD_G_MasterInfo[3];
        m_RightUnitTopLevels = new int[3];
        m_RightUnitTopAvatars = new int[3];
        m_RightUnitTopNames = new string[3];
        int iMaxCountLevel;
        G_MonsterBaseInfo gmbi = new G_MonsterBaseInfo();
        for (int unitIndex = 0; unitIndex < 3; ++unitIndex)
        {
            // Occupation is zeroed here, while army IDs, HP and MP maxima and skill equip are
            // copied from MonsterInfo.
            m_RightUnitsData[unitIndex].iOccupation = 0;
            m_RightUnitsData[unitIndex].iArmyID = fightingTeamPVEDes.MonsterInfo[unitIndex].iMonsterID;
            m_RightUnitsData[unitIndex].iHpMax = fightingTeamPVEDes.MonsterInfo[unitIndex].iMaxHP;
            m_RightUnitsData[unitIndex].iMpMax = fightingTeamPVEDes.MonsterInfo[unitIndex].iMaxMP;
            m_RightUnitsData[unitIndex].iSkillEquip = fightingTeamPVEDes.MonsterInfo[unitIndex].iSkillEquip;
            iMaxCountLevel = 0;
            // There are five army slots per team; an ID of 0 is not looked up.
            for (int monsterIndex = 0; monsterIndex < 5; ++monsterIndex)
            {
                if (m_RightUnitsData[unitIndex].iArmyID[monsterIndex] != 0)
                {
                    ScriptInfo.GetMonsterBaseInfoData(m_RightUnitsData[unitIndex].iArmyID[monsterIndex], ref gmbi);
                    // The test is strictly greater-than, so on a tied grade the earlier slot stays
                    // on top. A team with no nonzero IDs or no positive grades leaves level and
                    // avatar at 0 and the name null.
                    if (gmbi.iGrade > iMaxCountLevel)
                    {
                        iMaxCountLevel = gmbi.iGrade;
                        m_RightUnitTopLevels[unitIndex] = gmbi.iGrade;
                        m_RightUnitTopAvatars[unitIndex] = gmbi.iType;
                        m_RightUnitTopNames[unitIndex] = Converter.RealTrim(ref gmbi.cName);
                    }
                }
            }
        }
        int test = 0;
        foreach (int x in fightingTeamPVEDes.iLen)
        {
            test += x;
            Debug.Log(x);
        }

        // Fight records start right after the FightingTeamPVE summary in the decompressed body.
        m_FightData = StructTool.StructsFromBytes<CMD_G_FightingSave>(bNetBodyData,
            Marshal.SizeOf(typeof(FightingTeamPVE)));

        Debug.Log("3p success!");
        return true;
    }

    /// <summary>
    /// Reads the same layout as ParseTeamPVE but with a FightingTeamPVP summary; the opponent side
    /// comes straight from RivalInfo.
    /// </summary>
    private static bool ParseTeamPVP(CMD_Net_Mes netData)
    {
        int iSizeOfNetHead = Marshal.SizeOf(typeof(CMD_TeamFighting));
        IntPtr pHeadData = Marshal.AllocHGlobal(iSizeOfNetHead);
        Marshal.Copy(netData.byteData, 0, pHeadData, iSizeOfNetHead);
        CMD_TeamFighting NetHeadData = (CMD_TeamFighting)Marshal.PtrToStructure(pHeadData, typeof(CMD_TeamFighting));
        Marshal.FreeHGlobal(pHeadData);

        byte[] bNetBodyData = new byte[netData.byteData.Length - iSizeOfNetHead];
        Array.Copy(netData.byteData, iSizeOfNetHead, bNetBodyData, 0, netData.byteData.Length - iSizeOfNetHead);

        Debug.Log("compress:" + NetHeadData.bCompression);
        if (NetHeadData.bCompression != 0)
        {
            bNetBodyData = CLZF2.DllDecompress(bNetBodyData);
        }
        Debug.Log("bNetBodyData length:" + bNetBodyData.Length);
        // This size is the offset where the fight records begin in the body.
        int size = Marshal.SizeOf(typeof(FightingTeamPVP));
        FightingTeamPVP fightingTeamPVEDes = StructTool.StructFromBytes<FightingTeamPVP>(bNetBodyData);
        m_iLengths = fightingTeamPVEDes.iLen;
		BattleMain.m_iBattleTotalFrames = 0;
		foreach(int il in m_iLengths)
		{
			BattleMain.m_iBattleTotalFrames += il;
		}

        m_iWinners = fightingTeamPVEDes.iWiner;
        for (int iWinnerIndex = m_iWinners.Length - 1; iWinnerIndex >= 0; --iWinnerIndex)
        {
            if (m_iWinners[iWinnerIndex] == 1 || m_iWinners[iWinnerIndex] == 2)
            {
                BattleMain.m_iFinalWinner = m_iWinners[iWinnerIndex];
                break;
            }
        }

        m_LeftUnitsData = fightingTeamPVEDes.MasterInfo;
        m_RightUnitsData = fightingTeamPVEDes.RivalInfo;
        m_RightUnitTopLevels = new int[3];
        m_RightUnitTopAvatars = new int[3];
        m_RightUnitTopNames = new string[3];
	    // Each rival record supplies its own grade, occupation and nickname, trimmed by
	    // Converter.RealTrim, so no table lookup is needed.
	    for (int unitIndex = 0; unitIndex < 3; ++unitIndex)
	    {
            m_RightUnitTopLevels[unitIndex] = fightingTeamPVEDes.RivalInfo[unitIndex].iGrade;
		    m_RightUnitTopAvatars[unitIndex] = fightingTeamPVEDes.RivalInfo[unitIndex].iOccupation;
            m_RightUnitTopNames[unitIndex] = Converter.RealTrim(ref fightingTeamPVEDes.RivalInfo[unitIndex].cNickName);
	    }

        int test = 0;
        foreach (int x in fightingTeamPVEDes.iLen)
        {
            test += x;
            Debug.Log(x);
        }

        m_FightData = StructTool.StructsFromBytes<CMD_G_FightingSave>(bNetBodyData, size);

        Debug.LogError("3p success!");
        return true;
    }

    //------------------------------------------------------------------------------
    //	T奖励数据
    public static void SetTeamReward(CMD_Net_Mes netData)
    {
        Debug.Log("SetTeamReward");
        // The raw message is handed to BattleMain.SetResultData unparsed.
        BattleMain.SetResultData(netData);
    }
}
