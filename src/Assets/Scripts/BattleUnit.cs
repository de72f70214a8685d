/*
 * Drives one combatant's on-screen state in a battle: its sprite atlas, HP bar, the shared MP bar,
 * status and heraldry effects, the death fade and the dodge slide. LoadAtlas must come first; it
 * caches its arguments for Revive and finishes asynchronously in LoadAtlasFinish, which adds the
 * HP bar. SetMaxHpMp then sets the pools, and ChangeHp and ChangeMp change values that Update
 * eases the bars toward every frame. Positions up to 5 feed the left side's static HP totals and
 * higher positions the right's, so all units on a side share those totals. Heraldry effects come
 * from the 12 equipped-skill slots in m_EnuipSkillInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnit : MonoBehaviour
{
	private const float m_fDeadFadeSpeed = 1.0f;
	/// <summary>
	/// Pixels the sprite is pushed left when a dodge starts; Update slides it back to 0 over one
	/// second.
	/// </summary>
	private const float m_fDodgeDistance = 70.0f;

	private UIAtlas m_Atlas = null;
	private UISlider m_HpBar = null;
	/// <summary>
	/// Static, so every player unit shares the one MP bar that LoadAtlas finds by name.
	/// </summary>
	private static UISlider m_MpBar = null;
	private UILabel m_MpLabel = null;
	/// <summary>
	/// Values up to 5 count as the left side and higher ones as the right; RefreshAffectedStates
	/// treats it as 1-based.
	/// </summary>
	public int m_iPosition = 0;
	
	private int m_iHpMax = 0;
	private int m_iMpMax = 0;
	private int m_iHp = 0;
	private int m_iMp = 0;

	/// <summary>
	/// Side-wide HP sums shared by every unit: SetMaxHpMp builds the maxima, and ChangeHp keeps the
	/// current value and rate in step.
	/// </summary>
	public static int m_iLeftTotalHpMax = 0;
	public static int m_iLeftTotalHpCurrent = 0;
	public static float m_fLeftTotalHpRate = 1.0f;

	public static int m_iRightTotalHpMax = 0;
	public static int m_iRightTotalHpCurrent = 0;
	public static float m_fRightTotalHpRate = 1.0f;

	private bool m_bDead = false;
	private bool m_bPlayer = false;
	private int m_iPlayerClass = 0;
	private bool m_bActive = false;
	public UISprite m_SP = null;

	public UILabel m_LB = null;
	private UILabel m_lbSkillName = null;
	private float m_fSkillNameFadeTime = 0.0f;

	private GameObject m_goHPBar = null;

	private bool m_bDodgeMove = false;
	private float m_fDodgeTime = 0.0f;

	/// <summary>
	/// Bit flags, so a unit with both kinds reports LightAndDark (3).
	/// </summary>
	public enum HeraldryEffectType
	{
		Null = 0,
		Light = 1,
		Dark = 2,
		LightAndDark = Light | Dark,
	}

	public static readonly XMap<int, int> mHeraldryEffect = new XMap<int, int>
	{
		{
			(int)HeraldryEffectType.Light, 
			(int)SkillEffect.EffectName.HeraldryEffect_Light
		},
		{
			(int)HeraldryEffectType.Dark,
			(int)SkillEffect.EffectName.HeraldryEffect_Dark
		},
		{
			(int)HeraldryEffectType.LightAndDark,
			(int)SkillEffect.EffectName.HeraldryEffect_LightAndDark
		},
	};
	
	/// <summary>
	/// LightAndDark maps to the same dead effect as Dark in this table.
	/// </summary>
	public static readonly XMap<int, int> mHeraldryDeadEffect = new XMap<int, int>
	{
		{
			(int)HeraldryEffectType.Light, 
			(int)SkillEffect.EffectName.HeraldryDeadEffect_Light
		},
		{
			(int)HeraldryEffectType.Dark,
			(int)SkillEffect.EffectName.HeraldryDeadEffect_Dark
		},
		{
			(int)HeraldryEffectType.LightAndDark,
			(int)SkillEffect.EffectName.HeraldryDeadEffect_Dark
		},
	};
	
	/// <summary>
	/// Status IDs already shown, so each one gets its effect only once.
	/// </summary>
	private List<int> m_AffectedState = new List<int>();
	/// <summary>
	/// Heraldry effect objects, filled by the AddEffectObject callback and destroyed by
	/// HeraldryEffectClear.
	/// </summary>
	private List<GameObject> m_goHeraldryAffected = new List<GameObject>();
	
	/// <summary>
	/// Twelve equipped-skill slots: iSkillEquip holds skill IDs and iSkillCount the matching
	/// remaining counts.
	/// </summary>
	public EnuipSkillInfo m_EnuipSkillInfo = new EnuipSkillInfo()
	{
		iSkillCount = new int[12],
		iSkillEquip = new int[12],
	};
	
	void Start () {}
	
	private string m_szHitSoundPath = string.Empty;
	public void LoadHitSound(string szPath)
	{
		m_szHitSoundPath = szPath;
	}
	
	/// <summary>
	/// Needs LoadHitSound first; with no path set it only logs a warning.
	/// </summary>
	public void PlayHitSound(float fDelay)
	{
		if(!string.IsNullOrEmpty(m_szHitSoundPath))
		{
			
			AudioMain.PlayDelaySoundAudio(m_szHitSoundPath, fDelay);
		}
		else
		{
			Debug.LogWarning("hit sound path not set!");	
		}
	}
	
	
	public void SetShowHPName(bool bShow)
	{
		if(null != m_LB)
		{
			m_LB.gameObject.SetActive(bShow);
		}
		
		if(null != m_goHPBar)
		{
			m_goHPBar.SetActive(bShow);
		}
	}
	public void DodgeMoveStart()
	{
		m_bDodgeMove = true;
		m_fDodgeTime = 1.0f;
	}
	
	void Update ()
	{
		if(null != m_lbSkillName)
		{
			m_fSkillNameFadeTime += Time.deltaTime;
			m_lbSkillName.transform.localPosition += new Vector3(0.0f, Time.deltaTime * 25.0f, 0.0f);
			m_lbSkillName.color -= new Color(0.0f, 0.0f, 0.0f, Time.deltaTime * 0.667f);
			if(m_fSkillNameFadeTime > 1.5f)
			{
				m_fSkillNameFadeTime = 0.0f;
				Destroy(m_lbSkillName.gameObject);
				m_lbSkillName = null;
			}
		}
		
		// Dead units lose 1 alpha per second, so they are gone after one second.
		if( m_bDead )
		{
			m_SP.alpha -= m_fDeadFadeSpeed * Time.deltaTime;
			m_LB.alpha -= m_fDeadFadeSpeed * Time.deltaTime;
			
			// With Light or Dark heraldry the body darkens instead: RGB drops each frame, and
			// because the subtraction also takes 1 from alpha, alpha is set back to 1 so the unit
			// stays visible.
			if(IsHeraldryEffectValid((int)HeraldryEffectType.Dark)
			   || IsHeraldryEffectValid((int)HeraldryEffectType.Light))
			{
				m_SP.color -= new Color(m_fDeadFadeSpeed * Time.deltaTime,m_fDeadFadeSpeed * Time.deltaTime,m_fDeadFadeSpeed * Time.deltaTime,1);
				m_SP.alpha = 1.0f;
				m_LB.alpha = 1.0f;
			}
		}
		
		if( m_bDodgeMove )
		{
			m_fDodgeTime -= Time.deltaTime;
			// x = -time × 70, so the sprite jumps to -70 and eases back; after 0.5 s it sits at
			// -35.
			transform.FindChild("SpObj/sp").localPosition = new Vector3(-m_fDodgeTime * m_fDodgeDistance, 0, 0);
			if( m_fDodgeTime < 0 )
			{
				m_fDodgeTime = 0;
				m_bDodgeMove = false;
			}
		}
		
		if( m_bActive || m_bDead )
		{
			RefreshHpDisplay();
			if( m_bPlayer )
			{
				RefreshMpDisplay();
			}
		}
	}
	/// <summary>
	/// Arguments of the last LoadAtlas call, kept so Revive can reload the same unit and
	/// LoadAtlasFinish can read the name and path.
	/// </summary>
	string sPath;
	bool bplayer ;
	string sName;
	int iplayerClass ;
	/// <summary>
	/// Blanks the unit: drops status and heraldry effects, hides sprite and label, releases the
	/// atlas and destroys the HP bar.
	/// </summary>
	public void ClearAtlas() 
	{
		ClearAffectedState(true);
		m_SP.alpha = 0.0f;
		m_LB.alpha = 0.0f;
		m_Atlas = null;
		m_SP.atlas = null;
		if(null != m_goHPBar)
		{
			Destroy(m_goHPBar);
			m_goHPBar = null;
			m_HpBar = null;
		}
	}
	
	/// <summary>
	/// Resets the unit to alive and fully visible, then loads the atlas asynchronously; sprite
	/// setup, the HP bar and the optional func callback all happen later in LoadAtlasFinish,
	/// possibly after this method returns.
	/// </summary>
	public void LoadAtlas(string szPath, bool bPlayer, string szName, int iPlayerClass = 0, BattleMain.DelegateFinish func = null)
	{
	   sPath = szPath;
		bplayer = bPlayer;
		sName = szName;
		iplayerClass = iPlayerClass;
		ClearAffectedState(true);
		
		m_bDead = false;
		
		m_SP.alpha = 1.0f;
		m_LB.alpha = 1.0f;
		m_SP.color = new Color(1.0f,1.0f,1.0f);
		m_bActive = true;
		m_bPlayer = bPlayer;
		m_iPlayerClass = iPlayerClass;
		
		if( m_bPlayer )
		{
			if(null == m_MpBar)
			{
				m_MpBar = GameObject.Find("PlayerMpBar").GetComponent<UISlider>();
			}
			
			m_MpBar.foreground.GetComponent<UISpriteAnimationEx>().SetDefaultSprite("win_nengliangtiao");
			m_MpLabel = m_MpBar.transform.FindChild("Label").GetComponent<UILabel>();
		}
      Debug.Log(szPath);
		
		AssetBundleLoader.LoadAtlas(szPath,null,( atlas,  sprite)=>{
				LoadAtlasFinish(atlas,func);
				});
		
	}
	
	void LoadAtlasFinish(UIAtlas atlas, BattleMain.DelegateFinish func = null)
	{
      Debug.Log(sPath);
		m_Atlas = atlas;
		// The HP bar is added even when the atlas failed to load.
		AddHpBar();
		if(null != m_LB) 
		{
			m_LB.text = sName;
		}
		else
		{
			Debug.LogError("m_LB null:" + sName);
		}
		if(null != m_Atlas)
		{
			Transform SPTransform = transform.FindChild("SpObj/sp");
			UISprite SP = SPTransform.GetComponent<UISprite>();
			SP.atlas = m_Atlas;
			// Lower units draw in front: y = -2 gives depth 20, and y = 1 gives -10.
			SP.depth = (int)(-transform.position.y * 10);
			SP.MakePixelPerfect();
			SP.pivot = UIWidget.Pivot.Center;
			SPTransform.GetComponent<UISpriteAnimationEx>().mFPS = 11;
			SPTransform.localPosition = Vector3.zero;
		}
		else
		{
			Debug.LogError("err: path=" + sPath);
		}
		
		if(null != func)
		{
			func();
		}
	}
	
	void AddHpBar()
	{
		// In world-boss PVE the right side (positions above 5) gets no HP bar, so m_HpBar stays
		// null and RefreshHpDisplay skips it.
		if(BattleMain.m_BattleType == BattleMain.BattleType.WorldBossPVE && m_iPosition > 5)
		   {
		       return;
		   }
		// Asynchronous: m_HpBar is null until this callback runs.
		AssetBundleLoader.AddChild(gameObject, "DynamicPrefabs/BattleUnit/HpBar",null, (GameObject go)=>{
			m_goHPBar = go;
			m_HpBar = m_goHPBar.GetComponent<UISlider>();
			m_goHPBar.transform.localScale = Vector3.one;
			m_goHPBar.transform.localPosition = new Vector3(-35,-45,-0.05f);
			});	
	}
	
	/// <summary>
	/// Reloads with the cached LoadAtlas arguments. Death left m_iHp at 0, so ChangeHp(hp) brings
	/// it to exactly hp (1 by default) and adds that much back into the side total.
	/// </summary>
	public void Revive(int hp = 1)
	{
		LoadAtlas(sPath, bplayer, sName, iplayerClass, null);
		m_bDead = false;
		m_bActive = true;
		Debug.LogError("revive : hp = " + hp + ".. " + sPath);
		m_HpBar.sliderValue = 0.0f;
		ChangeHp(hp);
		ChangeMp(0);
	}
	
	
	public int GetPosition()
	{
		return m_iPosition;
	}
	
	public int GetCurrentHp()
	{
		return m_iHp;
	}
	
	/// <summary>
	/// Call after LoadAtlas, since m_bPlayer and m_MpBar come from it. Each call adds iHp to its
	/// side's max and resets that side's current HP to the max, so each unit should be set once; on
	/// the right, a positive BattleMain.m_TotalHp replaces the sum with those shared values.
	/// </summary>
	public void SetMaxHpMp(int iHp, int iMp, int iInitMp)
	{
		if(0 >= iHp)
		{
			Debug.LogError("max hp <= 0");
		}
		
		m_iInitMp = iInitMp;
		
		if(m_iPosition <= 5)
		{
			m_iLeftTotalHpMax += iHp;
			m_iLeftTotalHpCurrent = m_iLeftTotalHpMax;
		}
		else if(BattleMain.m_TotalHp > 0)
		{
			m_iRightTotalHpMax = BattleMain.m_TotalHp;
			m_iRightTotalHpCurrent = BattleMain.m_CurHp;
		}
		else
		{
			m_iRightTotalHpMax += iHp;
			m_iRightTotalHpCurrent = m_iRightTotalHpMax;
		}
		
		if(m_bPlayer && null != m_MpBar)
		{
			GameObject goBattleMain = GameObject.Find("BattleMain");
			if(null != goBattleMain)
			{
				// The skill panel shows only when the player has an MP pool.
				goBattleMain.GetComponent<BattleMain>().m_goSkillSet.SetActive((0 < iMp));
			}
		}
		m_iHpMax = iHp;
		m_iHp = m_iHpMax;
		m_iMpMax = iMp;
		m_iMp = iInitMp;
		
		if(m_bPlayer && 0 < m_iMpMax)
		{
			m_MpBar.sliderValue = 1.0f * m_iMp / m_iMpMax;	
		}
		
		
		// Zero-change calls refresh the side rate, the full-MP effect and the label without
		// altering the values.
		ChangeHp(0);
		ChangeMp(0);
		
	}
	
	
	private int m_iInitMp;
	
	/// <summary>
	/// Restores the starting MP given to SetMaxHpMp and refreshes the effect and label.
	/// </summary>
	public void ResetMp()
	{
		m_iMp = m_iInitMp;
		ChangeMp(0);
	}
	
	public int GetHp()
	{
		return m_iHp;
	}
	
	/// <summary>
	/// iValue is signed: negative for damage, positive for healing. iLostHp becomes the change
	/// actually applied after clamping, and only that reaches the side total.
	/// </summary>
	public void ChangeHp(int iValue)
	{
		m_iHp += iValue;
		int iLostHp = iValue;
		if(m_iHp > m_iHpMax) 
		{
			// Overheal example: hp 80 of 100 plus 30 gives 110, so the applied change is 100 - 80
			// = 20.
			iLostHp = m_iHpMax - (m_iHp - iValue);
			m_iHp = m_iHpMax;
		}
		
		if(0 >= m_iHp) 
		{
			// Overkill example: hp 10 minus 30 gives -20, so the applied change is -30 - (-20) =
			// -10 and the side loses only 10.
			iLostHp = iValue - m_iHp;
			m_iHp = 0;
			
			SetDead();
		}
			
		
		// A side max of 0 skips the update, so the division never sees zero.
		if(m_iPosition <= 5 )
		{
			if(0 != m_iLeftTotalHpMax)
			{
				m_iLeftTotalHpCurrent += iLostHp;
				m_fLeftTotalHpRate = (float)m_iLeftTotalHpCurrent / m_iLeftTotalHpMax;
			}
		}
		else
		{
			if(0 != m_iRightTotalHpMax)
			{
				m_iRightTotalHpCurrent += iLostHp;
				m_fRightTotalHpRate = (float)m_iRightTotalHpCurrent / m_iRightTotalHpMax;
			}
		}
		
	}
	
	private void RefreshHpDisplay ()
	{
		if(null != m_HpBar)
		{
			// Moves half the remaining gap each frame: going from 1.0 toward 0.5 it reads 0.75,
			// then 0.625.
			m_HpBar.sliderValue += (1.0f * m_iHp / m_iHpMax - m_HpBar.sliderValue) / 2f;
		}
	}
	
	/// <summary>
	/// Units without an MP pool ignore MP. The full check runs before the clamp at 0, and m_iMp has
	/// no upper clamp, so the label can read 120/100 while RefreshMpDisplay caps the bar at full.
	/// </summary>
	public void ChangeMp(int iValue) 
	{
		if(0 >= m_iMpMax)
		{
			return;
		}
		
		m_iMp += iValue;
		if(m_iMp >= m_iMpMax)
		{
			Transform FullMpEffect = transform.FindChild("SpObj/FullMpEffect");
			// The lookup by name keeps at most one looping effect, and dead units get no new one.
			if(null == FullMpEffect && !m_bDead)
			{
				BattleMain.AddSkillEffect(transform.FindChild("SpObj").gameObject, (int)SkillEffect.EffectName.FullMpLoopEffect, "FullMpEffect", new Vector3(0, 0, -1.0f));
			}
		}
		else
		{
			Transform FullMpEffect = transform.FindChild("SpObj/FullMpEffect");
			if(null != FullMpEffect)
			{
				Destroy(FullMpEffect.gameObject);
			}
		}
		
		if(0 > m_iMp)
		{
			m_iMp = 0;
		}
		
		if(null != m_MpLabel && m_bPlayer)
		{
			m_MpLabel.text = m_iMp + "/" + m_iMpMax;
			
			if(m_iMp >= m_iMpMax)
			{
				if(null != m_MpBar)
				{
					m_MpBar.foreground.GetComponent<UISpriteAnimationEx>().SetCurSprite("maqitx_", true);
				}
			}
			else if(null != m_MpBar)
			{
				m_MpBar.foreground.GetComponent<UISpriteAnimationEx>().SetCurSprite("win_nengliangtiao", true);
			}
		}
			
	}
	
	/// <summary>
	/// Chooses which skill name to show: 0 shows nothing. Equip skills use their ID divided by 100,
	/// e.g. 12345 gives 123. Other skills show nothing when the class is 0 or the ID equals (class
	/// - 1) × 20 + 1, e.g. 41 for class 3.
	/// </summary>
	public void ShowSkillName(int iSkillID)
	{
		if(0 == iSkillID)
		{
			return;
		}
		
		G_SkillMain skillmain = new G_SkillMain();
		ScriptInfo.GetSkillMain(iSkillID, ref skillmain);
		
		G_EquipSkill equipSkill = new G_EquipSkill();
		if(ScriptInfo.GetEquipSkillBySkill(iSkillID, ref equipSkill) > 0)
		{
			iSkillID /= 100;
		}
		else if(m_iPlayerClass == 0 || (m_iPlayerClass-1)*20 +1 == iSkillID)
		{
			return;
		}
		
		ShowSkillName(iSkillID,new Vector3(0, 0, -15f));
	}
	
	/// <summary>
	/// Builds a sprite under AnchorCenter/PanelUI in two asynchronous steps, loads that skill's
	/// text atlas, starts it fully transparent and attaches SkillTextFx. A missing atlas is logged,
	/// but the object is still placed.
	/// </summary>
	public void ShowSkillName(int iSkillID,Vector3 pos)
	{
		AssetBundleLoader.AddChild(GameObject.Find("AnchorCenter/PanelUI"),"DynamicPrefabs/SimpleSprite",null, (GameObject go)=>{
			GameObject goSkillText = go;
			goSkillText.name = "SkillText";
			AssetBundleLoader.LoadAtlas("DynamicPrefabs/SkillText/sktxt_" + iSkillID,null,(UIAtlas atlas, UISprite sp)=>{
				goSkillText.GetComponent<UISprite>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				if(atlas != null)
				{
					goSkillText.GetComponent<UISprite>().atlas = atlas;
				}
				else
				{
					Debug.LogError("技能名字找不到： id="+iSkillID);
				}
				goSkillText.transform.localPosition = pos;
					goSkillText.GetComponent<UISprite>().MakePixelPerfect();
					goSkillText.AddComponent<SkillTextFx>();
				});	
			});	
		
	}
	
	private void RefreshMpDisplay ()
	{
		if(null != m_MpBar && 0 < m_iMpMax)
		{
			// Moves a fifth of the gap per frame, with the ratio capped at 1 so overfull MP shows
			// a full bar.
			m_MpBar.sliderValue += ((1.0f * (m_iMp > m_iMpMax ? m_iMpMax : m_iMp)/ m_iMpMax - m_MpBar.sliderValue) / 5f);
		}
	}
	
	public bool IsActive()
	{
		return m_bActive;
	}
	
	/// <summary>
	/// Teardown runs only on the first death of an active unit: it clears statuses, removes the HP
	/// bar, marks the unit dead and starts the heraldry dead effect. The full-MP effect is removed
	/// on every call.
	/// </summary>
	void SetDead ()
	{
		Debug.Log("dead:" + m_iPosition); 
		
		if(m_bActive && !m_bDead)
		{
			m_bActive = false;
			
			ClearAffectedState();
			
			if(null != m_goHPBar)
			{
				Destroy(m_goHPBar);
				m_goHPBar = null;
				m_HpBar = null;
			}
			
			m_bDead = true;
			SetHeraldryDeadEffect(GetHeraldryEffect());
		}
		
		Transform FullMpEffect = transform.FindChild("SpObj/FullMpEffect");
		if(null != FullMpEffect)
		{
			Destroy(FullMpEffect.gameObject);
		}
		
	}
	
	/// <summary>
	/// Each position owns six status slots in cbStatus, from (position - 1) × 6 to 5 past that;
	/// position 3 reads 12 to 17. Zero slots are skipped, and states are only added here, never
	/// removed.
	/// </summary>
	public void RefreshAffectedStates(int iCurMoveIndex, bool flag = false)
	{
		for(int i = 0; i < 6; i++)
		{
			int iState = BattleMultiplayer.m_FightData[iCurMoveIndex].cbStatus[(this.m_iPosition-1)*6+i];
			if(0 != iState)
			{
				AppendAffectedState(iState);
			}
		}
		
		if(flag) SetHeraldryEffect();
	}
	
	void AppendAffectedState(int iState)
	{
		if(m_bDead)
		{
			Debug.LogWarning("WTF:" + m_iPosition);
		}
		
		// Zero IDs, dead units and repeats are ignored, so each status gets a single effect.
		if(0 == iState || m_bDead)
		{
			return;
		}
		
		if(!m_AffectedState.Contains(iState))
		{
			m_AffectedState.Add(iState);
			
			G_SkillAffect skillAffect = new G_SkillAffect();
			ScriptInfo.GetSkillAffectData(iState, ref skillAffect);
			
			if(skillAffect.iSubEffectID != 0)
			{
				BattleMain.AddSkillEffect(transform.FindChild("SpObj").gameObject, skillAffect.iSubEffectID, "AffectedEffect", new Vector3(0, 0, -1.0f));
			}
		}
	}
	
	/// <summary>
	/// Only forgets the ID; any effect object it spawned stays until ClearAffectedState.
	/// </summary>
	public void RemoveAffectedState(int iState)
	{
		if(m_AffectedState.Contains(iState))
		{
			m_AffectedState.Remove(iState);
		}
	}
	
	/// <summary>
	/// Children are gathered first and destroyed after the loop, so the child list isn't changed
	/// while it is walked. A true flag also removes heraldry effects.
	/// </summary>
	public void ClearAffectedState(bool flag = false)
	{
		m_AffectedState.Clear();
		
		Transform SpObjTransform = transform.FindChild("SpObj");
		List<GameObject> RemoveObjectSet = new List<GameObject>();
		
		foreach(Transform childTransform in SpObjTransform)
		{
			if(childTransform.name == "AffectedEffect")
			{
				RemoveObjectSet.Add(childTransform.gameObject);
			}
		}
		
		foreach(GameObject go in RemoveObjectSet)
		{
			Destroy(go);
		}
		
		RemoveObjectSet.Clear();
		
		if(flag) HeraldryEffectClear();
	}
	
	/// <summary>
	/// Replaces any current heraldry effect; dead units and units without heraldry end up with
	/// none.
	/// </summary>
	public void SetHeraldryEffect()
	{
		HeraldryEffectClear(false);

		if(m_bDead)
			return;

		HeraldryEffectType type = GetHeraldryEffect();

		if(type == HeraldryEffectType.Null)
			return;

		if(mHeraldryEffect.ContainsKey((int)type))
		{
			AddEffectObject(mHeraldryEffect[(int)type]);
		}
		else
		{
			Debug.LogError("纹章状态找不到; " + type);
		}
	}
	
	public void HeraldryEffectClear(bool flag = true)
	{
		// Null entries are skipped for objects already destroyed.
		foreach(GameObject obj in m_goHeraldryAffected)
		{
			if(obj != null)
				Destroy(obj);
		}
		
		m_goHeraldryAffected.Clear();
	}

	/// <summary>
	/// ORs one bit per equipped skill across all 12 slots: equip-skill iID 1 adds Dark and 2 adds
	/// Light, so having both gives LightAndDark; other IDs add nothing.
	/// </summary>
	public HeraldryEffectType GetHeraldryEffect()
	{
		int effect = (int)(HeraldryEffectType.Null);

		for(int iSkillSlot = 0; iSkillSlot < 12; iSkillSlot++)
		{
			G_EquipSkill equipSkill = new G_EquipSkill();
			if(ScriptInfo.GetEquipSkillBySkill(m_EnuipSkillInfo.iSkillEquip[iSkillSlot], ref equipSkill) > 0)
			{
				switch(equipSkill.iID)
				{
				case 1:
					effect |= (int)HeraldryEffectType.Dark;
					break;
				case 2:
					effect |= (int)HeraldryEffectType.Light;
					break;
				}
			}
		}

		return (HeraldryEffectType)effect;
	}
	private void AddEffectObject(int effectID)
	{	   
		// The callback records the spawned object so HeraldryEffectClear can remove it later.
		BattleMain.AddSkillEffect(transform.FindChild("SpObj").gameObject, effectID, "AffectedEffect", new Vector3(0, 0, -1.0f), null, BattleInitState.Normal, true,string.Empty,delegate(UIAtlas atlas, UISprite sp){
            m_goHeraldryAffected.Add(sp.gameObject);
			});
	}
	
	/// <summary>
	/// Replaces both arrays with fresh 12-slot ones and copies at most 12 entries, the count set by
	/// iSkillEquip's length; if either source array is null, every slot stays 0.
	/// </summary>
	public void SetHeraldryData(EnuipSkillInfo info, bool isSetEffect = true)
	{
		m_EnuipSkillInfo.iSkillCount = new int[12];
		m_EnuipSkillInfo.iSkillEquip = new int[12];
		
		if(info.iSkillCount != null && info.iSkillEquip != null)
		{
			int min = info.iSkillEquip.Length > 12  ?  12 : info.iSkillEquip.Length;
			
			for(int i = 0; i < min; i ++)
			{
				m_EnuipSkillInfo.iSkillEquip[i] = info.iSkillEquip[i];
			}
			
			for(int i = 0; i < min; i ++)
			{
				m_EnuipSkillInfo.iSkillCount[i] = info.iSkillCount[i];
			}
		}
		else
		{
			Debug.LogError("enuip skill is not init");
		}
		
		if(isSetEffect)
			SetHeraldryEffect();
	}
	
	/// <summary>
	/// Count from the last slot holding skillID, or 0 when no slot does.
	/// </summary>
	public int GetHeraldryEffectNum(int skillID)
	{
		int num = 0;
		
		for( int i = 0 ; i < 12 ; i ++ )
		{
			if(m_EnuipSkillInfo.iSkillEquip[i] == skillID)
			{
				num = m_EnuipSkillInfo.iSkillCount[i];
			}
		}
		
		return num;
	}
	
	/// <summary>
	/// True when the last slot whose equip skill has iID effectID still holds a positive count.
	/// </summary>
	public bool IsHeraldryEffectValid(int effectID)
	{
		int num = 0;
		for( int i = 0 ; i < 12 ; i ++ )
		{
			G_EquipSkill equipSkill = new G_EquipSkill();
			
			if(ScriptInfo.GetEquipSkillBySkill(m_EnuipSkillInfo.iSkillEquip[i], ref equipSkill) > 0)
			{
				if(equipSkill.iID == effectID)
				{
					num = m_EnuipSkillInfo.iSkillCount[i];
				}
			}
		}
		
		return num > 0 ? true : false;
	}
	
	public void ClearAllEnquitSkill()
	{
		m_EnuipSkillInfo.iSkillCount = new int[12];
		m_EnuipSkillInfo.iSkillEquip = new int[12];
	}
	
	/// <summary>
	/// Every slot with skillID loses reduceNum; a slot that reaches 0 is emptied so it no longer
	/// matches or adds heraldry.
	/// </summary>
	public void ReduceHeraldryEffectNum(int skillID, int reduceNum)
	{
		for( int i = 0 ; i < 12 ; i ++ )
		{
			if(m_EnuipSkillInfo.iSkillEquip[i] == skillID)
			{
				m_EnuipSkillInfo.iSkillCount[i] -= reduceNum;
				
				if(m_EnuipSkillInfo.iSkillCount[i] <= 0)
				{
					m_EnuipSkillInfo.iSkillCount[i] = 0;
					m_EnuipSkillInfo.iSkillEquip[i] = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// Only for dead units; swaps any live heraldry effect for the dead one, and a Null type leaves
	/// none.
	/// </summary>
	public void SetHeraldryDeadEffect(BattleUnit.HeraldryEffectType type)
	{
		if(!m_bDead)
			return;

		HeraldryEffectClear();

		if(!mHeraldryDeadEffect.ContainsKey((int)type))
			return;

		AddEffectObject(mHeraldryDeadEffect[(int)type]);
	}
}
