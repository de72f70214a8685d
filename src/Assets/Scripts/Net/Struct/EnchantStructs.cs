/*
 * Reads enchant data, upgrade and reward entries from the native ScriptModule library. The
 * single-entry methods turn the native int result into a bool that is true when the result is
 * nonzero. GetALLEnchantReward copies a block of reward structs out through unmanaged memory, and
 * GetBodyReward filters that block by body ID.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


public class EnchantStructs
{
    public const int MAX_REWARD_COUNT = 50;

    [DllImport("ScriptModule", EntryPoint = "G_GetEnchantData")]
    private static extern int G_GetEnchantData(int iBID, int iIDX, ref G_EnchantData enchantData);

    [DllImport("ScriptModule", EntryPoint = "G_GetEnchantUpgrade")]
    private static extern int G_GetEnchantUpgrade(int iRID, int iGrade, ref G_EnchantUpgrade geu);

    [DllImport("ScriptModule", EntryPoint = "G_GetEnchantReward")]
    private static extern int G_GetEnchantReward(int iIndex, ref G_EnchantReward ger);

    [DllImport("ScriptModule", EntryPoint = "G_GetALLEnchantReward")]
    private static extern int G_GetALLEnchantReward(ref IntPtr pBuffer, int iLen);

    public EnchantStructs()
    {       
    }

    public static bool GetEnchantData(int iBID, int iIDX, ref G_EnchantData enchantData)
    {
        return 0 != G_GetEnchantData(iBID, iIDX, ref enchantData);
    }

    public static bool GetEnchantUpgrade(int iRID, int iGrade, ref G_EnchantUpgrade geu)
    {
        return 0 != G_GetEnchantUpgrade(iRID, iGrade, ref geu);
    }

    public static bool GetEnchantReward(int iIndex, ref G_EnchantReward ger)
    {
        return 0 != G_GetEnchantReward(iIndex, ref ger);
    }

    /// <summary>
    /// Allocates iCount times the marshaled size of G_EnchantReward in unmanaged memory and lets
    /// the native call fill it. It then copies the whole block into a byte array and frees the
    /// memory in finally, even if the call throws. groups is built from the whole buffer, so its
    /// length follows iCount, while the return value is the count the native side reports.
    /// GetBodyReward bounds its loop by that return value.
    /// </summary>
    public static int GetALLEnchantReward(ref G_EnchantReward[] groups, int iCount)
    {
        int iSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(G_EnchantReward));
        int iNeedSize = iCount * iSize;
        IntPtr pBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(iNeedSize);
        byte[] buffer = new byte[iNeedSize];

        int iNum = 0;
        try
        {
            iNum = G_GetALLEnchantReward(ref pBuffer, iNeedSize);
            System.Runtime.InteropServices.Marshal.Copy(pBuffer, buffer, 0, iNeedSize);
        }
        finally
        {
            System.Runtime.InteropServices.Marshal.FreeHGlobal(pBuffer);
        }
        groups = Converter.Bytes2Structs<G_EnchantReward>(buffer, 0);
        return iNum;
    }

    /// <summary>
    /// Requests up to MAX_REWARD_COUNT (50) entries and keeps, in order, those whose iBID equals
    /// iBodyID. An ID that matches nothing yields an empty list.
    /// </summary>
    public static List<G_EnchantReward> GetBodyReward(int iBodyID)
    {
        List<G_EnchantReward> rst = new List<G_EnchantReward>();
        G_EnchantReward[] groups = null;
        int num = EnchantStructs.GetALLEnchantReward(ref groups, EnchantStructs.MAX_REWARD_COUNT);
        for (int i = 0; i < num; ++i)
        {
            if (groups[i].iBID == iBodyID)
            {
                rst.Add(groups[i]);
            }
        }
        return rst;
    }

}
