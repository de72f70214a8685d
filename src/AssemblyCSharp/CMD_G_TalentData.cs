/*
 * Talent entry pairing a talent ID with its in-use status.
 */
using System.Runtime.InteropServices;



[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TalentData
{
    public int iID;		/// 天赋ID
    public int iStatus;	/// 是否使用
};
