/*
 * Panel for the cave building that lists pet products and starts one when clicked. Create opens
 * the panel prefab and then calls UpdataData. UpdataData reads the cave building, adds one product
 * item per cave config entry with its click routed to ClickProduct, and fills in the name and
 * icon. ClickProduct gates the product by VIP, looks up its cost for the lord's grade, checks
 * diamonds and then all resources, and on success sends the product request and closes the panel.
 */
using UnityEngine;

public class PetCavePanel : MasterWnd
{
    public UILabel m_lbNameGrade;
    public UISprite m_spBuildingIcon;
    public GameObject m_objProductList;


    BuildingDataInfo m_buildingData;

    void Start()
    {
        Init();
    }

    void UpdataData()
    {
        m_buildingData = BuildingManager.GetBuildingData((int)E_BuildingID.洞穴);

        G_PetInfoList infoList = new G_PetInfoList();
        ScriptInfo.GetPetCaveList(ref infoList);
        for (int i = 0; i < infoList.iCount; ++i)
        {
            ProductItemNew.CreatePetCave(infoList.iList[i], m_buildingData, m_objProductList, delegate(GameObject go)
                {
                    GlobalMethod.RegistObjectMessage(go, this.gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick, true);
                });
        }

        // The name and level are wrapped in NGUI colour tags, and [-] ends the colour.
        m_lbNameGrade.text = "[0e7300]" + m_buildingData.strBuildingName + "LV" + m_buildingData.iBuildingGrade + "[-]";
        m_buildingData.GetBuildingAtlas(delegate(System.Object atlas)
            {
                m_spBuildingIcon.atlas = (UIAtlas)atlas;
            });

        GlobalMethod.AdjustIconSize(m_spBuildingIcon, 120, 120, false);
    }


    void ClickProduct(GameObject param)
    {
        ProductItemNew item = param.GetComponent<ProductItemNew>();


        // Returns quietly when VIPMain reports the product as closed.
        if (!VIPMain.CheckCaveProductOpenOr(item.iProductID))
        {
            return;
        }

        CMD_G_MasterData masterData = TownMain.GetMasterInfo();

        G_PetCave petCave = new G_PetCave();
        if (ScriptInfo.GetPetCave(item.iProductID, masterData.iGrade, ref petCave) == 0)
        {
            Debug.LogError("error id = " + item.iProductID);
        }

        // The diamond cost is added, not subtracted, so a cost of -150 with 100 diamonds leaves
        // -50 and a shortfall of 50 is shown.
        int diamondLack = masterData.iDiamond + petCave.iCostDiamond;
        if (diamondLack < 0)
        {
            MessageBox.ShosLackDiamond(-diamondLack);
            return;
        }


        // Each entry names a resource and the positive amount needed, taken from the negated cost,
        // for CalcLackResource to check together; the request is sent only when it returns true.
        LackRes[] oLackRes = new LackRes[4];

        oLackRes[0].iType = 0;
        oLackRes[0].iID = (int)E_PropItemType.eGold;
        oLackRes[0].iCount = -petCave.iCostGold;

        oLackRes[1].iType = 0;
        oLackRes[1].iID = (int)E_PropItemType.eDiamond;
        oLackRes[1].iCount = -petCave.iCostDiamond;

        oLackRes[2].iType = 0;
        oLackRes[2].iID = (int)E_PropItemType.eWorker;
        oLackRes[2].iCount = -petCave.iCostWorker;

        oLackRes[3].iType = 0;
        oLackRes[3].iID = (int)E_PropItemType.eStamina;
        oLackRes[3].iCount = -petCave.iCostPower;

        if (MasterData.CalcLackResource(ref oLackRes, true))
        {
            BuildingManager.SendProductMsg(m_buildingData.iBuildingID, item.iProductID);

            OnButtonExit(null);
        }
    }

    public static void Create()
    {
        Create("BuildingPanel/PetCavePanel", null, delegate(GameObject go)
        {
            PetCavePanel script = go.GetComponent<PetCavePanel>();
            script.UpdataData();
        });
    }
}
