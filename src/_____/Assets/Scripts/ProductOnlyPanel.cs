/*
 * Building panel that lists producible things and sends a production request when one is clicked.
 * For the cave building type it creates one item per pet cave entry. For every other type it
 * creates one item per product type and routes each item's click to ClickProduct on this panel.
 */
using UnityEngine;

public class ProductOnlyPanel : BaseBuildingPanel  
{

	protected override void ExtraDataInit()
    {
        if (m_Bulding.iBuildingType == (int)E_BuildingType.洞穴)
        {
            G_PetInfoList petcavelist = new G_PetInfoList();
            ScriptInfo.GetPetCaveList(ref petcavelist);

            for (int i = 0; i < petcavelist.iCount; i++)
            {	
                ProductItemNew.CreatePetCave(petcavelist.iList[i], m_Bulding, gameObject, delegate(GameObject go) {
                    go.name = i.ToString();
                });
            }
        }
        else
        {
            G_BuildTypeProductType productlist = m_Bulding.InfoAllProductType;
            for (int i = 0; i < productlist.iNum; i++)
            {
                ProductItemNew.CreateNomal(productlist.iProductList[i], m_Bulding, gameObject, delegate(GameObject go) {
                    GlobalMethod.RegistObjectMessage(go, gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick, true);
                });
            }
        }
	}

    void Start()
    {
        Init();
    }

    void Update()
    {

    }


    /// <summary>
    /// A request is sent only if the VIP check for the product passes and the item reports it can
    /// be produced.
    /// </summary>
    void ClickProduct(GameObject param)
    {
        ProductItemNew item = param.GetComponent<ProductItemNew>();
        if (!VIPMain.CheckProductOpenOr(item.iProductID))
        {
            return;
        }
        if (item.bCanProduct)
        {
            BuildingManager.SendProductMsg(m_Bulding.iBuildingID, item.iProductID);
            // 此处须回调建筑状态发生改变，避免造兵途中关闭气泡
            OnButtonExit(null);
        }
    }
}
