/*
 * A reward row whose Get button claims the present when the bag has room. The button turns grey
 * and stops taking clicks once the row is disabled.
 */
using UnityEngine;

// 物品类
public class RewardSlot : ItemSlot {

	public UIImageButton btnGet;
	
	void Start()
	{
		// Routes clicks on btnGet to OnButtonGet on this object.
		GlobalMethod.RegistObjectMessage( btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick );
	}

	void	OnButtonGet()
	{
		// CalcEmptySlot(100) must be above 0. The request sends the held item's iIndex.
		if( MasterItem.CalcEmptySlot( 100 )>0 )
			ActivitiesNetMsg.SendPresentApply( Obj.Data.iIndex );
		else
			Toast.Error( GSTR.dictErrorInfo, 4 );
	}
	
	public override	void	Enable( bool bEnable )
	{
		base.Enable( bEnable );
		// Disabling also turns off the button's BoxCollider so it takes no clicks. Enabling
		// restores the skin, the label and the collider.
		if( !bEnable ) {
			GlobalMethod.SetImageButtonSkin( btnGet, "bt_hui", "bt_hui", "bt_hui" );
			btnGet.GetComponentInChildren<UILabel>().text = "已领取";
			btnGet.GetComponent<BoxCollider>().enabled = false;
		}
		else {
			GlobalMethod.SetImageButtonSkin( btnGet, "bt_lv", "bt_lv", "bt_cheng" );
			btnGet.GetComponentInChildren<UILabel>().text = "领 取";
			btnGet.GetComponent<BoxCollider>().enabled = true;
		}
	}
}
