/*
 * Moves an object along a path with constant acceleration, starting from where it stands when the
 * motion is set. Each frame it places the object at start + v·t + ½·a·t², in world or local space.
 * AnyMovement adds the component and sets the motion at once. After the time runs out, a later
 * frame calls the end callback and removes the component.
 */
using UnityEngine;

public class CurveMovement : MonoBehaviour {

    /// <summary>
    /// 加速度
    /// </summary>
    private float m_fAX;
    private float m_fAY;

    /// <summary>
    /// 初始的速度
    /// </summary>
    private float m_fVX;
    private float m_fVY;

    /// <summary>
    /// 用时多久
    /// </summary>
    private float m_fTime = 0;
    /// <summary>
    /// 当前时间
    /// </summary>
    private float m_fCurTime = 0;

    private bool m_bInit = false;
    private CurveMovementMsg m_moveEnd = null;

    E_PositionType m_positionType;

    private Vector3 m_oldPosition;

    void Start () {

        // AnyMovement calls SetMoveInfo right after AddComponent, which is before Start runs. So
        // this default fall of 1 second with gravity -9.8 applies only to a component added some
        // other way.
        if (!m_bInit)
        {
            //默认水平抛物线下落
            SetMoveInfo(0.0f, 0.0f, 0.0f, -9.8f, 1.0f, E_PositionType.eWorld, null);
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (m_bInit)
        {
            if (m_fCurTime < m_fTime)
            {
                // Time is advanced before the position is worked out, so the last step can pass
                // m_fTime by up to one frame. For example, with vY 0, aY -9.8 and t 1.02, y drops
                // about 5.1 rather than 4.9.
                m_fCurTime += Time.deltaTime;

                float fH = m_fCurTime * m_fCurTime;

                float fMoveX = m_fVX * m_fCurTime + 0.5f * m_fAX * fH;
                float fMoveY = m_fVY * m_fCurTime + 0.5f * m_fAY * fH;

                var tmpPos = new Vector3();
                tmpPos.x = m_oldPosition.x + fMoveX;
                tmpPos.y = m_oldPosition.y + fMoveY;
                // Z is fixed at -25 whatever the start z was, in both world and local mode.
                tmpPos.z = -25;

                if(m_positionType == E_PositionType.eWorld)
                {
                    this.transform.position = tmpPos;
                }else
                {
                    this.transform.localPosition = tmpPos;
                }
            }
            else
            {
                // Clearing the flag ends the motion. The callback and removal happen in the else
                // branch on the next frame.
                m_bInit = false;
            }
        }else
        {
            if (m_moveEnd != null)
                m_moveEnd(this);

            // This removes only this component, not the GameObject, so the object stays at its
            // last position.
            Destroy(this);
        }
	}

    /// <summary>
    /// 加载一个curvemovement组件
    /// </summary>
    /// <param name="target">target.</param>
    /// <param name="fVX">F V.</param>
    /// <param name="fVY">F V.</param>
    /// <param name="fAX">F A.</param>
    /// <param name="fAY">F A.</param>
    /// <param name="fTime">F time.</param>
    public static CurveMovement AnyMovement(GameObject target, float fVX, float fVY, float fAX, float fAY, float fTime, E_PositionType type = E_PositionType.eWorld, CurveMovementMsg FunMsg = null)
    {
        CurveMovement movement = target.AddComponent<CurveMovement>();
        movement.SetMoveInfo(fVX, fVY, fAX, fAY, fTime, type, FunMsg);
        return movement;
    }

    /// <summary>
    /// 设置运动的参数
    /// </summary>
    /// <param name="fVX">水平方向初速度</param>
    /// <param name="fVY">竖方向初速度</param>
    /// <param name="fAX">水平方向加速度</param>
    /// <param name="fAY">y轴方向加速度</param>
    /// <param name="fTime">总的移动时间</param>
    /// <param name="type">世界坐标还是局部坐标</param>
    /// <param name="FunMsg">当曲面运动到最后时调用函数</param>
    void SetMoveInfo(float fVX, float fVY, float fAX, float fAY, float fTime, E_PositionType type, CurveMovementMsg FunMsg)
    {
        m_fVX = fVX;
        m_fVY = fVY;
        m_fAX = fAX;
        m_fAY = fAY;
        m_fTime = fTime;
        m_fCurTime = 0.0f;
        m_positionType = type;
        m_moveEnd = FunMsg;
        m_bInit = true;

        if(m_positionType == E_PositionType.eWorld)
        {
            m_oldPosition = this.transform.position;
        }else
        {
            m_oldPosition = this.transform.localPosition;
        }
    }

    public Vector3 GetCurSpeed()
    {
        // Returns the velocity at the current time, v + a·t on each axis, with z left at 0.
        return new Vector3(m_fVX + m_fAX * m_fCurTime, m_fVY + m_fAY * m_fCurTime);
    }
}
