/*
 * Reads fight-team tables from the native ScriptModule library and derives grades from them.
 * Besides plain imports and wrappers, three methods walk the upgrade tables level by level and
 * treat a native result of 0 as the end of a table.
 */
using System;
using System.Runtime.InteropServices;




public class FightTeamStructs
{
    public FightTeamStructs()
    {
    }

    [DllImport("ScriptModule", EntryPoint = "G_GetFightTeamRecruit")]
    public static extern int G_GetFightTeamRecruit(int iIndex, ref G_FightTeamRecruit ftr);

    [DllImport("ScriptModule", EntryPoint = "G_GetFightTeamResCountGrade")]
    public static extern int G_GetFightTeamResCountGrade(int iResCount);

    [DllImport("ScriptModule", EntryPoint = "G_GetFightTeamUpgrade")]
    public static extern int G_GetFightTeamUpgrade(int iTeamGrade, ref G_FightTeamUpgrade ftug);

    [DllImport("ScriptModule", EntryPoint = "G_GetFightTeamDonate")]
    public static extern int G_GetFightTeamDonate(int iIndex, ref G_FightTeamDonate ftd);

    [DllImport("ScriptModule", EntryPoint = "G_GetFightTeamDonateEx")]
    public static extern int G_GetFightTeamDonateEx(int iType, int iResType, ref G_FightTeamDonate ftd);

    [DllImport("ScriptModule", EntryPoint = "G_GetFightTeamBless")]
    public static extern int G_GetFightTeamBless(int iBlessID, ref G_FightTeamBless ftb);

    [DllImport("ScriptModule", EntryPoint = "G_GetBlessUpgrade")]
    public static extern int G_GetBlessUpgrade(int iBlessRule, int iGrade, ref G_BlessUpgrade ftbug);

    [DllImport("ScriptModule", EntryPoint = "G_GetSummonAttr")]
    public static extern int G_GetSummonAttr(int iPeopleNum, ref G_SummonAttr sa);

    [DllImport("ScriptModule", EntryPoint = "G_GetCostRewardGroup")]
    public static extern int G_GetCostRewardGroup(int iGroupID, ref G_CostRewardGroup crg);

    [DllImport("ScriptModule", EntryPoint = "G_GetBlessList")]
    public static extern int G_GetBlessList(ref IntPtr pBuffer, int buffLen);

    /// <summary>
    /// The caller sizes the array, and its length sets both the buffer size (4 bytes per int) and
    /// how many ints are copied back. The method returns the count the native call reports, but the
    /// copy always covers the whole array.
    /// </summary>
    public static int GetBlessList(ref int[] sciences)
    {
        IntPtr pBuff = Marshal.AllocHGlobal(sciences.Length * 4);
        int size = Marshal.SizeOf(typeof(int));
        int num = 0;
        try
        {
            num = G_GetBlessList(ref pBuff, sciences.Length*size);
            Marshal.Copy(pBuff, sciences, 0, sciences.Length);
        }
        finally
        {
            Marshal.FreeHGlobal(pBuff);
        }
        return num;
    }

    /// <summary>
    /// Like GetCostRewardGroup below, this discards the native result and returns the struct as the
    /// call left it.
    /// </summary>
    public static G_FightTeamUpgrade GetFightTeamUpgrade(int iLevel)
    {
        G_FightTeamUpgrade data = new G_FightTeamUpgrade();
        G_GetFightTeamUpgrade(iLevel, ref data);
        return data;
    }





    public static G_CostRewardGroup GetCostRewardGroup(int iIndex)
    {
        G_CostRewardGroup data = new G_CostRewardGroup();
        G_GetCostRewardGroup(iIndex, ref data);
        return data;
    }

    /// <summary>通过领土数量来获取军团等级</summary>
    /// <returns>军团等级 -1表示取不到等级</returns>
    public static int GetFightTeamGradeByResCount(int n)
    {
        // Returns the lowest level whose iResoureSpot is at least n, or -1 once a level lookup
        // fails. Example: with level 1 at 5 and level 2 at 10, n = 7 skips level 1 and returns 2.
        int level = 0;
        while (true)
        {
            G_FightTeamUpgrade ftug = new G_FightTeamUpgrade();
            if (G_GetFightTeamUpgrade(level+1, ref ftug) == 0)
            {
                break;
            }
            else if (ftug.iResoureSpot >= n)
            {
                return level+1;
            }
            ++level;
        }
        return -1;
    }

    /// <summary>通过军团等级得到能升到的最大祝福等级</summary>
    /// <returns>祝福等级 -1表示取不到等级</returns>
    public static int GetBlessUpperGradeByFTGrade(int blessID, int ftGrade)
    {
        // The result of the bless lookup is not checked; its iUpGradeRule picks the upgrade table
        // that is walked from level 1.
        G_FightTeamBless ftb = new G_FightTeamBless();
        G_GetFightTeamBless(blessID, ref ftb);

        // Stops at the first level that is missing or needs a team grade above ftGrade, then
        // returns the level before it, so the smallest result is 0. Example: with levels needing
        // team grades 1 and 3 and ftGrade 2, the result is 1.
        int level = 1;
        while (true)
        {
            G_BlessUpgrade fb = new G_BlessUpgrade();
            if (G_GetBlessUpgrade(ftb.iUpGradeRule, level, ref fb) == 0)
            {
                break;
            }
            else if (ftGrade < fb.iTeamGrade)
            {
                break;
            }
            ++level;
        }
        return level - 1;
    }

    /// <summary>军团达到几级才开放世界BOSS</summary>
    public static int GetBossOpenGrade()
    {
        // Returns the first level with a nonzero iOpenBoss. If no level has one, the loop ends at
        // the first level whose lookup fails, so the result is one past the last defined level,
        // for example 6 when levels 1 to 5 exist.
        int i = 1;
        G_FightTeamUpgrade g_bossup = new G_FightTeamUpgrade();
        for (; 0 != G_GetFightTeamUpgrade(i, ref g_bossup); ++i)
        {
            if (0 != g_bossup.iOpenBoss)
            {
                return i;
            }
        }
        return i;
    }
}
