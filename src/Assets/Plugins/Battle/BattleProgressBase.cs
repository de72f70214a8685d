/*
 * Shared base for battle playback steps, holding the end flag, a timer and a move index.
 */
using UnityEngine;

public class BattleProgressBase
{
	protected bool m_bProgressEnd;
	protected float m_fTimer = 0;
	protected int m_iCurrentMoveIndex;

	public bool IsProgressEnd()
	{
		return m_bProgressEnd;
	}

	protected void EndProgress()
	{
		m_bProgressEnd = true;
	}
}
