/*
 * Hosts the battle-result screen: SetWnd hides all five result windows and then shows the one
 * matching EWndType, while Update spins three decorative strips every frame.
 */
using UnityEngine;

public class WndBattleResultNew : MonoBehaviour {
	public enum EWndType
	{
		MobWin,
		MobLose,
		PvpWin,
		PvpLose,
		TowerWin,
	};
	
	public Transform m_tStripSlow;
	public Transform m_tStripFast;
	public Transform m_tStripMid;
	public GameObject m_WndTowerWin;
	public GameObject m_WndMobWin;
	public GameObject m_WndMobLose;
	public GameObject m_WndPvpWin;
	public GameObject m_WndPvpLose;
	public const float PER_ANIMATION_TIME = 0.5f;		// 每項動畫所費時間 0.5秒
	
	
	// Use this for initialization
	void Start () {	
	}
	
	public void SetWnd(EWndType eType)
	{
		Debug.Log(eType);
        // Hiding all five first means switching from one result type to another leaves only the
        // chosen window showing.
        m_WndMobWin.SetActive(false);
        m_WndMobLose.SetActive(false);
        m_WndPvpWin.SetActive(false);
        m_WndPvpLose.SetActive(false);
        m_WndTowerWin.SetActive(false);
		switch(eType)
		{
		case EWndType.MobWin:
			if (null != m_WndMobWin)
			{
				m_WndMobWin.SetActive(true);
			}
			break;
		case EWndType.MobLose:
			if (null != m_WndMobLose)
			{
				m_WndMobLose.SetActive(true);
			}
			break;
		case EWndType.PvpWin:
			if (null != m_WndPvpWin)
			{
				m_WndPvpWin.SetActive(true);
			}
			break;
		case EWndType.PvpLose:
			if (null != m_WndPvpLose)
			{
				m_WndPvpLose.SetActive(true);
			}
			break;
		case EWndType.TowerWin:
			if (null != m_WndTowerWin)
			{
				m_WndTowerWin.SetActive(true);
			}
			break;
		default:
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Each strip turns about its local forward axis by an angle proportional to frame time,
		// with factors 1, 2 and 1.5, so the three drift at different speeds; unassigned strips are
		// skipped.
		if (null != m_tStripSlow)
		{
			m_tStripSlow.RotateAroundLocal(Vector3.forward, Time.deltaTime);
		}
		if (null != m_tStripFast)
		{
			m_tStripFast.RotateAroundLocal(Vector3.forward, Time.deltaTime * 2f);
		}
		if (null != m_tStripMid)
		{
			m_tStripMid.RotateAroundLocal(Vector3.forward, Time.deltaTime * 1.5f);
		}
	}
}
