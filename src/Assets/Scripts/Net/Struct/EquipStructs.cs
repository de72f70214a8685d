/*
 * Exposes two native ScriptModule lookups: punch data by index, and forge data by iLevel and iAID.
 * Each fills a struct passed by reference.
 */
using System.Runtime.InteropServices;

public class EquipStructs
{
    public EquipStructs()
    {

    }

    [DllImport("ScriptModule", EntryPoint = "G_GetEquipPunch")]
    public static extern int G_GetEquipPunch(int iIndex, ref G_EquipPunch data);

    [DllImport("ScriptModule", EntryPoint = "G_GetEquipForge")]
    public static extern int G_GetEquipForge(int iLevel, int iAID, ref G_EquipForge data);
}
