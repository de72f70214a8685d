/*
 * Flips a selected state on each click and shows m_activeObj only while selected; Start hides it
 * at first because the state begins false, and bSelected exposes the state read-only.
 */
using UnityEngine;

public class MyCheckButton : MonoBehaviour
{
    /// <summary>
    /// 按钮，当被选中时显示的物体Object
    /// </summary>
    public GameObject m_activeObj;
    /// <summary>
    /// 是否被选中
    /// </summary>
    private bool m_bSelected = false;
    /// <summary>
    /// 是否被选中
    /// </summary>
    public bool bSelected
    {
        get { return m_bSelected; }
    }

    void Start()
    {
        m_activeObj.SetActive(m_bSelected);
    }
    void Update()
    {
			
    }

    // 当点击该组件时候被调用
    void OnClick()
    {
        m_bSelected = !m_bSelected;
        m_activeObj.SetActive(m_bSelected);
    }
}
