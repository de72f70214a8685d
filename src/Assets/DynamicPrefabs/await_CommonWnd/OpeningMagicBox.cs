/*
 * Plays a chest-opening popup in stages, each started by the previous tween's callback. Start
 * fades the eyes in, and that tween's finish calls startShake. Update then rocks the box and
 * cycles item names for ShakeDuration seconds. stopShake fades in the break sprite, whose finish
 * calls startLight. startLight spreads the box pieces, shows reward icons and plays the light
 * animation, whose end calls OnClose. The rewards arrive in Init as the popup parameter, which
 * also passes them to DlgChestItem.
 */
using System;
using UnityEngine;

public class OpeningMagicBox : PopupWnd
{
	private LackRes[] reses;
	
	public UILabel lbItemName;
	public UISlider sldProgress;
	public UISprite spBox;
	public UISprite spBreak;
	public UISprite spRound;
	public UISprite spEyes;
	public UISprite spMid;
	public UISprite spLeft;
	public UISprite spRight;
	public UISprite spLight;
	/// <summary>
	/// Parent of spBox, cached in Start. The shake rotates it and startLight resets its rotation.
	/// </summary>
	Transform transAni;
	int nFrame;
	
	/// <summary>
	/// IDs shown one per frame through Item.ColorName during the shake; repeated IDs appear more
	/// often.
	/// </summary>
	readonly int[] items = { 12023, 12024, 12025, 12026, 12027,
		12028, 12029, 12030, 12031, 12009, 12006, 12006, 12006, 12007, 12008, 12008, 12008,
		14005, 14006, 14007, 14008, 
		12032, 12033, 12034, 12035, 1141, 1241
	};
	
	float duration;
	/// <summary>
	/// Seconds between swings. It drops by 0.1 after each swing, so from the second swing on it is
	/// 0 or less and the box swings every frame.
	/// </summary>
	float shakeDura =0.1f;
	const float timeScale = 1.0f;
	const float EyesDuration = 0.25f;
	const float ShakeDuration = 2f;
	const float BreakDuration = 0.25f;
	const float OpenDuration = 1f;
	
	/// <summary>
	/// Z rotation in degrees for the next swing. A nonzero value means the shake stage is running.
	/// </summary>
	float shakeOffset;
	float shakeLast;
	
	void Start ()
	{
		cachedTransform.localPosition = new Vector3(0, 0, -80);
		transAni = spBox.cachedTransform.parent;
		TweenAlpha.Begin(spEyes.gameObject, EyesDuration, 1.0f).onFinished = startShake;
	}
	
	void Update()
	{
		// Does nothing until startShake sets shakeOffset, and stops again once stopShake zeroes
		// it.
		if(shakeOffset != 0)
		{
			duration += Time.deltaTime;
			shakeLast += Time.deltaTime;
			if( shakeLast > shakeDura)
			{
				transAni.Rotate(new Vector3(0, 0, shakeOffset));
				// Flips the sign, so swings go +2, -2, +2 degrees and the box alternates between
				// tilted and upright.
				shakeOffset -= shakeOffset * 2;
				shakeLast = 0;
				shakeDura -= 0.1f;
			}
			// Fills the bar over ShakeDuration; after 1 second it reads 0.5.
			sldProgress.sliderValue =  (duration / ShakeDuration);
			
			// nFrame grows only here, so the label cycles through items and wraps round at the
			// end.
			lbItemName.text = Item.ColorName(items[nFrame++ % items.Length], int.MaxValue);
			
			if(duration > ShakeDuration)
			{
				stopShake();
			}
		}
	}
	void startShake(UITweener tween)
	{
		shakeOffset = ShakeDuration;
    }
	void stopShake()
	{
		shakeOffset = 0;
		
		sldProgress.gameObject.SetActive(false);
		lbItemName.gameObject.SetActive(false);
		spBreak.gameObject.SetActive(true);
		
		TweenAlpha.Begin(spBreak.gameObject, BreakDuration, 1.0f).onFinished = startLight;
		spEyes.alpha = 0;
	}
	void startLight(UITweener tween)
	{
		// The finished tween belongs to the break sprite, which fades out in one twelfth of
		// OpenDuration.
		TweenAlpha.Begin(tween.gameObject, OpenDuration/ 12, 0.0f);
		spLight.gameObject.SetActive(true);
		UISpriteAnimationEx ani = spLight.gameObject.AddComponent<UISpriteAnimationEx>();
		// When the light animation ends, OpenFinish closes the popup.
		ani.SetCurSprite("mhdh_1", false, OpenFinish);
		ani.SetDefaultSprite("mhdh_10");
		ani.mFPS = 6;
		
		spBox.spriteName = "mhdh_5";
		spBox.MakePixelPerfect();
		transAni.localRotation = Quaternion.Euler(Vector3.zero);
		spRound.gameObject.SetActive(false);
		
		spLeft.gameObject.SetActive(true);
		spRight.gameObject.SetActive(true);
		spMid.gameObject.SetActive(true);
		
		TweenPosition.Begin(spLeft.gameObject, OpenDuration, new Vector3(-100, 0, 0)).method = UITweener.Method.EaseOut;
		TweenPosition.Begin(spRight.gameObject, OpenDuration, new Vector3(100, 0, 0)).method = UITweener.Method.EaseOut;
		TweenPosition.Begin(spMid.gameObject, OpenDuration, new Vector3(0, 80, 0)).method = UITweener.Method.EaseOut;
		
        // Without rewards, one default entry of type 3 and ID 1141 is used so the opening still
        // shows an icon.
        if (reses == null || reses.Length == 0)
        {
            reses = new LackRes[] { 
                new LackRes() { iType = 3, iID = 1141}
            };
        }
		
		int nShow = reses.Length;
		for (int i = 0; i < nShow; i++)	
		{
			LackRes lack = reses[i];
			// Copy of i for the load callback, which runs later and would otherwise see the loop's
			// final value.
			int idx = i;
			
			if (lack.iType == 3)
			{
				G_ItemBase itBase =Item.GetBase(lack.iID);
				
				// 加载物品图标
				UISprite sprite = NGUITools.AddChild<UISprite>(gameObject);
				
				AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", sprite,
					delegate (UIAtlas atlas, UISprite s) {
					    s.spriteName = Converter.Bytes2String(itBase.szIcon);
					    s.MakePixelPerfect();
					    s.cachedTransform.localPosition = new Vector3(0, 0, -1);
					    // Spreads icons 80 apart around x = 0. With three rewards, idx 0, 1 and 2
					    // give x = -80, 0 and 80, all at y = 60.
					    TweenPosition.Begin(s.gameObject, OpenDuration, new Vector3((idx - (nShow - 1) / 2.0f) * 80, 60, -1));
						});
			}
		}
	}
	
	void OpenFinish(GameObject go)
	{
		OnClose();
	}
	
	protected override void Init (object param)
	{
		// Stored before base.Init so startLight later finds the rewards.
		reses = (LackRes[]) param;
		
		base.Init(param);
		
		DlgChestItem.Show(reses);
	}
	
	public static void Create(LackRes[] reses)
	{
        PopupWnd.Create("DynamicPrefabs/OpeningMagicBox", reses, false);
	}
}
