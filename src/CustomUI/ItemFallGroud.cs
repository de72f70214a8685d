/*
 * Throws an object along a random arc under gravity and lets it bounce a few times, each bounce
 * lower, then calls m_fallFun. Start picks the random launch only once. Each arc is handed to
 * CurveMovement, whose end callback OneStepEnd starts the next bounce from the landing speed of
 * the previous arc.
 */
using UnityEngine;

public class ItemFallGroud : MonoBehaviour {

	private bool m_bInit = false;
	private float m_fXSpeed;
	private float m_fYSpeed;
	private float m_fTime;
	private int m_iStep;
	private float m_fFallYSpeed;

	public float m_fMaxXSpeed = 70f;
	public float m_fMaxYSpeed = 700.0f;
	public float m_fMaxTime = 1f;
	public int m_iMaxStep = 3;
	public float m_fHight = 10.0f;
	public float m_fReboundstrength = 0.7f;
	private float m_fG = -1500.0f;
	public CurveMovementMsg m_fallFun;

	// Use this for initialization
	void Start () 
	{
		if(!m_bInit)
		{
			RandomMoveInfo();
			m_bInit = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void RandomMoveInfo()
	{
		m_fXSpeed = Random.Range(m_fMaxXSpeed/2 , m_fMaxXSpeed);
		m_fYSpeed = Random.Range(m_fMaxYSpeed * 0.7f, m_fMaxYSpeed);
		if(Random.Range(0 , 2) == 0)
			m_fXSpeed = -m_fXSpeed;

		m_fG = Random.Range(m_fG/2, m_fG);
		// The first flight time is the rise and return to launch height, 2·vy/|g|, plus
		// m_fHight/vy. For example, vy 700 and g -1400 give 1 + 10/700 seconds.
		m_fTime = m_fYSpeed / -m_fG * 2 + m_fHight / m_fYSpeed;

		m_iStep = 0;
		CurveMovement.AnyMovement(this.gameObject, m_fXSpeed, m_fYSpeed, 0, m_fG, m_fTime, E_PositionType.eLocal, new CurveMovementMsg(OneStepEnd));
		m_fFallYSpeed = m_fYSpeed + m_fG*m_fTime; 
	}


	void OneStepEnd(CurveMovement param)
	{
		// Each bounce restarts with the previous landing speed times m_fReboundstrength, such as
		// 0.7. The horizontal speed halves per bounce, and at most m_iMaxStep bounces follow
		// before m_fallFun runs.
		m_fYSpeed = Mathf.Abs(m_fFallYSpeed) * m_fReboundstrength;
	
		if(m_iStep<m_iMaxStep && m_fYSpeed > 0.000001f)
		{
			m_fTime = m_fYSpeed / -m_fG * 2;
			CurveMovement.AnyMovement(this.gameObject, m_fXSpeed, m_fYSpeed, 0, m_fG, m_fTime, E_PositionType.eLocal, new CurveMovementMsg(OneStepEnd));
			m_fFallYSpeed = m_fYSpeed + m_fG*m_fTime;
			m_fXSpeed = m_fXSpeed/2;
			++m_iStep;
			return;
		}
		if(m_fallFun != null)
		{
			m_fallFun(param);
		}
	}
}
