/*
 * Shows an animated number built from per-digit sprites. Play creates or reuses one instance and
 * sets the start and end values; Start builds the first number and fades the digits in. LateUpdate
 * then steps the value toward the target once per frame, rebuilding digits whenever the integer
 * part changes, and on arrival fades out and destroys the object. tweenAlpha doubles as a phase
 * flag: while it is set, counting pauses and Update copies its alpha onto every digit.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICounter : IgnoreTimeScale
{
    public enum Align
    {
        LEFT,
        MIDDLE,
        RIGHT
    }

    public Align alignment;

    static UICounter mInstance;
    public static UICounter Instance { get { return mInstance; } }

    public UIAtlas numAtlas;

    public string prefix;

    float from;
    float to = 10;
    float step;

    static List<UISprite> listNumber = new List<UISprite>();

    const float showDura = 0.5f;
    const float countDura = 0.5f;
    const float hideDura = 1.0f;
    public TweenAlpha tweenAlpha;

    void Start()
    {
        // Runs after Play has set from; a value that yields no digits (zero or below) destroys the
        // counter at once.
        Generate((int)from);
        if(listNumber.Count > 0)
        {
            foreach(UISprite sprite in listNumber)
                sprite.alpha = 0.0f;
            tweenAlpha = TweenAlpha.Begin(gameObject, showDura, 1.0f);
            tweenAlpha.from = 0.0f;
            tweenAlpha.onFinished = OnShowFinished;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if(tweenAlpha)
        {
            foreach(UISprite sprite in listNumber)
            {
                sprite.alpha = tweenAlpha.alpha;
            }
        }
    }

    void OnDestroy()
    {
        mInstance = null;
        listNumber.Clear();
    }

    void OnShowFinished(UITweener tween)
    {
        tweenAlpha = null;
    }

    void OnHideFinished(UITweener tween)
    {
        Destroy(gameObject);
    }

    void LateUpdate()
    {
        if(tweenAlpha)
            return;

        // This is also false when step is 0 (from equals to), so counting is skipped and the
        // fade-out starts immediately.
        if(step > 0 && from < to || step < 0 && from > to)
        {
            int iFrom = (int)from;
            from += step;
            // Digits are rebuilt only when the truncated value changes, and a step that overshoots
            // is clamped to the target.
            if((int)from != iFrom)
            {
                if(step > 0 && from > to || step < 0 && from < to)
                    from = to;
                Generate((int)from);
            }
        }
        else
        {
            tweenAlpha = TweenAlpha.Begin(gameObject, hideDura, 0.0f);
            tweenAlpha.from = 1.0f;
            tweenAlpha.onFinished = OnHideFinished;
        }
    }

    /// <summary>
    /// Splits num into digits from the ones place upward, so listNumber[0] holds the ones digit;
    /// existing sprites are renamed and new ones are added as needed.
    /// </summary>
    void Generate(int num)
    {
        int digit = 0;
        while(num > 0)
        {
            int n = num%10;
            num /= 10;
            if(listNumber.Count > digit)
            {
                listNumber[digit].spriteName = prefix + n;
            }
            else
            {
                UISprite sprite = NGUITools.AddSprite(gameObject, numAtlas, prefix + n);
                sprite.MakePixelPerfect();
                sprite.pivot = UIWidget.Pivot.Left;
                listNumber.Add(sprite);
            }
            digit ++;
        }
        float width = 0;
        // Walks from the highest index, so the most significant digit is placed at x = 0 and the
        // lower digits follow to its right; sprites beyond the current digit count are removed.
        // For 305 the order is 3, 0, 5.
        for(int i=listNumber.Count; i>0; i--)
        {
            UISprite sprite = listNumber[i-1];

            if(digit < i)
            {
                listNumber.Remove(sprite);
                Destroy(sprite);
            }
            else
            {
                sprite.transform.localPosition = new Vector3(width, 0, -1);
                width += sprite.transform.localScale.x;
            }
        }
        if(alignment == Align.MIDDLE)
        {
            foreach(UISprite sprite in listNumber)
            {
                sprite.transform.localPosition -= new Vector3(width/2, 0, 0);
            }
        }
        else if(alignment == Align.RIGHT)
        {
            foreach(UISprite sprite in listNumber)
            {
                sprite.transform.localPosition -= new Vector3(width, 0, 0);
            }
        }
    }

    void Reset()
    {
        // Spreads the change over about 12.5 frames: counting from 99 to 10 gives a step of -7.12
        // per LateUpdate.
        step = (to-from)/(countDura*25);
    }

    // from 99 to 10 default go is parent, default atlas is common atlas
    public static void Play(int from, int to, GameObject parent = null, string strAtlas = "Atlas/UI/UICommon", string numPrefix = "txt_4_")
    {
        // inst
        if(mInstance == null)
        {
            GameObject go = NGUITools.AddChild(parent);
            go.name = "Counter";
            mInstance = go.AddComponent<UICounter>();
            // The atlas and prefix are assigned in the loader's callback, and Generate needs both
            // before it can add digit sprites.
            AssetBundleLoader.LoadAtlas(strAtlas, null, ((atlas, sp) =>
                {
                    mInstance.numAtlas = atlas;
                    mInstance.prefix = numPrefix;
                }));
        }
        // A later call while a counter exists only retargets it; the digits already shown stay
        // until the value next changes.
        mInstance.from = from;
        mInstance.to = to;
        // reset
        mInstance.Reset();
    }
}
