/*
 * Emits simple 2D particles. Start fixes how many particles each burst has; every
 * m_fSurvivalTimeMax seconds Update clones m_particleClone that many times under m_targetT. Each
 * clone is placed at random within ±m_rogion and moved by CurveMovement with a random speed,
 * acceleration and lifetime. Clones may also shrink with a TweenScale. CurveMovementMsg destroys a
 * clone when its movement reports back. The component removes itself after m_iTotalTime bursts, or
 * at once if the burst count is zero or less.
 */
using UnityEngine;

public class MyParticleSystem : MonoBehaviour {
    public float m_fSurvivalTimeMin = 1;
    public float m_fSurvivalTimeMax=1;
    public Vector3 m_startSpeedMin;
    public Vector3 m_startSpeedMax;
    public Vector3 m_accelerationMin;
    public Vector3 m_accelerationMax;
    public Vector3 m_rotation;
    /// <summary>
    /// Half-size of the spawn area on x and y in local space; each clone gets x in [-x, x] and y in
    /// [-y, y].
    /// </summary>
    public Vector3 m_rogion;
    public float m_fRotationPowerMin;
    public float m_fRotationPowerMax;
    public int m_iCountMin=1;
    public int m_iCountMax=1;
    public float m_fDestroyTime = 0.5f;
    public Transform m_targetT;
    public Transform m_particleClone;
    /// <summary>
    /// Number of bursts before the emitter stops; 0 means no limit.
    /// </summary>
    public int m_iTotalTime;
    public bool m_bScale = true;
    private float m_fCurTime;
    private float m_fTotalTime;
    private float m_fCurDestroyTime;
    private float m_fCurRotationPower;
    private int m_iCurCount;
    private Vector3 m_curSpeed;
    private Vector3 m_curAcceleration;
    private Vector3 m_curPosition;
    private int m_iCurTime;

    void Awake()
    {
        if (m_targetT == null)
        {
            m_targetT = transform;
        }
    }
	
	// Use this for initialization
	void Start () {
        m_fCurTime = 0.0f;
        m_fTotalTime = UnityEngine.Random.Range(m_fSurvivalTimeMin, m_fSurvivalTimeMax);
        m_curSpeed.x = UnityEngine.Random.Range(m_startSpeedMin.x, m_startSpeedMax.x);
        m_curSpeed.y = UnityEngine.Random.Range(m_startSpeedMin.y, m_startSpeedMax.y);
        m_curSpeed.z = UnityEngine.Random.Range(m_startSpeedMin.z, m_startSpeedMax.z);
        m_curAcceleration.x = UnityEngine.Random.Range(m_accelerationMin.x, m_accelerationMax.x);
        m_curAcceleration.y = UnityEngine.Random.Range(m_accelerationMin.y, m_accelerationMax.y);
        m_curAcceleration.z = UnityEngine.Random.Range(m_accelerationMin.z, m_accelerationMax.z);
        m_fCurRotationPower = UnityEngine.Random.Range(m_fRotationPowerMin, m_fRotationPowerMax);
        // The integer form of Random.Range excludes the maximum, so min 2 and max 5 give 2 to 4;
        // when max is not above min, such as the default 1 and 1, it returns min.
        m_iCurCount = UnityEngine.Random.Range(m_iCountMin, m_iCountMax);
        m_curPosition = m_targetT.position;
        m_fCurDestroyTime = m_fDestroyTime;
        Debug.Log(m_fCurDestroyTime + " " + m_fCurRotationPower + " " + m_curPosition);
	}
	
	// Update is called once per frame
	void Update () {
        m_fCurTime += Time.deltaTime;
        // The burst period is always the largest survival time, never the random one.
        if (m_fCurTime > m_fSurvivalTimeMax)
        {
            m_fCurTime = 0;
            ++m_iCurTime;
            // Example: with m_iTotalTime 3, bursts happen on cycles 1 to 3 and the component is
            // destroyed on cycle 4.
            if (m_iTotalTime != 0 && m_iCurTime > m_iTotalTime)
            {
                // Destroy(this) removes only this component, so clones already spawned keep
                // moving.
                Destroy(this);
                return;
            }
            if (m_iCurCount <= 0)
            {
                Destroy(this);
                return;
            }
            Transform t=null;
			Vector3 pos = new Vector3();
            for (int i = 0; i < m_iCurCount; i++)
            {
                t = (Transform)Instantiate(m_particleClone);
                t.parent = m_targetT;
                t.gameObject.SetActive(true);
                t.localScale = Vector3.one;
                m_curSpeed.x = UnityEngine.Random.Range(m_startSpeedMin.x, m_startSpeedMax.x);
                m_curSpeed.y = UnityEngine.Random.Range(m_startSpeedMin.y, m_startSpeedMax.y);
                m_curSpeed.z = UnityEngine.Random.Range(m_startSpeedMin.z, m_startSpeedMax.z);
                m_curAcceleration.x = UnityEngine.Random.Range(m_accelerationMin.x, m_accelerationMax.x);
                m_curAcceleration.y = UnityEngine.Random.Range(m_accelerationMin.y, m_accelerationMax.y);
                m_curAcceleration.z = UnityEngine.Random.Range(m_accelerationMin.z, m_accelerationMax.z);
                pos.x = UnityEngine.Random.Range(-m_rogion.x, m_rogion.x);
                pos.y = UnityEngine.Random.Range(-m_rogion.y, m_rogion.y);
                // Local z is fixed at -10 for every clone.
                pos.z = -10;
                t.localPosition = pos;

                m_fTotalTime = UnityEngine.Random.Range(m_fSurvivalTimeMin, m_fSurvivalTimeMax);
                // Only the x and y parts of the speed and acceleration are passed, so movement
                // stays in the plane.
                CurveMovement.AnyMovement(t.gameObject,
				                        m_curSpeed.x, 
				                        m_curSpeed.y, 
				                        m_curAcceleration.x, 
				                        m_curAcceleration.y, 
				                        m_fTotalTime,
				                        E_PositionType.eLocal,
				                        new CurveMovementMsg(CurveMovementMsg));
                if (m_bScale)
                {
                    // PingPong from one to zero over the clone's lifetime, so the clone reaches
                    // zero size as its movement ends.
                    TweenScale scaleMsg=t.gameObject.AddComponent<TweenScale>();
                    scaleMsg.style=UITweener.Style.PingPong;
                    scaleMsg.from=Vector3.one;
                    scaleMsg.to=Vector3.zero;
                    scaleMsg.duration=m_fTotalTime;
                }
            }
        }
	}

    public void CurveMovementMsg(CurveMovement param)
    {
        Destroy(param.gameObject);
    }
}
