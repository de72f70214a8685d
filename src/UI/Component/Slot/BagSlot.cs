/*
 * An inventory slot bound to the bag position itemIndex that holds one Item. Clicking an activated
 * slot selects it and shows the item tip after a short delay. Clicking a slot that is not
 * activated offers to buy more bag slots for diamonds. Double-click uses the item. In the item
 * window a long press lifts the item: dropping on an EquipSlot equips it, dropping on another
 * activated bag slot moves it, and any other drop puts it back. The static aniGO keeps the
 * selection effect on a single slot.
 */
using UnityEngine;
/// <summary>
/// 通用包裹节点
/// </summary>
public class BagSlot : ItemSlot {

    public int itemIndex;         // 绑定物体的ID

    public static GameObject aniGO;

    void Awake() {
        dragObj = gameObject.AddComponent<UIDragObject>();
        gameObject.AddComponent<Longpress>();
        gameObject.AddComponent<UISwitchPanelContants>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0f;
        dragObj.scale = Vector3.zero;
        MvToggle = MoveToggle.OnLongpressed;
        // Double-click and long-press dragging work only in the item window; in other windows the
        // slot cannot be moved.
        if (MasterWnd.Wnd is MasterItem) {
            gameObject.AddComponent<Doubleclick>();
        } else {
            dragObj.scale = Vector3.zero;
            MvToggle = MoveToggle.None;
        }
    }


    private void ShowTips() {
        if (Obj != null) {
            BaseTip.Hide ();
            Obj.ToolTip(Unit.goTemp, cachedTransform, true);
        }
        GuideArrow.Continue();
    }

    protected override void OnClick() {

        if (bActivate) {
			Toggle (true);
            if (Obj) {
                BaseTip.Hide();
                GuideArrow.Pause();
                // The 0.2 s delay lets a double-click cancel the tip through CancelInvoke.
                Invoke("ShowTips", 0.2f);
            }
        } 
        else {
            CMD_G_MasterData dt = PlayerData.MyData.GetData<CMD_G_MasterData>();
            G_ValueRange cost = new G_ValueRange();
            G_ValueRange baseslot = new G_ValueRange();
            ScriptInfo.GetValueRange(1013, ref cost);
            ScriptInfo.GetValueRange(100, ref baseslot);

            // The step number is the count of slots bought so far in blocks of 5, plus one.
            // Example: baseslot 20 and iBagSlot 30 give 10 / 5 + 1 = 3.
            int vCost = ScriptMethod.G_CalcBagExpandCost((int)cost.fMinVal, (dt.iBagSlot - (int)baseslot.fMinVal) / 5 + 1);
            // vCost is a negative amount: the check below adds it to iDiamond and the message
            // prints -vCost. Raising it to at least fMaxVal bounds the charge.
            if (vCost < (int)cost.fMaxVal)
                vCost = (int)cost.fMaxVal;

            if (dt.iDiamond + vCost < 0) {
                MessageBox.ShosLackDiamond("钻石不足");
            } else 
            {
                string str = string.Format("扩展背包\0需要消耗{0}钻石, 确认扩展吗？\n[00ff00]本次扩充可增加{1}个背包格子[-]"
                    , "[FF0000]" + (-vCost) + "[-]" ,5);

                // On confirm, the box calls SendIncBagSlot on the MasterMessage object.
                MessageBox.Show(MessageBox.MB.CONFIRM , str , MasterMessage.Instance.gameObject , "SendIncBagSlot" , null);
            }
        }
        // Runs for both branches, so the window tip tracks this slot's item or its empty state.
        MasterWnd.ShowItemTip<MasterItem>(Obj);
    }

    void OnDoubleclick() {
        CancelInvoke("ShowTips");
        BaseTip.Hide();
        Item temp = Obj;
        if (temp != null) {
            Obj.Use();
        }
    }

    protected override void OnLongpress() {
        BaseTip.Hide();
        base.OnLongpress();
    }

    protected override void ReleaseItem(Item myIt,
                                         Collider col) {
        GameObject go = (col == null) ? null : col.gameObject;
        BagSlot slot = (go == null) ? null : go.GetComponent<BagSlot>();
        EquipSlot unitSlot = (go == null) ? null : go.GetComponent<EquipSlot>();
        if (unitSlot != null)
        {
           
            // When EquipItem returns null, the item falls through and is put back in this slot.
            if (null != (MasterWnd.Wnd as MasterItem).EquipItem(myIt, unitSlot.itemIndex))
            {
                // The dragged item object is destroyed here; the bag and equipment change only
                // through the message sent to the server.
                Destroy(myIt.gameObject);
                // 先穿上，通知服务端，为了刷新界面，最后在把原装备放到背包里
                MasterMessage.Send("SendMoveItem", unitSlot);
				return;
			}
        }
        else if (slot != null && slot != this && slot.bActivate)
		{
            Destroy(myIt.gameObject);
            MasterMessage.Send("SendMoveItem", slot);
            return;
        }
        // 所有不合法操作都会返回原地
        PutObj(myIt);
    }

    public override void Toggle (bool bToggle) {
        if (bToggle) {
            // Only one slot shows the effect: the previous slot's effect is deleted before this
            // slot creates its own.
            if (aniGO && aniGO!= gameObject) {
                GlobalMethod.DeleteEffectAnimation(aniGO);
                aniGO = null;
            }
            if (!aniGO) {
                aniGO = gameObject;
                GlobalMethod.CreateEffectAnimation(aniGO, "DynamicPrefabs/UIEffects/ui_box", "jnq_", false, 1f, "_UniqueAnimation");
            }
        }
        base.Toggle (bToggle);
    }

    public override void AddObj(CMD_G_ItemData data, GameObject parent = null) {
        // The bag index is stamped on the data first. A count of zero or less empties the slot
        // instead of adding an item.
        data.iIndex = itemIndex;
        if (data.iCount > 0) {
            base.AddObj(data, parent);
        } else {
            RemoveObj();
        }
    }
}
