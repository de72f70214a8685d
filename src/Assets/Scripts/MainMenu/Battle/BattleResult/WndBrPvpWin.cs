/*
 * Win screen for PvP battles: SetData queues count-up animations for the gold and fame labels, and
 * Update plays them one after another for 0.5 seconds each. Each animated label starts at "0"; a
 * zero reward clears its label and hides its icon instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WndBrPvpWin : MonoBehaviour
{
	public UILabel m_lbGold;
	public UILabel m_lbFame;
	public UISprite m_spGold;
	public UISprite m_spFame;
	public GameObject[] m_goStars = new GameObject[3];
	
	//For Animation
	List<AniObject> m_AniList = new List<AniObject>();
	private int m_iAniObjIndex;
	private bool m_bAniStart;
	private float m_fTimer;
    
	
	public WndBrPvpWin()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("WndBrPvpWin");
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!m_bAniStart)
			return;
		
		m_fTimer += Time.deltaTime;
		
		// Only the item at m_iAniObjIndex moves during a phase; the others hold their last value.
		if (m_iAniObjIndex < m_AniList.Count)
		{
			switch (m_AniList[m_iAniObjIndex].type) {
				case AniType.Transform:
					(m_AniList[m_iAniObjIndex].obj as UISprite).alpha = (m_fTimer /0.5f);
					(m_AniList[m_iAniObjIndex].obj as UISprite).transform.localScale = (m_AniList[m_iAniObjIndex].originSize - new Vector3(m_AniList[m_iAniObjIndex].originSize.x * 100, m_AniList[m_iAniObjIndex].originSize.y * 100, 1)) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + new Vector3(m_AniList[m_iAniObjIndex].originSize.x * 100, m_AniList[m_iAniObjIndex].originSize.y * 100, 1);
					break;
				case AniType.Slider:
					(m_AniList[m_iAniObjIndex].obj as UISlider).sliderValue = (m_AniList[m_iAniObjIndex].finalValue - m_AniList[m_iAniObjIndex].startValue) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + m_AniList[m_iAniObjIndex].startValue;
					break;
				// Number tween: e.g. gold 250 with m_fTimer at 0.4 gives t = 0.8 and
				// RoundToInt(200), so the label reads "200".
				case AniType.StringNum:
					(m_AniList[m_iAniObjIndex].obj as UILabel).text = Mathf.RoundToInt((m_AniList[m_iAniObjIndex].finalValue - m_AniList[m_iAniObjIndex].startValue) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + m_AniList[m_iAniObjIndex].startValue).ToString();
					break;
				default:
					break;
			}
		}
		// The frame crossing 0.5 s has already applied t = 1, so the label shows the full reward
		// before the index advances.
		if (m_fTimer > 0.5f)
		{
			m_fTimer = 0;
			if (m_iAniObjIndex < m_AniList.Count)
				m_iAniObjIndex++;
		}
	}
	
	public void SetData(CMD_G_PVPFightingReward fr)
	{
		if (null != m_lbGold)
		{
			if (fr.iGold != 0)
			{
				m_lbGold.text = "0";
				AniObject ao = new AniObject();
				ao.type = AniType.StringNum;
				ao.obj = m_lbGold;
				ao.startValue = 0;
				ao.finalValue = fr.iGold;
				// Gold is queued before fame, so gold counts up first.
				m_AniList.Add(ao);
			}
			else if (null != m_spGold)
			{
				m_lbGold.text = string.Empty;
				m_spGold.gameObject.SetActive(false);
			}
		}
		if (null != m_lbFame)
		{
			if (fr.iRankExp != 0)
			{
				m_lbFame.text = "0";
				AniObject ao = new AniObject();
				ao.type = AniType.StringNum;
				ao.obj = m_lbFame;
				ao.startValue = 0;
				ao.finalValue = fr.iRankExp;
				m_AniList.Add(ao);
			}
			else if (null != m_spFame)
			{
				m_lbFame.text = string.Empty;
				m_spFame.gameObject.SetActive(false);
			}
		}
		m_iAniObjIndex = 0;
		m_fTimer = 0.0f;
		m_bAniStart = true;
	}
	
}
