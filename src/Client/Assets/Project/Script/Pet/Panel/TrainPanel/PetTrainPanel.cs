/*
 * Training screen that lists the player's pets as draggable slots along with the available
 * training fields. It shows the cost and reward of the chosen field and starts training for
 * whichever pet sits in the pit.
 */
using UnityEngine;

public class PetTrainPanel : PetPanelBase
{
	public GameObject m_petPit;
	public PropItem[] m_cost = new PropItem[2];
	public PropItem[] m_get = new PropItem[2];

	public UIButtonMessage m_btMainTrain;

	public ImageButton3 m_startTrain;
	
	/// <summary>
	/// Field id used by ClickStartTrain; Awake sets it to 1 through SetTrainInfo.
	/// </summary>
	int m_iTrainID;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	void Awake()
	{
		GameObject par;
		par = this.gameObject.transform.FindChild("Panel - Slots").gameObject;

		XMap<int, object> tmpPetData = PetMain.petData;
		Debug.LogWarning("pet count = " + tmpPetData.Count);
		foreach (PetBaseInfo i in tmpPetData.Values)
		{
			// Copied into a local so each load callback captures its own pet rather than the loop
			// variable.
			PetBaseInfo id = i;
			AssetBundleLoader.AddChild(par, "DynamicPrefabs/UIUnit/PetSlot", null, delegate(GameObject go)
			   {
				go.name = id.iPetID.ToString();
				PetSlot pSlot = go.AddComponent<PetSlot>();
				
				//new item struct
				PetItemStruct pitem;
				pitem = new PetItemStruct();
				pitem.iID = id.iPetID;
				pitem.iIndex = id.iIndex;
				//add
				pSlot.AddObj(pitem, null);
				
				UIButtonMessage bm = go.AddComponent<UIButtonMessage>();
				// A click on a slot calls ClickPet, which opens PetMainPanel for that pet.
				bm.functionName = "ClickPet";
				bm.target = this.gameObject;
			}
			   );
		}

		par.GetComponent<UIGrid>().repositionNow = true;

		m_btMainTrain.GetComponent<BoxCollider>().enabled = false;


		//train list
		G_PetInfoList G_list;
		G_list = new G_PetInfoList();
		ScriptInfo.GetPetFieldList(ref G_list);
		Transform parTrain = this.transform.FindChild("TrainList");
		Debug.Log(G_list.iCount);
		// Adds one TrainItem per field id from ScriptInfo, each created with grade 10.
		for (int i = 0; i < G_list.iCount; i ++)
		{
			AddTrainItem(G_list.iList[i], 10, parTrain);
		}
		
		SetTrainInfo(1);
	}

	void SetTrainInfo(int iTrainID)
	{
		G_PetField G_field;
		G_field = new G_PetField();
		
		//get info
		ScriptInfo.GetPetField(iTrainID, ref G_field);
		CMD_G_MasterData masterInfo;
		masterInfo = TownMain.GetMasterInfo();
		bool bCanStart = true;
		
		// The field food cost is negative; it is negated for display and compared with the
		// player's food, and a shortfall marks the start button invalid.
		m_cost[0].SetFoodInfo(- G_field.iFood);
		if (- G_field.iFood > masterInfo.iFood)
		{
			m_cost[0].SetItemColor(Color.red);
			bCanStart = false;
		}
		m_startTrain.bInvalid = !bCanStart;
		m_get[0].SetGoldInfo(G_field.iGold);
		m_get[1].SetXp(G_field.iXP);
		
		m_iTrainID = iTrainID;
	}

	void AddTrainItem(int iTrainID, int iGrade, Transform go)
	{
		AssetBundleLoader.AddChild(go.gameObject, "DynamicPrefabs/Pet/TrainItem", null, delegate(GameObject param)
		   {
			param.GetComponent<TrainItem>().Init(iTrainID, iGrade, gameObject);
			param.name = iTrainID.ToString();
		   }
		   );
	}
	
	void ClickStartTrain()
	{
		PetItem pItem;
		pItem = m_petPit.GetComponentInChildren<PetItem>();
		
		// Training needs a pet dragged into the pit; without one, a message box asks for it.
		if (pItem == null)
		{
			//please put pet
			MessageBox.Show(MessageBox.MB.OK, "请放入宠物！", null, null, null, null, null, null);
			return;
		}
		
		PetMain.SendPetTrain(pItem.Data.iIndex, m_iTrainID);
	}
	
	void ClickPet(GameObject button)
	{
		PetItem tmpPetItem;
		tmpPetItem = button.GetComponentInChildren<PetItem>();
		
		PetMainPanel.Create(tmpPetItem.Data.iIndex);
	}

	public static void Create()
	{
		PetMain.CreateWindow("DynamicPrefabs/Pet/PetTrainPanel");
	}
}
