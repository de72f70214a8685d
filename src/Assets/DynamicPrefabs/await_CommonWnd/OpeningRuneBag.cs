// 打开符文袋的弹窗：与 OpeningMagicBox 同样，弹出开袋动画，随后以 DlgChestItem 列出所得
using UnityEngine;

public class OpeningRuneBag : PopupWnd
{
	private LackRes[] reses;

	public UISprite spBag;

	const float OpenDuration = 1f;

	void Start()
	{
		cachedTransform.localPosition = new Vector3(0, 0, -80);
		TweenAlpha.Begin(spBag.gameObject, OpenDuration, 0.0f).onFinished = OpenFinish;
	}

	void OpenFinish(UITweener tween)
	{
		OnClose();
	}

	protected override void Init(object param)
	{
		reses = (LackRes[]) param;

		base.Init(param);

		DlgChestItem.Show(reses);
	}

	public static void Create(LackRes[] reses)
	{
		PopupWnd.Create("DynamicPrefabs/OpeningRuneBag", reses, false);
	}
}
