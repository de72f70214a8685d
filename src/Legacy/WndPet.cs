/*
 * A pet window with three views: base stats, feeding and aptitude washing. Awake binds every
 * button to a handler by method name and closes the window with a toast if the player has no pets.
 * Each Set panel method shows one panel with its buttons and fills the labels from the selected
 * pet. The action handlers check the pet's state and the local resources, then send the request
 * through PetMain. The selected pet is static, so all instances share it and it persists after the
 * window closes.
 */
using UnityEngine;

public class WndPet : MasterWnd
{
    public GameObject m_btBack;
    public GameObject m_btCancel;
    public GameObject m_btFeed;
    public GameObject m_btFight;
    public GameObject m_btWash;
    public GameObject m_btFree;

	public Number m_fightNum;
	public UILabel m_lbNameGrade;
	public UILabel m_lbXP;
	public UISlider m_sliderXP;
	public UISprite m_spPetIcon;

    public GameObject m_PetList;

    //base
    public GameObject m_panelBase;
    public UILabel m_lbBIntell;
    public UILabel m_lbBPhysique;
    public UILabel m_lbBPower;
    public UILabel m_lbBSprite;
    //feed
    public GameObject m_panelFeed;

    public GameObject m_btAdvanceFeed;
    public GameObject m_btNomalFeed;

    public UILabel m_lbFIntell;
    public UILabel m_lbFPhysique;
    public UILabel m_lbFPower;
    public UILabel m_lbFSprite;
    public UILabel m_lbFXP;

    public PropItem m_propDiamond1;
    public PropItem m_propFood0;
    public PropItem m_propFood1;
    public UISlider m_sliderFXP;
    public GameObject m_panelWash;
    public GameObject m_btWWash;
    public UILabel m_lbAptitude;
    public UILabel m_lbWIntel;
    public UILabel m_lbWIntel1;
    public UILabel m_lbWPhysique;
    public UILabel m_lbWPhysique1;
    public UILabel m_lbWPower;
    public UILabel m_lbWPower1;
    public UILabel m_lbWSprite;
    public UILabel m_lbWSprite1;
    public UILabel m_lbUpgradeTip;
    public PropItem m_propItemW;
    public UISlider m_sliderAptitude;

	/// <summary>
	/// Records the shown view. Each Click Go or Back handler sets it together with the matching Set
	/// panel call.
	/// </summary>
	private enum WinState
	{
		eBase,
		eFeed,
		eWash,
	}
	/// <summary>
	/// Every panel and action handler reads this pet, so it must hold a pet before any of them
	/// runs.
	/// </summary>
	static private PetBaseInfo m_selectPet;

	WinState m_winState = WinState.eBase;


    void Start()
    {
		Init();
    }

    void Awake()
    {
        // Handlers are bound by method-name strings, so renaming a Click method requires updating
        // its string here.
        GlobalMethod.RegistObjectMessage( m_btBack, this.gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick );
        GlobalMethod.RegistObjectMessage(m_btCancel, this.gameObject, "ClickCancelFight", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btFeed, this.gameObject, "ClickGoFeed", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btFight, this.gameObject, "ClickFight", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btWash, this.gameObject, "ClickGoWash", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btAdvanceFeed, this.gameObject, "ClickAdvanceFeed", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btNomalFeed, this.gameObject, "ClickNomalFeed", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btWWash, this.gameObject, "ClickWWash", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btFree, this.gameObject, "ClickFree", UIButtonMessage.Trigger.OnClick);

        int iCount = PetMain.petData.Count;
        // With no pets, the window shows a toast and destroys itself before loading or displaying
        // anything.
        if (iCount == 0)
        {
            Toast.Show("你目前还没有宠物！", null, "DynamicPrefabs/UIToast/Toast");
            Destroy(gameObject);
            return;
        }

        // LoadPets and UpdateDisplay run only when at least one pet exists.
        LoadPets();
		UpdateDisplay(null);
    }



    void LoadPets()
    {
    }

    public override void UpdateDisplay( object obj )
    {
    }

    /// <summary>
    /// Each Set panel method toggles only objects whose state differs. The base view shows the
    /// exit, feed and wash buttons and hides back, and the feed and wash views do the reverse.
    /// </summary>
    void SetPanelBase()
    {
        if ( !m_panelBase.activeSelf ) m_panelBase.SetActive(true);
        if ( m_panelFeed.activeSelf ) m_panelFeed.SetActive(false);
        if ( m_panelWash.activeSelf ) m_panelWash.SetActive(false);
        if ( !btnExit.activeSelf ) btnExit.SetActive(true);
        if ( m_btBack.activeSelf ) m_btBack.SetActive(false);
        if ( !m_btFeed.activeSelf ) m_btFeed.SetActive(true);
        if ( !m_btWash.activeSelf ) m_btWash.SetActive(true);
		
		m_lbBIntell.text = GlobalMethod.FormatValue(m_selectPet.iTotalIntelligence);
		m_lbBPhysique.text = GlobalMethod.FormatValue(m_selectPet.iTotalAgile);
		m_lbBPower.text = GlobalMethod.FormatValue(m_selectPet.iTotalPower);
		m_lbBSprite.text = GlobalMethod.FormatValue(m_selectPet.iTotalSpirit);
    }
  
    void SetPanelFeed()
    {
        if (m_panelBase.activeSelf) m_panelBase.SetActive(false);
        if (!m_panelFeed.activeSelf) m_panelFeed.SetActive(true);
        if (m_panelWash.activeSelf) m_panelWash.SetActive(false);
        if (btnExit.activeSelf) btnExit.SetActive(false);
        if (!m_btBack.activeSelf) m_btBack.SetActive(true);
        if (m_btFeed.activeSelf) m_btFeed.SetActive(false);
        if (m_btWash.activeSelf) m_btWash.SetActive(false);

        m_lbFIntell.text = GlobalMethod.FormatValue(m_selectPet.iTotalIntelligence);
        m_lbFPhysique.text = GlobalMethod.FormatValue(m_selectPet.iTotalAgile);
        m_lbFPower.text = GlobalMethod.FormatValue(m_selectPet.iTotalPower);
        m_lbFSprite.text = GlobalMethod.FormatValue(m_selectPet.iTotalSpirit);

        // iUpgradeXP is negated to get the XP needed. For example, iXP 30 with iUpgradeXP -120
        // gives 0.25, shown as 25%. A need of 0 keeps the ratio at 1, so a pet at the top level
        // shows 100% without dividing by zero.
        int iNeedXP = -m_selectPet.iUpgradeXP;
        float fRatio = 1;
        if ( 0 != iNeedXP )
            fRatio = (float)m_selectPet.iXP / iNeedXP;

        m_lbFXP.text = (int)(fRatio*100) + "%";
        m_sliderFXP.sliderValue = fRatio;

        // One value struct is reused: both food slots get the food cost, then it is refilled for
        // the diamond slot. The stored costs are negated for display.
        G_NomalValue value = new G_NomalValue();
        value.iType = 1;
        value.iID = ScriptInfo.VALUE_TYPE_FOOD;
        value.iCount = -m_selectPet.iFeedCostFood;
        m_propFood0.SetInfoNew(value, 0, 0, string.Empty, true);
        m_propFood1.SetInfoNew(value, 0, 0, string.Empty, true);

        value.iType = 1;
        value.iID = ScriptInfo.VALUE_TYPE_DIAMOND;
        value.iCount = -m_selectPet.iFeedCostDiamod;
        m_propDiamond1.SetInfoNew(value, 0, 0, string.Empty, true);
    }

    void SetPanelWash()
    {
        if (m_panelBase.activeSelf) m_panelBase.SetActive(false);
        if (m_panelFeed.activeSelf) m_panelFeed.SetActive(false);
        if (!m_panelWash.activeSelf) m_panelWash.SetActive(true);
        if (btnExit.activeSelf) btnExit.SetActive(false);
        if (!m_btBack.activeSelf) m_btBack.SetActive(true);
        if (m_btFeed.activeSelf) m_btFeed.SetActive(false);
        if (m_btWash.activeSelf) m_btWash.SetActive(false);

        m_lbWIntel.text = GlobalMethod.FormatValue(m_selectPet.iTotalIntelligence);
        m_lbWPhysique.text = GlobalMethod.FormatValue(m_selectPet.iTotalAgile);
        m_lbWPower.text = GlobalMethod.FormatValue(m_selectPet.iTotalPower);
        m_lbWSprite.text = GlobalMethod.FormatValue(m_selectPet.iTotalSpirit);

        // Rounds the current aptitude up to the next multiple of 10, capped at iAptitudeMax. For
        // example, 23 gives 30 and an exact 30 gives 40.
        int iAptitude = (m_selectPet.iAptitudeCur + 10) / 10 * 10;


        G_PetBase Info = m_selectPet.InfoPetBase;

        if (iAptitude > Info.iAptitudeMax)
        {
            iAptitude =  Info.iAptitudeMax;
        }

        int iGrade = m_selectPet.iGrade;

        m_lbUpgradeTip.text = "资质" + iAptitude + "级属性";
        // Each right-hand label previews that stat at the target aptitude and the current grade.
        m_lbWIntel1.text = GlobalMethod.FormatValue(ScriptMethod.G_GetPetPropProperty(Info.iIntelligenceMax, iAptitude, Info.iBaseIntelligence, iGrade));
        m_lbWPhysique1.text = GlobalMethod.FormatValue(ScriptMethod.G_GetPetPropProperty(Info.iAgileMax, iAptitude, Info.iBaseAgile, iGrade));
        m_lbWPower1.text = GlobalMethod.FormatValue(ScriptMethod.G_GetPetPropProperty(Info.iPowerMax, iAptitude, Info.iBasePower, iGrade));
        m_lbWSprite1.text = GlobalMethod.FormatValue(ScriptMethod.G_GetPetPropProperty(Info.iSpriteMax, iAptitude, Info.iBaseSprite, iGrade));
        m_lbAptitude.text = m_selectPet.iAptitudeCur + "/" + Info.iAptitudeMax;

        // A maximum of zero or less would divide by zero or give a negative ratio, so the bar is
        // shown full instead.
        if (Info.iAptitudeMax <= 0)
        {
            m_sliderAptitude.sliderValue = 1;
        }
        else
        {
            m_sliderAptitude.sliderValue = (float)m_selectPet.iAptitudeCur / Info.iAptitudeMax;
        }

        G_PetWash infoWash = m_selectPet.infoPetWash;
        // The wash cost item is filled only when the wash info has a non-zero grade.
        if ( 0 != infoWash.iGrade )
        {
            G_NomalValue washPropValue = new G_NomalValue();
            washPropValue.iType = 2;
            washPropValue.iID = infoWash.iPropID;
            washPropValue.iCount = -infoWash.iPropCount;
            m_propItemW.SetInfoNew(washPropValue, 30, 30, string.Empty, false);
        }
    }

	void ClickRename()
	{
    }

	void ClickPetButton( GameObject param )
	{
		PetItemButton button = param.GetComponent<PetItemButton>();

		// Clicking the pet that is already selected does nothing.
		if ( button.petData == m_selectPet )
			return;

		// An incubating pet is still selected, and the toast only informs the player.
		if ( button.petData.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
		{
			Toast.Show( "宠物孵化中！！", null, "DynamicPrefabs/UIToast/Toast" );
		}
		m_selectPet = button.petData;
		UpdateDisplay(null);
	}


	void ClickWash()
	{
		if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
		{
			Toast.Show( "宠物孵化中", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}

		string str = string.Empty;
		// When CanWash returns false, the reason it writes into str is shown as the toast.
		if ( !m_selectPet.CanWash( ref str ) )
		{
			Toast.Show( str, null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}

		PetMain.SendPetWash(m_selectPet.iIndex);
	}

	void ClickCancelFight()
	{
		PetMain.SendPetEndFight(m_selectPet.iIndex);
	}

	void ClickFight()
	{
		if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
		{
			Toast.Show( "宠物孵化中", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}
		
		PetMain.SendPetFight(m_selectPet.iIndex);
	}

	/// <summary>
	/// Returns from the feed or wash view to the base view.
	/// </summary>
	void ClickBack()
	{
		m_winState = WinState.eBase;
		SetPanelBase();
	}

	void ClickGoFeed()
	{
		m_winState = WinState.eFeed;
		SetPanelFeed();
	}

	void ClickGoWash()
	{
		m_winState = WinState.eWash;
		SetPanelWash();
	}

	void ClickAdvanceFeed()
	{
		if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
		{
			Toast.Show( "宠物孵化中", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}
		
		// An iUpgradeXP of 0 marks the top level, the same case that SetPanelFeed shows as 100%.
		if ( m_selectPet.iUpgradeXP == 0 )
		{
			Toast.Show( "宠物已到达顶级", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}

		// Advanced feeding checks food, diamonds and a grade of the pet's grade plus one; for
		// example, a grade 4 pet checks 5. Costs are negated as elsewhere, and the feed is sent
		// only if CalcLackResource returns true.
		LackRes []values = new LackRes[3];
		values[0].iType = (int)GuideLack.ELackType.ELT_RES;
		values[0].iID = ScriptInfo.VALUE_TYPE_FOOD;
		values[0].iCount = -m_selectPet.iFeedCostFood;

		values[1].iType = (int)GuideLack.ELackType.ELT_RES;
		values[1].iID = ScriptInfo.VALUE_TYPE_DIAMOND;
		values[1].iCount = -m_selectPet.iFeedCostDiamod;

		values[2].iType = (int)GuideLack.ELackType.ELT_GRADE;
		values[2].iID = 1;
		values[2].iCount = m_selectPet.iGrade+1;

        bool bMore = MasterData.CalcLackResource( ref values, true );

        if ( bMore )
        {
            PetMain.SendPetFeed(m_selectPet.iIndex, (int)PET_EVENT_TYPE.PET_FEED_ADVANCE);
        }
	}

	void ClickNomalFeed()
	{
		if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
		{
			Toast.Show( "宠物孵化中", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}

		if ( m_selectPet.iUpgradeXP == 0 )
		{
			Toast.Show( "宠物已到达顶级", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}

        // Normal feeding checks the same food and grade requirements but no diamonds.
        LackRes[] values = new LackRes[2];
        values[0].iType = (int)GuideLack.ELackType.ELT_RES;
        values[0].iID = ScriptInfo.VALUE_TYPE_FOOD;
        values[0].iCount = -m_selectPet.iFeedCostFood;

        values[1].iType = (int)GuideLack.ELackType.ELT_GRADE;
        values[1].iID = 1;
        values[1].iCount = m_selectPet.iGrade + 1;

        bool bMore = MasterData.CalcLackResource(ref values, true);

        if ( bMore )
        {
            
            PetMain.SendPetFeed(m_selectPet.iIndex, (int)PET_EVENT_TYPE.PET_FEED_NORMAL);
        }
	}

	void ClickWWash()
	{
		if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
		{
			Toast.Show( "宠物孵化中", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}
		
		// Washing is refused once the current aptitude reaches the base maximum.
		if ( m_selectPet.iAptitudeCur >= m_selectPet.InfoPetBase.iAptitudeMax )
		{
			Toast.Show( "宠物资质已到达顶级", null, "DynamicPrefabs/UIToast/Toast" );
			return;
		}

		G_PetWash infoWash = m_selectPet.infoPetWash;

        // Checks the wash item and its count from infoWash, with the count negated like the other
        // costs.
        LackRes[] values = new LackRes[1];
        values[0].iType = (int)GuideLack.ELackType.ELT_ITEM;
        values[0].iID = infoWash.iPropID;
        values[0].iCount = -infoWash.iPropCount;

        bool bMore = MasterData.CalcLackResource(ref values, true);

        if ( bMore )
        {
           
            PetMain.SendPetWash(m_selectPet.iIndex);
        }
	}

	void ClickFree()
	{
		// Release is refused while the pet is fighting, training or incubating. The checks run in
		// that order, so only the first matching reason is shown.
		if ( m_selectPet.iFightState == (int)PET_EVENT_TYPE.PET_FIGHT_ON )
		{
			Toast.Show( "宠物出战中,不能放生", null, "DynamicPrefabs/UIToast/Toast");
		}
        else if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_TRAIN )
        {
            Toast.Show( "宠物训练中,不能放生", null, "DynamicPrefabs/UIToast/Toast");
        }
        else if ( m_selectPet.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION )
        {
            Toast.Show( "宠物孵化中,不能放生", null, "DynamicPrefabs/UIToast/Toast");
        }
		else
		{
			// Otherwise a yes/no box is shown, which names FreePet on this game object.
			MessageBox.Show( MessageBox.MB.YN, "宠物放生会获得金钱,但您也会永远失去它，确定放生?", gameObject, "FreePet", null, null, null, null );
		}
	}

	/// <summary>
	/// Sends the release for the selected pet's index with no checks of its own, so it relies on
	/// ClickFree having checked first.
	/// </summary>
	void FreePet()
	{
		PetMain.SendPetFree(m_selectPet.iIndex);
	}
}
