/*
 * Bag slot in the worship item window. Slots sort by itemIndex in ascending order, a click shows
 * the item tooltip, and dropping an item on the "BG" collider offers it to the selected worship.
 * Any other drop returns the item to the slot.
 */
using UnityEngine;
public class BagSlotEx : BagSlot
{
    public override int CompareTo(object obj)
    {
        BagSlotEx slot = obj as BagSlotEx;
        // The difference of the indexes gives ascending order; a non-BagSlotEx counts as equal.
        if (slot)
            return itemIndex - slot.itemIndex;

        return 0;

    }

    protected override void OnClick()
    {
        BaseTip.Hide(null);

        if (bActivate)
            Toggle(true);

        Item ti = Obj;
        if (ti != null)
            ti.ToolTip(Unit.goTemp);
    }
    void OnDoubleclick()
    {

    }
    protected override void ReleaseItem(Item myIt, Collider col)
    {
        if (col != null)
        {
            WndSacrificeSub subInfo =GameObject.Find("WndSacrificeSub").GetComponent<WndSacrificeSub>() ;
            // Items are consumed only while the worship shown is not completed; otherwise the item
            // goes back.
            if (col.name == "BG" && subInfo.sacrificeInfo.m_data.iStatus != (int)ENUM_WorshipStatus.WORSHIP_COMPLETED)
            {
                Destroy(myIt.gameObject);
                byte[] dataBuffer;
                CMD_G_WorshipCost v = new CMD_G_WorshipCost();
                v.dwUserID = PlayerInfo.m_dwGameID;
                v.iType = (int)SacrificeData.m_SeleteSacrificeType;
                v.iItemID = myIt.Data.iID;
                CMD_G_ItemData item = new CMD_G_ItemData();
                
                item= myIt.Data;
              
                // The amount sent comes from WndSacrificeSub.GetItemSacrificeMaxNum for this item.
                v.iNum = subInfo.GetItemSacrificeMaxNum(ref item);
                dataBuffer = Converter.Struct2Bytes<CMD_G_WorshipCost>(v);
                HandleGameNetMessage.SendNetData(dataBuffer, CMD_GAME.MAIN_G_WORSHIP_EVENT_CITY, CMD_GAME.SUB_G_WORSHIP_COST);
            }
            else
            {
                PutObj(myIt);
            }
        }
        else
            PutObj(myIt);
    }
}
