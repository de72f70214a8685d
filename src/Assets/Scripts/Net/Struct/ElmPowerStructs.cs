/*
 * Reads element-related table entries and calculation results from the native ScriptModule library
 * through P/Invoke. Each Get wrapper creates an empty struct, lets the native call fill it by
 * reference and returns it. The native int result is discarded, so a caller cannot tell a failed
 * lookup from an entry whose fields are still at their initial values.
 */
using System.Runtime.InteropServices;

public static class ElmPowerStructs
{

    [DllImport("ScriptModule", EntryPoint = "G_GetElmMarrow")]
    public static extern int G_GetElmMarrow(int iElmID, ref G_ElmMarrow st);

    [DllImport("ScriptModule", EntryPoint = "G_GetElmRubble")]
    public static extern int G_GetElmRubble(int iElmID, ref G_ElmRubble st);

    [DllImport("ScriptModule", EntryPoint = "G_GetElmUpgrade")]
    public static extern int G_GetElmUpgrade(int iRule, int iLevel, ref G_ElmUpgrade st);

    [DllImport("ScriptModule", EntryPoint = "G_GetBattleFlag")]
    public static extern int G_GetBattleFlag(int iLevel, ref G_BattleFlag st);

    /// <summary>
    /// The two calculation imports return a float directly and have no wrapper.
    /// </summary>
    [DllImport("ScriptModule", EntryPoint = "G_CalcElmAttr")]
    public static extern float G_CalcElmAttr(int iLevel, float fVal);

    [DllImport("ScriptModule", EntryPoint = "G_CalcExFighting")]
    public static extern float G_CalcExFighting(int iBaseExp, int iLevel);


    public static G_ElmMarrow GetElmMarrow(int iElmID)
    {
        G_ElmMarrow st = new G_ElmMarrow();
        G_GetElmMarrow(iElmID, ref st);
        return st;
    }

    public static G_ElmRubble GetElmRubble(int iElmID)
    {
        G_ElmRubble st = new G_ElmRubble();
        G_GetElmRubble(iElmID, ref st);
        return st;
    }

    public static G_ElmUpgrade GetElmUpgrade(int iRule,int iLevel)
    {
        G_ElmUpgrade st = new G_ElmUpgrade();
        G_GetElmUpgrade(iRule, iLevel, ref st);
        return st;
    }

    public static G_BattleFlag GetBattleFlag(int iLevel)
    {
        G_BattleFlag st = new G_BattleFlag();
        G_GetBattleFlag(iLevel, ref st);
        return st;
    }
}
