/*
 * A lever button for the lottery panel. Its parent is the ball, and the normal‑effect object is
 * the pole, whose y scale is flipped while the ball is below y = −125. When the ball is released,
 * it springs back to its starting position. If it was below that line at release and the current
 * window is LotteryActivitiesPanel, the window is sent ClickRun.
 */
using UnityEngine;

public class BtRocker : EffectButton
{
    private Transform ballTrans;
    private Transform poleTrans;
    private Vector3 m_oldPosition;
    /// <summary>
    /// Only the y value is used, as the line that decides when the lever counts as pulled.
    /// </summary>
    private Vector3 m_midPosition = new Vector3(0, -125);
    private Vector3 m_poleSize;
    void Start()
    {
        ballTrans = transform.parent;
        // The ball's position at Start is where SpringPanel returns it after each release.
        m_oldPosition = ballTrans.localPosition;
        poleTrans = nomalEffect != null ? nomalEffect.transform : null;
        if (poleTrans != null)
        {
            m_poleSize = poleTrans.localScale;
        }
    }

    void Update()
    {
        if (ballTrans.localPosition.y < m_midPosition.y)
        {
            poleTrans.localScale = new Vector3(m_poleSize.x, -m_poleSize.y, m_poleSize.z);
        }
        else
        {
            poleTrans.localScale = m_poleSize;
        }
    }

    protected override void OnPress(bool pressed)
    {
        if (enabled && m_bEnabled && ballTrans != null)
        {
            if (!pressed)
            {
                // The position is checked right after the spring starts, so it still reflects
                // where the ball was let go. A strength of 13 controls how fast it returns.
                SpringPanel.Begin(ballTrans.gameObject, m_oldPosition, 13);
                if (ballTrans.localPosition.y < m_midPosition.y)
                {
                    if ((MasterWnd.Wnd) is LotteryActivitiesPanel)
                    {
                        // DontRequireReceiver means nothing happens if the window has no ClickRun
                        // method.
                        MasterWnd.Wnd.gameObject.SendMessage("ClickRun", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }
}
