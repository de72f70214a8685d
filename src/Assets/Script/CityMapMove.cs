/*
 * Moves the attached object along a path of CityMap nodes, one straight segment per node, and
 * reports progress through a CityMoveEndMsg callback. StartMove fills m_line from
 * CityMap.FindPath, and AdjustMove queues a single arbitrary point. Both reset the step timer so
 * the next Update starts a segment at once. Each Update either takes the next node and derives
 * per-axis speeds and a step duration, or keeps translating by speed times frame time until that
 * duration has passed. Each started segment sends eStepEnd with its node ID and speeds, and an
 * emptied list stops the mover and sends eLineEnd with m_endID.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityMapMove : MonoBehaviour {
    /// <summary>
    /// Per-axis speeds in local units per second, applied every frame in Update.
    /// </summary>
    private float m_xSpeed = 0;
    private float m_ySpeed = 0;
    private bool m_isMoving = false;
    private float m_curTime = 0; //当前时间
    private float m_stepTime = 0; //一个步子走多少秒

    public CityMoveEndMsg m_moveEndMsg = null;
    /// <summary>
    /// Nodes still to visit, held as NodeDataEx; index 0 is the next target and is removed when its
    /// segment begins.
    /// </summary>
    List<object> m_line = new List<object>();
    /// <summary>
    /// Replaced by the speed passed to StartMove or AdjustMove; it caps only the axis with the
    /// larger distance.
    /// </summary>
    float m_maxSpeed = 50.0f;
    /// <summary>
    /// m_formID is the node the current segment left and m_toID the node it heads to; StartMove
    /// reads m_formID, and m_endID is what eLineEnd reports.
    /// </summary>
    int m_formID = -1;
    int m_toID = -1;
    int m_endID = -1;
    void Start()
    {
    }

    void Update()
    {
        if (!m_isMoving)
        {
            return;
        }
        // A step ends once elapsed time exceeds its duration; the -1 set by StartMove and
        // AdjustMove makes the first frame begin a segment immediately.
        if (m_curTime > m_stepTime)
        {
            if (m_line.Count == 0)
            {
                // The flag is cleared before the callback, so a listener that checks bIsMove, as
                // CityObject.Stay does, already sees the mover stopped.
                m_isMoving = false;
                if (m_moveEndMsg != null)
                {
                    m_moveEndMsg(m_endID, 0,0, CityMoveMsgType.eLineEnd);
                }
                return;
            }
            NodeDataEx temp = (NodeDataEx)m_line[0];
            Vector3 destination = temp.position;
            m_line.RemoveAt(0);
            m_formID = m_toID;
            m_toID = temp.iID;
            float distancex = destination.x - this.transform.localPosition.x;
            float distancey = destination.y - this.transform.localPosition.y;

            // A FindPath result starts with the start node, which is usually already reached, and
            // linked nodes can share coordinates. Such a zero-length target is skipped with no
            // eStepEnd, and the -1 duration lets the next frame take the following node.
            if (Mathf.Abs(distancex) < 0.001f && Mathf.Abs(distancey) < 0.001f)
            {
                m_xSpeed = 0;
                m_ySpeed = 0;
                m_curTime = 0;
                m_stepTime = -1.0f;
                return;
            }
            // Ratio of horizontal to vertical distance; when distancey is 0 the float division
            // gives an infinity, so the horizontal branch runs and m_ySpeed comes out as 0.
            float rotation = distancex/distancey;

            // The longer axis moves at full speed and the other is scaled to keep a straight line.
            // Example at speed 50: distancex 100 and distancey 50 give rotation 2, m_xSpeed 50,
            // m_ySpeed 25 and a 2-second step.
            if(Mathf.Abs(rotation) > 1.0f)
            {
                if( distancex > 0)
                {
                    m_xSpeed = m_maxSpeed;
                }
                else
                {
                    m_xSpeed = -m_maxSpeed;
                }
                m_ySpeed = m_xSpeed / rotation;
                // Distance and speed share a sign here and in the other branch, so the step
                // duration is positive.
                m_stepTime = distancex / m_xSpeed;
            }
            else
            {
                if( distancey > 0)
                {
                    m_ySpeed = m_maxSpeed;
                }
                else
                {
                    m_ySpeed = -m_maxSpeed;
                }
                m_xSpeed = m_ySpeed * rotation;
                m_stepTime = distancey / m_ySpeed;
            }

            if (m_moveEndMsg != null)
            {
                m_moveEndMsg(temp.iID, m_xSpeed, m_ySpeed, CityMoveMsgType.eStepEnd);
            }

            m_curTime = 0;
        }

        Vector3 position = this.transform.localPosition;
        position.x += m_xSpeed * Time.deltaTime;
        position.y += m_ySpeed * Time.deltaTime;
        // AdjustZ recomputes depth from the new y every frame.
        this.transform.localPosition = CityMap.AdjustZ(position);
        m_curTime += Time.deltaTime;
    }

    /// <summary>
    /// Replaces any current path. If FindPath fails, the list is left empty and the moving state is
    /// untouched, so an object already moving ends its current segment and sends eLineEnd with its
    /// old end ID and callback.
    /// </summary>
    public void StartMove(int startID, int endID,float speed,CityMoveEndMsg moveEndMsg)
    {
        m_line.Clear();
        if (!CityMap.FindPath(startID, endID, m_line))
        {
            return;
        }
        // When the path's second node is the one the current segment came from, the first node is
        // the one being walked toward. Dropping it lets the mover turn straight back instead of
        // finishing the segment first.
        if (m_line.Count >= 2)
        {
            if (((NodeDataEx)m_line[1]).iID == m_formID)
            {
                m_line.RemoveAt(0);
            }
        }
        m_endID = endID;
        m_maxSpeed = speed;
        m_moveEndMsg = moveEndMsg;
        m_curTime = 0;
        m_stepTime = -1.0f;
        m_isMoving = true;
    }

    public bool bIsMove
    {
        get
        {
            return m_isMoving;
        }
    }

    /// <summary>
    /// Queues one target at an arbitrary local position, reported under iMapID in both eStepEnd and
    /// eLineEnd.
    /// </summary>
    public void AdjustMove( int iMapID, Vector3 localPosition,float speed, CityMoveEndMsg moveEndMSG)
    {
        m_line.Clear();
        NodeDataEx temp = new NodeDataEx();
        temp.iID = iMapID;
        temp.position = localPosition;
        m_line.Add(temp);
        m_endID = iMapID;
        m_maxSpeed = speed;

        m_moveEndMsg = moveEndMSG;
        m_curTime = 0;
        m_stepTime = -1.0f;
        m_isMoving = true;
    }

    public void AdjustMove(Vector3 localPosition, float speed, CityMoveEndMsg moveEndMSG)
    {
    }

    /// <summary>
    /// Lets the current segment finish; the next step then finds the list empty and sends eLineEnd.
    /// </summary>
    public void StopAtNextPosition()
    {
        m_line.Clear();
    }
    /// <summary>
    /// Halts in place at once and sends no callback.
    /// </summary>
    public void StopNow()
    {
        m_line.Clear();
        m_isMoving = false;
    }
    
}
