/*
 * Base window for forge screens: it keeps the pnChip panel, in which pooled item slots are placed,
 * and a map of those slots keyed by item index that OnDestroy returns to the pool. InitEquipments
 * scans the player's items for the given type ids and passes each match to InsertSiftItem, which
 * positions it through the overridable AsignSlot. Exit asks for confirmation while forge temp data
 * exists; the confirm callback ButtonExit sends the forge confirmation and then closes.
 */
using UnityEngine;
using System;

public class ForgeWnd : MasterWnd
{
    public UIPanel pnChip;

    private const int slotCols = 2;
    private const int slotRows = 4;

    protected UISwitchablePanel switchablePanel;
    protected XMap<int, object> dictItemEntry = new XMap<int, object>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns each slot to its pool before the base teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        foreach (object item in dictItemEntry.Values)
        {
            (item as ItemSlot).DestroyPooled();
        }

        base.OnDestroy();
    }

    protected void InsertSiftItem(CMD_G_ItemData data)
    {
        // The count before insertion gives the new slot its 0-based position.
        int idx = dictItemEntry.Count;

        ItemSlot slot = Slot<Item, CMD_G_ItemData>.CreatePooled<ItemEntrySlot>(pnChip.gameObject, AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/ItemEntrySlot"), data);
        slot.name = data.iIndex.ToString();
        slot.bActivate = true;

        AsignSlot(slot, idx);

        dictItemEntry.Add(data.iIndex, slot);
    }

    /// <summary>
    /// Pages hold 8 slots in 2 columns 175 apart and 4 rows 76 apart, and each page is shifted 370
    /// to the right. For idx 11: page 1 gives an offset of 370, column 1 gives x = 10 + 370 + 175 =
    /// 555, and row (11 % 8) / 2 = 1 gives y = -76. The z value is kept.
    /// </summary>
    protected virtual void AsignSlot(ItemSlot slot, int idx)
    {
        float left = 10f;
        float right = 10f;
        int pageIndex = idx / 8;
        float page_width = left + 350 + right;
        float _offsetX = pageIndex * page_width;

        slot.transform.localPosition = new Vector3(left + _offsetX + (idx % 2) * 175, 
            -((idx % 8) / 2) * 76, 
            slot.transform.localPosition.z);
    }

    /// <summary>
    /// The outer loop runs over TIDs, so slots are grouped by type in the order the ids are passed.
    /// </summary>
    protected virtual void InitEquipments(params int[] TIDs)
    {
        switchablePanel = pnChip.GetComponent<UISwitchablePanel>();
        XMap<long, ValueType> dict = PlayerData.MyData.GetDict(PlayerData.ITEM);
        for (int i = 0; i < TIDs.Length; i++)
        {
            foreach (CMD_G_ItemData itemData in dict.Values)
            {
                G_ItemBase itemBase = new G_ItemBase();
                ScriptInfo.GetItemBase(itemData.iID, ref itemBase);
                if (itemBase.iTID == TIDs[i])
                {
                    InsertSiftItem(itemData);
                }
            }
        }

        // The panel is reset once, after all slots are placed.
        switchablePanel.ResetPosition();
    }

    public override void OnButtonExit(GameObject go)
    {
        // A null go comes from ButtonExit, so the confirmation is asked only for an exit that did
        // not start from it.
        if (PlayerData.MyData.hasData(PlayerData.ForgeTmp) && go)
        {
            // The string names ButtonExit as the confirm callback on this object.
            MessageBox.Show(
                MessageBox.MB.CONFIRM,
                "提醒\0[FF0000]装备洗练的属性并没有替换，\n若确定离开该窗口，\n则该次装备的洗练并不保存！[-]",
                gameObject,
                "ButtonExit"
                );
        }
        else
        {
            base.OnButtonExit(go);
        }
    }

    void ButtonExit()
    {
        MasterMessage.Send("SendForgeEquipConfirm", this.gameObject);
        base.OnButtonExit(null);
    }
}
