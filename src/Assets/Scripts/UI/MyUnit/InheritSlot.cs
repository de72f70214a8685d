/*
 * A slot in the inheritance bag. Its dragged item can be swapped with another such slot, dropped
 * on a switch panel to hand it back through MasterInherit, or returned to this slot. The item tips
 * are refreshed after each move.
 */
using UnityEngine;

// 装备背包格子
public class InheritSlot : ItemSlot {	
	
	void	Awake()
	{
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0.0f;
	}

	protected	override void	OnDrag( Vector2 delta )
	{
		// Runs only on the first drag event, while nothing is yet being dragged. It clears the
		// child Label and closes the tip.
		if( !GetDragging ) {
			cachedTransform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
			MasterWnd.Wnd.ShowItemTip(null);
		}
		base.OnDrag(delta);
	}

	protected override	void	ReleaseItem( Item myIt, Collider col )
	{
		GameObject goSelect = col == null ? null : col.gameObject;
		InheritSlot slotSlect = goSelect == null ? null : goSelect.GetComponent<InheritSlot>();
		// Swap: any item already in the target comes back to this slot before the dragged item
		// goes in. ShowItemTip then runs for both items, and the second may be null.
		if( slotSlect != null ) {//要放入传承包
			Item myIt2 = slotSlect.GetComponentInChildren<Item>();
			if( myIt2 != null ) {//接受的位置已经存在
				PutObj( myIt2 );
			}
			slotSlect.PutObj( myIt );
			MasterWnd.Wnd.ShowItemTip(myIt);
			MasterWnd.Wnd.ShowItemTip(myIt2);
			return;
		}
		// Dropping on a switch-panel object returns the item through MasterInherit.PutItem.
		// Dropping anywhere else puts it back here.
		if( goSelect != null && goSelect.GetComponent<UISwitchPanelContants>() != null ) {//直接丢弃的处理
			MasterInherit.PutItem( myIt );
		}
		else {
			PutObj( myIt );
			MasterWnd.Wnd.ShowItemTip(myIt);
		}
	}
}
