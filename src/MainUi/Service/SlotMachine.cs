/*
 * Scrolls a slot reel made of two child chains that are laid out in a line and leapfrog each
 * other, so the strip appears to loop without end. Init arranges the children and records each
 * chain's length. Run starts a SpeedUpDown curve over steps times item height, and every Update
 * converts the distance travelled into chain positions. When the curve ends, the result frame
 * m_spLight is shown and set shining until SetLightClose hides it. In SetChainPosition only the
 * upward type moves the chains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 抽奖摇奖的机器，分为上下运动机器和左右
public class SlotMachine : MonoBehaviour
{
    public enum ETYPE
    {
        eUp,
        eDown,
        eLeft,
        eRight,
    }

    public Transform TChainA; // 一个链条
    public Transform TChainB; // 另一个链条

    public Transform[] slots; // 显示的老虎机槽子
    
    public int m_iWight; // 每个物体宽度间隔
    public int m_iHeight; // 每个物体的高度间隔
    
    public UISprite m_spLight; // 抽奖出现结果后，闪烁的边框

    private ETYPE m_type;
    /// <summary>
    /// Lengths of chain A, chain B and both together, in local units: item spacing times child
    /// count.
    /// </summary>
    private int m_iLenghA;
    private int m_iLenghB;
    private int m_iLenghTotal;
    
    private Vector3 m_indexVector = Vector3.zero;
    private bool m_bIsRunning;
    private SpeedUpDown m_speedUp = new SpeedUpDown();

    void Start()
    {
        m_spLight.gameObject.SetActive(false);
    }
    void Update()
    {
        if (m_bIsRunning)
        {
            SetChainPosition((int)m_speedUp.GetS());
        }
    }

    // 设置摇奖机器滚动步数，和时间
    public void Run(int iStep, int iTime)
    {
        float length = 0;
        switch (m_type)
        {
            case ETYPE.eUp:
            case ETYPE.eDown:
                // Only the vertical types get a distance; the horizontal ones keep 0.
                length = iStep * m_iHeight;
                break;
            default:
                break;
        }
        m_speedUp.Init(length, iTime, OnRunEnd);
        m_bIsRunning = true;
        m_spLight.gameObject.SetActive(false);
    }

    // 排布每一个滚动显示的物体
    public void Init(List<Transform> listAp = null, List<Transform> listBp = null)
    {
        // With no list given, each chain's current children are used.
        List<Transform> listA = (listAp == null) ? SortChildren.GetChildren(TChainA) : listAp;
        List<Transform> listB = (listBp == null) ? SortChildren.GetChildren(TChainB) : listBp;
        int iupDown = 1;
        int iLeft = 1;
        switch(m_type)
        {
            case ETYPE.eUp:
            case ETYPE.eDown:
                iupDown = 100;
                m_iLenghA = m_iHeight * listA.Count;
                m_iLenghB = m_iHeight * listB.Count;
                m_iLenghTotal = m_iLenghA + m_iLenghB;
                // Both orientation cases place the chains at one item height before the first run.
                SetChainPosition(m_iHeight);
                break;
            case ETYPE.eLeft:
            case ETYPE.eRight:
                iLeft = 100;
                m_iLenghA = m_iWight * listA.Count;
                m_iLenghB = m_iWight * listB.Count;
                m_iLenghTotal = m_iLenghA + m_iLenghB;
                SetChainPosition(m_iHeight);
                break;
            default:
                break;
        }
        SortChildren.Sort(listA, m_iWight, m_iHeight, iupDown, iLeft, SortChildren.Side.Left);
        SortChildren.Sort(listB, m_iWight, m_iHeight, iupDown, iLeft, SortChildren.Side.Left);
    }

    // 设置chain的位置，当玩家抽奖物体，开始滚动
    private void SetChainPosition(int iS)
    {
        if (m_iLenghTotal == 0)
        {
            return;
        }
        // Distance is wrapped into one full loop of both chains. For example, with A 300 and B 200
        // long, 650 becomes 150.
        int iYs = (int)iS % m_iLenghTotal;

        switch (m_type)
        {
            case ETYPE.eUp:
                // At 150, which is below A's 300, A sits at y 150 and B sits right below it at
                // -150. At 400, B sits at 100 and A below it at -100, so one chain always trails
                // the other.
                if (iYs < m_iLenghA)
                {
                    m_indexVector.y = iYs;
                    TChainA.localPosition = m_indexVector;
                    m_indexVector.y = iYs - m_iLenghA;
                    TChainB.localPosition = m_indexVector;
                }
                else
                {
                    m_indexVector.y = iYs - m_iLenghA;
                    TChainB.localPosition = m_indexVector;
                    m_indexVector.y -= m_iLenghB;
                    TChainA.localPosition = m_indexVector;
                }
                break;
            default:
                break;
        }
    }

    // 滚动结束
    private void OnRunEnd(object param)
    {
        m_bIsRunning = false;
        m_spLight.gameObject.SetActive(true);
        SpriteShining.StartShining(m_spLight.gameObject, m_spLight.atlas, m_spLight.atlas, 2);
    }

    // 返回是否滚动中
    public bool IsRunning()
    {
        return m_bIsRunning;
    }

    // 关闭边框闪烁
    public void SetLightClose()
    {
        m_spLight.gameObject.SetActive(false);
    }
}
