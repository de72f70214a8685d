/*
 * Applies the HP and then MP entries of one fight record to the caster unit, up to six of each,
 * one entry per Progress call. Reset loads a move index and the unit's objects and immediately
 * applies the first nonzero HP entry. PerHpStart and PerMpStart skip zero entries and roll over to
 * the next phase when a list runs out. Values come from BattleMultiplayer.m_FightData, so a parse
 * must have run first. BattleProgressEnd is a step that ends on its first Progress call.
 */
using UnityEngine;

public class BattleProgressCaster : BattleProgressBase
{
    private enum ProgressState : int
    {
        Hp          = 0,        // 对血量的作用
        Mp          = 1,        // 对法力的作用
        End         = 2,        // 结束
    }

    private GameObject m_goCaster;                                  // 作用者
    private GameObject m_goCasterSprite;                            // 施法者精灵
    private ProgressState m_ProgressState = ProgressState.Hp;		// 进度状态
    /// <summary>
    /// A zero length means ProgressHp and ProgressMp advance on every call, because the timer is
    /// never negative.
    /// </summary>
    private const float m_fTimeLength = 0.0f;                       // 作用持续时间
    /// <summary>
    /// Slot 0..5 in the current HP or MP list; it is zeroed at each phase change and at End.
    /// </summary>
    private int m_iCasterCpAffectIndex = 0;							// 后部分影响下标

    public void Init()
    {
    }

    /// <summary>
    /// Reset leaves m_iCasterCpAffectIndex as it is, so it starts at slot 0 only after a previous
    /// run has reached End. The first nonzero HP entry is applied here, before any Progress call.
    /// </summary>
    public void Reset(int icmi, ref GameObject goCaster, ref GameObject goCasterSprite)
    {
        m_bProgressEnd = false;
        m_fTimer = 0;
        m_iCurrentMoveIndex = icmi;
        m_goCaster = goCaster;
        m_goCasterSprite = goCasterSprite;
        m_ProgressState = ProgressState.Hp;
        PerHpStart();
    }

    public void Progress()
    {
        m_fTimer += Time.deltaTime;
        switch (m_ProgressState)
        {
            case ProgressState.Hp:
                ProgressHp();
                break;
            case ProgressState.Mp:
                ProgressMp();
                break;
            case ProgressState.End:
                // The index is zeroed here so that a later Reset starts from slot 0.
                m_goCaster.GetComponent<BattleUnit>().RefreshAffectedStates(m_iCurrentMoveIndex, false);
                EndProgress();
                m_fTimer = 0;
                m_iCasterCpAffectIndex = 0;
                m_goCasterSprite.GetComponent<UISpriteAnimationEx>().SetCurSprite("daiji", false, null);
                break;
        }
    }

    private void PerHpStart()                       // 初始化对当前单位血量作用的表演
    {
        // Skips zero entries; the bound check comes before the next read, so the loop never reads
        // past slot 5.
        while (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusHP[m_iCasterCpAffectIndex] == 0)
        {
            ++m_iCasterCpAffectIndex;
            if (6 <= m_iCasterCpAffectIndex)
            {
                m_ProgressState = ProgressState.Mp;
                m_iCasterCpAffectIndex = 0;
                m_fTimer = 0;
                PerMpStart();
                // The damage label is blanked whenever the HP phase is left.
                m_goCaster.transform.FindChild("LabelDmg").gameObject.GetComponent<UILabel>().text = string.Empty;
                return;
            }
        }

        m_fTimer = 0;
        // Move 0 has no earlier record, so only the HP change is applied, with no effects and no
        // status comparison.
        if (0 == m_iCurrentMoveIndex)
        {
            m_goCaster.GetComponent<BattleUnit>().ChangeHp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusHP[m_iCasterCpAffectIndex]);
        }
        else
        {
            G_SkillMain gsm = new G_SkillMain();
            ScriptInfo.GetSkillMain(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex - 1].cbAction, ref gsm);

            // A negative value is damage and shows the hit sprite and damage effect; otherwise the
            // value is positive, since zeros were skipped, and shows as healing.
            if(0 > BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusHP[m_iCasterCpAffectIndex])
            {
                m_goCasterSprite.GetComponent<UISpriteAnimationEx>().SetCurSprite("shouji", false, null);
                m_goCaster.transform.FindChild("LabelDmg").GetComponent<BattleHitFx>().SetFx(BattleHitFx.EHitFx.伤害, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusHP[m_iCasterCpAffectIndex]);

                Debug.Log("hurted status");
            }
            else
            {
                m_goCaster.transform.FindChild("LabelDmg").GetComponent<BattleHitFx>().SetFx(BattleHitFx.EHitFx.治疗, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusHP[m_iCasterCpAffectIndex]);
            }

            m_goCaster.GetComponent<BattleUnit>().ChangeHp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusHP[m_iCasterCpAffectIndex]);

            // Status slots are laid out six per position, with positions counted from 1; for
            // position 3, slot 4, (3 - 1) * 6 + 4 = 16. Only indexes below 60 and move indexes
            // below m_iBattleTotalFrames are compared.
            int position = m_goCaster.GetComponent<BattleUnit>().GetPosition() - 1;
            int index = position * 6 + m_iCasterCpAffectIndex;

            if(index < 60 && m_iCurrentMoveIndex < BattleMain.m_iBattleTotalFrames)
            {
                // When this slot's state differs from the previous record, the previous record's
                // state is removed from the unit.
                if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbStatus[index] != BattleMultiplayer.m_FightData[m_iCurrentMoveIndex - 1].cbStatus[index]) 
                {
                    m_goCaster.GetComponent<BattleUnit>().RemoveAffectedState(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex - 1].cbStatus[position * 6 + m_iCasterCpAffectIndex]);
                }
            }
            else
            {
                Debug.LogWarning("cbStatus index exceed:" + index + ":" + 60);
			    Debug.LogWarning("m_iCurrentMoveIndex index exceed:" + m_iCurrentMoveIndex + ":" + BattleMain.m_iBattleTotalFrames);
            }
        }
    }

    private void ProgressHp()
    {
        if (m_fTimeLength <= m_fTimer)
        {
            m_fTimer = 0;
            ++m_iCasterCpAffectIndex;
            // After slot 5 the step switches to the MP phase from slot 0.
            if (m_iCasterCpAffectIndex >= 6)
            {
                m_ProgressState = ProgressState.Mp;
                m_iCasterCpAffectIndex = 0;
                PerMpStart();
                m_goCaster.transform.FindChild("LabelDmg").gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                PerHpStart();
            }
        }
    }

    private void PerMpStart()						// 初始化以某单位为施放目标的表演
    {
        // Uses the same skip as the HP phase; running out goes straight to End without applying
        // anything.
        while (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusMP[m_iCasterCpAffectIndex] == 0)
        {
            ++m_iCasterCpAffectIndex;
            if (6 <= m_iCasterCpAffectIndex)
            {
                m_ProgressState = ProgressState.End;
                m_iCasterCpAffectIndex = 0;
                m_fTimer = 0;
                m_goCaster.transform.FindChild("LabelDmg").gameObject.GetComponent<UILabel>().text = string.Empty;
                return;
            }
        }

        m_fTimer = 0;
        // MP changes show no effects; only the value is applied.
        if (0 == m_iCurrentMoveIndex)
        {
            m_goCaster.GetComponent<BattleUnit>().ChangeMp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusMP[m_iCasterCpAffectIndex]);
        }
        else
        {
            G_SkillMain gsm = new G_SkillMain();
            ScriptInfo.GetSkillMain(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex - 1].cbAction, ref gsm);
            m_goCaster.GetComponent<BattleUnit>().ChangeMp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iSkillStatusMP[m_iCasterCpAffectIndex]);
        }
    }

    private void ProgressMp()							// mp的进度控制
    {
        if (m_fTimeLength <= m_fTimer)
        {
            m_fTimer = 0;
            ++m_iCasterCpAffectIndex;
            if (m_iCasterCpAffectIndex >= 6)
            {
                // Leaving the MP phase sets End, and the End case then runs on the next Progress
                // call.
                m_ProgressState = ProgressState.End;
                m_iCasterCpAffectIndex = 0;
                m_goCaster.transform.FindChild("LabelDmg").gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                PerMpStart();
            }
        }
    }
} // class

/// <summary>
/// Ends on its first Progress call; Reset only clears the end flag.
/// </summary>
public class BattleProgressEnd : BattleProgressBase
{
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
} // class
