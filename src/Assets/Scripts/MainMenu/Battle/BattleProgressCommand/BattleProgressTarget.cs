/*
 * A pass-through step: Reset clears the end flag and every Progress call ends it.
 */
using System;
using UnityEngine;

public class BattleProgressTarget : BattleProgressBase
{
	public BattleProgressTarget(){}
	
	public void Init()
	{
	}
	
	public void Reset()
	{
		m_bProgressEnd = false;
	}
	
	public void Progress()
	{
		EndProgress();
	}
}
