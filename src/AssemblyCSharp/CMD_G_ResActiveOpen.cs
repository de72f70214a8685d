using System.Runtime.InteropServices;

/// <summary>
/// 资源活动开启
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResActiveOpen
{
    /// <summary>
    /// Has no user ID, unlike the other spot messages; 8 bytes in total.
    /// </summary>
    public int iScenceID;   /// 场景ID
    public int iSpotID;     /// 据点ID
};
