/*
 * Plays a frame animation on the attached UISprite, using every atlas sprite whose name starts
 * with the current prefix, sorted by StringLogicalComparer. Update advances at most one frame per
 * call, and only in play mode. At the end of each cycle it can destroy the object, settle on an
 * end sprite, fall back to a default prefix and fire a one-shot end callback. Changing namePrefix
 * rebuilds the list at frame zero, which is how SetCurSprite, SetEndSprite and
 * ChangeSpriteToDefault switch animations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple sprite-based animation system.
/// </summary>

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite AnimationEx")]
public class UISpriteAnimationEx : MonoBehaviour
{
    [SerializeField]
    public int mFPS = 30;

    [SerializeField]
    string mPrefix = "";

    UISprite mSprite;
    float mDelta = 0f;
    int mIndex = 0;
    public bool bPlayEndToStart = false;
    bool m_isEnd = false;
    OnAnimationEnd m_OnAnimationEnd = null;
    bool m_bSetOnAnimationEnd = false;
    bool m_bAniOnce = false;
    List<string> mSpriteNames = new List<string>();

    public bool m_bIsLoop = true;
    public string mDefaultPrefix = string.Empty;

    /// <summary>
    /// Animation frames per second.
    /// </summary>

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    /// <summary>
    /// Set the name prefix used to filter sprites from the atlas.
    /// </summary>

    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

    /// <summary>
    /// Rebuild the sprite list first thing.
    /// </summary>

    void Start()
    {
        RebuildSpriteList();
    }

    /// <summary>
    /// Advance the sprite animation process.
    /// </summary>

    void Update()
    {
        if (mSpriteNames.Count >= 1 && Application.isPlaying)
        {
            mDelta += Time.deltaTime;
            float rate = mFPS > 0 ? 1f / mFPS : 0;

            if (rate < mDelta)
            {
                // The remainder carries over: at 30 fps (rate 0.0333), a delta of 0.05 advances
                // one frame and keeps 0.0167. With fps 0, a frame advances on every call and the
                // delta resets.
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                if (++mIndex >= mSpriteNames.Count)
                {
                    if (m_bAniOnce)
                        Destroy(gameObject);

                    mIndex = 0;

                    // In end mode, the prefix becomes the current sprite's name, so the rebuilt
                    // list holds only names starting with it; a non-looping animation returns to
                    // the default prefix instead.
                    if (m_isEnd)
                        namePrefix = mSprite.spriteName;
                    else if (!m_bIsLoop)
                        namePrefix = mDefaultPrefix;

                    if (m_bSetOnAnimationEnd)
                    {
                        m_bSetOnAnimationEnd = false;
                        m_OnAnimationEnd(gameObject);
                    }
                }

                try
                {
                    // bPlayEndToStart plays the list backwards.
                    int index = bPlayEndToStart ? mSpriteNames.Count - mIndex - 1 : mIndex;
                    mSprite.spriteName = mSpriteNames[index];
                }
                catch(Exception e)
                {
                    // If the prefix change above left the list empty, the lookup throws and is
                    // only logged here.
                    Debug.Log(e.Message);
                    Debug.Log(mSprite.spriteName);
                }
                mSprite.MakePixelPerfect();
            }
        }
        else if(mSpriteNames.Count == 0)
        {
            // With no matching sprites, a pending end callback fires at once and the default
            // prefix is restored.
            if(m_bSetOnAnimationEnd)
            {
                m_bSetOnAnimationEnd = false;
                m_OnAnimationEnd(gameObject);
                namePrefix = mDefaultPrefix;
            }
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null)
            mSprite = GetComponent<UISprite>();

        mSpriteNames.Clear();
        mIndex = 0;

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UIAtlas.Sprite sprite = sprites[i];

                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(sprite.name);
                }
            }

            StringLogicalComparer slComp = new StringLogicalComparer();
            mSpriteNames.Sort(slComp);
        }
    }
    
    public void SetDefaultSprite(string strDefaultSprite)
    {
        mDefaultPrefix = strDefaultSprite;
    }

    public void SetCurSprite(string strCurSprite, bool isLoop, OnAnimationEnd onEnd = null)
    {
        // A callback still pending from the previous animation is fired now, before it is
        // replaced.
        if(m_bSetOnAnimationEnd)
        {
            m_OnAnimationEnd(gameObject);
            Debug.LogError("m_bSetOnAnimationEnd: End action not called!");
            Debug.LogError("last:" + namePrefix);
            Debug.LogError("cur:" + mSpriteNames[mIndex]);
            Debug.LogError("new:" + strCurSprite);
        }

        if(onEnd != null)
            m_bSetOnAnimationEnd = true;
        else
            m_bSetOnAnimationEnd = false;

        mDelta = 0;
        m_OnAnimationEnd = onEnd;
        // Reset here as well, because the namePrefix setter rebuilds and rewinds only when the
        // prefix actually changes.
        mIndex = 0;
        namePrefix = strCurSprite;
        m_bIsLoop = isLoop;
        m_isEnd = false;
    }

    public void AniOnce()
    {
        m_bAniOnce = true;
    }

    public void SetOnEndFun(OnAnimationEnd onEnd)
    {
        if (onEnd != null)
        {
            m_bSetOnAnimationEnd = true;
            m_OnAnimationEnd = onEnd;
        }
    }

    public void ChangeSpriteToDefault()
    {
        namePrefix = mDefaultPrefix;
        m_bIsLoop = true;
        m_isEnd = false;
    }

    /// <summary>
    /// The new animation plays through once; at the wrap, the list narrows to sprites starting with
    /// the last shown frame's name.
    /// </summary>
    public void SetEndSprite(string strEndSprite)
    {
        namePrefix = strEndSprite;
        m_isEnd = true;
    }
}
