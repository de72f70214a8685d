/*
 * Sends the production-finish command on click, carrying the player's game id and the building id
 * set by SetBuildingInfo, on the building event channel. It then destroys its parent object.
 */
using System;
using UnityEngine;

public class ProductFinishBtOK : MonoBehaviour {
    
    private int m_iBuildingID;

    void OnClick()
    {
        CMD_G_ProductHarvest data = new CMD_G_ProductHarvest();
        data.dwUserID = PlayerInfo.m_dwGameID;
        data.iBuildID = m_iBuildingID;

        byte[] bytes = Converter.Struct2Bytes(data);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_APPLY_FINISH);

        Destroy(gameObject.transform.parent.gameObject);
    }

    /// <summary>
    /// Until this is called the building id is 0, and a click sends that 0.
    /// </summary>
    public void SetBuildingInfo(int id)
    {
        m_iBuildingID = id;
    }
}
