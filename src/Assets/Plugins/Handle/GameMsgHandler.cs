using UnityEngine;

/// <summary>
/// 类的主要功能是消息处理类
/// </summary>
public abstract class GameMsgHandler : MonoBehaviour
{
    /// <summary>
    /// 注册消息
    /// </summary>
    /// <param name="mainID"></param>
    /// <param name="subId"></param>
    public bool RegisterNetEvent(CMD_GAME mainID, CMD_GAME subId)
    {	
		// Enum IDs are cast to uint and must match incoming message IDs exactly; no wildcard sub
		// ID exists.
		return HandleGameNetMessage.RegisterEvent(this, (uint)mainID, (uint)subId);
    }
    /// <summary>
    /// 解注册消息
    /// </summary>
    /// <param name="mainID"></param>
    /// <param name="subId"></param>
	public bool UnregisterNetEvent(CMD_GAME mainID, CMD_GAME subId)
   	{
		return HandleGameNetMessage.UnregisterEvent(this, (uint)mainID, (uint)subId);
	}
	/// <summary>
    /// 解注册所有消息
    /// </summary>
	public bool UnregisterNetEventSelf()
    {
		return HandleGameNetMessage.UnregisterEventSelf(this);
    }

    /// <summary>
    /// Called once for each incoming message whose main and sub IDs match a registration of this
    /// handler.
    /// </summary>
    public abstract void HandleNetMsg(CMD_Net_Mes netData);
}
