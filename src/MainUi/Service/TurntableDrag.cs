/*
 * Holding a press here sets TurntablePanel.m_bPressDrag, which pauses the panel's spin input.
 */
using UnityEngine;

public class TurntableDrag : MonoBehaviour
{
	void Start () {
	}
	
	void Update () {
	}

    // 滚动跑马灯同时，控制超过滚动速度极限状态，不允许操作转盘滚动
    void OnPress(bool bPress)
    {
        TurntablePanel.m_bPressDrag = bPress;
    }
}
