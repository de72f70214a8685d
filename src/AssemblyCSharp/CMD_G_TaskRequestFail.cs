using System.Runtime.InteropServices;

/// <summary>
/// 完成任务失败
/// </summary> 
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
public struct CMD_G_TaskRequestFail
{
    public uint dwUserID;		/// 玩家ID
    public int iTaskID;         /// 任务ID
    /// <summary>
    /// The enum error code follows the task ID; its base type sets the size.
    /// </summary>
    public ENUM_TaskRequestFail enFail;  /// 错误码
};
