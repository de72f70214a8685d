/*
 * Base for pop-up windows. On Start it fits a BoxCollider to the widgets under Self, can make the
 * window draggable, and adds a mask sprite in its own child panel. OnOpen plays a sound and a
 * two-step scale pop, from 1.0 to 1.05 and back to 1. Only when that pop ends are the close
 * button, and for Cancel the mask, wired to OnClose. OnClose plays a sound and shrinks the window
 * to 0.7, then the object destroys itself.
 */
using UnityEngine;

public class UIWindow:MonoBehaviour
{
	/// <summary>
	/// Cancel makes a click on the mask close the window; Modal leaves the mask only catching
	/// clicks.
	/// </summary>
	public enum BlockType
	{
		Modal,
		Cancel,
	}
	
	public Transform 	Self;			//target transform of BoxCollider
	public GameObject	buttonClose;
	public BlockType	blockType;
	public bool			Draggable;
	
	private Transform	mTrans;
	private UISprite 	spMark;
	/// <summary>
	/// Read once, inside the atlas callback, so a change after the atlas loads does not reach the
	/// mask.
	/// </summary>
	public float		maskAlpha = 1.0f;
	
	private const float	minSacle 	= 1.0f;
	private const float	maxScale 	= 1.05f;
	private const float delScale 	= 0.7f;
	private const float tweenDura 	= 0.1f;
	
	/// <summary>
	/// Fetches transform on first use and keeps it in mTrans.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
			{
				mTrans = transform;
			}
			return mTrans;
		}
	}
	
	// Use this for initialization
	private void Start()
	{
		InitWindow();
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	
	private void InitWindow()
	{
		if (!Self)
		{
			Self = transform;
		}
		
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, Self);
		BoxCollider box = gameObject.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = gameObject.AddComponent<BoxCollider>();
		}
		// The collider covers the bounds of Self's widgets relative to this transform. It sits at
		// z 1 and has zero depth.
		box.center 	= new Vector3(b.center.x, b.center.y, 1.0f);
		box.size 	= new Vector3(b.size.x, b.size.y, 0);
		
		if (Draggable)
		{
			UIDragObject drag = gameObject.AddComponent<UIDragObject>();
			drag.target = cachedTransform;
			drag.restrictWithinPanel = true;
		}
		
		// The mask panel sits at local z 2, further back than the window's collider at z 1.
		UIPanel panel = NGUITools.AddChild<UIPanel>(gameObject);
		panel.name = "_Mask";
		panel.transform.localPosition = new Vector3(0, 0, 2.0f);
		
		spMark = NGUITools.AddSprite(panel.gameObject, null, "win_bantouming");
		
		// The mask's name, 9999 scale, alpha and its own 9999-wide collider are all set in this
		// callback. Until the atlas loads, the mask has no collider.
		AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", spMark,
			delegate(UIAtlas atlas, UISprite sp)
		{

				sp.name = "spBack";
				sp.cachedTransform.localScale = new Vector3(9999, 9999, 1);
				sp.alpha = maskAlpha;
				box = spMark.gameObject.AddComponent<BoxCollider>();
				box.size = new Vector3(9999, 9999, 0);
			});
	}
	
	private void OnScaleFinish(UITweener tween)
	{
		TweenScale.Begin(gameObject, 0.05f, Vector3.one).onFinished = OnShowFinished;
	}
	
	private void OnShowFinished(UITweener tween)
	{
		// Registering here, after the pop, means clicks made during the open animation are not
		// routed to OnClose.
		GlobalMethod.RegistObjectMessage(buttonClose, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
		if (blockType == BlockType.Cancel)
		{
			GlobalMethod.RegistObjectMessage(spMark.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
		}
	}

	private void OnHideFinished(UITweener tween)
	{
		// Called when the shrink tween ends, so the window is gone only after the close animation.
		Object.Destroy(gameObject);
	}
	
	protected virtual void OnOpenSound()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_OPEN, AudioMain.STYLE.New);
	}
	
	protected virtual void OnOpenAnimation()
	{
		cachedTransform.localScale = Vector3.one * minSacle;
		TweenScale.Begin(gameObject, 0.05f, Vector3.one * maxScale).onFinished = OnScaleFinish;
	}
	
	protected virtual void OnCloseSound()
	{
		AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLOSE, AudioMain.STYLE.New);
	}
	
	protected virtual void OnCloseAnimation()
	{
		TweenScale.Begin(gameObject, tweenDura, Vector3.one * delScale).onFinished = OnHideFinished;
	}
	
	protected virtual void OnOpen()
	{
		OnOpenSound();
		OnOpenAnimation();
	}
	
	protected virtual void OnClose()
	{
		OnCloseSound();
		OnCloseAnimation();
	}
}
