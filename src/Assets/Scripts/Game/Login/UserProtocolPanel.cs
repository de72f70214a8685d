// UserProtocolPanel: 用户协议窗口 (服务器列表的 "用户协议" 按钮打开): 给了协议内容就显示它, 否则显示窗口自带的协议条文
using UnityEngine;

public class UserProtocolPanel : PopupWnd
{
    public UIButton btnClose;
    public UITextListEx m_lbProtocol = null;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, this.gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
        MasterWnd.InitCollider(this.gameObject, "OnClose");
    }

    protected override void Init(object param)
    {
        string strProtocol = (string)param;
        if (!string.IsNullOrEmpty(strProtocol))
        {
            m_lbProtocol.Clear();
            m_lbProtocol.Add(strProtocol);
        }
        base.Init(param);
    }

    public static void Create(string strProtocol)
    {
        Create("DynamicPrefabs/Login/UserProtocolPanel", strProtocol);
    }
}
