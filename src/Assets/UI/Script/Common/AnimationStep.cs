/*
 * Flip-book animation for a UISprite: the frames are all atlas sprites whose names start with a
 * prefix, sorted by name, and Update steps through them at framesPerSecond while playing.
 * InitAnimation loops the frames and, if an end callback is given, calls it each time the sequence
 * wraps instead of showing frame 0. InitAnimationTime plays for a given number of seconds, then
 * stops and calls the callback; with a time of 0 it loops with no end. StopAnimation and
 * EndAtOneSprite halt playback, the latter also fixing a chosen sprite.
 */
using System.Collections.Generic;
using System;
using UnityEngine;


public delegate void AnimationEnd();

public class AnimationStep : MonoBehaviour
{
    AnimationEnd m_funAnimationEnd;
    /// <summary>
    /// Update does nothing unless this is true; only StartAnimation sets it.
    /// </summary>
    bool m_bIsPlaying;
    SpritControl m_eAnimationControl;

    /// <summary>
    /// Length of a timed run in seconds and the time played so far; a total of 0 means loop without
    /// end.
    /// </summary>
    private float m_fTotalTime;
    private float m_fCurTime;

    [SerializeField]
    int mFPS = 30;
    [SerializeField]
    string mPrefix = String.Empty;

    UISprite mSprite;
    float mDelta = 0f;
    /// <summary>
    /// Index of the next frame to show, not of the one on screen.
    /// </summary>
    int mIndex = 0;
    List<String> mSpriteNames = new List<String>();

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
    /// <summary>
    /// Setting a different prefix rebuilds the frame list at once, which resets the index and shows
    /// the first frame; setting the same prefix keeps the list.
    /// </summary>
    public string namePrefix { get { return mPrefix; } set { if(mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

    /// <summary>
    /// Rebuild the sprite list first thing.
    /// </summary>

    void Start()
    {
        RebuildSpriteList();
    }

    /// <summary>
    /// Advance the animation.
    /// </summary>

    void Update()
    {
        if (m_bIsPlaying)
        {
            switch (m_eAnimationControl)
            {
                case SpritControl.eNon:
                    if (mSpriteNames.Count > 1 && Application.isPlaying)
                    {
                        mDelta += Time.deltaTime;

                        // At most one frame advances per Update: at 30 fps the rate is about 0.033
                        // s, and after a 0.05 s frame mDelta drops to about 0.017 and carries
                        // over. An fps of 0 or less gives rate 0, so every Update advances a frame
                        // and mDelta resets to 0.
                        float rate = mFPS > 0f ? 1f / mFPS : 0f;

                        if (rate < mDelta)
                        {
                            mDelta = (rate > 0f) ? mDelta - rate : 0f;

                            if (mIndex >= mSpriteNames.Count)
                            {
                                mIndex = 0;
                                // Without a callback the loop restarts at frame 0; with one, the
                                // callback runs instead and no frame is shown on that step, and
                                // since playing stays true it runs again on every later wrap
                                // unless it stops the animation.
                                if (null == m_funAnimationEnd)
                                {
                                    mSprite.spriteName = mSpriteNames[mIndex];
                                    mSprite.MakePixelPerfect();
                                    ++mIndex;
                                }
                                else
                                {
                                    m_funAnimationEnd();
                                }
                            }
                            else
                            {
                                mSprite.spriteName = mSpriteNames[mIndex];
                                mSprite.MakePixelPerfect();
                                ++mIndex;
                            }
                        }
                    }
                    break;
                case SpritControl.eTime:
                    // Exact zero check: a timed run with no length loops like eNon but never calls
                    // the end callback.
                    if (0f == m_fTotalTime)
                    {
                        if (mSpriteNames.Count > 1 && Application.isPlaying)
                        {
                            mDelta += Time.deltaTime;

                            float rate = mFPS > 0f ? 1f / mFPS : 0f;

                            if (rate < mDelta)
                            {
                                mDelta = (rate > 0f) ? mDelta - rate : 0f;

                                if (mIndex >= mSpriteNames.Count)
                                {
                                    mIndex = 0;
                                    {
                                        mSprite.spriteName = mSpriteNames[mIndex];
                                        mSprite.MakePixelPerfect();
                                        ++mIndex;
                                    }
                                }
                                else
                                {
                                    mSprite.spriteName = mSpriteNames[mIndex];
                                    mSprite.MakePixelPerfect();
                                    ++mIndex;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Elapsed time is checked before it is added, so the run ends on the first
                        // Update after the total has been reached.
                        if (m_fCurTime<m_fTotalTime)
                        {
                            m_fCurTime += Time.deltaTime;
                            if (mSpriteNames.Count > 1 && Application.isPlaying)
                            {
                                mDelta += Time.deltaTime;

                                float rate = mFPS > 0f ? 1f / mFPS : 0f;

                                if (rate < mDelta)
                                {
                                    mDelta = (rate > 0f) ? mDelta - rate : 0f;

                                    if (mIndex >= mSpriteNames.Count)
                                    {
                                        mIndex = 0;
                                        {
                                            mSprite.spriteName = mSpriteNames[mIndex];
                                            mSprite.MakePixelPerfect();
                                            ++mIndex;
                                        }
                                    }
                                    else
                                    {
                                        mSprite.spriteName = mSpriteNames[mIndex];
                                        mSprite.MakePixelPerfect();
                                        ++mIndex;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Playback is stopped before the callback, so a callback that starts a
                            // new run is not undone here.
                            m_bIsPlaying = false;
                            if (null != m_funAnimationEnd)
                            {
                                m_funAnimationEnd();
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Looks up the UISprite if needed, collects the atlas sprite names matching the prefix (all of
    /// them when the prefix is empty), sorts them, shows the first and leaves mIndex at 1; with no
    /// sprite or atlas the list stays empty.
    /// </summary>
    void RebuildSpriteList()
    {
        if (null == mSprite)
        {
            mSprite = GetComponent<UISprite>();
        }

        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UIAtlas.Sprite sp = sprites[i];

                if (String.IsNullOrEmpty(mPrefix) || sp.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(sp.name);
                }
            }

            // Name order becomes frame order, so names like run1, run2, run10 play run10 before
            // run2.
            mSpriteNames.Sort();
            mIndex = 0;

            if (mSpriteNames.Count > 0)
            {
                mSprite.spriteName = mSpriteNames[mIndex++];
                mSprite.MakePixelPerfect();
            }
        }
    }

    public void StopAnimation()
    {
        m_bIsPlaying = false;
    }
    void StartAnimation()
    {
        mDelta = 0f;
        m_bIsPlaying = true;
    }
    public void InitAnimation(string fixName, int fbs, AnimationEnd endMsg)
    {
        if (null == mSprite)
        {
            mSprite = GetComponent<UISprite>();
        }
        // The list is rebuilt only when the prefix changes and StartAnimation resets only mDelta,
        // so repeating the same prefix continues from the current frame index.
        namePrefix = fixName;
        framesPerSecond = fbs;
        m_funAnimationEnd = endMsg;
        m_eAnimationControl = SpritControl.eNon;

        StartAnimation();
    }
    public void InitAnimationTime(string fixName, int fbs, float time, AnimationEnd endMsg)
    {
        if (null == mSprite)
        {
            mSprite = GetComponent<UISprite>();
        }
        namePrefix = fixName;
        framesPerSecond = fbs;
        m_funAnimationEnd = endMsg;
        m_eAnimationControl = SpritControl.eTime;
        m_fCurTime = 0f;
        m_fTotalTime = time;
        StartAnimation();
    }
    /// <summary>
    /// Same as the overload above but keeps the current framesPerSecond.
    /// </summary>
    public void InitAnimationTime(string fixName, float time, AnimationEnd endMsg)
    {
        if (null == mSprite)
        {
            mSprite = GetComponent<UISprite>();
        }
        namePrefix = fixName;
        m_funAnimationEnd = endMsg;
        m_eAnimationControl = SpritControl.eTime;
        m_fCurTime = 0f;
        m_fTotalTime = time;
        StartAnimation();
    }
    /// <summary>
    /// Stops playback and shows the given sprite; unlike the frame steps it does not call
    /// MakePixelPerfect.
    /// </summary>
    public void EndAtOneSprite(string strSpriteName)
    {
        m_eAnimationControl = SpritControl.eNon;
        m_bIsPlaying = false;
        if (null == mSprite)
        {
            mSprite = GetComponent<UISprite>();
        }
        mSprite.spriteName = strSpriteName;
    }
}
