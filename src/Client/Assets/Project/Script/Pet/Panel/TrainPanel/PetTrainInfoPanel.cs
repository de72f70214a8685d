/*
 * Detail panel for one pet that shows name, state, level, XP and four attributes, then either a
 * feed or a wash sub-panel whose costs are checked against the player's stock. Call SetWindowType
 * before SetPetInfo, because UpdatePet reads m_iShowType only when it runs. Awake registers every
 * button to a handler name on this object, and the handlers send requests through PetMain with the
 * stored pet's iIndex. Costs in the pet data are negative numbers and are negated before display
 * and comparison. A button is disabled by turning off its BoxCollider and greying it.
 */
using UnityEngine;

public class PetTrainInfoPanel : MonoBehaviour
{
	public GameObject m_btFight;
	public GameObject m_btCancelFight;
	public GameObject m_btFree;
	public GameObject m_btClose;
	public GameObject m_btWash;
	public GameObject m_btFeedNomal;
	public GameObject m_btFeedAdvance;
	public GameObject m_btFeed;
	public GameObject m_btFast;

	public UILabel m_labelName;
	public UILabel m_labelLV;
	/// <summary>
	/// Indices 0–3 hold strength, agility, intelligence and spirit, in the order UpdatePet fills
	/// them.
	/// </summary>
	public UILabel[] m_labelProperty = new UILabel[4];
	public MySlider m_xpSlider;
	public UISprite m_spriteIcon;


	//&add component
	public MySlider m_apitudeSlider;
	public UnityEngine.GameObject m_washPanel;
	public PropItem[] m_washCost = new  PropItem[1];

	public MySlider m_fullDegressSlider;
	public UnityEngine.GameObject m_feedPanel;
	/// <summary>
	/// Index 0 shows the food cost; index 1 shows the diamond cost, visible only for paid feeding.
	/// </summary>
	public PropItem[] m_feedCost = new PropItem[2];
	/// <summary>
	/// Current feed mode, NORMAL or PAY; the two feed-mode buttons switch it and ClickFeed sends it
	/// as an int.
	/// </summary>
	PET_EVENT_TYPE m_iFeedType = PET_EVENT_TYPE.PET_BORN_TYPE_NORMAL;


	PetBaseInfo m_petDate;
	int m_iShowType; // m_iShowType　0:　训练面板;　1：培养面板;

	// 面板类型(m_iShowType): 喂养显示 m_feedPanel, 洗练显示 m_washPanel
	public enum WindowType
	{
		WINDOW_TYPE_FEED = 0,
		WINDOW_TYPE_WASH = 1,
	}
	
	void Start()
	{
	}
	
	void Awake()
	{
		InitButtonMessage();
	}
	
	void Update()
	{
	}
	
	void InitButtonMessage()
	{
		GlobalMethod.RegistObjectMessage(m_btFight, 
		                                 this.gameObject, "ClickFight", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btCancelFight, 
		                                 this.gameObject, "ClickCancelFight", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btFree, 
		                                 this.gameObject, "ClickFree", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btClose, 
		                                 this.gameObject, "ClickClose", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btWash, 
		                                 this.gameObject, "ClickWash", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btFeedNomal, 
		                                 this.gameObject, "ClickFeedNamol", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btFeedAdvance, 
		                                 this.gameObject, "ClickFeedAdvance", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btFeed, 
		                                 this.gameObject, "ClickFeed", 
		                                 UIButtonMessage.Trigger.OnClick, true);
		
		GlobalMethod.RegistObjectMessage(m_btFast, 
		                                 this.gameObject, "ClickFast", 
		                                 UIButtonMessage.Trigger.OnClick, true);
	}
	
	/// <summary>
	/// Activates the panel first, since ClickClose or an earlier incubating pet may have hidden it,
	/// then redraws from the given data.
	/// </summary>
	public void SetPetInfo(PetBaseInfo petData)
	{
		if (!gameObject.activeInHierarchy)
			gameObject.SetActive(true);

		m_petDate = petData;

		UpdatePet();
	}
	
	void UpdatePet()
	{
		// An incubating pet gets a toast and the panel is hidden; the labels keep their earlier
		// values.
		if (m_petDate.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION)
		{
			Toast.Show("宠物孵化中！", null, "DynamicPrefabs/UIToast/Toast");
			this.gameObject.SetActive(false);
			return;
		}



		m_labelName.text = m_petDate.strName;
		
		//add base state
		m_labelName.text += "<" + m_petDate.iPetID + ">";

        // Appends a state word and the raw state number after the name and pet id.
        if (m_petDate.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_TRAIN)
        {
            m_labelName.text += "训练！" + m_petDate.iBaseState;
        }
        else if (m_petDate.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION)
        {
            m_labelName.text += "在孵化" + m_petDate.iBaseState;
        }
		else
		{
			m_labelName.text += "在休息" + m_petDate.iBaseState;
		}

        m_labelName.color = m_petDate.qualityColor;

		// Only one of fight and cancel-fight is visible, chosen by whether the pet is fighting.
		if (m_petDate.iFightState == (int)PET_EVENT_TYPE.PET_FIGHT_ON)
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
		
		m_labelLV.text = "LV " + m_petDate.iGrade;
		// iUpgradeXP is stored negative: with iUpgradeXP -100 and iXP 30 the slider gets 70 and
		// 100.
		m_xpSlider.SetSlider(-m_petDate.iUpgradeXP - m_petDate.iXP, -m_petDate.iUpgradeXP);
		
		m_labelProperty[0].text = "力量:" + m_petDate.iTotalPower;
		m_labelProperty[1].text = "敏捷:" + m_petDate.iTotalAgile;
		m_labelProperty[2].text = "智力:" + m_petDate.iTotalIntelligence;
		m_labelProperty[3].text = "精神:" + m_petDate.iTotalSpirit;

		//培养;
		{
			// Show type 0 shows feeding and 1 washing; any other value leaves both sub-panels as
			// they were, and the checks below follow whichever one is active.
			if(m_iShowType == 0)
			{
				m_feedPanel.SetActive(true);
				m_washPanel.SetActive(false);
			}
			else if (m_iShowType == 1)
			{
				m_feedPanel.SetActive(false);
				m_washPanel.SetActive(true);
			}

			CMD_G_MasterData masterInfo;
			masterInfo = TownMain.GetMasterInfo();

			if (m_washPanel.activeSelf)
			{
				//apitude
				m_apitudeSlider.SetSlider( m_petDate.InfoPetBase.iAptitudeMax - m_petDate.iAptitudeCur, m_petDate.InfoPetBase.iAptitudeMax);
                Debug.Log(m_petDate.iAptitudeCur + ":" + m_petDate.InfoPetBase.iAptitudeMax);

				//cost
				bool bWashEnable;
				bWashEnable = true;
				G_PetWash G_tmp;
				G_tmp = m_petDate.infoPetWash;
				// iPropCount is negative, so it is negated to show how many items a wash uses.
				m_washCost[0].SetPropInfo(G_tmp.iPropID, - G_tmp.iPropCount);
				int iWashHadCount;
				iWashHadCount = MasterItem.GetItemCount(G_tmp.iPropID);
				Debug.Log(G_tmp.iPropID + ":" + iWashHadCount);
				// Example: iPropCount -3 with 2 in stock gives 2 < 3, so the cost turns red and
				// washing is blocked.
				if (iWashHadCount < - G_tmp.iPropCount)
				{
					m_washCost[0].SetItemColor(Color.red);
					bWashEnable = false;
				}
				
				// A pet already at maximum aptitude cannot be washed, even with enough items.
				if (m_petDate.iAptitudeCur >= m_petDate.InfoPetBase.iAptitudeMax)
				{
					bWashEnable = false;
				}
				
				// Disabling the BoxCollider stops clicks from reaching the button; the colour only
				// signals the state.
				if (bWashEnable)
				{
					m_btWash.GetComponent<BoxCollider>().enabled = true;
					GlobalMethod.SetGameObjectColor(m_btWash, Color.white);
				}
				else
				{
					m_btWash.GetComponent<BoxCollider>().enabled = false;
					GlobalMethod.SetGameObjectColor(m_btWash, Color.grey);
				}
			}
			
			//full degress
			if (m_feedPanel.activeSelf)
			{
				// Like the aptitude slider, this gets iFullDegressMax minus iFullDegressCur.
				m_fullDegressSlider.SetSlider(m_petDate.iFullDegressMax - m_petDate.iFullDegressCur, m_petDate.iFullDegressMax);
				
				bool bFeedEnable;
				bFeedEnable = true;

				int iFoodCost;
				// The feed food cost is stored negative; -40 becomes 40 and is compared with the
				// player's iFood.
				iFoodCost = -m_petDate.iFeedCostFood;
				Debug.Log("FOOD ="+ iFoodCost);
				m_feedCost[0].SetFoodInfo(iFoodCost);

				if (masterInfo.iFood < iFoodCost)
				{
					m_feedCost[0].SetItemColor(Color.red);
					bFeedEnable = false;
				}

				int iDiamodCost;
				iDiamodCost = -m_petDate.iFeedCostDiamod;
				// Normal feeding needs only food, so the diamond cost item is hidden; paid feeding
				// also checks diamonds.
				if (m_iFeedType == PET_EVENT_TYPE.PET_BORN_TYPE_NORMAL)
				{
					m_feedCost[1].gameObject.SetActive(false);
				}
				else if (m_iFeedType == PET_EVENT_TYPE.PET_BORN_TYPE_PAY)
				{
					m_feedCost[1].gameObject.SetActive(true);
					m_feedCost[1].SetDiamondInfo(iDiamodCost);
					if (masterInfo.iDiamond < iDiamodCost)
					{
						m_feedCost[1].SetItemColor(Color.red);
						bFeedEnable = false;
					}
				}

				// Feeding is blocked once iFullDegressCur reaches the maximum, whatever the stock.
				if (m_petDate.iFullDegressCur >= m_petDate.iFullDegressMax)
				{
					bFeedEnable = false;
				}

				if (bFeedEnable)
				{
					GlobalMethod.SetGameObjectColor(m_btFeed, Color.white);
					m_btFeed.GetComponent<BoxCollider>().enabled = true;
				}
				else
				{
					GlobalMethod.SetGameObjectColor(m_btFeed, Color.grey);
					m_btFeed.GetComponent<BoxCollider>().enabled = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Starts training with the clicked TrainItemNew's id. Only one pet may train at a time, and
	/// when the item's CanTrainState fails it supplies the refusal text.
	/// </summary>
	void ClickTrainItem(UnityEngine.GameObject param)
	{
		if (PetMain.GetTrainPet() != null)
		{
			//有宠物！
			Toast.Show("有其他宠物在训练!", null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		
		string strText;
		strText = string.Empty;
		TrainItemNew ti = param.GetComponent<TrainItemNew>();
		
		if (m_petDate.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION || m_petDate.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION)
		{
			Toast.Show("宠物不能训练！", null, "DynamicPrefabs/UIToast/Toast");
		}
		else if (!ti.CanTrainState(ref strText))
		{
			Toast.Show(strText, null, "DynamicPrefabs/UIToast/Toast");
		}
		else
		{
			PetMain.SendPetTrain(m_petDate.iIndex, ti.iTrainID);
		}
	}
	
	void CiickCancelFight()
	{
		PetMain.SendPetEndFight(m_petDate.iIndex);
	}
	
	void ClickFight()
	{
		PetMain.SendPetFight(m_petDate.iIndex);
	}
	
	void ClickFree()
	{
		// Freeing needs the pet idle and not fighting; after the request is sent, the master
		// window is closed through MasterWnd.Wnd.
		if (m_petDate.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_IDLE
		    && m_petDate.iFightState == (int)PET_EVENT_TYPE.PET_FIGHT_OFF)
		{
			PetMain.SendPetFree(m_petDate.iIndex);
			
			MasterWnd.Wnd.OnButtonExit(null);
		}
		else
		{
			Toast.Show("宠物处在不能放生状态！", null, "DynamicPrefabs/UIToast/Toast");
		}
	}
	
	void ClickReborn()
	{
		// The same int is passed by ref to both stone lookups, and the normal stone is tried
		// before the advanced one.
		int iNomal = 0;
		if (PetMain.GetStoneNomal(ref iNomal))
		{
			PetMain.SendPetNewBorn(m_petDate.iIndex, (int)PET_EVENT_TYPE.PET_REBORN_NORMAL);//Normal
		}
		else if (PetMain.GetStoneAdvance(ref iNomal))
		{
			PetMain.SendPetNewBorn(m_petDate.iIndex, (int)PET_EVENT_TYPE.PET_REBORN_ADVANCE);//Advance
		}
		else
		{
			Debug.Log(iNomal);
			Toast.Show("没有宠物重生石！", null, "DynamicPrefabs/UIToast/Toast");
		}
	}
	
	void ClickChange()
	{
		PetMain.SendPetChangeQ(m_petDate.iIndex);
	}
	
	void ClickCancelFight()
	{
		PetMain.SendPetEndFight(m_petDate.iIndex);
	}
	
	void ClickShow()
	{
		string tmpStr = string.Empty;
		tmpStr += "力量资质:" + m_petDate.iPower + "\n";
		tmpStr += "敏捷资质:" + m_petDate.iAgile + "\n";
		tmpStr += "智力资质:" + m_petDate.iIntelligence + "\n";
		tmpStr += "精神资质:" + m_petDate.iSprite + "\n";
		MessageBox.Show(MessageBox.MB.OK, tmpStr, null, null, null, null, null, null);
	}
	
	void ClickClose()
	{
		this.gameObject.SetActive(false);
	}
	
	void ClickTrainSpeed()
	{
		CMD_G_MasterData masterInfo;
		masterInfo = TownMain.GetMasterInfo();
		int iCostDiamond;
		// The speed-up cost is negated like the other costs: -20 with 15 diamonds shows a toast
		// and sends nothing.
		iCostDiamond = - m_petDate.iSpeedCostDiamond;
		
		if (iCostDiamond > masterInfo.iDiamond)
		{
			Toast.Show("加速需消耗钻石" + iCostDiamond, null, "DynamicPrefabs/UIToast/Toast");
			return;
		}
		PetMain.SendPetSpeedTrain(m_petDate.iIndex);
	}

	void ClickWash()
	{
		PetMain.SendPetWash(m_petDate.iIndex);
	}

	void ClickFeedNamol()
	{
		Debug.Log(m_iFeedType);
		// Acts only when switching from paid to normal mode, so clicking the mode already chosen
		// does nothing; enabling then depends on the pet's CanNomalFeed.
		if (m_iFeedType != PET_EVENT_TYPE.PET_BORN_TYPE_NORMAL)
		{
			m_iFeedType = PET_EVENT_TYPE.PET_BORN_TYPE_NORMAL;

			m_feedCost[1].gameObject.SetActive(false);


			string str;
			str = string.Empty;
			if (m_petDate.CanNomalFeed(ref str))
			{
				m_btFeed.GetComponent<BoxCollider>().enabled = true;
				GlobalMethod.SetGameObjectColor(m_btFeed, Color.white);
			}
			else
			{
				m_btFeed.GetComponent<BoxCollider>().enabled = false;
				GlobalMethod.SetGameObjectColor(m_btFeed, Color.gray);
			}
		}
	}

	void ClickFeedAdvance()
	{
		// Switching to paid mode shows the diamond cost and rechecks diamonds and fullness, like
		// the feed checks in UpdatePet but without the food check.
		if (m_iFeedType != PET_EVENT_TYPE.PET_BORN_TYPE_PAY)
		{
			int iCost = - m_petDate.iFeedCostDiamod;
			m_iFeedType = PET_EVENT_TYPE.PET_BORN_TYPE_PAY;
			
			m_feedCost[1].gameObject.SetActive(true);
			m_feedCost[1].SetDiamondInfo(iCost);
			
			bool bEnough = true;
			//colorize
			if (TownMain.GetMasterInfo().iDiamond < iCost)
			{
				m_feedCost[1].SetItemColor(Color.red);
				bEnough = false;
			}
			
			if (m_petDate.iFullDegressCur >= m_petDate.iFullDegressMax)
			{
				bEnough = false;
			}
			
			if (bEnough)
			{
				m_btFeed.GetComponent<BoxCollider>().enabled = true;
				GlobalMethod.SetGameObjectColor(m_btFeed, Color.white);
			}
			else
			{
				m_btFeed.GetComponent<BoxCollider>().enabled = false;
				GlobalMethod.SetGameObjectColor(m_btFeed, Color.gray);
			}
		}
	}

	void ClickFeed()
	{
		// Sends the current feed mode; the button can be clicked only when the last check enabled
		// its collider.
		PetMain.SendPetFeed(m_petDate.iIndex, (int)m_iFeedType);
	}

	void ClickFast()
	{
		// A zero iFullDegressCur means there is nothing to cool down, so no refresh request is
		// sent.
		if (m_petDate.iFullDegressCur == 0)
		{
			Toast.Show("不需要冷却", null, "DynamicPrefabs/UIToast/Toast");
		    return;
		}

		PetMain.SendPetFeedRefresh(m_petDate.iIndex);
	}

	public void SetWindowType(WindowType eType)
	{
		// Only stored here; it takes effect on the next SetPetInfo call.
		m_iShowType = (int)eType;
	}
}
