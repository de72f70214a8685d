/*
 * Shows or hides one highlighted cell of the prize wheel. Showing makes it fully opaque at once,
 * and hiding fades it out over m_fDelayTime seconds with a one-shot TweenAlpha.
 */
using System.Linq;
using UnityEngine;

// 转盘上的框，控制显示
public class PrizesPlaid : MonoBehaviour
{
    public TweenAlpha m_alpha;
    private float m_fDelayTime = 0.15f;

    void Start()
    {
        m_alpha.alpha = 0.0f;
        m_alpha.enabled = false;
    }

    void Update()
    {
    }

    public void SetActive(bool bActive)
    {
        if (bActive)
        {
            m_alpha.onFinished = null;
            m_alpha.enabled = false;
            m_alpha.alpha = 1.0f;
        }
        else
        {
            m_alpha.duration = m_fDelayTime;
            m_alpha.style = UITweener.Style.Once;
            m_alpha.from = 1.0f;
            m_alpha.to = 0.0f;
            m_alpha.enabled = true;
            m_alpha.onFinished = null;
            // Reset rewinds the tween so that each hide plays the fade from full opacity.
            m_alpha.Reset();
        }        
    }
}
