// 铁匠铺－继承窗口（预制件 WndInherit）：把一件装备（SlotParent）的强化等级继承到另一件装备（SlotChild）上
using UnityEngine;
using System.Collections;

public class MasterInherit : ForgeWnd
{
    /// <summary>
    /// The two slots are independent InheritSlot objects, and ShowSlot redraws each one from its
    /// own Obj.
    /// </summary>
    public InheritSlot slotSrc;     // 被继承的装备（引导节点 SlotParent）
    public InheritSlot slotDst;     // 继承的装备（引导节点 SlotChild）
    public GameObject btnInherit;   // 继承（引导节点 Button - Inherit）：MasterEventSender.SendInheritEquip

    void Awake()
    {
        WindowName.text = "继 承";

        GlobalMethod.RegistObjectMessage(btnInherit, MasterMessage.Instance.gameObject, "SendInheritEquip", UIButtonMessage.Trigger.OnClick, true);

        GuideArrow.Pause(); // 暂停播放新手引导
    }

    void Start()
    {
        // ShowItemTip ignores its argument. Passing null just redraws both slot labels, which are
        // empty while the slots hold nothing.
        ShowItemTip(null);
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;

        InitEquipments(ScriptInfo.ITEM_TYPE_EQUIPMENT);

        GuideArrow.Continue(); // 继续播放新手引导
    }

    /// <summary>
    /// 把拖出的装备放回装备列表：列表中的原格子恢复（不再显示为灰色），拖出的副本销毁
    /// </summary>
    public static void PutItem(Item it)
    {
        // The cast assumes the current MasterWnd.Wnd is this window, and it throws if another
        // window type is current.
        MasterInherit wnd = (MasterInherit)MasterWnd.Wnd;
        object obj = null;
        // Re-adding the stored data redraws the original list cell by its iIndex. The dragged copy
        // is destroyed whether or not that cell is found.
        if (wnd.dictItemEntry.TryGetValue(it.Data.iIndex, out obj))
        {
            ItemSlot entry = (ItemSlot)obj;
            entry.AddObj(entry.Obj.Data, null);
        }
        Destroy(it.gameObject);
    }

    // 继承格子下的 Label：装备名与强化等级
    void ShowSlot(InheritSlot slot)
    {
        UILabel lb = slot.cachedTransform.FindChild("Label").GetComponent<UILabel>();
        Item it = slot.Obj;
        if (it != null)
        {
            G_ItemBase gBase = it.Base;
            CMD_G_EquipData eInfo = Item.GetEquipData(it.Data.key);
            // Example output: the coloured name, a newline, then "[0E7300]LV.5[-]", where the
            // bracket tags colour the level in NGUI.
            lb.text = Item.ColorName(ref gBase) + "\n" + "[0E7300]LV." + eInfo.iLevel + "[-]";
        }
        else
        {
            lb.text = string.Empty;
        }
    }

    public override void ShowItemTip(object obj)
    {
        ShowSlot(slotSrc);
        ShowSlot(slotDst);
    }

    public override void UpdateDisplay(object obj)
    {
        // 继承成功：双方的强化等级已变
        foreach (object entry in dictItemEntry.Values)
        {
            // Only ItemEntrySlot cells that hold an item are refreshed. The slot labels are
            // redrawn afterwards.
            ItemEntrySlot slot = entry as ItemEntrySlot;
            if (slot != null && slot.Obj != null)
                slot.UpdateInfo(slot.Obj);
        }
        ShowItemTip(null);
    }
}
