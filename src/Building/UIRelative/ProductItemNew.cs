/*
 * Builds one production entry for a building panel. A Create method adds a prefab under the parent
 * object together with a Param, and Ready picks the cave layout for building type 5 and the normal
 * layout for every other type. Both layouts store the product type and building, fill the time,
 * cost and gain widgets from script tables, and grey the entry out when resources or grade fall
 * short. They also hook the product button to an OnClick message.
 */
using UnityEngine;

public class ProductItemNew : MonoBehaviour
{    
    private int m_iProductType;

    public CityTime m_costTime;

    public PropItem[] m_cost = new PropItem[2];
    public PropItem[] m_get = new PropItem[2];

    public GradeLock m_lock;

    public GameObject m_btProduct;

    public UILabel m_lbBtName;

    /// <summary>
    /// Starts true and is only ever set to false, by a cost that cannot be paid or by a locked
    /// grade. Nothing in this class sets it back to true.
    /// </summary>
    bool m_bCanProduct = true;

    BuildingDataInfo m_buildingData;
    
    struct Param
    {
        public int iProductType;
        public BuildingDataInfo building;
    };
    
	void Start () {
	}

    void Update()
    {
    }

    /// <summary>
    /// Casts its argument back to Param. Any argument that is not a boxed Param throws
    /// InvalidCastException.
    /// </summary>
    void Ready(object param)
    {
        Param p = (Param)param;
        switch (p.building.iBuildingType)
        {
            case 5:
                InitCave(p.iProductType, p.building);
                break;
            default:
                InitNomal(p.iProductType, p.building);
                break;
        }
    }
    
    /// <summary>
    /// Both Create methods build the same Param and differ only in the prefab path they load under
    /// father.
    /// </summary>
    public static void CreateNomal(int iProductType, BuildingDataInfo building, GameObject father, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param p = new Param();
        p.building = building;
        p.iProductType = iProductType;

        AssetBundleLoader.AddChild(father, "DynamicPrefabs/BuildingPanel/ProductItemNew", p, onFinish);
    }

    public static void CreatePetCave(int iProductType, BuildingDataInfo building, GameObject father, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param p = new Param();
        p.building = building;
        p.iProductType = iProductType;

        AssetBundleLoader.AddChild(father, "DynamicPrefabs/Pet/ProductItemCave", p, onFinish);
    }

    public void InitNomal(int iProductType, BuildingDataInfo building)
    {
        Init(iProductType, building);
        SetInfoNomal();

        // Names the object by its product type padded to two digits, so 7 becomes "07" and 12
        // stays "12".
        this.name = iProductType.ToString().PadLeft(2, '0');
    }

    public void InitCave(int iProductType, BuildingDataInfo building)
    {
        Init(iProductType, building);
        SetInfoCave();

        this.name = iProductType.ToString().PadLeft(2, '0');
    }

    /// <summary>
    /// Cave entries unlock by the player's master grade, and their lock shows no building name.
    /// When locked, the whole entry is drawn disabled and production is blocked; otherwise the lock
    /// widget is hidden.
    /// </summary>
    private bool SetCaveProductLock(int iOpenGrade)
    {
        if (TownMain.GetMasterInfo().iGrade < iOpenGrade)
        {
            m_lock.SetOpenGrade(iOpenGrade, string.Empty);
            SpriteState.SetObjState(gameObject, E_SpriteStateType.eDisable);
            m_bCanProduct = false;
            return false;
        }
        else
        {
            m_lock.gameObject.SetActive(false);
            return true;
        }
    }

    /// <summary>
    /// Normal entries unlock by this building's own grade, and the lock label takes the building
    /// type's name from its type definition.
    /// </summary>
    private bool SetNomalProductLock(int iOpenGrade)
    {
        if (m_buildingData.iBuildingGrade < iOpenGrade)
        {
            m_lock.SetOpenGrade(iOpenGrade, BuildingDefine.GetTypeDefine(m_buildingData.iBuildingType).strName);
            SpriteState.SetObjState(gameObject, E_SpriteStateType.eDisable);
            m_bCanProduct = false;
            return false;           
        }
        else
        {
            m_lock.gameObject.SetActive(false);
            return true;
        }
    }

    private void SetInfoNomal()
    {
		CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
		
		// One write index walks the cost slots in the order worker, food, gold. With two slots and
		// all three charged, the gold cost is not shown.
		int iPropIndex = 0;
		G_BuildingProductInfo oprodInfo = new G_BuildingProductInfo();
		// Costs and gains share fields. A negative value is a cost and a positive one is a gain,
		// so the same food or gold field feeds either the cost row or the gain row.
		m_buildingData.GetProductInfoByID(m_iProductType, ref oprodInfo);

        m_costTime.SetTime(oprodInfo.iTime, true, null);
		
		G_NomalValue ovalue = new G_NomalValue();
		if(iPropIndex < m_cost.Length && oprodInfo.iWorkerCount < 0)
		{
			ovalue.iType = 1;
			ovalue.iID = 3;			
			ovalue.iCount = -oprodInfo.iWorkerCount;			
			m_cost[iPropIndex].SetInfoNew(ovalue, 30, 30, string.Empty, true);
            // Costs are stored as negative numbers. With iWorkerCount -3 and 2 workers held, 2 <
            // 3, so the slot turns red and production is blocked.
            if (masterInfo.iWorker < -oprodInfo.iWorkerCount)
            {
                m_cost[iPropIndex].SetItemColor(Color.red);
                m_bCanProduct = false;
            }
			iPropIndex++;			
		}
		
		if(iPropIndex < m_cost.Length && oprodInfo.iFood < 0)
		{
			ovalue.iType = 1;
			ovalue.iID = 4;			
			ovalue.iCount = -oprodInfo.iFood;			
			m_cost[iPropIndex].SetInfoNew(ovalue, 30, 30, string.Empty, true);
            if (masterInfo.iFood < -oprodInfo.iFood)
            {
                m_cost[iPropIndex].SetItemColor(Color.red);
                m_bCanProduct = false;
            }
			iPropIndex++;			
		}
		
		if(iPropIndex < m_cost.Length && oprodInfo.iGold < 0)
		{
			ovalue.iType = 1;
			ovalue.iID = 1;			
			ovalue.iCount = -oprodInfo.iGold;			
			m_cost[iPropIndex].SetInfoNew(ovalue, 30, 30, string.Empty, true);
            if (masterInfo.iGold < -oprodInfo.iGold)
            {
                m_cost[iPropIndex].SetItemColor(Color.red);
                m_bCanProduct = false;
            }
			iPropIndex++;			
		}
		
        // Cost slots left over are hidden, and unset slots are skipped.
        for (int j = iPropIndex; j < m_cost.Length; j++)
        {
            if (null != m_cost[j])
            {
                m_cost[j].gameObject.SetActive(false);
            }
        }

		// The index restarts for the gain row, which is filled in the order food, gold, then item.
		iPropIndex = 0;		
		if(oprodInfo.iFood > 0 && m_get.Length > iPropIndex)
		{
			ovalue.iType = 1;
			ovalue.iID = 4;			
			ovalue.iCount = oprodInfo.iFood;			
			m_get[iPropIndex].SetInfoNew(ovalue, 30, 30, string.Empty, true);
			iPropIndex++;			
		}
		
		if(oprodInfo.iGold > 0 && m_get.Length > iPropIndex)
		{
			ovalue.iType = 1;
			ovalue.iID = 1;			
			ovalue.iCount = oprodInfo.iGold;			
			m_get[iPropIndex].SetInfoNew(ovalue, 30, 30, string.Empty, true);
			iPropIndex++;			
		}
		
		// An item gain needs both a non-zero item id and a positive count, and it uses display
		// type 2 instead of 1.
		if(oprodInfo.iItemID != 0 && oprodInfo.iItemNum > 0 && m_get.Length > iPropIndex)
		{
			ovalue.iType = 2;
			ovalue.iID = oprodInfo.iItemID;
			ovalue.iCount = oprodInfo.iItemNum;
			m_get[iPropIndex].SetInfoNew(ovalue, 30, 30, string.Empty, false);
			iPropIndex++;
		}
		
		for(int j = iPropIndex; j < m_get.Length; j++)
		{
            if (null != m_get[j])
            {
                m_get[j].gameObject.SetActive(false);
            }
		}

        // The lock grade comes from the product definition for this product type, not from the
        // production info above.
        G_BuildingProduct oproduct = new G_BuildingProduct();
        ScriptInfo.GetProductTypeByProductID(m_iProductType, ref oproduct);
        SetNomalProductLock(oproduct.iBuildGrade);

		// Routes clicks on the product button to this entry's game object as an OnClick message.
		GlobalMethod.RegistObjectMessage(m_btProduct, gameObject, "OnClick", UIButtonMessage.Trigger.OnClick, true);

        // Building type 6 relabels the button; every other type keeps the prefab's text.
        if (m_buildingData.iBuildingType == 6)
        {
            m_lbBtName.text = "巡  逻";
        }       
    }

    private void SetInfoCave()
    {
        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        G_PetCave oCave = new G_PetCave();
        // The cave row is looked up by product type and the player's master grade. On a 0 result
        // an error is logged and filling goes on with the struct as it stands.
        if (ScriptInfo.GetPetCave(m_iProductType, masterInfo.iGrade, ref oCave) == 0)
        {
            Debug.LogError("error id = " + m_iProductType);
        }
        
        G_NomalValue oValue = new G_NomalValue();
        m_costTime.SetTime(oCave.iCostTime, true, null);

        // A non-zero diamond cost switches the entry to the diamond variant, with its own label
        // and button sprite and diamonds in slot 0; otherwise slot 0 shows gold.
        if (oCave.iCostDiamond != 0)
        {
            m_lbBtName.text = "[fff6bb]钻石探索[-]";
            UIImageButton imageButton = m_btProduct.GetComponent<UIImageButton>();
            imageButton.normalSprite = "bt_lan";
            oValue.iType = 1;
            oValue.iID = 2;
            oValue.iCount = -oCave.iCostDiamond;
            m_cost[0].SetInfoNew(oValue, 30, 30, string.Empty, true);
            // For example, iCostDiamond -20 against 15 diamonds gives 20 > 15, so the slot turns
            // red and production is blocked.
            if (-oCave.iCostDiamond > masterInfo.iDiamond) 
            {
                m_cost[0].SetItemColor(Color.red);
                m_bCanProduct = false;
            }
        }
        else
        {
            m_lbBtName.text = "[fff6bb]普通探索[-]";
            UIImageButton imageButton = m_btProduct.GetComponent<UIImageButton>();
            imageButton.normalSprite = "bt_lv";
            oValue.iType = 1;
            oValue.iID = 1;
            oValue.iCount = -oCave.iCostGold;			
            m_cost[0].SetInfoNew(oValue, 30, 30, string.Empty, true);
            if (-oCave.iCostGold > masterInfo.iGold) 
            {
                m_cost[0].SetItemColor(Color.red);
                m_bCanProduct = false;
            }
        }
        
        // Slot 1 always shows the worker cost, even when it is zero, while the normal layout skips
        // costs that are not negative.
        oValue.iType = 1;
        oValue.iID = 3;			
        oValue.iCount = -oCave.iCostWorker;			
        m_cost[1].SetInfoNew(oValue, 30, 30, string.Empty, true);
        if(-oCave.iCostWorker > masterInfo.iWorker)
        {
            m_cost[1].SetItemColor(Color.red);
            m_bCanProduct = false;
        }

        SetCaveProductLock(oCave.iGrade);

        GlobalMethod.RegistObjectMessage(m_btProduct, gameObject, "OnClick", UIButtonMessage.Trigger.OnClick, true);
    }
    
    /// <summary>
    /// Has to run before either filler or the iBuildingID property is used, because they read
    /// m_buildingData.
    /// </summary>
    private void Init(int iProductType, BuildingDataInfo building)
    {
        m_iProductType = iProductType;
        m_buildingData = building;   
    }

    public int iProductID
    {
        get { return m_iProductType; }
    }

    public int iBuildingID
    {
        get {return m_buildingData.iBuildingID;}
    }

    public bool bCanProduct
    {
        get { return m_bCanProduct; }
    }

    /// <summary>
    /// Reports whether the product is open for this building. iGrade is written only for the 洞穴
    /// type, where it is set to 1, or when the product is locked, where it is set to the required
    /// grade; otherwise the caller's value is left as it was.
    /// </summary>
    public bool BeOpen(ref int iGrade)
    {
        bool bOpen = true;
        E_BuildingType et = (E_BuildingType)m_buildingData.iBuildingType;
        if (et == E_BuildingType.洞穴)
        {
            iGrade = 1;
        }
        else
        {
            G_BuildingProduct info = new G_BuildingProduct();
            ScriptInfo.GetProductTypeByProductID(m_iProductType, ref info);
            // For example, a product that needs grade 4 on a grade 3 building returns false with
            // iGrade set to 4.
            if (info.iBuildGrade > m_buildingData.iBuildingGrade)
            {
                bOpen = false;
                iGrade = info.iBuildGrade;
            }           
        }
       
        return bOpen;
    }
}
