/*
 * Moves a transform to a target in a set time, in one of two ways. SetMove starts fast and slows
 * to a stop. SetUniformMove keeps a constant speed. SetRegion can clamp the path to a rectangle.
 * Update counts down m_fCurTime and steps the position. When the time is up, it runs the end
 * callback once, or calls GuideArrow.Continue if none was set. While it is idle, it also removes
 * the BoxCollider from the object named "PanelUI 3 Toast".
 */
using UnityEngine;

public class FastMove : MonoBehaviour {

    public Transform m_target;

    public bool m_bRegion;

    public bool m_bIsLoop;

    public Vector3 m_leftTop;
    public Vector3 m_rightBottom;

    private Vector3 m_speed;
    private Vector3 m_a;
    private float m_fCurTime;

    private bool m_bMoving;

    private FastMoveEnd m_MoveEndFun = null;

    // Use this for initialization
	void Start () {
        if(m_target == null)
        {
            m_target = this.transform;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // This branch runs on every idle frame, not only once, so the named object is searched for
        // each frame.
        if(m_fCurTime <= 0)
        {
            var toast = GameObject.Find("PanelUI 3 Toast");
            if (toast != null)
            {
                var collider = toast.GetComponent<BoxCollider>();
                if (collider)
                {
                    Destroy(collider);
                }
            }
            if (m_bMoving)
            {
                m_bMoving = false;

                if (m_MoveEndFun != null)
                {
                    // The callback is cleared after it runs, so it fires once per SetMoveEndFun
                    // call. GuideArrow.Continue runs only when no callback is set.
                    m_MoveEndFun();
                    m_MoveEndFun = null;
                }else {
                    GuideArrow.Continue();
                }
            }
            return;
        }
        m_fCurTime -= Time.deltaTime;

        // Speed drops before the position step. For a SetMove, speed falls in a straight line
        // toward zero over the move.
        m_speed -= m_a * Time.deltaTime;
        {
            Vector3 pos = m_target.position;
            {
                pos.x += m_speed.x * Time.deltaTime;
                pos.y += m_speed.y * Time.deltaTime;
            }
            if(m_bRegion)
            {
                // Despite the names, leftTop.x and leftTop.y act as the maximums, and
                // rightBottom.x and rightBottom.y act as the minimums.
                if(pos.x > m_leftTop.x)
                {
                    pos.x = m_leftTop.x;
                }else if(pos.x < m_rightBottom.x)
                {
                    pos.x = m_rightBottom.x;
                }

                if (pos.y > m_leftTop.y)
                {
                    pos.y = m_leftTop.y;
                }
                else if (pos.y < m_rightBottom.y)
                {
                    pos.y = m_rightBottom.y;
                }
            }
            m_target.position = pos;
        }
	}

    /// <summary>
    /// 设置到某个位置
    /// </summary>
    /// <param name="to"></param>
    /// <param name="fTime"></param>
    public void SetMove(Vector3 to, float fTime)
    {
        SetMove(this.transform, this.transform.position, to, fTime, false);
    }

    /// <summary>
    /// setmove
    /// </summary>
    public void SetMove(Transform target, Vector3 from, Vector3 to, float fTime, bool bIsLoop)
    {
        // A time of zero or less snaps straight to the target. It returns before m_bMoving is set,
        // so no end callback or GuideArrow.Continue follows.
        if(fTime <= 0)
        {
            target.position = to;
            return;
        }

        m_target = target;

        Vector3 dis = to - from;
        dis *= 2;
        float fH = fTime * fTime;
        // Uses a = 2d/T² and start speed aT = 2d/T, which slows to 0. For example, with d 10 and T
        // 2, a is 5 and the start speed is 10, giving 20 − 10 = 10 units covered.
        m_a = dis / fH;
        m_speed = m_a * fTime;
        m_fCurTime = fTime;
        m_bIsLoop = bIsLoop;

        m_bMoving = true;
    }

    /// <summary>
    /// 设置移动的区域
    /// </summary>
    public void SetRegion(Vector3 leftTop, Vector3 rightBottom)
    {
        this.m_leftTop = leftTop;
        this.m_rightBottom = rightBottom;
        m_bRegion = true;
    }

    /// <summary>
    /// 设置一个匀速的运动。
    /// </summary>
    /// <param name="target"></param>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="fTime"></param>
    public void SetUniformMove(Transform target, Vector3 from, Vector3 to, float fTime)
    {
        if (fTime <= 0)
        {
            target.position = to;
            return;
        }

        m_target = target;
        Vector3 dis = to - from;
        // Constant speed d/T with zero acceleration, so Update's speed change has no effect.
        m_speed = dis / fTime;
        m_fCurTime = fTime;
        m_a = Vector3.zero;

        m_bMoving = true;
    }

    public void SetMoveEndFun(FastMoveEnd fun)
    {
        m_MoveEndFun = fun;
    }

    public void SetUniformMove(Vector3 to, float fTime)
    {
        SetUniformMove(this.transform, this.transform.position, to, fTime);
    }

    public bool bRegion
    {
        set
        {
            m_bRegion = value;
        }
    }
}
