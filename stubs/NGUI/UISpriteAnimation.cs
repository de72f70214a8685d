// Stand-in for NGUI: UISpriteAnimation, cycling the sprite on its object through the atlas sprites named with a prefix, on game time.
using System.Collections.Generic;
using UnityEngine;

// 同物体上的精灵依次换成图集中以 namePrefix 开头的精灵 (按名字排序), 每秒 framesPerSecond 张, 循环
public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] int mFPS = 30;
    [SerializeField] string mPrefix = "";
    [SerializeField] bool mLoop = true;

    UISprite mSprite;
    float mDelta;
    int mIndex;
    readonly List<string> mSpriteNames = new List<string>();

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
            }
        }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (mSpriteNames.Count < 2 || mFPS <= 0 || mSprite == null)
            return;
        mDelta += Time.deltaTime;
        float rate = 1f / mFPS;
        // Steps through as many sprites as the elapsed time covers, so one long frame can skip
        // sprites; NGUI's UISpriteAnimation advances at most one sprite per Update.
        while (rate < mDelta)
        {
            mDelta -= rate;
            if (++mIndex >= mSpriteNames.Count)
            {
                if (!mLoop)
                {
                    mIndex = mSpriteNames.Count - 1;
                    enabled = false;
                    return;
                }
                mIndex = 0;
            }
            mSprite.spriteName = mSpriteNames[mIndex];
            mSprite.MakePixelPerfect();
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null)
            mSprite = NGUITools.Own<UISprite>(gameObject);
        mSpriteNames.Clear();
        mIndex = 0;
        mDelta = 0f;
        if (mSprite != null && mSprite.atlas != null)
        {
            foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList)
            {
                if (string.IsNullOrEmpty(mPrefix) || s.name.StartsWith(mPrefix))
                    mSpriteNames.Add(s.name);
            }
            mSpriteNames.Sort(string.CompareOrdinal);
        }
    }
}
