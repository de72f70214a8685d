/*
 * Steps a highlight around the ring of PrizesPlaid cells, from cell 0 to the winning step, on an
 * accelerate, cruise and decelerate curve from SpeedUpDown. Lottery resets the index and starts
 * the curve. Each Update turns the curve's progress into a whole step count, advances the
 * highlight, flips the border light pattern and plays a tick. When SpeedUpDown reports the end,
 * OnRunEnd stops the run, calls the caller's callback once and starts the shining effect on the
 * final cell; SetLightClose later switches that effect off.
 */
using UnityEngine;

// 奖品转盘依次滚动显示奖品
public class PrizesTurntable : MonoBehaviour
{
    public PrizesPlaid[] m_plaids; // 转盘的每个格子，用来按序闪动

    public GameObject m_objLights; // 四周装饰的灯光

    private int m_iCurIndex; // 当前闪动到第几个格子了
    private int m_iTotalIndex; // 最终中奖的格子
    private bool m_bIsRunning; // 是否转盘在滚动中
    private SpeedUpDown m_speedUpDown = new SpeedUpDown(); // 加速减速控制，控制快慢
    private CallBackFun m_callBack;
    private UISprite[] m_spLights; // 四周装饰的灯光精灵，之后会修改使四周灯光显示红黄不同状态

    // Use this for initialization
    void Awake()
    {
        InitLight();
    }

    // 初始化灯光，获取四周装饰的灯光精灵
    private void InitLight()
    {
        if (m_spLights == null && m_objLights != null)
        {
            m_spLights = m_objLights.GetComponentsInChildren<UISprite>();
        }
        // Pattern 1 gives "win_deng2" to odd-numbered lights. Update later alternates between
        // patterns 0 and 1 as the step count changes.
        SetLight(1);
    }

    // 设置四周灯光，根据亮灯数目，修改灯光精灵
    private void SetLight(int iType)
    {
        if (m_spLights != null)
        {
            for (int i = 0; i < m_spLights.Length; i++)
            {
                m_spLights[i].spriteName = (i % 2 == iType) ? "win_deng2" : "win_deng11";
                m_spLights[i].MakePixelPerfect();
            }
        }
    }

    void Update()
    {
        // 点亮转盘上的格子和灯光
        if (m_bIsRunning)
        {
            // Progress runs from 0 to 1. With 20 total steps, a progress of 0.53 gives 10.6, which
            // truncates to step 10; if the current step is 8, delta is 2 and two cells are
            // advanced in one frame.
            float fIndex = m_speedUpDown.GetSProgress() * m_iTotalIndex;
            int delta = (int)fIndex - m_iCurIndex;
            if (delta > 0)
            {
                AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_DING, AudioMain.STYLE.New);
                RollNest(delta);

                SetLight(m_iCurIndex % 2);
            }            
        }
    }

    /* 设置转盘滚动时间，开始转盘转动
     * iTotalStep：总共滚动格子步数
     * iTtotalTime: 转盘滚动总共时间
     * callback：转盘滚动结束，回调函数，回调参数为null
     */
    public void Lottery(int iTotalStep, int iTtotalTime, CallBackFun callback = null)
    {
        m_iCurIndex = 0;
        m_plaids[m_iCurIndex].SetActive(true);
        m_iTotalIndex = iTotalStep;
        // GetSProgress divides this distance back out, so the factor 50 does not change the step
        // count.
        m_speedUpDown.Init(iTotalStep * 50.0f, iTtotalTime, OnRunEnd);
        m_bIsRunning = true;
        m_callBack = callback;
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_DING, AudioMain.STYLE.New);
    }

    // 转动格子
    /* iStep：滚动步数
     */
    private void RollNest(int iStep)
    {
        // Indexes wrap with modulo, so steps past the ring length keep circling. The previous cell
        // and any skipped cells are faded so that only the new one stays lit.
        int last = m_iCurIndex % m_plaids.Length;
        m_plaids[last].SetActive(false);
        m_iCurIndex += iStep;
        int tempIndex = 0;
        for (int i = 1; i < iStep; ++i)
        {
            tempIndex = ((last + i) % m_plaids.Length);
            m_plaids[tempIndex].SetActive(false);
        }

        tempIndex = (m_iCurIndex % m_plaids.Length);
        m_plaids[tempIndex].SetActive(true);
    }

    private void OnRunEnd(object param)
    {
        m_bIsRunning = false;
        if (m_callBack != null)
        {
            m_callBack(param);
            m_callBack = null;
        }
        UISprite sp = m_plaids[m_iTotalIndex % m_plaids.Length].m_alpha.GetComponent<UISprite>();
        SpriteShining.StartShining(sp.gameObject, sp.atlas, sp.atlas, 2);
    }
    /* 关闭最终停在的那个格子的闪烁效果
     */
    public void SetLightClose()
    {
        TweenAlpha alpha = m_plaids[m_iTotalIndex % m_plaids.Length].m_alpha;
        alpha.enabled = false;
        alpha.onFinished = null;
        UISprite sp = alpha.GetComponent<UISprite>();
        sp.alpha = 0.0f;
    }
}
