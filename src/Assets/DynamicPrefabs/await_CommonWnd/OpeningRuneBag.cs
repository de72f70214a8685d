// 打开符文袋的弹窗: 与 OpeningMagicBox 相同 (开启动画, 随后以 DlgChestItem 列出所得), 只是预制件不同
public class OpeningRuneBag : OpeningMagicBox
{
	public static new void Create(LackRes[] reses)
	{
		PopupWnd.Create("DynamicPrefabs/OpeningRuneBag", reses, false);
	}
}
