/*
 * Single-field message carrying the remaining seconds of a resource event.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 资源活动界面数据
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_ResActive
{
    public int iTime;	/// 活动剩余时间(秒)
};
