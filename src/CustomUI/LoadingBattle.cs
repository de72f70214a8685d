/*
 * Loading animation shown over a captured screenshot while a battle scene loads. Start fades the
 * background, then OnBackgroundFinished plays the shield sprite animations and slides in the
 * swords; when the left shield tween ends, the animation counts as done. The static Hide marks
 * loading done. Once both flags are set, Update runs a fade-out that lowers alpha while scaling
 * the shields' group up, then destroys the window and the screenshot texture.
 */
using UnityEngine;

/// <summary>
/// 用于 Loading 阶段的动画特效，对应于 Prepare 界面
/// </summary>
public class LoadingBattle : MonoBehaviour
{
    private const int FPS = 20;
    private const float bgDura = 0.3f;
    private const float stayDura = 0.2f;
    public const float hideDura = 0.5f;
    private const float hideScale  = 10f;
    /// <summary>
    /// Holds the one active window, letting the static Hide reach it.
    /// </summary>
    private static LoadingBattle Instance;

    public UITexture texBack;
    public UISlicedSprite spBackground;
    public UISprite	spShieldL;
    public UISprite spShieldR;
    public UISprite spSwordL;
    public UISprite spSwordR;

    private TweenAlpha tweenAlpha;
    private GameObject goAni;
    private bool bAniFinished = false;
    private bool bLoadFinished = false;
    private float minusDura = hideDura;

	/// <summary>
	/// Use this for initialization
	/// </summary>
    void Start()
    {
        // A second window destroys itself so the running one continues.
        if (Instance != null)
        {
            GameObject.Destroy(base.gameObject);
            return;
        }
        Instance = this;

        texBack.mainTexture = ScreenCapture.t2dScreen;
        TweenAlpha.Begin(spBackground.gameObject, bgDura, hideDura);
        // Tweening to its own current position moves nothing; the tween acts as a timer that calls
        // OnBackgroundFinished after half of bgDura.
        TweenPosition.Begin(spBackground.gameObject, bgDura / 2, spBackground.transform.localPosition).onFinished = OnBackgroundFinished;

    }
	
    /// <summary>
	/// Update is called once per frame
	/// </summary>
    void Update()
    {
        if (goAni != null)
        {
            // During the fade-out, minusDura counts down from hideDura, so alpha goes from 1 to 0
            // and the group scale from 0 to hideScale. Halfway gives alpha 0.5 and scale 5.
            minusDura -= Time.deltaTime;
            if (minusDura < 0)
            {
                OnEaseOutFinished(null);
            }
            spShieldL.alpha = minusDura / hideDura;
            spShieldR.alpha = minusDura / hideDura;
            spSwordL.alpha = spShieldL.alpha;
            spSwordR.alpha = spShieldL.alpha;
            goAni.transform.localScale = Vector3.one * hideScale * (1 - (minusDura / hideDura));
        }

        // Finish only sets goAni, so running it again on later frames reassigns the same object.
        if (bAniFinished && bLoadFinished)
        {
            Finish();
        }
    }

    void OnDestroy()
    {
        if (Instance != null && Instance != this)
        {
            UnityEngine.Debug.LogError("Unexpect LoadingBattle Window!");
            GameObject.Destroy(Instance.gameObject);
        }
        // Clears the static slot so a later window can take it.
        Instance = null;
    }

    private void OnBackgroundFinished(UITweener tween)
    {
        spSwordL.alpha = 1;
        spSwordR.alpha = 1;
        spShieldL.alpha = 1;
        spShieldR.alpha	= 1;

        UISpriteAnimationEx animL = spShieldL.gameObject.AddComponent<UISpriteAnimationEx>();
        animL.mFPS = FPS;
        animL.SetCurSprite("shield_", false);
        animL.SetDefaultSprite("shield_" + 4);

        UISpriteAnimationEx animR = spShieldR.gameObject.AddComponent<UISpriteAnimationEx>();
        animR.mFPS = FPS;
        animR.SetCurSprite("shield_", false);
        animR.SetDefaultSprite("shield_" + 4);

        TweenPosition.Begin(spSwordL.gameObject, 0.1f, Vector3.zero).method = UITweener.Method.EaseIn;
        TweenPosition.Begin(spSwordR.gameObject, 0.1f, Vector3.zero).method = UITweener.Method.EaseIn;
        
        // shield move
        TweenPosition.Begin(spShieldL.gameObject, bgDura, spShieldL.transform.localPosition).onFinished = OnSwordCross;
        // not necessary to process again
        TweenPosition.Begin(spShieldR.gameObject, bgDura, spShieldR.transform.localPosition);
    }

    private void OnSwordCross(UITweener tween)
    {
        bAniFinished = true;

        // 用完之后回收
        Destroy(tween);
        UnityEngine.Debug.Log("Load Battle: Animation Finished");
    }


    private void OnEaseOutFinished(UITweener tween)
    {
        texBack.mainTexture = null;
        GameObject.Destroy(base.gameObject);
        GameObject.Destroy(ScreenCapture.t2dScreen);
    }

    private void Finish()
    {
        goAni = spShieldL.transform.parent.gameObject;
    }

    /// <summary>
    /// With no window open, this only logs.
    /// </summary>
    public static void Hide()
    {
        if (null != Instance)
        {
            Instance.bLoadFinished = true;
        }
        UnityEngine.Debug.Log("Load Battle: Scene Finished");
    }
}
