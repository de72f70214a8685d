/*
 * Shows one pet's details in a popup and turns its buttons into requests through PetMain. Create
 * loads the prefab under the PanelUI object with the pet index, Ready stores that index and the
 * static m_window, and Start then calls UpdateWindow, which reads the pet from PetMain.petData and
 * fills the labels, the XP slider and which buttons are visible. Awake wires each button to a
 * handler by method name, so the handlers have no direct callers here. The window destroys itself
 * if the pet is no longer in petData.
 */
using UnityEngine;

public class PetMainPanel : MonoBehaviour
{
	public UILabel m_labelName;
	public UILabel m_labelQuelity;
	public UILabel m_labelGrade;
	public UILabel m_labelPower;
	public UILabel m_labelAgile;
	public UILabel m_labelIntelligence;
	public UILabel m_labelSprite;
	public MySlider m_sliderXP;

	public GameObject m_btCancelFight;
	public GameObject m_btFight;

	public GameObject m_btClose;
	public GameObject m_btFree;
	public GameObject m_btReborn;
	public GameObject m_btShowQ;
	public GameObject m_btCampareQ;
	public GameObject m_btSpeed;
    public GameObject m_btRename;

	/// <summary>
	/// Static handle to the open panel: set in Ready and cleared in OnDisable.
	/// </summary>
	public static GameObject m_window;

	/// <summary>
	/// Key into PetMain.petData; it stays 0 until Ready runs, so UpdateWindow would look up index 0
	/// if Start ran before Ready.
	/// </summary>
	int m_iPetIndex;
	PetBaseInfo m_petBaseInfo;


	void Start()
	{
		UpdateWindow();
	}


	public static void Create(int iPetIndex)
	{
        GameObject par = GameObject.Find("PanelUI");

        AssetBundleLoader.AddChild(par, "DynamicPrefabs/Pet/PetMainPanel", iPetIndex, null);
	}

	/// <summary>
	/// Expects the boxed int that Create hands to AddChild; any other type throws
	/// InvalidCastException at the cast.
	/// </summary>
	void Ready(object param)
	{
		int iPetIndex  = (int)param;
		this.transform.Translate(0.0f, 0.0f, -0.05f);

		m_iPetIndex = iPetIndex;
		m_window = this.gameObject;
	}

	/// <summary>
	/// Reuses an existing UIButtonMessage or adds one, then points it at this object so a click
	/// sends a message naming the handler method.
	/// </summary>
	void SetButtonMsg(ref GameObject bt, string strFunName)
	{
		UIButtonMessage bm = bt.GetComponent<UIButtonMessage>();
		if (bm == null)
		{
			bm = bt.AddComponent<UIButtonMessage>();
		}
		
		bm.functionName = strFunName;
		bm.target = this.gameObject;
	}

	void Awake()
	{
		SetButtonMsg(ref m_btCancelFight, "ClickCancelFight");
		SetButtonMsg(ref m_btFight, "ClickFight");
		SetButtonMsg(ref m_btClose, "ClickClose");
		SetButtonMsg(ref m_btFree, "ClickFree");
		SetButtonMsg(ref m_btReborn, "ClickReborn");
		SetButtonMsg(ref m_btShowQ, "ClickShowQ");
		SetButtonMsg(ref m_btCampareQ, "ClickChangeQ");
		SetButtonMsg(ref m_btSpeed, "ClickSpeed");
        SetButtonMsg(ref m_btRename, "ClickRename");

	}

	void Update()
	{
	}

	void UpdateWindow()
	{
		// If the pet is missing from petData there is nothing to show, so the panel destroys
		// itself instead of reading a missing entry.
		if (!PetMain.petData.ContainsKey(m_iPetIndex))
		{
			Destroy(this.gameObject);
			return;
		}

		m_petBaseInfo =  (PetBaseInfo)PetMain.petData[m_iPetIndex];
		
		//showname
		m_labelName.text = m_petBaseInfo.strName+m_iPetIndex;
		
		//quelity
		G_PetRare tmpPetRare = (G_PetRare)m_petBaseInfo.petRare;
		// The rarity name is stored as bytes; it is decoded as UTF-8 and trimmed with
		// Converter.RealTrim before display.
		string tmpQ = System.Text.Encoding.UTF8.GetString(tmpPetRare.szName);
		Converter.RealTrim(ref tmpQ);
		m_labelQuelity.text = tmpQ;

		Debug.Log(new Color((float)tmpPetRare.cColorR, tmpPetRare.cColorG, tmpPetRare.cColorB));
		// The rarity colour channels are divided by 255 to fit Color's 0–1 range, so a channel of
		// 255 becomes 1.0.
		m_labelQuelity.color = new Color(((float)tmpPetRare.cColorR)/255, 
		                                 ((float)tmpPetRare.cColorG)/255f, 
		                                 ((float)tmpPetRare.cColorB)/255f);
		//grade
		m_labelGrade.text = "LV." + m_petBaseInfo.iGrade;
		
		//power
		m_labelPower.text = "力量:" + m_petBaseInfo.iTotalPower;
		
		//agile
		m_labelAgile.text = "敏捷:" + m_petBaseInfo.iTotalAgile;
		//intelligence
		m_labelIntelligence.text = "智力:" + m_petBaseInfo.iTotalIntelligence;
		//sprite
		m_labelSprite.text = "精神:" + m_petBaseInfo.iTotalSpirit;
		
		//XP(slider)
		m_sliderXP.SetSlider(m_petBaseInfo.iXP, -m_petBaseInfo.iUpgradeXP, true);
		
		// Exactly one of the fight and cancel-fight buttons is shown; fight state 1 shows
		// cancel-fight.
		if (m_petBaseInfo.iFightState == 1)
		{
			//fight
			m_btCancelFight.SetActive(true);
			m_btFight.SetActive(false);
		}
		else
		{
			//cancel fight
			m_btCancelFight.SetActive(false);
			m_btFight.SetActive(true);
		}
		//jisu
		if (m_petBaseInfo.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_TRAIN)
		{
			// The speed-up button appears only while the pet is training.
			m_btSpeed.SetActive(true);
		}
		else
		{
			m_btSpeed.SetActive(false);
		}
	}

	void ClickCancelFight()
	{
		PetMain.SendPetEndFight(m_iPetIndex);
	}

	void ClickFight()
	{
		PetMain.SendPetFight(m_iPetIndex);
	}

	void ClickClose()
	{
		Destroy(this.gameObject);
	}

	void ClickFree()
	{
		PetMain.SendPetFree(m_iPetIndex);
	}

	void ClickReborn()
	{
		PetMain.SendPetNewBorn(m_iPetIndex, 33001);
	}

	/// <summary>
	/// Shows the four base aptitudes (the plain fields, not the iTotal values on the labels) in an
	/// OK message box.
	/// </summary>
	void ClickShowQ()
	{
		string tmpStr = string.Empty;
		tmpStr += "力量资质:" + m_petBaseInfo.iPower + "\n";
		tmpStr += "敏捷资质:" + m_petBaseInfo.iAgile + "\n";
		tmpStr += "智力资质:" + m_petBaseInfo.iIntelligence + "\n";
		tmpStr += "精神资质:" + m_petBaseInfo.iSprite + "\n";
		MessageBox.Show(MessageBox.MB.OK, tmpStr, null, null, null, null, null, null);

	}

	void ClickChangeQ()
	{
		PetMain.SendPetChangeQ(m_iPetIndex);
	}

	void ClickSpeed()
	{
		PetMain.SendPetSpeedTrain(m_iPetIndex);
	}

    void OnDisable()
    {
        m_window = null;    
    }

    /// <summary>
    /// Sets PetMain.m_strNewName to a fixed text and sends it with this pet's index; no user input
    /// is read.
    /// </summary>
    void ClickRename()
    {
        PetMain.m_strNewName = "该了！";
        PetMain.SendNewName(m_iPetIndex, PetMain.m_strNewName);
    }
}
