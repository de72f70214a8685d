/*
 * Wraps one egg item record and groups the player's egg stacks by item ID. The static eggsData
 * property is the only way to create instances. Each read scans all player items, keeps those
 * whose config item type is the egg type, and builds a fresh map from item ID to PetEggData.
 */
using UnityEngine;

public class PetEggData {
    /// <summary>
    /// A copy of the item record; because the record is a value type, AddCount changes only this
    /// copy and not the player's item data.
    /// </summary>
    CMD_G_ItemData m_data = new CMD_G_ItemData(); 

    PetEggData(CMD_G_ItemData data)
    {
        m_data = data;
    }

    public static XMap<int, System.Object> eggsData
    {
        get
        {
            XMap<int, System.Object> eggs = new XMap<int, System.Object>();
            XMap<long, System.ValueType> allItems = PlayerData.MyData.GetDict(PlayerData.ITEM);
            foreach (CMD_G_ItemData data in allItems.Values)
            {
                G_ItemBase itemBase = new G_ItemBase();
                ScriptInfo.GetItemBase(data.iID, ref itemBase);
                if (itemBase.iTID == ScriptInfo.ITEM_TYPE_EGG)
                {
                    // Stacks with the same item ID are merged by summing counts: stacks of 3 and 2
                    // give one entry with 5.
                    if (eggs.ContainsKey(data.iID))
                    {
                        (eggs[data.iID] as PetEggData).AddCount(data.iCount);
                    }
                    else
                    {
                        PetEggData eggData = new PetEggData(data);
                        eggs.Add(data.iID, eggData);
                    }   
                }
            }
            return eggs;
        }
    }

    void AddCount(int iCount)
    {
        m_data.iCount += iCount;

    }

    public int iEggID
    {
        get 
        {
            return m_data.iID;   
        }
    }
    public G_PetEgg InfoPetEgg
    {
        get 
        {
            G_PetEgg info = new G_PetEgg();
            ScriptInfo.GetPetEgg(m_data.iID, ref info);
            return info;
        }
    }
    public G_ItemBase InfoItemBase
    {
        get
        {
            G_ItemBase itemBase = new G_ItemBase();
            ScriptInfo.GetItemBase(m_data.iID, ref itemBase);
            return itemBase;
        }
    }

    public int GetEggCount()
    {
        return m_data.iCount;
    }
}
