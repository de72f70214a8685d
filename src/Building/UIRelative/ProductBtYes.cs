/*
 * Confirm button for starting production. On click it packs the player's game id, the stored
 * building id and the product type into a product command, sends it on the building event channel,
 * then destroys its parent object.
 */
using UnityEngine;

public class ProductBtYes : MonoBehaviour {

    private int m_iBuildingID;
    private int m_iProductType;

	void OnClick()
    {
        CMD_G_Product data = new CMD_G_Product();
        data.dwUserID = PlayerInfo.m_dwGameID;
        data.iBID = m_iBuildingID;
        data.iType = m_iProductType;

        byte[] bytes = Converter.Struct2Bytes(data);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT);

        Destroy(gameObject.transform.parent.gameObject);
	}
	
    /// <summary>
    /// Call this before any click; until then both fields stay 0 and are sent that way.
    /// </summary>
    public void SetBuildingInfo(int id, int type)
    {
        m_iBuildingID = id;
        m_iProductType = type;
    }
}
