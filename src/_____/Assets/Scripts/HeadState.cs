/*
 * Keeps a task-pointer icon bobbing vertically and forwards clicks on it to a chosen receiver.
 * SetHeadState shows or hides the icon, sets its sprite and stores the receiver object and method
 * name. Update moves the local position each frame and reverses direction at the drift limit.
 * OnClick sends the stored method name to the receiver through SendMessage.
 */
using UnityEngine;

public class HeadState : MonoBehaviour {

    public UISprite m_spriteState;

    public float m_fDriftDestion     = 10.0f;
    public float m_fSpeed            = 10.0f;

    // 实际指针偏移量
    private float m_fCurDestion;
    private float m_fCurSpeed;

    // 点击事件
    private GameObject m_recive;
    private string m_strFunName;

    void Start()
    {
        m_fCurSpeed = m_fSpeed;
    }
    void Update()
    {
        float moveDestion = m_fCurSpeed * Time.deltaTime;
        Vector3 pos = transform.localPosition;
        pos.y += moveDestion;
        transform.localPosition = pos;

        // m_fCurDestion is the offset from the starting position. With both fields at 10 it climbs
        // to +10, turns, falls to -10 and turns again, so the icon swings between about -10 and
        // +10 around where it started.
        m_fCurDestion += moveDestion;

        if (m_fCurSpeed >= 0.0f)
        {
            if (m_fCurDestion >= m_fDriftDestion)
            {
                m_fCurSpeed = -m_fSpeed; 
            }
        }
        else
        {
            if (m_fCurDestion <= -m_fDriftDestion)
            {
                m_fCurSpeed = m_fSpeed; 
            }
        }
    }

    void OnClick()
    {
        // 发生点击事件
        if (m_recive != null && m_strFunName != null)
        {
            m_recive.SendMessage(m_strFunName);
        }
    }

    // 设置任务指针状态
    public void SetHeadState(string strName, bool bActive = false, GameObject recive = null, string strFunName = null)
    {
        if (bActive)
        {
            this.gameObject.SetActive(true);
            if (m_spriteState == null)
            {
                m_spriteState = GetComponentInChildren<UISprite>();
            }
            m_spriteState.spriteName = strName;
            m_spriteState.MakePixelPerfect();
            m_recive = recive;
            m_strFunName = strFunName;

            collider.enabled = true;
        }
        else
        {
            this.gameObject.SetActive(false);
            m_recive = null;

            collider.enabled = false;
        }

    }
}
