/// <summary>
/// Holds one activity's status and a countdown anchored to whole seconds of realtimeSinceStartup.
/// GetLeftTime subtracts the seconds elapsed since SetStatus: 100 set at 50.7s reads 70 at 80.2s. A
/// close with END_TIME_FLAG becomes eWeit.
/// </summary>
public class ActivityStatusControl
{
    public enum E_Status
    {
        eWeit = 0,
        eOpen = 1,
        eClose = 2,
    }

    public const int END_TIME_FLAG = -1;
    E_Status        m_eStatus = E_Status.eClose;
    long            m_iSaveTime;
    long            m_iLeftTime;

    public ActivityStatusControl()
    {
    }
    public E_Status GetStatus()
    {
        return m_eStatus;
    }
    public long GetLeftTime()
    {
        return m_iLeftTime - ((long)UnityEngine.Time.realtimeSinceStartup - m_iSaveTime) ;
    }
    public void SetStatus(E_Status eStatus, long iLeftTime)
    {
        m_iSaveTime = (long)UnityEngine.Time.realtimeSinceStartup;
        m_iLeftTime = iLeftTime;
        if (eStatus == E_Status.eClose && iLeftTime == (long)END_TIME_FLAG)//到了截止时间 
        {
            m_eStatus = E_Status.eWeit;
        }
        else
        {
            m_eStatus = eStatus;
        }
    }

}
