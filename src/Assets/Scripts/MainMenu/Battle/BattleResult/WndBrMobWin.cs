/*
 * Win screen for monster battles: SetData fills experience, talent, item, gold, diamond and grade
 * displays from a fight reward, queues the earned stars and the grade sprite for animation, and
 * starts the timeline. Update plays that timeline in 0.5-second phases, first the stars two at a
 * time and then each queued object one at a time, each shrinking from 100 times its recorded scale
 * down to that scale while fading in. PortaTalent opens the talent window either by returning to
 * Town or in place.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class WndBrMobWin : MonoBehaviour {
	public GameObject bgStar;
	public UILabel m_lbDiamond;
	public UISprite m_spDiamond;
	public UILabel m_lbGold;
	public UISprite m_spGold;
	public UILabel m_lbXp;
	public UILabel m_lbTalent;
	public UILabel m_lbAddXp;
	public UILabel m_lbAddTalent;
	public UISlider m_ProgressXp;
	public UISlider m_ProgressTalent;
	public ItemSlot[] itemReward;
    public GameObject[] m_ItemBg;
	public UISprite m_spSABCDEF;
	/// <summary>
	/// Holds up to six star objects; SetData indexes it by the reward's star count.
	/// </summary>
	public GameObject[] m_goStars = new GameObject[6];
	public UILabel[] m_lbItemName = new UILabel[2];
	public GameObject m_btTalent;
	
	//For Animation
	List<AniObject> m_AniList = new List<AniObject>();
	/// <summary>
	/// Stars animate in pairs from this list; m_AniList starts only after every star phase has
	/// finished.
	/// </summary>
	List<AniObject> m_AniStarsList = new List<AniObject>();
	/// <summary>
	/// Grows by 2 per phase, so it can pass Count, e.g. with 3 stars it goes 0, 2, 4; the checks
	/// below use &lt; and &gt;= for that reason.
	/// </summary>
	private int m_iAniStarIndex;
	private int m_iAniObjIndex;
	private bool m_bAniStart;
	private float m_fTimer;
	
	public WndBrMobWin()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("WndBrMobWin");
	}
	
	void Update ()
	{
		if (!m_bAniStart)
			return;
		
		m_fTimer += Time.deltaTime;
		
		// Tween with t = m_fTimer / 0.5 clamped to 1: scale = (origin - big) * t + big, where big
		// = (origin.x*100, origin.y*100, 1). With origin (1,1,1), t = 0.5 gives x = (1 - 100) *
		// 0.5 + 100 = 50.5.
		if (m_iAniStarIndex < m_AniStarsList.Count)
		{
			(m_AniStarsList[m_iAniStarIndex].obj as UISprite).alpha = (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f);
			(m_AniStarsList[m_iAniStarIndex].obj as UISprite).transform.localScale = (m_AniStarsList[m_iAniStarIndex].originSize - new Vector3(m_AniStarsList[m_iAniStarIndex].originSize.x * 100, m_AniStarsList[m_iAniStarIndex].originSize.y * 100, 1)) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + new Vector3(m_AniStarsList[m_iAniStarIndex].originSize.x * 100, m_AniStarsList[m_iAniStarIndex].originSize.y * 100, 1);
		}
		int iAni = m_iAniStarIndex + 1;
		// The second star of the pair, skipped when the count is odd and the first is the last
		// star.
		if (iAni < m_AniStarsList.Count)
		{
			(m_AniStarsList[iAni].obj as UISprite).alpha = (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f);
			(m_AniStarsList[iAni].obj as UISprite).transform.localScale = (m_AniStarsList[iAni].originSize - new Vector3(m_AniStarsList[iAni].originSize.x * 100, m_AniStarsList[iAni].originSize.y * 100, 1)) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + new Vector3(m_AniStarsList[iAni].originSize.x * 100, m_AniStarsList[iAni].originSize.y * 100, 1);
		}
		
		// Queued objects wait until the star index has moved past the end of the star list.
		if (m_iAniStarIndex >= m_AniStarsList.Count)
		{
			if (m_iAniObjIndex < m_AniList.Count)
			{
				switch (m_AniList[m_iAniObjIndex].type) {
					case AniType.Transform:
						(m_AniList[m_iAniObjIndex].obj as UIWidget).alpha = (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f);
						(m_AniList[m_iAniObjIndex].obj as UIWidget).transform.localScale = (m_AniList[m_iAniObjIndex].originSize - new Vector3(m_AniList[m_iAniObjIndex].originSize.x * 100, m_AniList[m_iAniObjIndex].originSize.y * 100, 1)) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + new Vector3(m_AniList[m_iAniObjIndex].originSize.x * 100, m_AniList[m_iAniObjIndex].originSize.y * 100, 1);
						break;
					case AniType.Slider:
						(m_AniList[m_iAniObjIndex].obj as UISlider).sliderValue = (m_AniList[m_iAniObjIndex].finalValue - m_AniList[m_iAniObjIndex].startValue) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + m_AniList[m_iAniObjIndex].startValue;
						break;
					case AniType.StringNum:
						(m_AniList[m_iAniObjIndex].obj as UILabel).text = Mathf.RoundToInt((m_AniList[m_iAniObjIndex].finalValue - m_AniList[m_iAniObjIndex].startValue) * (m_fTimer /0.5f > 1 ? 1 : m_fTimer /0.5f) + m_AniList[m_iAniObjIndex].startValue).ToString();
						break;
					default:
						break;
				}
			}
		}
		// The frame that crosses 0.5 s has already applied t = 1, so each item rests at its exact
		// final value before the next phase starts.
		if (m_fTimer > 0.5f)
		{
			m_fTimer = 0;
			if (m_iAniStarIndex < m_AniStarsList.Count)
				m_iAniStarIndex += 2;
			else if (m_iAniObjIndex < m_AniList.Count)
				m_iAniObjIndex++;
		}
	}
	
	void OnDestroy()
	{
		m_AniList.Clear();
		m_bAniStart = false;
	}
	
	public void SetData(CMD_G_FightingReward fr, int maxStar = 6)
	{
		// Each earned star is switched on at alpha 0 and queued, with its scale saved so Update
		// can shrink it back to that size.
		for(int i = 0; i < fr.iStarCount; ++i)
		{
			if(null != m_goStars[i])
			{
				m_goStars[i].SetActive(true);
				//AniObject
				AniObject ao = new AniObject();
				ao.type = AniType.Transform;
				ao.obj = m_goStars[i].GetComponent<UISprite>();
				m_goStars[i].GetComponent<UISprite>().alpha = 0.0f;
				//这个原始大小需要记录
				ao.originSize = m_goStars[i].transform.localScale;
				m_AniStarsList.Add(ao);
			}
		}
		
		// The background star row shows only for a six-star maximum.
		if (null != bgStar)
			bgStar.SetActive(maxStar == 6);
		
		G_MasterExperience masterExp = new G_MasterExperience();
		// Looks up the experience cap for the next grade; a cap of 0 gives a full bar and a "--"
		// label, otherwise e.g. 300 xp against 1200 gives 0.25 and "300 / 1200".
		ScriptInfo.GetMasterExperience(TownMain.GetMasterInfo().iGrade + 1, ref masterExp);
		float masterXp = 0.0f;
		masterExp.iMaxExp = Mathf.Abs(masterExp.iMaxExp);
		if (masterExp.iMaxExp != 0)
			masterXp = (float)TownMain.GetMasterInfo().iGradeXp / (float)masterExp.iMaxExp;
		else
			masterXp = 1.0f;
			
		float masterTalent = 0.0f;
		int iNextOpen;
		// The same ratio rule applies to potential against the next talent count, with 0 giving a
		// full bar and "--".
		int iCurrent = MasterTalent.GetNextTalentNum(out iNextOpen);
		iCurrent = Mathf.Abs(iCurrent);
		if (iCurrent != 0)
			masterTalent = (float)TownMain.GetMasterInfo().iPotential / (float)(iCurrent);
		else
			masterTalent = 1.0f;
		if (null != m_lbXp)
		{
			if (masterExp.iMaxExp != 0)
				m_lbXp.text = TownMain.GetMasterInfo().iGradeXp.ToString()+ " / " + masterExp.iMaxExp.ToString();
			else
				m_lbXp.text = TownMain.GetMasterInfo().iGradeXp.ToString()+ " / " + "--";
		}
		if (null != m_lbAddXp)
			m_lbAddXp.text = (fr.iExperience > 0) ? "+" + fr.iExperience : string.Empty;
		if (null != m_lbAddTalent)
			m_lbAddTalent.text = (fr.iPotential > 0) ? "+" + fr.iPotential : string.Empty;
		if (null != m_lbTalent)
		{
			if (iCurrent != 0)
				m_lbTalent.text = TownMain.GetMasterInfo().iPotential.ToString()+ " / " + iCurrent.ToString();
			else
				m_lbTalent.text = TownMain.GetMasterInfo().iPotential.ToString()+ " / " + "--";
		}
		if (null != m_ProgressXp)
			m_ProgressXp.sliderValue = masterXp;
		if (null != m_ProgressTalent)
		{
			m_ProgressTalent.sliderValue = masterTalent;
			
			// The talent button is only ever switched on here, when potential exceeds the next
			// talent count, the Talent feature is enabled and the town is open.
			if (TownMain.GetMasterInfo().iPotential > iCurrent && null != m_btTalent && MainUI.GetFunc(MainUI.FUNC.Talent)
				&& DuplicateData.mTownOpen)
			{
				m_btTalent.SetActive(true);
			}
		}
		// The item icon atlas is loaded before the reward slots are filled.
		AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem");
		
		if (fr.iGoods != null)
		{
			for (int i = 0; i < 2; i++)
			{
				// A slot shows only when both the item ID and the count are nonzero; otherwise its
				// name is cleared and both the slot and its background are hidden.
				if (fr.iGoods[i] != 0 && fr.iGoodsCount[i] != 0)
				{
					m_lbItemName[i].gameObject.SetActive(true);
					itemReward[i].gameObject.SetActive(true);
					m_lbItemName[i].text = Item.ColorName(fr.iGoods[i]);
					itemReward[i].AddObj(new CMD_G_ItemData() {iID = fr.iGoods[i], iCount = fr.iGoodsCount[i]});
					m_ItemBg[i].SetActive(true);
				}
				else
				{
					m_lbItemName[i].text = string.Empty;
					itemReward[i].gameObject.SetActive(false);
					m_ItemBg[i].SetActive(false);
				}
			}
		}
		else
		{
			Debug.LogError("Goods is NULL");
		}
		
		if (null != m_lbGold)
		{
			// A zero amount clears the label and hides the icon, but only when the icon is
			// assigned.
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
		if (null != m_lbDiamond)
		{
			if (fr.iDiamond != 0)
			{
				m_lbDiamond.text = fr.iDiamond.ToString();
			}
			else if (null != m_spDiamond)
			{
				m_lbDiamond.text = string.Empty;
				m_spDiamond.gameObject.SetActive(false);
			}
		}
		
		if(null != m_spSABCDEF)
		{
			if (fr.iStarCount == 0)
			{
				m_spSABCDEF.gameObject.SetActive(false);
			}
			else
			{
				/// if it is SABCDEF type battle
				m_spSABCDEF.gameObject.SetActive(true);
				int iCount = 0;
				if (fr.iStarCount != 0)
				{
					// Grade is measured on a six-star scale: e.g. maxStar 3 with 2 stars gives (6
					// - 3) + 2 = 5, shown as "txt_a"; values above 6 fall back to "txt_s".
					iCount = (6 - maxStar) + fr.iStarCount;
				}
				
				switch (iCount)
				{
				case 0:
					Debug.LogError ("Impossible!!");
					break;
				case 1 :
					m_spSABCDEF.spriteName = "txt_e";
					break;
				case 2 :
					m_spSABCDEF.spriteName = "txt_d";
					break;
				case 3 :
					m_spSABCDEF.spriteName = "txt_c";
					break;
				case 4 :
					m_spSABCDEF.spriteName = "txt_b";
					break;
				case 5 :
					m_spSABCDEF.spriteName = "txt_a";
					break;
				case 6 :
					m_spSABCDEF.spriteName = "txt_s";
					break;
				default:
					m_spSABCDEF.spriteName = "txt_s";
					break;
				}
				AniObject ao = new AniObject();
				ao.type = AniType.Transform;
				ao.obj = m_spSABCDEF;
				m_spSABCDEF.alpha = 0.0f;
				//这个原始大小需要记录
				ao.originSize = m_spSABCDEF.transform.localScale;
				// This is the only entry queued into m_AniList here, so the grade sprite animates
				// after all the stars.
				m_AniList.Add(ao);
			}
		}
		m_iAniObjIndex = 0;
		m_fTimer = 0.0f;
		m_bAniStart = true;
	}
	
	void PortaTalent()
	{
		// With the town open and no duplicate task pending, the talent window is reached through
		// Town; otherwise a DuplicateScenario is created and the window is opened directly.
		if (DuplicateData.mTownOpen && !DuplicateScenario.CheckDuplicateTask())
		{
			MasterWnd.lastWindow = "WndTalent";
			Loading.LoadLevel ("Town");
		}
		else
		{
			DuplicateScenario.Create(null);
        	MasterWnd.Create("WndTalent",null, null);
		}
	}
}
