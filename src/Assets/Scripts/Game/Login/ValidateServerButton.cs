// ValidateServerButton: 服务器列表中的一个服务器按钮 (预制件 DynamicPrefabs/Login/ValidateServerButton): 显示服务器名, 选中标记, 状态查询, 点登录时连接它的验证服务器
using UnityEngine;

public class ValidateServerButton : MonoBehaviour
{
    private const string PREFAB_PATH = "DynamicPrefabs/Login/ValidateServerButton";

    public UILabel m_lbName = null;         // 服务器名
    public GameObject m_objSelected = null; // 选中标记

    private Game_Server m_gameServer;

    public static ValidateServerButton Create(Game_Server gameServer, GameObject parent)
    {
        // Loads the prefab under parent and initialises it at once, so the returned button already
        // shows its name and is unselected.
        GameObject go = AssetBundleLoader.AddChild(PREFAB_PATH, parent);
        ValidateServerButton vsb = go.GetComponent<ValidateServerButton>();
        vsb.ServerInit(gameServer);
        return vsb;
    }

    public void ServerInit(Game_Server gameServer)
    {
        // Kept for the state queries and for ConnectValidate.
        m_gameServer = gameServer;
        m_lbName.text = gameServer.cRoomName;
        // Every button starts unselected until SetState(true) is called.
        SetState(false);
    }

    // 选中与否
    public void SetState(bool bSelected)
    {
        m_objSelected.SetActive(bSelected);
    }

    // 人数状态 (5: 忙碌)
    public int GetValidateStateNum()
    {
        return m_gameServer.cbStateNum;
    }

    // 服务器状态 (1: 维护)
    public int GetValidateStateDB()
    {
        return m_gameServer.cbStateDB;
    }

    // 连接这个服务器的验证服务器
    public void ConnectValidate()
    {
        // Stored before Connect, so it is already set when the connection starts.
        ValidateServer.mGameServer = m_gameServer;
        // Uses the address, port and iSid of the server given to ServerInit, so ServerInit must
        // run before this.
        ValidateServer.Connect(m_gameServer.cAddr, m_gameServer.wPort, m_gameServer.iSid);
    }
}
