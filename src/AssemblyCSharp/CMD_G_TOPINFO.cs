using System.Runtime.InteropServices;

/// <summary>
/// 获取排行榜数据
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TOPINFO
{
	/// <summary>
	/// 压缩后数据大小
	/// </summary>
    public int bCompression;
};
