// UserProtocolPanel: 用户协议窗口 (服务器列表的 "用户协议" 按钮打开): 显示窗口自带的协议条文 (调用处给的协议内容总是空的)
using UnityEngine;

public class UserProtocolPanel : PopupWnd
{
    public UIButton btnClose;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, this.gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
        // InitCollider is given the same OnClose handler as the close button.
        MasterWnd.InitCollider(this.gameObject, "OnClose");
    }

    public static void Create(string strProtocol)
    {
        // Opens the prefab window, with strProtocol passed along as the creation parameter.
        Create("DynamicPrefabs/Login/UserProtocolPanel", strProtocol);
    }
}
