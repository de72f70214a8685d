/*
 * Makes sprites blink by moving alpha back and forth between 1 and 1 - m_fA. Each direction takes
 * m_fChangeTime seconds: m_fCurTime counts up while fading out and down while fading back, and
 * m_bReview tells which way. The sprite list defaults to this object's UISprite, AddSprite extends
 * it and restarts the cycle, and OnDestroy puts every sprite back to full alpha.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpriteBlink : MonoBehaviour
{
    private bool m_bReview=false;
    public float m_fChangeTime = 0.5f;
    public float m_fA=0.5f;
    private float m_fCurTime;
    private List<UISprite> m_spriteList=new List<UISprite>();

	void Start ()
    {
        // Falls back to the sprite on this object only when AddSprite added nothing before Start.
        if (m_spriteList.Count == 0)
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite == null)
            {
                Debug.LogError("err");
                Destroy(this);
                return;
            }
            m_spriteList.Add(sprite);
        }
        m_bReview = false;
        m_fCurTime = 0;
	}

	void Update ()
    {
        if (!m_bReview)
        {
            m_fCurTime += Time.deltaTime;
            if (m_fCurTime > m_fChangeTime)
            {
                m_bReview = true;
                // Clamping to m_fChangeTime makes the fade back start from the lowest alpha.
                m_fCurTime = m_fChangeTime;
                foreach (UISprite sprite in m_spriteList)
                {
                    Color c = sprite.color;
                    c.a = m_fA;
                    sprite.color = c;
                }
            }
            else
            {
                foreach (UISprite sprite in m_spriteList)
                {
                    Color c = sprite.color;
                    // Example: m_fA 0.5 and m_fChangeTime 0.5 at 0.25 s give alpha 1 -
                    // 0.5*0.25/0.5 = 0.75.
                    c.a = 1 - m_fA * m_fCurTime / m_fChangeTime;
                    sprite.color = c;
                }
            }
        }
        else
        {
            m_fCurTime -= Time.deltaTime;
            if (m_fCurTime < 0)
            {
                m_bReview = false;
                m_fCurTime = 0;
                foreach (UISprite sprite in m_spriteList)
                {
                    Color c = sprite.color;
                    c.a = 1;
                    sprite.color = c;
                }
            }
            else
            {
                foreach (UISprite sprite in m_spriteList)
                {
                    Color c = sprite.color;
                    c.a = 1 - m_fA * m_fCurTime / m_fChangeTime;
                    sprite.color = c;
                }
            }
        }
	}
    public void AddSprite(UISprite spriteIndex)
    {
        m_spriteList.Add(spriteIndex);
        // Restarts the cycle from full alpha so new and old sprites blink in step.
        m_bReview = false;
        m_fCurTime = 0;
    }

    void OnDestroy()
    {
        // Restores full alpha so stopping mid-blink doesn't leave sprites faded.
        foreach (UISprite sprite in m_spriteList)
        {
            Color c = sprite.color;
            c.a = 1;
            sprite.color = c;
        }
    }

}
