/*
 * Spins the wheel transform about its z axis until it stops over a chosen cell among eight.
 * StartRun sets the start speed, capped at m_fMaxSpeed, along with the deceleration and an angle
 * window for the target cell. Update lowers the speed each frame. Once the speed drops below
 * m_fDecreaseSpeed, the wheel keeps turning at no less than m_fMinSpeed until its angle falls
 * inside the window. It then stops, calls the end callback and switches that cell's frame to its
 * stopped effect.
 */
using UnityEngine;

// 滚动逻辑
public class TurntableMain : MonoBehaviour
{
    public Transform m_target; // 滚动转盘
    public TurntableLight[] m_spLights; // 滚动指向框

    private int m_iEndIndex; // 结束是滚动到第几个格子了
    public const int m_iItemCount = 8; // 格子数
    public float m_fMaxSpeed = 540.0f; // 滚动最大速度
    public float m_fMinStartSpeed = 360.0f; // 开始滚动的最小初速度
    public float m_fDecreaseSpeed = 180.0f; // 开始减速的速度
    public float m_fMinSpeed = 30.0f; // 最小速度
    public float m_fDecrease = 30.0f; // 滚动开始减速的比率
    private float m_fCurDecrease; // 减速比率
    private float m_fCurSpeed; // 当前速度
    private float m_fEndRotation; // 结束是转盘角度范围
    private float m_fStartRotation;
    private bool  m_bStart; // 转盘开始滚动
    private TurntableEndFun m_endFun;

    void Start () {
        foreach (TurntableLight sp in m_spLights)
        {
            sp.Shining(true);
        }
	}
	
	void Update () {
        if (m_bStart)
        {
            m_fCurSpeed -= Time.deltaTime * m_fCurDecrease;
            if (m_fCurSpeed > m_fMaxSpeed)
            {
                m_target.Rotate(Vector3.forward * Time.deltaTime * m_fMaxSpeed);
            }
            else if (m_fCurSpeed < m_fDecreaseSpeed)
            {
                int add = (int)m_target.localRotation.eulerAngles.z;
                // From this point the speed drops by 10 per second each second instead of by
                // m_fDecrease.
                m_fCurDecrease = 10.0f;
                if (add > m_fStartRotation && add < m_fEndRotation)
                {
                    m_bStart = false;
                    if (m_endFun != null)
                    {
                        m_endFun();
                    }
                    SetLight(true);
                }
                else
                {
                    if (m_fCurSpeed < m_fMinSpeed)
                    {
                        m_fCurSpeed = m_fMinSpeed;
                    }
                    m_target.Rotate(Vector3.forward * Time.deltaTime * m_fCurSpeed);
                }
            }
            else
            {
                m_target.Rotate(Vector3.forward * Time.deltaTime * m_fCurSpeed);
            }
        }
	}

    // 执行转盘，设置开始滚动速度，结束滚动指向哪个格子了，滚动结束回调函数
    public void StartRun(int iIndex,float fStartSpeed, TurntableEndFun fun = null)
    {
        if (iIndex > m_iItemCount)
        {
            Debug.LogError("error index = " + iIndex);
            return;
        }
        SetLight(false);
        m_fCurSpeed = fStartSpeed;
        if(m_fCurSpeed > m_fMaxSpeed)
        {
            m_fCurSpeed = m_fMaxSpeed;
        }       
        m_fCurDecrease = m_fDecrease;
        m_iEndIndex = iIndex;

        int i = (360 / m_iItemCount);
        // Each cell spans 45 degrees. For index 2 the window starts at (90 - 11 + 360) % 360 = 79
        // and ends at 79 + 45 - 11 = 113, and the wheel stops when its whole-degree angle is
        // strictly between the two.
        m_fStartRotation = (i * iIndex - i / 4 + 360) % 360;
        m_fEndRotation = m_fStartRotation + i - i / 4;
        m_endFun = fun;
        m_bStart = true;
    }

    // 是否转盘滚动中
    public bool IsRuning()
    {
        return m_bStart;
    }

    // 设置结束滚动指向格子选中边框呼吸灯和滚动呼吸灯
    private void SetLight(bool bActive)
    {
        if (bActive)
        {
            // Each cell's frame sits at twice its index in m_spLights.
            m_spLights[m_iEndIndex * 2].Shining(false);
            m_spLights[m_iEndIndex * 2].BigSmall(true);
        }
        else
        {
            m_spLights[m_iEndIndex * 2].BigSmall(false);
            m_spLights[m_iEndIndex * 2].Shining(true);
        }
    }
}
