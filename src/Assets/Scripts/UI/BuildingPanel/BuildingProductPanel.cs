/*
 * Panel listing the production modes of one building. Create loads the panel prefab and, once it
 * exists, binds the building's data and calls UpdateData, which spawns an item per product and
 * routes each item's click to ClickProduct. ClickProduct checks that the mode is open, builds the
 * gold, food and worker cost and, if the resource check passes, sends the production request and
 * closes the panel.
 */
using UnityEngine;

public class BuildingProductPanel : MasterWnd
{
    public UILabel m_lbTip;
    public UILabel m_lbName;
    public GameObject m_productList;

    private BuildingDataInfo m_buildingData;

    public static void Create(int iBuildingID)
    {
        CreateNew("BuildingPanel/BuildingProductPanel", null, delegate(GameObject go)
        {
            BuildingProductPanel panel = go.GetComponent<BuildingProductPanel>();
            panel.m_buildingData = BuildingManager.GetBuildingData(iBuildingID);
            panel.UpdateData();
        });
    }

    protected void UpdateData()
    {     
        G_BuildTypeProductType info = m_buildingData.InfoAllProductType;

        // info.iNum bounds the loop, so only the first iNum entries of iProductList become items.
        for (int i = 0; i < info.iNum; i++)
        {
            ProductItemNew.CreateNomal(info.iProductList[i], m_buildingData, m_productList, delegate(GameObject go)
            {           
                // The click message names ClickProduct, which receives the clicked item's
                // GameObject.
                GlobalMethod.RegistObjectMessage(go,gameObject,"ClickProduct",UIButtonMessage.Trigger.OnClick, true);
            });
        }

        m_lbName.text = m_buildingData.strBuildingName;

        if (m_buildingData.iBuildingType == (int)E_BuildingType.驯龙场)
        {
            SetPetTip(false, null);
        }
        else
        {
            SetPetTip(false, null);
        }
    }

    /// <summary>
    /// Returns without action when the VIP check fails or the building level is too low; the toast
    /// shows the required level reported back through iLevel.
    /// </summary>
    private void ClickProduct(GameObject param)
    {
        ProductItemNew item = param.GetComponent<ProductItemNew>();

        if (!VIPMain.CheckProductOpenOr(item.iProductID))
        {
            return;
        }

        int iLevel = 0;
        if (!item.BeOpen(ref iLevel))
        {
            Toast.Show("该生产模式需建筑[ff0000] " + iLevel + " [-]级开启", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        G_BuildingProductInfo productInfo = new G_BuildingProductInfo();
        m_buildingData.GetProductInfoByID(item.iProductID, ref productInfo);

        // Costs are entered as negative counts of gold, food and workers; only when
        // CalcLackResource returns true is the request sent and the panel closed.
        LackRes[] lackRes = new LackRes[3];
        lackRes[0].iType = 0;
        lackRes[0].iID = ScriptInfo.VALUE_TYPE_GOLD;
        lackRes[0].iCount = -productInfo.iGold;

        lackRes[1].iType = 0;
        lackRes[1].iID = ScriptInfo.VALUE_TYPE_FOOD;
        lackRes[1].iCount = -productInfo.iFood;

        lackRes[2].iType = 0;
        lackRes[2].iID = ScriptInfo.VALUE_TYPE_WORKER;
        lackRes[2].iCount = -productInfo.iWorkerCount;

        if (MasterData.CalcLackResource(ref lackRes, true))
        {
            BuildingManager.SendProductMsg(m_buildingData.iBuildingID, item.iProductID);
            OnButtonExit(null);
        }
    }
    
    private void SetPetTip(bool bActive, PetBaseInfo petData = null)
    {
        m_lbTip.gameObject.SetActive(bActive);
        if (bActive)
        {
            if (petData == null)
            {
                m_lbTip.text = "[a25400]您还没有设置出战宠物[-]";
            }
            else
            {
                G_PetRare color = petData.petRare;
                m_lbTip.text = "[a25400]出战宠物：[-]" + GlobalMethod.SetStringColor(petData.strName, (int)color.cColorR, (int)color.cColorG, (int)color.cColorB, 255);
            }
        }
    }
}
