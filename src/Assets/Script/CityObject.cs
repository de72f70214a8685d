/*
 * Base behaviour for a character that wanders between CityMap nodes, driving a CityMapMove on the
 * same object and an AnimationStep beneath it. The movement methods start a path with MoveControl
 * as the callback. They also claim the destination in CityMap's occupancy table and release the
 * previous one. Step messages switch the walk or run clip to match the direction. The line-end
 * message goes through BaseMoveEnd, which either plays a requested stay or calls the subclass's
 * MoveEnd. Init must run before the other calls, since it fetches both components and claims the
 * starting node.
 */
using UnityEngine;

public abstract class CityObject : MonoBehaviour {
    protected int m_iDestinationMapID = 0; //目的地ID
    /// <summary>
    /// Updated from each eStepEnd, so during a move it holds the node being headed to; it is the
    /// start node passed to StartMove.
    /// </summary>
    protected int m_iCurMapID = 0; //当前位置ID
    /// <summary>
    /// m_iStayTime and m_bStopMove hold a Stay requested while moving; BaseMoveEnd applies it when
    /// the path ends.
    /// </summary>
    int m_iStayTime = 0;
    bool m_bStopMove = false;
    E_BaseMoveState m_eBaseMoveState = E_BaseMoveState.eStay;
    E_BaseState m_eBaseState = E_BaseState.eFree;
    AnimationStep m_AnimationControl = null; //动画管理控制
    CityMapMove m_moveControl = null; //移动控制
    public string m_strRunRightTop = "ro_run_shangyou"; //动作名称
    public string m_strRunLeftTop = "ro_run_shangzuo"; //动作名称
    public string m_strRunRightBottom = "ro_run_xiayou"; //动作名称
    public string m_strRunLeftBottom = "ro_run_xiazuo"; //动作名称

    public string m_strStayRightTop = "ro_stay_shangyou"; //动作名称
    public string m_strStayLeftTop = "ro_stay_shangzuo"; //动作名称
    public string m_strStayRightBottom = "ro_stay_xiayou"; //动作名称
    public string m_strStayLeftBottom = "ro_stay_xiazuo"; //动作名称

    public string m_strWalkRightTop = "ro_walk_shangyou"; //动作名称
    public string m_strWalkLeftTop = "ro_walk_shangzuo"; //动作名称
    public string m_strWalkRightBottom = "ro_walk_xiayou"; //动作名称
    public string m_strWalkLeftBottom = "ro_walk_xiazuo"; //动作名称

    public int m_iStayFBS = 6;
    public int m_iWalkFBS = 6;
    public int m_iRunFBS = 6;
    public int m_iWalkSpeed = 30;
    public int m_iRunSpeed = 70;
	/// <summary>
	/// Places the object on node iMapID, with depth from AdjustZ, and claims that node; both IDs
	/// start equal so the first ChangeDestination releases it.
	/// </summary>
	protected void Init(int iMapID)
	{
        m_AnimationControl = GetComponentInChildren<AnimationStep>();
        m_moveControl = this.gameObject.GetComponent<CityMapMove>();
        m_iCurMapID = iMapID;
        m_iDestinationMapID = iMapID;
        Vector3 temp = CityMap.GetPositon(iMapID);

        this.transform.localPosition = CityMap.AdjustZ(temp);
        CityMap.SetBoxFull(iMapID, this);
	}
    /// <summary>
    /// The clip is picked from the signs of the step speeds: positive x is right, positive y is
    /// top, and zero counts as left or bottom. The four tests cover every pair of non-NaN values,
    /// so the warning runs only for NaN; in eStay nothing changes.
    /// </summary>
    private void MoveDirectionChange(float xSpeed, float ySpeed)
    {
        if (m_eBaseMoveState == E_BaseMoveState.eRun)
        {
            if (xSpeed > 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strRunRightTop, m_iRunFBS,null);
            }
            else if (xSpeed > 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strRunRightBottom, m_iRunFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strRunLeftTop, m_iRunFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strRunLeftBottom, m_iRunFBS, null);
            }
            else
            {
                Debug.LogWarning("x =" + xSpeed + "::y =" + ySpeed);
            }
        }
        else if (m_eBaseMoveState == E_BaseMoveState.eWalk)
        {
            if (xSpeed > 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkRightTop, m_iWalkFBS, null);
            }
            else if (xSpeed > 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkRightBottom, m_iWalkFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed > 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkLeftTop, m_iWalkFBS, null);
            }
            else if (xSpeed <= 0 && ySpeed <= 0)
            {
                m_AnimationControl.InitAnimation(m_strWalkLeftBottom, m_iWalkFBS, null);
            }
            else
            {
                Debug.LogWarning("x =" + xSpeed + "::y =" + ySpeed);
            }
        }
    }
    abstract protected void MoveEnd();
    /// <summary>
    /// Callback given to CityMapMove; on eStepEnd curID is the node the new segment heads toward.
    /// </summary>
    private void MoveControl(int curID, float xSpeed, float ySpeed, CityMoveMsgType msgType)
    {
        if (msgType == CityMoveMsgType.eStepEnd)
        {
            MoveDirectionChange(xSpeed, ySpeed);
            m_iCurMapID = curID;
        }
        else if (msgType == CityMoveMsgType.eLineEnd)
        {
            BaseMoveEnd();
        }
    }
    /// <summary>
    /// iTime 0 plays the clip with no end callback; any other value plays it for iTime and then
    /// runs BaseMoveEnd, which can lead to MoveEnd.
    /// </summary>
    protected void ChangeAnimation(string strName, int iFBS,int iTime)
    {
        if (iTime == 0)
        {
            m_AnimationControl.InitAnimation(strName, iFBS, null);
        }
        else
        {
            m_AnimationControl.InitAnimationTime(strName, iFBS, iTime,new AnimationEnd( BaseMoveEnd));
        }
    }
    /// <summary>
    /// Both paths return to eStay. CityMapMove clears its moving flag before sending eLineEnd, so
    /// Stay here takes its non-moving branch, plays the stored stay and clears m_bStopMove.
    /// </summary>
    private void BaseMoveEnd()
    {
        if (m_bStopMove)
        {
            m_eBaseMoveState = E_BaseMoveState.eStay;
            Stay(m_iStayTime);
        }
        else
        {
            m_eBaseMoveState = E_BaseMoveState.eStay;
            MoveEnd();
        }
    }
    /// <summary>
    /// Integer Random.Range excludes the upper bound: 0, one chance in three, stays for a value
    /// from 5 to 9, while 1 or 2 walks to a random empty node.
    /// </summary>
    public virtual void BaseAI()
    {
        int randNum = Random.Range(0,3);
        switch (randNum)
        {
            case 0:
                int iTime = Random.Range(5, 10);
                Stay(iTime);
                break;
            case 1:
            case 2:
                WalkToRandID();
                break;
            default: break;
        }
    }
    /// <summary>
    /// If another object has claimed iMapID, that object is sent running to a random empty node
    /// before this one takes the claim.
    /// </summary>
    public void WalkTo(int iMapID)
    {
        m_eBaseMoveState = E_BaseMoveState.eWalk;
        m_moveControl.StartMove(m_iCurMapID, iMapID, m_iWalkSpeed, MoveControl);
        CityObject cityObject = CityMap.GetBoxItem(iMapID);
        if (cityObject)
        {
            cityObject.RunToRandID();
        }
        ChangeDestination(iMapID);
    }
    /// <summary>
    /// Occupancy follows destinations, not current positions: the target is claimed as soon as a
    /// move starts, so RandEmptyBoxID stops offering it to others.
    /// </summary>
    protected void ChangeDestination(int iMapID)
    {
        CityMap.SetBoxEmpty(m_iDestinationMapID);
        m_iDestinationMapID = iMapID;
        CityMap.SetBoxFull(m_iDestinationMapID, this);
    }
    public void WalkToRandID()
    {
        int iMapID = CityMap.RandEmptyBoxID();
        m_eBaseMoveState = E_BaseMoveState.eWalk;
        m_moveControl.StartMove(m_iCurMapID, iMapID, m_iWalkSpeed, MoveControl);
        ChangeDestination(iMapID);
    }
    public void RunToRandID()
    {
        int iMapID = CityMap.RandEmptyBoxID();
        m_eBaseMoveState = E_BaseMoveState.eRun;
        m_moveControl.StartMove(m_iCurMapID, iMapID, m_iRunSpeed, MoveControl);
        ChangeDestination(iMapID);
    }
    public void RunTo(int iMapID)
    {
        m_eBaseMoveState = E_BaseMoveState.eRun;
        m_moveControl.StartMove(m_iCurMapID, iMapID, m_iRunSpeed, MoveControl);
        ChangeDestination(iMapID);
    }
    /// <summary>
    /// While moving, the request is stored for BaseMoveEnd. Otherwise one of four facing stay clips
    /// is picked at random. It loops with no callback when iTime is 0 or less, or is timed with
    /// BaseMoveEnd so MoveEnd follows.
    /// </summary>
    public void Stay(int iTime)
    {
        if (m_moveControl.bIsMove)
        {
            m_bStopMove = true;
            m_iStayTime = iTime;
        }
        else
        {
            m_eBaseMoveState = E_BaseMoveState.eStay;
            m_iStayTime = 0;
            m_bStopMove = false;
            int dir = Random.Range(0, 4);
            string strName = string.Empty;
            switch (dir)
            {
                case 0: strName = m_strStayLeftBottom; break;
                case 1: strName = m_strStayLeftTop; break;
                case 2: strName = m_strStayRightBottom; break;
                case 3: strName = m_strStayRightTop; break;
                default: break;
            }
            if (iTime <= 0)
            {
                m_AnimationControl.InitAnimation(strName, m_iStayFBS, null);
            }
            else
            {
                m_AnimationControl.InitAnimationTime(strName, m_iStayFBS, iTime, BaseMoveEnd);
            }
        }
    }
    /// <summary>
    /// Runs straight to an arbitrary point, reported under the current destination ID. Setting eRun
    /// after the call is still in time, since step messages only come from later Update frames.
    /// </summary>
    protected void BaseAdjustMove(Vector3 destination)
    {
        m_moveControl.AdjustMove(m_iDestinationMapID, destination, m_iRunSpeed, MoveControl);
        m_eBaseMoveState = E_BaseMoveState.eRun;
    }

    public void MakeBusy()
    {
        m_eBaseState = E_BaseState.eBusy;
    }

    public void MakeFree()
    {
        m_eBaseState = E_BaseState.eFree;
        Debug.Log( m_eBaseState );
    }
    /// <summary>
    /// Stops with no callback, so neither BaseMoveEnd nor MoveEnd runs.
    /// </summary>
    protected void StopMove()
    {
        m_moveControl.StopNow();
    }

    /// <summary>
    /// Returns the claimed destination to the empty pool.
    /// </summary>
    void OnDestroy()
    {
        CityMap.SetBoxEmpty(m_iDestinationMapID);
    }
}
