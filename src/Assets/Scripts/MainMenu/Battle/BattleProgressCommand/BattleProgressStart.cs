/*
 * Prepares one recorded fight move: Reset records the move index, updates the round counter for
 * non-Scene battles, and loads the move's skill and its four affect records into BattleMain's
 * shared skill fields, after which Progress ends on its first call. Init must run before Reset in
 * non-Scene battles, since Reset uses the round indicator found there.
 */
using System;
using UnityEngine;

public class BattleProgressStart : BattleProgressBase
{
	private ArtDigits m_RoundIndicator;
	
	public BattleProgressStart(){}
	
	public void Init()
	{
		if (BattleMain.m_BattleType != BattleMain.BattleType.Scene)
			m_RoundIndicator = GameObject.Find("RoundCount").GetComponent<ArtDigits>();
	}
	
	public void Reset(int icmi)
	{
		m_bProgressEnd = false;
		m_fTimer = 0.0f;
		
		m_iCurrentMoveIndex = icmi;
		
		// A negative index logs an error and returns before any fight data is read, leaving the
		// shared skill fields unchanged.
		if (m_iCurrentMoveIndex < 0)
		{
			Debug.LogError("frame index:" + m_iCurrentMoveIndex);
			return;
		}
		
		if (BattleMain.m_BattleType != BattleMain.BattleType.Scene)
			if (0 < m_iCurrentMoveIndex)
			{
				if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbRound != BattleMultiplayer.m_FightData[m_iCurrentMoveIndex - 1].cbRound)
				{
					m_RoundIndicator.SetValueEffect(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbRound, ArtDigits.EAlign.Middle, ArtDigits.EEffect.Zoom);
				}
			}
			else
			{
				m_RoundIndicator.SetValueEffect(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbRound, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
			}
		
		// An action of 0 means no skill: iID is cleared, and the affect slots below are filled
		// from the affect IDs still held in m_SkillMain.
		if (0 != BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction)
			ScriptInfo.GetSkillMain(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction, ref BattleMain.m_SkillMain);
		else
			BattleMain.m_SkillMain.iID = 0;
			
		ScriptInfo.GetSkillAffectData(BattleMain.m_SkillMain.iAffectID1, ref BattleMain.m_SkillAffect[0]);
		ScriptInfo.GetSkillAffectData(BattleMain.m_SkillMain.iAffectID2, ref BattleMain.m_SkillAffect[1]);
		ScriptInfo.GetSkillAffectData(BattleMain.m_SkillMain.iAffectID3, ref BattleMain.m_SkillAffect[2]);
		ScriptInfo.GetSkillAffectData(BattleMain.m_SkillMain.iAffectID4, ref BattleMain.m_SkillAffect[3]);
	}
	
	public void Progress()
	{
		m_fTimer += Time.deltaTime;
		EndProgress();
	}
}
