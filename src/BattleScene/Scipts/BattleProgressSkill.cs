/*
 * Plays one skill step of a replayed battle, frame by frame. Reset loads the caster for the fight
 * record at the given index. Each Progress call then advances a state machine from Move through
 * Action and, for skills with bullets, Bullet, to End, where EndProgress is called. m_fTimer goes
 * back to zero at each switch, so the 0.3 second move and flight times count from the start of a
 * stage. Animation-end callbacks, a coroutine and effect load callbacks set flags that the next
 * Progress call polls, while m_InitState reports when added effects and bullets have loaded.
 * Whether the caster stays put for a combo carries into the next Reset through m_bCasterCombo.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Reset must precede the Progress calls for each fight record, and Init must run first for the
/// combo indicator to be found. m_fTimer, m_iCurrentMoveIndex, m_bProgressEnd and EndProgress come
/// from the base class.
/// </summary>
public class BattleProgressSkill : BattleProgressBase
{
    /// <summary>
    /// Duration in seconds of the outbound walk, the return walk and every bullet flight. Speeds
    /// are distance divided by this, so a 6 unit gap gives 20 units per second.
    /// </summary>
    private const float m_fMoveTime = 0.3f;
    /// <summary>
    /// Only FlatStealth bullets use this: they start hidden and are shown once the flight timer
    /// passes it, 0.05 s before impact.
    /// </summary>
    private const float m_fMoveStealthTime = 0.25f;
    /// <summary>
    /// Compared with the ID of the equipment skill found for a failed action. Dark clears all equip
    /// skills, while any other ID takes the heraldry failure path.
    /// </summary>
    public enum EquipSkillType
    {
        Null,
        Dark,
        Light,
    }
    /// <summary>
    /// Phases of one skill; Progress dispatches on the current one every frame.
    /// </summary>
    private enum ProgressState
    {
        Move,
        Action,
        Bullet,
        End,
    }
    /// <summary>
    /// Three stages shared by the outbound and return moves: a one-shot start animation, a looping
    /// walk while the caster is translated, and a one-shot finish animation.
    /// </summary>
    private enum MoveState
    {
        S1,
        S2,
        S3
    }

    private ProgressState m_ProgressState;
    /// <summary>
    /// Phase that Action switches to once m_bActionEndTrigger is set: Bullet for skills with a
    /// bullet orbit, End otherwise or after a failed cast.
    /// </summary>
    private ProgressState m_NextProgressState;
    private GameObject m_goCaster;
    private GameObject m_goCasterSprite;
    /// <summary>
    /// Found by name in Init. It stays null when no such object exists, and ComboInfoRefresh then
    /// skips the display.
    /// </summary>
    private GameObject m_goBattleComboIndicator;
    /// <summary>
    /// Animation component of the caster sprite, or null when no sprite was passed, in which case
    /// SetAnimationSprite does nothing.
    /// </summary>
    private UISpriteAnimationEx m_spAnimation;
    /// <summary>
    /// True while the caster is away from home; the End phase keeps calling CasterMoveBack until
    /// this is cleared.
    /// </summary>
    private bool m_bCasterMove = false;
    /// <summary>
    /// Set when the caster finished a step and the next record by the same attacker also moves. It
    /// survives into the next Reset, so that step picks the _2 move animations and can skip a walk
    /// it does not need.
    /// </summary>
    private bool m_bCasterCombo = false;
    /// <summary>
    /// True when the outbound speed is large enough to count as a real move; a combo caster already
    /// standing at the destination skips the walk.
    /// </summary>
    private bool m_bCasterComboMove = false;
    /// <summary>
    /// Set once bullets reach their targets; after that the Bullet phase only waits for the hit
    /// effects to load.
    /// </summary>
    private bool m_bBulletHit = false;
    /// <summary>
    /// Outbound target and start positions in world space, both set by CasterMoveStart.
    /// </summary>
    private Vector3 m_MoveDest = Vector3.zero;
    private Vector3 m_MoveSource = Vector3.zero;
    /// <summary>
    /// Tracks effects and bullets added asynchronously, grouped by BattleInitState; the phases poll
    /// IsInitFinish on it before going on.
    /// </summary>
    public InitState m_InitState = new InitState();

    /// <summary>
    /// Shared by the outbound and return moves; each finish callback returns it to S1 for the next
    /// use.
    /// </summary>
    private MoveState   m_CasterMoveState = MoveState.S1;
    /// <summary>
    /// These flags make each stage start its animation only on the first frame it runs; the
    /// matching end callback or stage switch clears them.
    /// </summary>
    private bool m_bCasterMoveS1Init = false;
    private bool m_bCasterMoveS2Init = false;
    private bool m_bCasterMoveS3Init = false;
    /// <summary>
    /// Guards one-time setup, so CasterMoveStart and CasterMoveBackStart each run once per move.
    /// </summary>
    private bool m_bCasterMoveStart = false;
    private bool m_bCasterMoveBackS1Init = false;
    private bool m_bCasterMoveBackS2Init = false;
    private bool m_bCasterMoveBackS3Init = false;
    private bool m_bCasterMoveBackStart = false;
    /// <summary>
    /// m_bCasterActionStart makes CasterActionStart run once per Action phase. m_bActionNeedInit
    /// asks CasterAction to finish a no-bullet action once SkillAction effects have loaded.
    /// m_bActionEndTrigger, set by callbacks or WaitToNext, ends the phase.
    /// </summary>
    private bool m_bCasterActionStart = false;
    private bool m_bActionNeedInit = false;
    private bool m_bActionEndTrigger = false;
    private bool m_bCasterBulletStart = false;
    /// <summary>
    /// Velocity per second applied with Translate on each frame of a walk; the return walk reuses
    /// it.
    /// </summary>
    private Vector3 m_MoveDirection = Vector3.zero;
    /// <summary>
    /// Heraldry action object created by SetAnimationCaster; it is destroyed before a new one is
    /// spawned.
    /// </summary>
    private GameObject m_CasterHeraldry = null;
    /// <summary>
    /// One slot per battle position 0 to 9 for per-target bullets; Wave and HalfScreen bullets use
    /// slot 0 only. Directions are per-second velocities in each bullet's own axes.
    /// </summary>
    private GameObject[] m_goBullet = new GameObject[10];
    private Vector3[] m_BulletDirection = new Vector3[10];

    /// <summary>
    /// Looks up the combo display object once; ComboInfoRefresh needs it.
    /// </summary>
    public void Init()
    {
        m_goBattleComboIndicator = GameObject.Find("ComboIndicator");
    }

    /// <summary>
    /// Prepares one fight record: icmi indexes BattleMultiplayer.m_FightData, and
    /// BattleMain.m_SkillMain is read as the skill being played. A skill ID of 0 ends the step at
    /// once without touching the caster. The HP bar and name are hidden and buffs are cleared for
    /// the duration; the End phase restores them. m_bCasterCombo and m_bCasterMove are not reset
    /// here, so a combo from the previous step carries over.
    /// </summary>
    public void Reset(int icmi, ref GameObject goCaster, ref GameObject goCasterSprite)
    {
        if(BattleMain.m_SkillMain.iID == 0)
        {
            EndProgress();
            return;
        }
        m_bProgressEnd = false;
        m_iCurrentMoveIndex = icmi;
        m_goCaster = goCaster;
        m_goCasterSprite = goCasterSprite;
        if (m_goCasterSprite == null)
            m_spAnimation = null;
        else
        {
            m_spAnimation = m_goCasterSprite.GetComponent<UISpriteAnimationEx>();
        }
        m_goCaster.GetComponent<BattleUnit>().SetShowHPName(false);
        m_goCaster.GetComponent<BattleUnit>().ClearAffectedState(true); //隐藏角色身上的Buff特效；
        m_goCaster.GetComponent<BattleUnit>().ShowSkillName(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction);
        // Every skill starts in Move; CasterMoveStart decides whether any walk is needed.
        m_ProgressState = ProgressState.Move;
    }

    public void Progress()
    {
        // The timer runs across all phases, and each phase transition sets it back to 0.
        m_fTimer += Time.deltaTime;
        switch (m_ProgressState)
        {
            case ProgressState.Move:
                CasterMove();
                break;
            case ProgressState.Action:
                CasterAction();
                break;
            case ProgressState.Bullet:
                CasterBullet();
                break;
            case ProgressState.End:
                // End stays active while the caster walks back. CasterMoveBack clears
                // m_bCasterMove when it is done, and the next frame takes the else branch.
                if (m_bCasterMove)
                {
                    CasterMoveBack();
                }
                else
                {
                    //处理光环恢复的问题；
                    if (m_goCaster != null)
                    {
                        // After a combo the caster is still at the target, and m_bCasterCombo
                        // makes the buff refresh pass false.
                        BattleUnit bu = m_goCaster.GetComponent<BattleUnit>();
                        bu.SetShowHPName(true);
                        bu.RefreshAffectedStates(m_iCurrentMoveIndex, !m_bCasterCombo);//显示角色Buff刷新；
                        bu.ShowSkillName(0);
                        // Only the Light bit of the caster's heraldry effect is kept when setting
                        // its dead effect.
                        bu.SetHeraldryDeadEffect( bu.GetHeraldryEffect() & BattleUnit.HeraldryEffectType.Light );
                    }
                    EndProgress();
                }
                break;
        }
    }

    /// <summary>
    /// Works out where the caster walks to; skills with iMovement 0 cast in place and go straight
    /// to Action. For Wave bullets the destination is unit 2's attack point moved to x 0. Otherwise
    /// it depends on how many positions are flagged Screen in cbTarget. None gives the caster's own
    /// point and one gives that target. Five gives unit 2 when the last flagged index is below 5,
    /// or unit 7 otherwise. Any other count gives the last flagged target's point at unit 2's
    /// height, so flags at 6 and 8 give unit 8's x and z with unit 2's y.
    /// </summary>
    private void CasterMoveStart()
    {
        m_bCasterMoveStart = true;
        if (BattleMain.m_SkillMain.iMovement == 0)
        {
            m_bCasterMove = false;
            m_ProgressState = ProgressState.Action;
            m_fTimer = 0;
            return;
        }
        m_bCasterMove = true;
        m_goCaster.GetComponent<BattleUnit>().HeraldryEffectClear(true); //表示这个角色不是死亡取消光环，而是炸弹的释放取消，不能反馈魂値；
        m_MoveDest = Vector3.zero;
        // The source is the sprite's parent, the object that Translate moves. The caster object
        // itself stays at home and later serves as the return target.
        m_MoveSource = m_goCasterSprite.transform.parent.position;
        if (BattleMain.m_SkillMain.iBulletType == (int)CMD_BATTLE.BulletOrbitType.Wave)   //全体波平行的移动目标直接是中间；
        {
            m_MoveDest = BattleMain.m_goBattleUnit[2].transform.FindChild("AttackPoint").position;
            m_MoveDest.x = 0;
        }
        else
        {
            int iTargetCount = 0;
            int iSingleTarget = -1;
            for (int i = 0; i < 10; i++)
            {
                if ((int)(SkillTarget.Screen & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i]) != 0)
                {
                    ++iTargetCount;
                    iSingleTarget = i;
                }
            }
            switch (iTargetCount)
            {
                case 0:
                    m_MoveDest = m_goCaster.transform.FindChild("AttackPoint").position;
                    break;
                case 1:
                    m_MoveDest = BattleMain.m_goBattleUnit[iSingleTarget].transform.FindChild("AttackPoint").position;
                    break;
                case 5:
                    if (iSingleTarget < 5)
                        m_MoveDest = BattleMain.m_goBattleUnit[2].transform.FindChild("AttackPoint").position;
                    else
                        m_MoveDest = BattleMain.m_goBattleUnit[7].transform.FindChild("AttackPoint").position;
                    break;
                default:
                    m_MoveDest = BattleMain.m_goBattleUnit[iSingleTarget].transform.FindChild("AttackPoint").position;
                    m_MoveDest.y = BattleMain.m_goBattleUnit[2].transform.FindChild("AttackPoint").position.y;
                    break;
            }
        }
        // Dividing by the move time gives a speed that covers the gap in 0.3 s: from x -4 to x 2,
        // the x speed is 20 units per second.
        m_MoveDirection = (m_MoveDest - m_MoveSource) / m_fMoveTime;
        // A squared speed above 0.01 means more than 0.1 units per second, or about 0.03 units
        // over the move; anything smaller counts as no move for a combo caster.
        m_bCasterComboMove = 0.01f < m_MoveDirection.sqrMagnitude ? true : false;
    }

    /// <summary>
    /// Starts the one-shot animation weiyi_{movement}_{2 for a combo, else 1}_1 once; its end
    /// callback moves to S2.
    /// </summary>
    private void CasterMoveS1()
    {
        if (m_bCasterMoveS1Init == false)
        {
            m_bCasterMoveS1Init = true;
            OnAnimationEnd OAE = new OnAnimationEnd(CasterMoveS1End);
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_" + (m_bCasterCombo ? "2" : "1") + "_1", false, OAE);
        }
    }

    /// <summary>
    /// Resets the timer so the S2 walk measures its 0.3 s from here.
    /// </summary>
    private void CasterMoveS1End(GameObject go)
    {
        m_bCasterMoveS1Init = false;
        m_CasterMoveState = MoveState.S2;
        m_fTimer = 0;
    }

    /// <summary>
    /// Each frame moves the sprite's parent by speed times frame time until the timer reaches the
    /// move time. Stealth moves set the sprite alpha to 0 on entry and back to 1 when the walk
    /// ends. Translation happens before the time check, so the walk can overshoot by up to one
    /// frame's movement.
    /// </summary>
    private void CasterMoveS2()
    {
        if (m_bCasterMoveS2Init == false)
        {
            m_bCasterMoveS2Init = true;
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_"+(m_bCasterCombo?"2":"1")+"_2", true, null);
            if (BattleMain.m_SkillMain.iMovement == (int)SkillMove.Stealth)
            {
                m_goCasterSprite.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
            }
        }
        m_goCasterSprite.transform.parent.Translate(m_MoveDirection * Time.deltaTime);
        if (m_fTimer >= m_fMoveTime)
        {
            if (BattleMain.m_SkillMain.iMovement == (int)SkillMove.Stealth)
            {
                m_goCasterSprite.GetComponent<UISprite>().color = new Color(1,1,1,1);
            }
            m_fTimer = 0;
            m_CasterMoveState = MoveState.S3;
            m_bCasterMoveS2Init = false;
        }
    }

    /// <summary>
    /// One-shot finish animation; its callback ends the outbound move.
    /// </summary>
    private void CasterMoveS3()
    {
        if (m_bCasterMoveS3Init == false)
        {
            m_bCasterMoveS3Init = true;
            OnAnimationEnd OAE = new OnAnimationEnd(CasterMoveS3End);
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_" + (m_bCasterCombo ? "2" : "1") + "_3", false, OAE);
        }
    }

    /// <summary>
    /// Ends the outbound move: idle animation, S1 ready for the return trip, and the Action phase
    /// with a fresh timer. m_bCasterCombo is cleared here, since the combo move animations have
    /// been used. The MoveEffect child added by CasterMove is destroyed when the skill has a move
    /// effect.
    /// </summary>
    private void CasterMoveS3End(GameObject go)
    {
        SetAnimationSprite("daiji", true, null);
        m_CasterMoveState = MoveState.S1;
        m_fTimer = 0;
        m_ProgressState = ProgressState.Action;
        m_bCasterMoveStart = false;
        m_bCasterCombo = false;
        m_bCasterMoveS3Init = false;
        if (BattleMain.m_SkillMain.iMovementEffect != 0)
        {
            GameObject.Destroy(m_goCasterSprite.transform.parent.FindChild("MoveEffect").gameObject);
        }
    }

    /// <summary>
    /// Runs CasterMoveStart on the first frame of the phase. A combo caster whose destination is
    /// within the tiny threshold goes straight to Action, still flagged as moved, so End sends it
    /// home. With a move effect configured, the effect is spawned on the sprite's parent at z minus
    /// 1, and the stages wait until m_InitState reports MoveEffect finished.
    /// </summary>
    private void CasterMove()
    {
        if (m_bCasterMoveStart == false)
        {
            CasterMoveStart();
            if (m_bCasterMove)
            {
                if (m_bCasterCombo && !m_bCasterComboMove)
                {
                    m_fTimer = 0;
                    m_ProgressState = ProgressState.Action;
                    m_bCasterMoveStart = false;
                    return;
                }

                if (BattleMain.m_SkillMain.iMovementEffect != 0)
                {
                    Vector3 effectPos = new Vector3(m_goCasterSprite.transform.localPosition.x, m_goCasterSprite.transform.localPosition.y, m_goCasterSprite.transform.localPosition.z - 1.0f);
                    BattleMain.AddSkillEffect(m_goCasterSprite.transform.parent.gameObject, BattleMain.m_SkillMain.iMovementEffect, "MoveEffect", effectPos, m_InitState, BattleInitState.Normal, true);
                }
            }
        }
        if (m_InitState.IsInitFinish(BattleInitState.SkillEffect, "MoveEffect") == false)
            return;
        if (m_bCasterMove)
        {
            switch (m_CasterMoveState)
            {
                case MoveState.S1:
                    CasterMoveS1();
                    break;
                case MoveState.S2:
                    CasterMoveS2();
                    break;
                case MoveState.S3:
                    CasterMoveS3();
                    break;
            }
        }
        else
        {
            // Cast in place: go to Action with no walk and drop any combo flag carried from the
            // previous step.
            m_fTimer = 0;
            m_ProgressState = ProgressState.Action;
            m_bCasterMoveStart = false;
            m_bCasterCombo = false;
        }
    }

    /// <summary>
    /// Decides whether the caster stays where it is after this step. Returns false on the last
    /// frame or when the next record has a different attacker. Otherwise it returns true only when
    /// the next record's skill has a nonzero iMovement; for example, records 4 and 5 by one
    /// attacker, with record 5's skill at iMovement 1, give true.
    /// </summary>
    private bool CheckMoveCombo()
    {
        if (m_iCurrentMoveIndex == BattleMain.m_iNextBattleFrameSum - 1)
            return false;
        if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex + 1].cbAttackUser != BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAttackUser)
            return false;
        G_SkillMain GSM = new G_SkillMain();
        ScriptInfo.GetSkillMain(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex + 1].cbAction, ref GSM);
        if (GSM.iMovement != 0)//下一个动作是否需要回位（0：原位出招，1：默认连招，2：隐身连招）
            return true;
        return false;
    }

    /// <summary>
    /// Return stages always use the non-combo _1_ animations.
    /// </summary>
    private void CasterMoveBackS1()
    {
        if (m_bCasterMoveBackS1Init == false)
        {
            m_bCasterMoveBackS1Init = true;
            OnAnimationEnd OAE = new OnAnimationEnd(CasterMoveBackS1End);
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_1_1", false, OAE);
        }
    }
    private void CasterMoveBackS1End(GameObject go)
    {
        m_bCasterMoveBackS1Init = false;
        m_CasterMoveState = MoveState.S2;
        m_fTimer = 0;
    }

    private void CasterMoveBackS2()
    {
        if (m_bCasterMoveBackS2Init == false)
        {
            m_bCasterMoveBackS2Init = true;
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_1_2", true, null);
            if (BattleMain.m_SkillMain.iMovement == (int)SkillMove.Stealth)
            {
                m_goCasterSprite.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
            }
        }
        m_goCasterSprite.transform.parent.Translate(m_MoveDirection * Time.deltaTime);
        if (m_fTimer >= m_fMoveTime)
        {
            if (BattleMain.m_SkillMain.iMovement == (int)SkillMove.Stealth)
            {
                m_goCasterSprite.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            }
            m_fTimer = 0;
            m_CasterMoveState = MoveState.S3;
            m_bCasterMoveBackS2Init = false;
        }
    }

    private void CasterMoveBackS3()
    {
        if (m_bCasterMoveBackS3Init == false)
        {
            m_bCasterMoveBackS3Init = true;
            OnAnimationEnd OAE = new OnAnimationEnd(CasterMoveBackS3End);
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_1_3", false, OAE);
        }
    }
    /// <summary>
    /// Flips the parent's x scale back after CasterMoveBackStart mirrored it, forcing y and z scale
    /// to 1. Snaps the parent onto the caster's position, so frame-time overshoot from the walk
    /// does not build up. Clearing m_bCasterMove lets End finish on the next frame.
    /// </summary>
    private void CasterMoveBackS3End(GameObject go)
    {
        m_CasterMoveState = MoveState.S1;
        m_bCasterMoveBackS3Init = false;
        m_fTimer = 0;
        SetAnimationSprite("daiji", true, null);
        m_goCasterSprite.transform.parent.localScale = new Vector3(-m_goCasterSprite.transform.parent.localScale.x, 1, 1);
        m_goCasterSprite.transform.parent.position = m_goCaster.transform.position;
        m_bCasterMove = false;
        m_bCasterMoveBackStart = false;
    }

    /// <summary>
    /// Chooses between staying and returning. For a combo, a Combo effect is added on the sprite's
    /// parent under MoveBack, so CasterMoveBack waits for it. Otherwise the parent is mirrored to
    /// face back, the walk loop starts, and the speed is set to cover the way home in 0.3 s.
    /// </summary>
    private void CasterMoveBackStart()
    {
        m_bCasterMoveBackStart = true;
        m_bCasterCombo = CheckMoveCombo();
        if (m_bCasterCombo)
        {
            Vector3 vPos = new Vector3(m_goCasterSprite.transform.localPosition.x, m_goCasterSprite.transform.localPosition.y, m_goCasterSprite.transform.localPosition.z - 1);
            BattleMain.AddSkillEffect(m_goCasterSprite.transform.parent.gameObject, (int)SkillEffect.EffectName.Combo, "ComboEffect", vPos, m_InitState, BattleInitState.MoveBack, false);
        }
        else
        {
            m_goCasterSprite.transform.parent.localScale = new Vector3(-m_goCasterSprite.transform.parent.localScale.x, 1, 1);
            SetAnimationSprite("weiyi_" + BattleMain.m_SkillMain.iMovement + "_1_2", true, null);
            m_MoveDirection = (m_goCaster.transform.position - m_goCasterSprite.transform.parent.position) / m_fMoveTime;
        }
    }

    /// <summary>
    /// Once MoveBack effects have loaded, a combo caster is left where it stands: m_bCasterMove is
    /// cleared without walking, and m_bCasterCombo stays true for the next Reset. Otherwise the
    /// return runs through the same S1 to S3 stages as the outbound move.
    /// </summary>
    private void CasterMoveBack()
    {
        if (m_bCasterMoveBackStart == false)
        {
            CasterMoveBackStart();
        }
        if (m_InitState.IsInitFinish(BattleInitState.MoveBack) == false)
            return;
        if (m_bCasterCombo)
        {
            m_fTimer = 0;
            m_bCasterMove = false;
            m_bCasterMoveBackStart = false;
            return;
        }
        switch (m_CasterMoveState)
        {
            case MoveState.S1:
                CasterMoveBackS1();
                break;
            case MoveState.S2:
                CasterMoveBackS2();
                break;
            case MoveState.S3:
                CasterMoveBackS3();
                break;
        }
    }

    /// <summary>
    /// True if the position has any of the Combo, MP_Add, MP_Reduce or HP_Reduce flags. A targeted
    /// position with none of them and no HP or MP change is shown as a dodge.
    /// </summary>
    private bool IsAnyAffectedTarget(int iPosition)
    {
        return !(0 == ((SkillTarget.Combo | SkillTarget.MP_Add | SkillTarget.MP_Reduce | SkillTarget.HP_Reduce) & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[iPosition]));
    }
    /// <summary>
    /// Indexes 0 to 3 stand for MP_Add, MP_Reduce, HP_Reduce and Combo, and callers use the same
    /// index into BattleMain.m_SkillAffect; any other index returns false.
    /// </summary>
    private bool IsAffectedTarget(int iAffectIndex, int iPosition)
    {
        switch (iAffectIndex)
        {
            case 0:
                if ((int)SkillTarget.MP_Add == (SkillTarget.MP_Add & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[iPosition]))
                    return true;
                break;
            case 1:
                if ((int)SkillTarget.MP_Reduce == (SkillTarget.MP_Reduce & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[iPosition]))
                    return true;
                break;
            case 2:
                if ((int)SkillTarget.HP_Reduce == (SkillTarget.HP_Reduce & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[iPosition]))
                    return true;
                break;
            case 3:
                if ((int)SkillTarget.Combo == (SkillTarget.Combo & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[iPosition]))
                    return true;
                break;
        }
        return false;
    }
    /// <summary>
    /// Used for a failed cast: after waitTime seconds it ends the Action phase and sends the step
    /// to End, since no action animation callback will do so.
    /// </summary>
    private IEnumerator WaitToNext(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        m_bActionEndTrigger = true;
        m_NextProgressState = ProgressState.End;
    }
    /// <summary>
    /// Skill and role sounds play after their configured delays. The cast counts as a success when
    /// any position in cbTarget is nonzero, and the caster's heraldry count for this skill ID drops
    /// by 1 either way. On success the _a part of the action plays, and its end calls
    /// CasterActionHalf. When a skill effect is configured, the action waits for that effect to
    /// load and starts from its callback.
    /// </summary>
    private void CasterActionStart()
    {
        m_bCasterActionStart = true;
        OnAnimationEnd OAEActionHalf = new OnAnimationEnd(CasterActionHalf);
        if (BattleMain.m_SkillMain.iSkillSound != 0)
        {
            AudioMain.PlayDelaySoundAudio("BattleSfx/bsfx_" + BattleMain.m_SkillMain.iSkillSound, BattleMain.m_SkillMain.fSkillSoundDelay);
        }
        if (BattleMain.m_SkillMain.iRoleSound != 0)
        {
            AudioMain.PlayDelaySoundAudio("BattleSfx/bsfx_" + BattleMain.m_SkillMain.iRoleSound, BattleMain.m_SkillMain.fRoleSoundDelay);
        }

        bool isSkillSuccess = IsSkillSuccess(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex]);
        m_goCaster.GetComponent<BattleUnit>().ReduceHeraldryEffectNum(BattleMain.m_SkillMain.iID, 1);
        // Actions from 10100 up show a name ID that keeps the hundreds and adds 1 on success.
        // Action 10234 shows 10201 on success and 10200 on failure, at offset (0, -60, -5).
        if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction >= 10100)
        {
            int iIsSuccess = IsSkillSuccess(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex]) ? 1 : 0;
            m_goCaster.GetComponent<BattleUnit>().ShowSkillName(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction / 100 * 100 + iIsSuccess, new Vector3(0, -60f, -5f));
        }
        // A failed cast plays no action animation, so the 0.68 s coroutine is what ends the phase.
        // If the action has an equipment skill, a Dark one clears all of the caster's equipment
        // skills. Any other reduces the heraldry count with the failure state unless the caster
        // has the Light heraldry bit.
        if (!isSkillSuccess)
        {
            m_goCaster.GetComponent<BattleUnit>().StartCoroutine(WaitToNext(0.68f));
            G_EquipSkill GES = new G_EquipSkill();
            int iCount = ScriptInfo.GetEquipSkillBySkill(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction,ref GES);
            if (iCount > 0)
            {
                int iAID = GES.iID;
                switch (iAID)
                {
                    case (int)EquipSkillType.Dark:
                        m_goCaster.GetComponent<BattleUnit>().ClearAllEnquitSkill();
                        break;
                    default:
                        if ((m_goCaster.GetComponent<BattleUnit>().GetHeraldryEffect() & BattleUnit.HeraldryEffectType.Light) != BattleUnit.HeraldryEffectType.Light)
                        {
                            m_goCaster.GetComponent<BattleUnit>().ReduceHeraldryEffectNum(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAction, (int)BattleMultiplayer.EHeraldryEffectState.HESKillFailure);
                        }
                        break;
                }
            }
            m_goCaster.GetComponent<BattleUnit>().ClearAffectedState(true); //隐藏角色身上的Buff特效；
        }

        if (BattleMain.m_SkillMain.iSkillEffect != 0)
        {
            Vector3 vPos = new Vector3(m_goCasterSprite.transform.localPosition.x, m_goCasterSprite.transform.localPosition.y, m_goCasterSprite.transform.localPosition.z - 1);
            // isSkillSuccess and OAEActionHalf are captured, so the action starts only after the
            // effect's sprite has loaded.
            BattleMain.AddSkillEffect(m_goCasterSprite.transform.parent.gameObject, BattleMain.m_SkillMain.iSkillEffect, "SkillEffect", vPos, m_InitState, BattleInitState.SkillEffect, false, string.Empty, delegate(UIAtlas atlas, UISprite sp)
            {
                if (isSkillSuccess)
                    SetAnimationCaster(BattleMain.m_SkillMain.iSkillAction, "_a", false, OAEActionHalf);
            });
        }
        else
        {
            if (isSkillSuccess)
                SetAnimationCaster(BattleMain.m_SkillMain.iSkillAction, "_a", false, OAEActionHalf);
        }
    }
    /// <summary>
    /// Runs at the end of the _a part. Without a bullet, the results land now: each active unit
    /// gets its HP and MP change, and targeted units get sounds, text, effects and a buff refresh.
    /// m_bActionNeedInit then makes CasterAction finish the action once SkillAction effects have
    /// loaded. With a bullet, the _b part plays, the phase moves to Bullet, and the results land in
    /// CasterBulletHit.
    /// </summary>
    private void CasterActionHalf(GameObject go)
    {
        if (BattleMain.m_SkillMain.iBulletOrbit == (int)NullOrbit.NoBullet)
        {
            // Set even when no target effect is added, so the no-bullet finish runs once
            // SkillAction reports finished.
            m_bActionNeedInit = true;
            for (int i = 0; i < 10; i++)
            {
                GameObject goBU = BattleMain.m_goBattleUnit[i];
                if (goBU.GetComponent<BattleUnit>().IsActive())
                {
                    // HP and MP changes go to every active unit, targeted or not; the arrays hold
                    // signed changes, negative HP being damage.
                    goBU.GetComponent<BattleUnit>().ChangeHp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                    goBU.GetComponent<BattleUnit>().ChangeMp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceMP[i]);
                }
                // Positions with a zero target byte get no text, sound or effect.
                if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i] != 0)
                {
                    //处理伤害
                    BattleHitFx bhf = goBU.transform.FindChild("LabelDmg").GetComponent<BattleHitFx>();
                    if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] != 0
                        || BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceMP[i] != 0)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            if (IsAffectedTarget(j, i) && BattleMain.m_SkillAffect[j].iAudioEffect != 0)
                            {
                                AudioMain.PlayDelaySoundAudio("BattleSfx/bsfx_" + BattleMain.m_SkillAffect[j].iAudioEffect, BattleMain.m_SkillAffect[j].fAudioEffectDelay);
                            }
                        }

                        // Negative HP change is damage: the unit loops its hit animation until
                        // CasterActionLast returns it to idle. The text shows crit when the Crit
                        // flag is set, and the combo totals grow. The damage sum adds the negative
                        // value, so it builds up below zero.
                        if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] < 0)
                        {
                            for (int j = 0; j < 4; j++)
                            {
                                if (IsAffectedTarget(j, i))
                                {
                                    BattleMain.m_goBattleUnit[i].GetComponent<BattleUnit>().PlayHitSound(BattleMain.m_SkillAffect[j].fRoleHitSfxDelay);
                                }
                            }

                            goBU.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("shouji", true, null);
                            if ((int)SkillTarget.Crit != (SkillTarget.Crit & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i]))
                                bhf.SetFx(BattleHitFx.EHitFx.伤害, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                            else
                                bhf.SetFx(BattleHitFx.EHitFx.暴击, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                            BattleMain.m_iComboCount++;
                            BattleMain.m_iComboDmgSum += BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i];
                        }
                        else if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] > 0)//治疗技能,播放回血动画；
                        {
                            // GetCurrentHp is read after the ChangeHp call above; a unit still at
                            // 0 is revived with the heal amount.
                            bhf.SetFx(BattleHitFx.EHitFx.治疗, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                            if (goBU.GetComponent<BattleUnit>().GetCurrentHp() == 0)
                            {
                                goBU.GetComponent<BattleUnit>().Revive(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                            }

                        }
                        // For each affect type on this position, a visual effect is added on the
                        // unit's SpObj and a scene effect on the game panel. Both are registered
                        // under SkillAction, so the action finish waits for them.
                        for (int j = 0; j < 4; j++)
                        {
                            if (IsAffectedTarget(j, i))
                            {
                                if (BattleMain.m_SkillAffect[j].iVisualEffect != 0)
                                {
                                    m_bActionNeedInit = true;
                                    Vector3 vTargetEffectPos = new Vector3(0, 0, -1.0f);
                                    BattleMain.AddSkillEffect(goBU.transform.FindChild("SpObj").gameObject, BattleMain.m_SkillAffect[j].iVisualEffect, "TargetEffect", vTargetEffectPos, m_InitState, BattleInitState.SkillAction, false);
                                }
                                if (BattleMain.m_SkillAffect[j].iSceneEffect != 0)
                                {
                                    m_bActionNeedInit = true;
                                    Vector3 vTargetEffectPos = new Vector3(0, 0, -1.0f);
                                    // Copied so the load callback sees this loop's position; scene
                                    // effects for positions 0 to 4 are mirrored on x.
                                    int iPos = i;
                                    BattleMain.AddSkillEffect(GameObject.Find("AnchorCenter/PanelGame"), BattleMain.m_SkillAffect[j].iSceneEffect, "SceneEffect", vTargetEffectPos, m_InitState, BattleInitState.SkillAction, false, string.Empty, delegate(UIAtlas u,UISprite sp){
                                        if (iPos < 5)
                                            sp.transform.localScale = new Vector3( - sp.transform.localScale.x , sp.transform.localScale.y , sp.transform.localScale.z );
                                    });
                                }
                            }
                        }


                    }
                    else if (!IsAnyAffectedTarget(i))
                    {
                        // Targeted but with no HP or MP change and no affect flag, so the unit
                        // shows a dodge and makes its dodge move.
                        bhf.SetFx(BattleHitFx.EHitFx.闪避, 0);
                        goBU.GetComponent<BattleUnit>().DodgeMoveStart();
                    }
                    goBU.GetComponent<BattleUnit>().RefreshAffectedStates(m_iCurrentMoveIndex, false);  //刷新所有角色的AffectedState显示；

                }

            }

        }
        else
        {
            // Bullet skills: CasterAction switches to Bullet on its next check, while _b plays
            // without a callback.
            m_bActionEndTrigger = true;
            m_NextProgressState = ProgressState.Bullet;
            SetAnimationCaster(BattleMain.m_SkillMain.iSkillAction, "_b", false, null);
        }
    }
    /// <summary>
    /// Finishes a no-bullet action after its effects have loaded: it updates the combo display and
    /// sets End as the next phase. It then chains _b, CasterActionLast, _c and CasterActionEnd,
    /// whose trigger ends the phase.
    /// </summary>
    private void CasterActionHalfNoBulletEnd()
    {
        ComboInfoRefresh();
        m_NextProgressState = ProgressState.End;
        OnAnimationEnd OAEActionLast = new OnAnimationEnd(CasterActionLast);
        SetAnimationCaster(BattleMain.m_SkillMain.iSkillAction, "_b", false, OAEActionLast);
    }

    private void CasterActionLast(GameObject go)
    {
        //播放动作里的shouji，切换成daiji，动画或者粒子系统的固定时间是随着动作的播放结束的，和策划商量过，不会出现有顿挫；
        for (int i = 0; i < 10; i ++ )
        {
            // Only damaged units were put in the looping hit animation, so only they return to
            // idle.
            if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] < 0)
                BattleMain.m_goBattleUnit[i].transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("daiji", true, null);
        }
        OnAnimationEnd OAEActionEnd = new OnAnimationEnd(CasterActionEnd);
        SetAnimationCaster(BattleMain.m_SkillMain.iSkillAction, "_c", false, OAEActionEnd);
    }
    private void CasterActionEnd(GameObject go)
    {
        m_bActionEndTrigger = true;
    }
    /// <summary>
    /// Order matters: the start runs once, and the no-bullet finish fires once its effects are
    /// loaded. The end trigger, set by callbacks or WaitToNext, switches to m_NextProgressState
    /// with a fresh timer and re-arms the start flag for the next skill.
    /// </summary>
    private void CasterAction()
    {
        if (m_bCasterActionStart == false)
        {
            CasterActionStart();
        }
        if (m_bActionNeedInit && m_InitState.IsInitFinish(BattleInitState.SkillAction))
        {
            m_bActionNeedInit = false;
            CasterActionHalfNoBulletEnd();
        }
        if (m_bActionEndTrigger)
        {
            m_bActionEndTrigger = false;
            m_ProgressState = m_NextProgressState;
            m_bCasterActionStart = false;
            m_fTimer = 0;
        }

    }
    /// <summary>
    /// Spawns one bullet per position with the Affect flag, at the caster sprite's world position,
    /// parented to the caster's parent. When each bullet loads, it is turned toward its target and
    /// given a speed along its own x axis that reaches the target in 0.3 s. For isSealth the bullet
    /// starts hidden.
    /// </summary>
    private void CalBulletFlat(bool isSealth = false)
    {
        for (int i = 0; i < 10; i++)
        {
            if ((int)SkillTarget.Affect == (SkillTarget.Affect & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i]))
            {
                // Copied so each load callback keeps its own position.
                int index = i;
                GameObject goTarget;

                BattleMain.AddSkillBullet(m_goCaster.transform.parent.gameObject, BattleMain.m_SkillMain.iBulletOrbit, "SkillBullet", m_goCasterSprite.transform.position, m_InitState, BattleInitState.BulletMove, true, string.Empty, delegate(UIAtlas atlas, UISprite sp)
                {
                    goTarget = BattleMain.m_goBattleUnit[index];
                    m_goBullet[index] = sp.transform.parent.gameObject;
                    GameObject goBullet = m_goBullet[index];
                    sp.transform.parent.gameObject.SetActive(!isSealth);
                    // A caster at positive x shoots leftward: the bullet is mirrored on x, its
                    // angle is measured from the left vector, and the speed is negative x.
                    // Vector3.Angle is unsigned, so the sign comes from whether the target is
                    // above or below. On the left side, a target 45 degrees up gives a +45 degree
                    // turn about z.
                    if (m_goCaster.transform.position.x > 0)
                    {
                        float fRotateZ = Vector3.Angle(Vector3.left, goTarget.transform.position - goBullet.transform.position);
                        if (goTarget.transform.position.y > goBullet.transform.position.y)
                            fRotateZ = -fRotateZ;
                        goBullet.transform.localScale = new Vector3(-goBullet.transform.localScale.x, goBullet.transform.localScale.y, goBullet.transform.localScale.z);
                        goBullet.transform.Rotate(Vector3.forward, fRotateZ);
                        // Translate works in the bullet's own axes by default, so after the
                        // rotation an x-only speed points along the aim line. Its length is the
                        // distance to the target over 0.3 s.
                        m_BulletDirection[index] = new Vector3(-(goTarget.transform.position - goBullet.transform.position).magnitude, 0, 0) / m_fMoveTime;
                    }
                    else
                    {
                        float fRotateZ = Vector3.Angle(Vector3.right, goTarget.transform.position - goBullet.transform.position);
                        if (goTarget.transform.position.y < goBullet.transform.position.y)
                            fRotateZ = -fRotateZ;
                        goBullet.transform.Rotate(Vector3.forward, fRotateZ);
                        m_BulletDirection[index] = new Vector3((goTarget.transform.position - goBullet.transform.position).magnitude, 0, 0) / m_fMoveTime;
                    }
                    // Places the sprite at z -8 inside the bullet object.
                    sp.transform.localPosition = new Vector3(0f, 0f, -8f);
                });
            }
        }
    }
    /// <summary>
    /// Drops a bullet on each Affect position, starting 1 unit above the target, with a speed that
    /// reaches the target in 0.3 s.
    /// </summary>
    private void CalBulletDrop()
    {
        for (int i = 0; i < 10; i++)
        {
            if ((int)SkillTarget.Affect == (SkillTarget.Affect & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i]))
            {
                int index = i;
                Vector3 vStart = BattleMain.m_goBattleUnit[i].transform.position + new Vector3(0, 1f, 0);
                BattleMain.AddSkillBullet(m_goCaster.transform.parent.gameObject, BattleMain.m_SkillMain.iBulletOrbit, "SkillBullet", vStart, m_InitState, BattleInitState.BulletMove, true, string.Empty, delegate(UIAtlas atlas, UISprite sp)
                {
                    m_goBullet[index] = sp.transform.parent.gameObject;
                    m_BulletDirection[index] = (BattleMain.m_goBattleUnit[index].transform.position - m_goBullet[index].transform.position) / m_fMoveTime;
                });
            }
        }
    }
    /// <summary>
    /// Spawns one wave in slot 0 that crosses the field horizontally. For a caster at negative x it
    /// starts at x 0 at unit 2's height; otherwise at unit 7's height, mirrored. It heads for the x
    /// of the opposite side's unit, 7 or 2, in 0.3 s. A caster at x -3 with unit 7 at x 5 gives
    /// about 16.7 units per second.
    /// </summary>
    private void CalBulletWave()
    {
        BattleMain.AddSkillBullet(m_goCaster.transform.parent.gameObject, BattleMain.m_SkillMain.iBulletOrbit, "WaveBullet", Vector3.zero, m_InitState, BattleInitState.BulletMove, true, string.Empty, delegate(UIAtlas atlas, UISprite sp)
        {
            m_goBullet[0] = sp.transform.parent.gameObject;
            Vector3 vStart = Vector3.zero;
            if (m_goCaster.transform.position.x < 0)
            {
                vStart = BattleMain.m_goBattleUnit[2].transform.position;
            }
            else
            {
                vStart = BattleMain.m_goBattleUnit[7].transform.position;
                m_goBullet[0].transform.localScale = new Vector3(-m_goBullet[0].transform.localScale.x, m_goBullet[0].transform.localScale.y, m_goBullet[0].transform.localScale.z);
            }
            vStart.x = 0;
            m_goBullet[0].transform.position = vStart;
            m_BulletDirection[0] = (new Vector3(m_goCaster.transform.position.x < 0 ? BattleMain.m_goBattleUnit[7].transform.position.x : BattleMain.m_goBattleUnit[2].transform.position.x, m_goBullet[0].transform.position.y, m_goBullet[0].transform.position.z) - m_goBullet[0].transform.position) / m_fMoveTime;
        });
    }

    /// <summary>
    /// Adds one stationary bullet in slot 0 at local (0, 0, -1) under the caster's parent, mirrored
    /// for a caster at positive x. Its zero speed keeps it still during the 0.3 s flight, and
    /// CasterBulletHit does not destroy it.
    /// </summary>
    private void CalBulletHS()
    {
        Debug.Log("Bullet Half Screen");
        BattleMain.AddSkillBullet(m_goCaster.transform.parent.gameObject, BattleMain.m_SkillMain.iBulletOrbit, "SkillBullet", Vector3.zero, m_InitState, BattleInitState.BulletMove, false, string.Empty, delegate(UIAtlas atlas, UISprite sp)
        {
            m_goBullet[0] = sp.transform.parent.gameObject;
            m_goBullet[0].transform.localPosition = new Vector3(0f, 0f, -1f);
            if (m_goCaster.transform.position.x < 0)
            {
            }
            else
            {
                m_goBullet[0].transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            m_BulletDirection[0] = Vector3.zero;
        });
    }
    private void CalBulletFlatStealth()
    {
        for (int i = 0; i < 10; i++)
        {
            if ((int)SkillTarget.Affect == (SkillTarget.Affect & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i]))
            {
                BattleMain.AddSkillBullet(m_goCaster.transform.parent.gameObject, BattleMain.m_SkillMain.iBulletOrbit, "SkillBullet", Vector3.zero, m_InitState, BattleInitState.BulletMove, true, string.Empty, delegate(UIAtlas atlas, UISprite sp)
                {
                    GameObject goTarget = BattleMain.m_goBattleUnit[i];
                    m_goBullet[i] = sp.transform.parent.gameObject;
                    GameObject goBullet = m_goBullet[i];
                    if (m_goCaster.transform.position.x > 0)
                    {
                        float fRotateZ = Vector3.Angle(Vector3.left, goTarget.transform.position - goBullet.transform.position);
                        if (goTarget.transform.position.y > goBullet.transform.position.y)
                            fRotateZ = -fRotateZ;
                        goBullet.transform.localScale = new Vector3(-goBullet.transform.localScale.x, goBullet.transform.localScale.y, goBullet.transform.localScale.z);
                        goBullet.transform.Rotate(Vector3.forward, fRotateZ);
                        m_BulletDirection[i] = new Vector3(-(goTarget.transform.position - goBullet.transform.position).magnitude, 0, 0) / m_fMoveTime;
                    }
                    else
                    {
                        float fRotateZ = Vector3.Angle(Vector3.right, goTarget.transform.position - goBullet.transform.position);
                        if (goTarget.transform.position.y < goBullet.transform.position.y)
                            fRotateZ = -fRotateZ;
                        goBullet.transform.Rotate(Vector3.forward, fRotateZ);
                        m_BulletDirection[i] = new Vector3((goTarget.transform.position - goBullet.transform.position).magnitude, 0, 0) / m_fMoveTime;
                    }
                });
            }
        }
    }
    /// <summary>
    /// Picks the spawn method by the skill's bullet type; FlatStealth reuses the flat path with
    /// hidden bullets.
    /// </summary>
    private void CalculateBulletOrbits()
    {
        switch (BattleMain.m_SkillMain.iBulletType)
        {
            case (int)CMD_BATTLE.BulletOrbitType.Flat:
                CalBulletFlat();
                break;
            case (int)CMD_BATTLE.BulletOrbitType.Drop:
                CalBulletDrop();
                break;
            case (int)CMD_BATTLE.BulletOrbitType.Wave:
                CalBulletWave();
                break;
            case (int)CMD_BATTLE.BulletOrbitType.HalfScreen:
                CalBulletHS();
                break;
            case (int)CMD_BATTLE.BulletOrbitType.FlatStealth:
                CalBulletFlat(true);
                break;
        }
    }
    /// <summary>
    /// Runs once per Bullet phase; the hit flag is cleared before bullets are spawned.
    /// </summary>
    private void CasterBulletStart()
    {
        m_bCasterBulletStart = true;
        m_bBulletHit = false;
        CalculateBulletOrbits();
    }
    /// <summary>
    /// Waits for every bullet to load, then moves each one every frame. Once the timer passes 0.3 s
    /// the hit is applied once, and the phase waits for the BulletHit effects before switching to
    /// End.
    /// </summary>
    private void CasterBullet()
    {
        if (m_bCasterBulletStart == false)
        {
            CasterBulletStart();
        }
        if (m_InitState.IsInitFinish(BattleInitState.BulletMove) == false)
            return;
        if (m_bBulletHit)
        {
            if (m_InitState.IsInitFinish(BattleInitState.BulletHit) == false)
                return;
            m_bBulletHit = false;
            m_ProgressState = ProgressState.End;
            m_bCasterBulletStart = false;
            m_fTimer = 0;
        }
        else
        {
            //处理子弹轨迹；

            for (int i = 0; i < 10; i++)
            {
                if (null != m_goBullet[i])
                {
                    m_goBullet[i].transform.Translate(m_BulletDirection[i] * Time.deltaTime);
                    // Hidden stealth bullets appear after 0.25 s, for the last part of the flight.
                    if( m_fTimer > m_fMoveStealthTime && BattleMain.m_SkillMain.iBulletType == (int)CMD_BATTLE.BulletOrbitType.FlatStealth)
                        m_goBullet[i].SetActive(true);
                }
            }
            if (m_fTimer > m_fMoveTime)
            {
                m_bBulletHit = true;
                CasterBulletHit();
            }
        }
    }
    /// <summary>
    /// Applies the record's results when bullets land, like the no-bullet path of CasterActionHalf.
    /// Affect sounds play without delay, and for every affected position even with no HP or MP
    /// change. The hit animation plays once and effects are registered under BulletHit. Bullets
    /// other than HalfScreen are destroyed and their slots cleared, and the combo display is
    /// refreshed at the end.
    /// </summary>
    private void CasterBulletHit()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject goBU = BattleMain.m_goBattleUnit[i];
            if (goBU.GetComponent<BattleUnit>().IsActive())
            {
                goBU.GetComponent<BattleUnit>().ChangeHp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                goBU.GetComponent<BattleUnit>().ChangeMp(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceMP[i]);
            }
            if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i] != 0)
            {
                //处理伤害
                BattleHitFx bhf = goBU.transform.FindChild("LabelDmg").GetComponent<BattleHitFx>();
                    for (int j = 0; j < 4; j++)
                    {
                        if (IsAffectedTarget(j, i) && BattleMain.m_SkillAffect[j].iAudioEffect != 0)
                        {
                            AudioMain.PlayDelaySoundAudio("BattleSfx/bsfx_" + BattleMain.m_SkillAffect[j].iAudioEffect, 0);
                        }
                    }

                    if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] != 0
                        || BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceMP[i] != 0)
                    {
                    if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] < 0)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            if (IsAffectedTarget(j, i))
                            {
                                BattleMain.m_goBattleUnit[i].GetComponent<BattleUnit>().PlayHitSound(BattleMain.m_SkillAffect[j].fRoleHitSfxDelay);
                            }
                        }

                        goBU.transform.FindChild("SpObj/sp").gameObject.GetComponent<UISpriteAnimationEx>().SetCurSprite("shouji", false, null);
                        if ((int)SkillTarget.Crit != (SkillTarget.Crit & BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbTarget[i]))
                            bhf.SetFx(BattleHitFx.EHitFx.伤害, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                        else
                            bhf.SetFx(BattleHitFx.EHitFx.暴击, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                        BattleMain.m_iComboCount++;
                        BattleMain.m_iComboDmgSum += BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i];
                    }
                    else if (BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i] > 0)//治疗技能,播放回血动画；
                    {
                        bhf.SetFx(BattleHitFx.EHitFx.治疗, BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                        if (goBU.GetComponent<BattleUnit>().GetCurrentHp() == 0)
                        {
                            goBU.GetComponent<BattleUnit>().Revive(BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].iReduceHP[i]);
                        }
                    }

                    
                    for (int j = 0; j < 4; j++)
                    {
                        if (IsAffectedTarget(j, i))
                        {
                            if (BattleMain.m_SkillAffect[j].iVisualEffect != 0)
                            {
                                Vector3 vTargetEffectPos = new Vector3(0, 0, -1.0f);
                                BattleMain.AddSkillEffect(goBU.transform.FindChild("SpObj").gameObject, BattleMain.m_SkillAffect[j].iVisualEffect, "TargetEffect", vTargetEffectPos, m_InitState, BattleInitState.BulletHit, false);
                            }
                            if (BattleMain.m_SkillAffect[j].iSceneEffect != 0)
                            {
                                Vector3 vTargetEffectPos = new Vector3(0, 0, -1.0f);
                                int iPos = i;
                                BattleMain.AddSkillEffect(GameObject.Find("AnchorCenter/PanelGame"), BattleMain.m_SkillAffect[j].iSceneEffect, "SceneEffect", vTargetEffectPos, m_InitState, BattleInitState.BulletHit, false, string.Empty, delegate(UIAtlas u, UISprite sp)
                                {
                                    if (iPos < 5)
                                        sp.transform.localScale = new Vector3(-sp.transform.localScale.x, sp.transform.localScale.y, sp.transform.localScale.z);
                                });
                            }
                        }
                    }
                }
                else if(!IsAnyAffectedTarget(i))
                {
                    bhf.SetFx(BattleHitFx.EHitFx.闪避, 0);
                    goBU.GetComponent<BattleUnit>().DodgeMoveStart();
                }
                goBU.GetComponent<BattleUnit>().RefreshAffectedStates(m_iCurrentMoveIndex, false);  //刷新所有角色的AffectedState显示；

            }
            // Clearing the slot stops CasterBullet from moving a destroyed object in a later step.
            if (null != m_goBullet[i] && BattleMain.m_SkillMain.iBulletType != (int)CMD_BATTLE.BulletOrbitType.HalfScreen)
            {
                GameObject.Destroy(m_goBullet[i]);
                m_goBullet[i] = null;
            }
        }
        ComboInfoRefresh();
    }

    /// <summary>
    /// Shows the running combo once more than one hit has counted. The count and damage sum reset
    /// when the next record has another attacker, so a streak spans consecutive records by one
    /// attacker; on the last record they are left as they are.
    /// </summary>
    private void ComboInfoRefresh()
    {
        if (1 < BattleMain.m_iComboCount && null != m_goBattleComboIndicator)//判断：连击动画框只有在结果中启用；
        {
            m_goBattleComboIndicator.GetComponent<BattleComboIndicator>().SetData(BattleMain.m_iComboCount, BattleMain.m_iComboDmgSum);
        }
        if (m_iCurrentMoveIndex < BattleMain.m_iBattleTotalFrames - 1
            && BattleMultiplayer.m_FightData[m_iCurrentMoveIndex + 1].cbAttackUser != BattleMultiplayer.m_FightData[m_iCurrentMoveIndex].cbAttackUser)
        {
            BattleMain.m_iComboCount = 0;
            BattleMain.m_iComboDmgSum = 0;
        }
    }
    /// <summary>
    /// Does nothing when the caster has no animation component, and then the end callback is not
    /// registered either.
    /// </summary>
    private void SetAnimationSprite(string strCurSprite, bool isLoop, OnAnimationEnd onEnd)
    {
        if (null == m_spAnimation)
            return;
        m_spAnimation.SetCurSprite(strCurSprite, isLoop, onEnd);
    }

    /// <summary>
    /// Action IDs above 100 play on a separate heraldry object loaded from
    /// DynamicPrefabs/BattleCasterAction/ac_{id}, at 13 frames per second, with clip zongzuo plus
    /// suffix; any previous one is destroyed first. Lower IDs play dongzuo_{id}{suffix} on the
    /// caster sprite, so 7 and _a give dongzuo_7_a.
    /// </summary>
    private void SetAnimationCaster(int actionID, string index, bool isLoop, OnAnimationEnd onEnd)
    {
        if (100 < actionID)
        {
            if (null != m_CasterHeraldry)
            {
                GameObject.Destroy(m_CasterHeraldry);
            }
            BattleMain.AddSkillEffect(m_spAnimation.transform.parent.gameObject, "DynamicPrefabs/BattleCasterAction/ac_" + actionID, "CasterHeraldry", new Vector3(0f, 0f, -1f), null, BattleInitState.Normal, isLoop, "zongzuo" + index, delegate(UIAtlas atlas, UISprite sp)
            {
                sp.GetComponent<UISpriteAnimationEx>().mFPS = 13;
                sp.GetComponent<UISpriteAnimationEx>().SetCurSprite("zongzuo" + index, isLoop, onEnd);
                sp.GetComponent<UISpriteAnimationEx>().AniOnce();
                m_CasterHeraldry = sp.gameObject;
            });
        }
        else
        {
            SetAnimationSprite("dongzuo_" + actionID + index, isLoop, onEnd);
        }
    }

    /// <summary>
    /// Returns Light for every ID.
    /// </summary>
    public static EquipSkillType GetEquipSkillType(int ID)
    {
        return EquipSkillType.Light;
    }

    /// <summary>
    /// True when any of the ten target bytes is nonzero; an all-zero target list counts as a failed
    /// cast.
    /// </summary>
    public bool IsSkillSuccess(CMD_G_FightingSave fightingSave)
    {
        for (int i = 0; i < 10; i++)
        {
            if (fightingSave.cbTarget[i] != 0)
                return true;
        }
        return false;
    }


}
