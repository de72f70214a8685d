/*
 * Handles server pushes under CMD_GAME.MAIN_G_SYNC_DATA that resync the local player's state. A
 * SUB_G_PLAYER_DATA payload is a user ID followed by tagged records. Resource records overwrite
 * fields of a working master-data value through SyncPlayerData, and item records go to SyncItem,
 * which writes the item slot and reports any gain. Once the payload is used up, the old and new
 * master data are compared to raise reward and upgrade notices. The new data is then stored, and
 * the main UI and master window are refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClientDataParser : EventParser
{
    public ClientDataParser()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public override CMD_GAME MainMessage { get {
            return CMD_GAME.MAIN_G_SYNC_DATA;
    } }
    /// <summary>
    /// A new list is built on every read. Its entries match the names of the handler methods below.
    /// </summary>
    public override List<CMD_GAME> listSubMessages {
        get {
            List<CMD_GAME> hashSub = new List<CMD_GAME>();
            hashSub.Add(CMD_GAME.SUB_G_PLAYER_DATA);
            hashSub.Add(CMD_GAME.SUB_G_FIGHTTEAM_DATA);
            return hashSub; }
    }

    enum ST_DType
    {
        E_RES = 0, E_TALENT, E_BUILD, E_ITEM, E_GRADE, E_ARMY, E_SKILL,
    }

    struct ST_ResData
    {
        public int id;
        public int count;
    }

    /// <summary>
    /// Maps a resource ID to one master-data field and replaces that field with the count instead
    /// of adding to it. For example, id 4 with count 300 sets iFood to 300 whatever it held before.
    /// IDs outside 1 to 12 are only logged as errors.
    /// </summary>
    void SyncPlayerData(ref CMD_G_MasterData md, ref ST_ResData res)
    {
        switch (res.id)
        {
            case 1:
                md.iGold = res.count;
                break;
            case 2:
                md.iDiamond = res.count;
                break;
            case 3:
                md.iWorker = res.count;
                break;
            case 4:
                md.iFood = res.count;
                break;
            case 5:
                md.iStamina = res.count;
                break;
            case 6:
                md.iPotential = res.count;
                break;
            case 7:
                md.iGrade = res.count;
                break;
            case 8:
                md.iRank = res.count;
                break;
            case 9:
                md.iCiviliGrade = res.count;
                break;
            case 10:
                md.iGradeXp = res.count;
                break;
            case 11:
                md.iRankXp = res.count;
                break;
            case 12:
                md.iCiviliNum = res.count;
                break;
            default:
                Debug.LogError("error type = " + res.id);
                break;
        }
    }

    void SyncItem(ref CMD_G_ItemData it)
    {
        G_ItemBase bi = Item.GetBase(it.iID);
        // Items whose base iTID is 9 or 10 are stored in the ELM table and counted by ElmWndPower.
        // All others use the ITEM table and MasterItem.
        bool bElm = bi.iTID == 9 || bi.iTID == 10;
        CMD_G_ItemData old = new CMD_G_ItemData();
        if (bElm) old = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ELM,it.iIndex);
        else old = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ITEM, it.iIndex);

        // The slot is written only if it is empty or already holds the same item ID. A slot
        // holding a different item is left as it is, and no tip is shown.
        if (old.iID == 0 || old.iID == it.iID)
        {
            // The old total is read before the slot is written and the new one after it. A count
            // going from 3 to 5 shows a tip for 2 received, while a drop shows nothing.
            int nOld = 0;
            if (old.iID != 0)
            {
                if (bElm) nOld = ElmWndPower.GetElmCount(old.iID);
                else nOld = MasterItem.GetItemCount(old.iID);
            }

            int nNew = 0;
            if (bElm)
            {
                PlayerData.MyData[PlayerData.ELM, it.iIndex] = it;
                nNew = ElmWndPower.GetElmCount(it.iID);
            }
            else
            {
                PlayerData.MyData[PlayerData.ITEM, it.iIndex] = it;
                nNew = MasterItem.GetItemCount(it.iID);
            }

            if (nNew > nOld)
            {
                // 道具增加了
                ChatMessage.UserTipsItemReceive(it.iID, nNew - nOld);
            }
        }
    }

    private void SUB_G_PLAYER_DATA(CMD_Net_Mes nm)
    {
        CMD_G_MasterData oldMaster = PlayerData.MyData.GetData<CMD_G_MasterData>();
        CMD_G_MasterData newMaster = oldMaster;
        byte[] data = nm.byteData;
        uint dwUserID = Converter.Unpack<uint>(ref data);
        // Pushes addressed to any other user are ignored.
        if (dwUserID == PlayerData.MyData.UserID)
        {
            // Each record is an int tag followed by its struct. The loop ends only once the Unpack
            // calls have used up data.
            while (data.Length > 0)
            {
                int type = Converter.Unpack<int>(ref data);
                switch ((GuideLack.ELackType)type)
                {
                    case GuideLack.ELackType.ELT_RES:
                        ST_ResData rd = Converter.Unpack<ST_ResData>(ref data);
                        SyncPlayerData(ref newMaster, ref rd);
                        break;
                    case GuideLack.ELackType.ELT_ITEM:
                        CMD_G_ItemData itd = Converter.Unpack<CMD_G_ItemData>(ref data);
                        // An item record with iID 0 is read past but not applied.
                        if (itd.iID != 0)
                        {
                            SyncItem(ref itd);
                        }
                        break;
                }
            }
            // The notices need both the old and new values, so they run before newMaster replaces
            // the stored base data.
            Toast.Rewarded(ref oldMaster, ref newMaster);
            ChatMessage.UserTipsReward(oldMaster, newMaster);
            PlayerData.MyData[PlayerData.BASE] = newMaster;
            if (MainUI.Singleton)
            {
                MainUI.Singleton.UpdateDisplay();
            }
            if (newMaster.iGrade > oldMaster.iGrade)
            {
                Toast.MasterUpgrade(newMaster.iGrade);
            }
            if (newMaster.iRank > oldMaster.iRank)
            {
                Toast.RankUpgrade(newMaster.iRank);

            }
            MasterWnd.UpdateDisplay<MasterWnd>(null);
        }
    }

    private void SUB_G_FIGHTTEAM_DATA(CMD_Net_Mes nm)
    {

    }
}
