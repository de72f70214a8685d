 /*
  * Models a motion that accelerates uniformly, cruises at a top speed, then decelerates
  * symmetrically to a stop, and reports the distance covered at any time since Init or ReSet. The
  * two Init overloads fix either the total time or the top speed, and derive the rest so that the
  * three phases add up to exactly fs. GetS fires the end callback once, when the time runs out.
  */
 using UnityEngine;

// 设置物体，是否做连续运动的处理类
// 控制运动，设置物体，先加速，之后匀速，最后减速
 public class SpeedUpDown
 {
    private CallBackFun m_callBack; // 回调函数，匀速运动结束后调用
    private float      m_fStartTime; // 开始运动时间，unity里面Time.time
    
    private float      m_fa; // 加速度
    private float      m_fMaxV; // 最大运动速度
    private float      m_fMaxT; // 匀速运动时间
    private float      m_fSpeedT; // 加速运动时间
    private float      m_fs; // 物体总共运动距离
    private float      m_ft; // 总共运动时间

    public SpeedUpDown()
    {
    }

    public SpeedUpDown(float fs, float fMaxV = -1, CallBackFun fun = null)
    {
        Init(fs, fMaxV, fun);
    }

    public SpeedUpDown(float fs, int iTotalT = -1, CallBackFun fun = null)
    {
        Init(fs, iTotalT, fun);
    }

    /* 设置运动总时间，和总共运动距离
     * fs：设置运动距离
     * iTotalT：设置运动时间
     * fun：物体运动结束后回调函数
     */
    public void Init(float fs, int iTotalT = -1, CallBackFun fun = null)
    {
        m_fStartTime = Time.time;
        // A non-positive time falls back to 5 seconds.
        m_ft = iTotalT <= 0 ? UnityEngine.Random.Range(5, 5) : iTotalT;
        m_fs = fs;
        m_callBack = fun;

        // The cruise lasts a random time up to a tenth of the total, and the rest splits evenly
        // into acceleration and deceleration. For example, fs 1000, total 5 and cruise 0.4 give an
        // acceleration time of 2.3, a top speed of 1000 / 2.7 ≈ 370.4 and an acceleration of ≈
        // 161.
        m_fMaxT = UnityEngine.Random.Range(0, m_ft / 10.0f);
        m_fSpeedT = (m_ft - m_fMaxT) / 2.0f;

        m_fMaxV = m_fs / (m_fMaxT + m_fSpeedT);	
        m_fa = m_fMaxV / m_fSpeedT;
    }

    /* 设置运动状态，物体连续运动距离，物体最大速度
     * fs：设置运动距离
     * fMaxV：设置运动最大速度
     * fun：物体运动结束后回调函数
     */
    public void Init(float fs, float fMaxV = -1, CallBackFun fun = null)
    {
        m_fStartTime = Time.time;
        m_fMaxV = fMaxV <= 0 ? UnityEngine.Random.Range(5, 5) : fMaxV;
        m_fs = fs;
        m_callBack = fun;

        float temp = m_fs / m_fMaxV;
        // Cruise time is random, up to half of fs over top speed, so cruising covers at most half
        // the distance.
        m_fMaxT = UnityEngine.Random.Range(0, temp / 2.0f);
        
        // Acceleration and deceleration together cover top speed times acceleration time, so this
        // choice plus the cruise distance equals fs.
        m_fSpeedT = (m_fs - m_fMaxV * m_fMaxT) / m_fMaxV;	
        m_fa = m_fMaxV / m_fSpeedT;

        m_ft = 2 * m_fSpeedT + m_fMaxT;
    }

    public void ReSet()
    {
        m_fStartTime = Time.time;
    }

    // 返回当前时间，走过的距离，
    // fTime：当前true时间
    public float GetS(float fTime = -1)
    {	    
        float t = fTime < 0 ? Time.time - m_fStartTime : fTime;
        if (t <= m_fSpeedT)
        {
            return 0.5f * m_fa * t * t;
        }
        else if (t <= m_fSpeedT + m_fMaxT)
        {
            return m_fMaxV * (t - 0.5f * m_fSpeedT);
        }
        else if (t < m_ft)
        {
            float temp = t - m_fSpeedT - m_fMaxT;
            return (-0.5f * m_fSpeedT + t) * m_fMaxV - 0.5f * m_fa * temp * temp;
        }
        // This is reached only once t has passed the total time. The callback is cleared, so later
        // calls just return fs.
        if (m_callBack != null)
        {
            m_callBack(null);
            m_callBack = null;
        }

        return m_fs;
    }

    public float GetSProgress()
    {
        return GetS() / m_fs;
    }

    private bool IsRuning(float fTime = -1)
    {
        float t = fTime < 0 ? Time.time - m_fStartTime : fTime;
        return t <= m_ft;
    }
}
