/*
 * Animates one pointer frame sprite in two modes driven by Update. Shining swaps between two
 * sprite names every m_fShiningTime seconds, and BigSmall swaps between two others. Shining takes
 * priority when both are on, and switching either off leaves a fixed sprite.
 */
using UnityEngine;

// 转盘上选中的框，三角形闪烁框
public class TurntableLight : MonoBehaviour
{
    public float m_fShiningTime = 0.25f;
    public UISprite m_spLight;

    public bool m_bEndYellow = false;
    private bool m_bCurYellow;
    private bool m_bBigSmall;

    private bool m_bActive;
    private float m_fDeltaTime;
	void Start () {
	}
	
	void Update () {

        if(m_bActive)
        {
            m_fDeltaTime += Time.deltaTime;
            if(m_fDeltaTime > m_fShiningTime)
            {
                // Subtracting keeps the leftover time, so the blink rhythm does not drift with
                // uneven frame times.
                m_fDeltaTime -= m_fShiningTime;
                m_bCurYellow = !m_bCurYellow;
                SetLight();
            }
        }
        else if( m_bBigSmall )
        {
            m_fDeltaTime += Time.deltaTime;
            if (m_fDeltaTime > m_fShiningTime)
            {
                m_fDeltaTime -= m_fShiningTime;
                m_bCurYellow = !m_bCurYellow;
                SetBigSmall();
            }
        }
	}

    // 是否闪烁闪电效果，否则三角形
    public void Shining(bool bActive)
    {
        m_bActive = bActive;
        if (m_bActive)
        {
            m_fDeltaTime = 0;
            // Blinking starts from, and Shining(false) returns to, the state set by m_bEndYellow.
            m_bCurYellow = m_bEndYellow;
        }
        else
        {
            m_bCurYellow = m_bEndYellow;
            SetLight();
        }
    }

    private void SetLight()
    {
        if (m_bCurYellow)
        {
            m_spLight.spriteName = "win_huangcaideng2";
        }
        else
        {
            m_spLight.spriteName = "win_hongcaideng2";
        }
    }

    // 设置选中的物体的正方体是否闪烁，否则显示正方体
    public void BigSmall(bool bActive)
    {
        m_bBigSmall = bActive;
        if(m_bBigSmall)
        {
            // BigSmall keeps the current m_bCurYellow and toggles it from there.
            m_fDeltaTime = 0;
        }
        else
        {
            m_spLight.spriteName = "win_huangcaideng2";
        }
    }

    private void SetBigSmall()
    {
        if (m_bCurYellow)
        {
            m_spLight.spriteName = "win_huangcaideng2";
        }
        else
        {
            m_spLight.spriteName = "win_huangcaideng1";
        }
    }
}
