/*
 * Plays a press effect on this button and, when the effect ends, fires the registered callback
 * only if a click came after that press. The press clears the click flag, so a press released
 * without a click just plays the effect.
 */
using UnityEngine;


public class LookActivityButton : MonoBehaviour
{
    public AnimationStep m_objEffect;
    private bool m_bClick = false;
    private OnEffectEnd m_effectEnd = null;

    void Start()
    {
        m_objEffect.gameObject.SetActive(false);        
    }

    void Update () 
    {

    }

    void OnClick()
    {
        m_bClick = true;
    }

    void OnPress(bool bPress)
    {
        if(bPress)
        {
            m_objEffect.gameObject.SetActive(true);
            m_objEffect.InitAnimation(string.Empty, 8, EndEffect);
            m_bClick = false;
        }
    }

    void EndEffect()
    {
        m_objEffect.gameObject.SetActive(false);
        if(m_bClick && m_effectEnd != null)
        {
            m_effectEnd();
        }
    }

    public void SetEffectEndFunc(OnEffectEnd func)
    {
        m_effectEnd = func;
    }
}
