/*
 * Sends an upgrade-build request for the building ID set by SetID, then destroys the parent
 * object. It prints a debug line when clicked, and m_iBuildingID stays 0 if SetID is never called.
 */
using UnityEngine;

public class BuildingBtUpgrade : MonoBehaviour
{
    int m_iBuildingID;

    void OnClick()
    {
        print("BuildingBtUpgrade");
        //发送消息
        CMD_G_UpgradeBuild upgradeBuilding = new CMD_G_UpgradeBuild();
        upgradeBuilding.dwUserID = PlayerInfo.m_dwGameID;
        upgradeBuilding.iBuildID = m_iBuildingID;

        byte[] bytes = Converter.Struct2Bytes(upgradeBuilding);
        HandleGameNetMessage.SendNetData(
            bytes,
            CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY,
            CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD);
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    public void SetID(int iID)
    {
        m_iBuildingID = iID;
    }
}
