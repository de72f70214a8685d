/*
 * Lists the farm building's production options and starts the chosen one. Start looks up the farm
 * data and fills one item per product type, and a click sends the product message and closes the
 * window. The window closes itself whenever the farm is not free.
 */
using UnityEngine;

public class ResourceFieldPanel : MasterWnd 
{
    public ProductItemNew[] m_productItem;

    /// <summary>
    /// Maps a product's item ID to its slot in m_productItem; an unknown ID is logged and falls
    /// back to slot 0, the default TryGetValue leaves.
    /// </summary>
    XMap<int, int> m_productDefine = new XMap<int, int>()
	{
		{(int)Resource_ITEM.COIN,0},
		{(int)Resource_ITEM.WOOD, 1},
		{(int)Resource_ITEM.OIL, 2},
	};
    public static void Create()
    {
        Create("BuildingPanel/ResourceFieldPanel", null, null);
    }
    
    private BuildingDataInfo m_buildingData;
    // Use this for initialization
    void Start()
    {
        InitPanel();
    }

    private void InitPanel()
    {

        m_buildingData = BuildingManager.GetBuildingData((int)BuildingDefine.E_TYPE.E_FARM);

        UpdateDisplay(null);
    }

    public override void UpdateDisplay(System.Object obj)
    {
        if (m_buildingData.mainState != BuildingMainState.eFree)
        {
            OnClose();
        }
        G_BuildTypeProductType typedInfo = m_buildingData.InfoAllProductType;
        for (int i = 0; i < typedInfo.iNum; i++)
        {

            G_BuildingProductInfo productInfo = new G_BuildingProductInfo();
            ScriptInfo.GetProductInfo(typedInfo.iProductList[i], ref productInfo);

            
			int iIndex = 0;
			if (!m_productDefine.TryGetValue(productInfo.iItemID, out iIndex))
			{
				Debug.LogError("error product id = " + productInfo.iItemID);
			}

			m_productItem[iIndex].InitNomal(productInfo.iID, m_buildingData); 
            GlobalMethod.RegistObjectMessage(m_productItem[iIndex].gameObject, gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick);
        }
    }

    void ClickProduct(GameObject param)
    {
        ProductItemNew productItem = param.GetComponent<ProductItemNew>();

        // A product rejected by the VIP check, or one that cannot be produced now, is ignored and
        // the panel stays open.
        if (!VIPMain.CheckProductOpenOr(productItem.iProductID))
        {
            return;
        }

        if (productItem.bCanProduct)
        {
           BuildingManager.SendProductMsg(m_buildingData.iBuildingID, productItem.iProductID);
           OnClose();
        }
    }
}
