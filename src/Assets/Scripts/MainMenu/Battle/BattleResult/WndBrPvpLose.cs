/*
 * Lose screen for PvP battles: SetData writes the gold and fame rewards directly, clearing a label
 * and hiding its icon when the amount is zero and the icon is assigned.
 */
using UnityEngine;

public class WndBrPvpLose : MonoBehaviour
{
	public UILabel m_lbGold;
	public UILabel m_lbFame;
	public UISprite m_spGold;
	public UISprite m_spFame;
		
	public WndBrPvpLose()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("WndBrPvpLose");
	}
		
	void Update ()
	{
	}
	
	public void SetData(CMD_G_PVPFightingReward fr)
	{
		if (null != m_lbGold)
		{
			if (fr.iGold != 0)
			{
				m_lbGold.text = fr.iGold.ToString();
			}
			else if (null != m_spGold)
			{
				m_lbGold.text = string.Empty;
				m_spGold.gameObject.SetActive(false);
			}
		}
		if (null != m_lbFame)
		{
			// Fame is taken from the reward's iRankExp.
			if (fr.iRankExp != 0)
			{
				m_lbFame.text = fr.iRankExp.ToString ();
			}
			else if (null != m_spFame)
			{
				m_lbFame.text = string.Empty;
				m_spFame.gameObject.SetActive(false);
			}
		}
	}
}
