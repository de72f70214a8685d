/*
 * Packed, 4-byte-aligned message pairing a player ID with a diamond count.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_Refresh
{
    public uint dwUserID;
    public int iDiamond;
};
