// LoginButton: 登录页的登录按钮 (StartLoginPanel / ServerListPanel 的 m_btLogin): 按下播放点击特效, 特效播完时若确实点击了, 调用 m_effectEnd
using UnityEngine;

public class LoginButton : MonoBehaviour
{
    private const int EFFECT_FPS = 8;           // 特效帧率
    private const float EFFECT_TIME = 0.5f;     // 特效播放时长(秒)

    public AnimationStep m_objEffect;
    public OnEffectEnd m_effectEnd = null;      // 特效播完后的登录操作

    private bool m_bClick = false;

    void Start()
    {
        // Hidden until the first press.
        m_objEffect.gameObject.SetActive(false);
    }

    void OnClick()
    {
        m_bClick = true;
    }

    void OnPress(bool bPress)
    {
        if (bPress)
        {
            m_objEffect.gameObject.SetActive(true);
            m_objEffect.InitAnimationTime(string.Empty, EFFECT_FPS, EFFECT_TIME, EndEffect);
            // Cleared on every press, so only a click that comes during this playback triggers
            // login.
            m_bClick = false;
        }
    }

    void EndEffect()
    {
        m_objEffect.gameObject.SetActive(false);
        // A press with no click afterwards only hides the effect; login waits for the playback to
        // finish.
        if (m_bClick && m_effectEnd != null)
        {
            m_effectEnd();
        }
    }
}
