/*
 * An ElmSlot for battle-flag holes. Its own Awake sets up direct dragging with no Longpress
 * component and no checkbox event receiver. While any ElmSlot is focused for devouring, drags are
 * frozen and a throttled toast is shown. Item data with ID 0 empties the hole.
 */
using UnityEngine;

public class FlagSlot : ElmSlot {

	void Awake() {
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0;
		if(MasterWnd.Wnd is ElmWndPower)
			gameObject.AddComponent<Doubleclick>();
		else
			MvToggle = MoveToggle.None;
		
		check = cachedTransform.Find("check").GetComponent<UICheckbox>();
		check.gameObject.SetActive(false);
	}

	protected override void OnDrag (Vector2 delta)
	{
		if(!ElmSlot.focusSlot){
			if(dragObj){
				// Scale is reset to one on every drag, because devour mode may have set it to
				// zero.
				dragObj.scale = Vector3.one;
			}
			base.OnDrag (delta);
		}else{
			if(dragObj && dragObj.target){
				dragObj.scale = Vector3.zero;
				// The dragged object is snapped back to its resting position inside the slot.
				dragObj.target.localPosition = ObjPosition;
			}
			float nTime = Time.time;
			if (ElmSlot.lastToastTime + ElmSlot.ToastInterval < nTime) {
				ElmSlot.lastToastTime = nTime;
				Toast.Show("吞噬模式中，不允许移动纹章或微粒", null, "DynamicPrefabs/UIToast/Toast");
			}
		}
	}

	public override void AddObj (CMD_G_ItemData data, GameObject parent = null)
	{
		// An iID of 0 marks an empty hole, so the slot is cleared rather than filled.
		if(data.iID != 0)
			base.AddObj (data, parent);
		else
			RemoveObj();
	}
}
