/*
 * An equipment slot whose drops decide whether an equipped item moves to the bag. The item moves
 * only when it lands on an active BagSlot that is not itself an EquipSlot. In that case the
 * dragged copy is destroyed and a SendMoveItem message is sent for that bag slot; otherwise the
 * item returns here.
 */
using UnityEngine;

public class EquipSlot : BagSlot {

	void Awake () {
		dragObj = gameObject.AddComponent<UIDragObject>();

		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0;
	}

	//Called by Unit, when put an Unit to its collider
	protected override void ReleaseItem(Item myIt, Collider col) {
		GameObject go = null == col ? null : col.gameObject;
		var bagslot = null == go ? null : go.GetComponent<BagSlot>();
		var slot = null == go ? null : go.GetComponent<EquipSlot>();

		if(null != bagslot && null == slot && bagslot.bActivate) {
			Item item = bagslot.GetComponentInChildren<Item>();
			// An empty bag slot skips the equip check. An occupied one goes ahead only if
			// EquipItem returns non-null for its item and this slot's index.
			if((item == null || null != (MasterWnd.Wnd as MasterItem).EquipItem(item, itemIndex))){
				Destroy(myIt.gameObject);
				MasterMessage.Send("SendMoveItem", bagslot);
				return;
			}
		}
		
		PutObj(myIt);
	}
}
