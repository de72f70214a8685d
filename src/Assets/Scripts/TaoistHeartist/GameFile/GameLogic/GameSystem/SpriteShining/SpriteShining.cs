/*
 * Blinks a UISprite by fading it out and in with a TweenAlpha, swapping it between two atlases
 * whenever it is fully transparent. Start shows atlas A and starts a 0.5 s fade to zero. Each
 * finished tween calls ChangeAtlas, which swaps atlases at zero, reverses the tween and counts the
 * half-cycle. Destroying the component restores atlas B in white.
 */
using UnityEngine;

public class SpriteShining : MonoBehaviour
{
    
    public UIAtlas m_atlasA;
    public UIAtlas m_atlasB;

    private TweenAlpha m_alpha;
    private UISprite m_sprite;

    //一定时间后停止, 0表示永久
    private int m_iTime = 0;
    private int m_iCurTime = 0;
    
    

	// Use this for initialization
	void Start () 
    {
        m_sprite = GetComponent<UISprite>();

        if(null == m_sprite)
        {
            return;
        }
		
        m_sprite.atlas = m_atlasA;
        m_sprite.MakePixelPerfect();
        
        TweenAlpha alpha = GetComponent<TweenAlpha>();
        if(null == alpha)
        {
            alpha = gameObject.AddComponent<TweenAlpha>();
        }

        alpha.enabled = true;
        alpha.duration = 0.5f;
        alpha.from = 1.0f;
        alpha.to = 0.0f;
        alpha.onFinished = ChangeAtlas;
        alpha.Reset();

        
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}

    void ChangeAtlas(UITweener tween)
    {
        TweenAlpha subAlpha = (TweenAlpha) tween;

        // The tween just faded to zero, so the swap happens while the sprite is invisible.
        if(Mathf.Abs(subAlpha.to) < 0.00001f)
        {
            m_sprite.atlas = m_sprite.atlas == m_atlasA ? m_atlasB : m_atlasA;
            m_sprite.MakePixelPerfect();
        }

        float from = subAlpha.from;

        m_alpha = subAlpha;
        m_alpha.from = subAlpha.to;
        m_alpha.to = from;
        m_alpha.duration = 0.5f;
        m_alpha.onFinished = ChangeAtlas;
        m_alpha.Reset();
        m_alpha.enabled = true;

        m_iCurTime ++;

        // With iTime 3, m_iTime is 6 and the component destroys itself when m_iCurTime reaches 7.
        if (m_iTime != 0 && m_iCurTime > m_iTime)
        {
            // Removes only this component; OnDestroy then disables the leftover tween.
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (m_alpha != null)
        {
            m_alpha.enabled = false;
        }
        if (null == m_sprite)
        {
            return;
        }
        m_sprite.atlas = m_atlasB;
        m_sprite.MakePixelPerfect();
        m_sprite.color = Color.white;
    }

    public static SpriteShining StartShining(GameObject go, UIAtlas atlasA, UIAtlas atlasB, int iTime = 0)
    {
        SpriteShining shining = go.GetComponent<SpriteShining>();
        
        if(null == shining)
        {
            shining = go.AddComponent<SpriteShining>();
        }

        shining.m_atlasA = atlasA;
        shining.m_atlasB = atlasB;
        // These are set before Start runs, so Start reads these atlases; doubling counts each
        // fade-out plus fade-in as one.
        shining.m_iTime = iTime * 2;

        return shining;
    }


    public static void Destroy(GameObject go)
    {
        SpriteShining shining = go.GetComponent<SpriteShining>();
        if(null != shining)
        {
            Destroy(shining);
        }
    }
}
