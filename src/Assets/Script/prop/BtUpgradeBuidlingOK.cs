/*
 * On click, sends an upgrade-build request with the player's game ID and the building ID set by
 * SetBuildingInfo, then destroys the parent object. m_iBuildingID is 0 until SetBuildingInfo is
 * called.
 */
using UnityEngine;

public class BtUpgradeBuidlingOK : MonoBehaviour
{

    int m_iBuildingID;

    void OnClick()
    {
        //发送消息
        CMD_G_UpgradeBuild upgradeBuilding = new CMD_G_UpgradeBuild();
        upgradeBuilding.dwUserID = PlayerInfo.m_dwGameID;
        upgradeBuilding.iBuildID = m_iBuildingID;

        byte[] bytes = Converter.Struct2Bytes(upgradeBuilding);
        HandleGameNetMessage.SendNetData(bytes, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD);

        //发送完关闭窗体
        Destroy(this.gameObject.transform.parent.gameObject);
    }

    public void SetBuildingInfo(int id)
    {
        m_iBuildingID = id;
    }
}
