// 对话框的基类: 打开/关闭的声音与缩放动画取自 BaseWnd (关闭按钮发 "OnClose", 动画结束后销毁), 所在窗口数据变化时调 UpdateDisplay 刷新
public class BaseDlg : BaseWnd
{
    // 所在窗口收到新数据时调用 (ClanViewInfo/ClanViewManage.UpdateDialog); 需要刷新的对话框重写它
    public virtual void UpdateDisplay()
    {
    }
}
