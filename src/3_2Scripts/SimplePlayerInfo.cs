/*
 * Fills a small player card. SetInfo loads the occupation's atlas into the avatar and writes rank,
 * level and fight value on three lines. SetItem places an item into one equipment slot, and
 * ClearData hides the tip and empties every slot.
 */
using UnityEngine;

public class SimplePlayerInfo : MonoBehaviour
{
    public ItemSlot[] m_Equips = new ItemSlot[6];
    
    public UISprite m_spAvatar;
    public UILabel m_lbInfo;

    void Start () 
    {

	}

    public void SetInfo(int iOccupation,int iRank,int iLevel,int iFightValue)
    {
        if (m_spAvatar != null)
        {
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + iOccupation.ToString() + "/ma" + iOccupation.ToString(), m_spAvatar, 
                delegate(UIAtlas atlas, UISprite sp)
                { 
                    if (sp)
                        {
                            sp.MakePixelPerfect();
                        }
                }
            );
        }
        if (m_lbInfo != null)
        {
            m_lbInfo.text = "排名: " + iRank.ToString() + "\n等级: " + iLevel.ToString() + "\n战斗力: " + iFightValue.ToString();
        }
    }

    public void SetItem(CMD_G_ItemData item,CMD_G_EquipData equip, int iSlot)
    {
        item.iIndex = 0;

        // Items with ID 0 and null slots are skipped; iSlot must be a valid index into m_Equips.
        if (m_Equips[iSlot] != null && item.iID != 0)
        {
            m_Equips[iSlot].AddObj(item, null);
        }
    }

    public void ClearData()
    {
        BaseTip.Hide(null);
        foreach (ItemSlot i in m_Equips)
        {
            i.RemoveObj(null);
        }
    }
}
