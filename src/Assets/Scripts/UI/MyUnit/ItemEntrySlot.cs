/*
 * A row in the embedding window's item list. It removes itself when its count reaches zero and is
 * tinted grey when placed under another parent. Equipment rows also show the item level, and gem
 * rows can be long-pressed or double-clicked to send the gem to MasterEmbed.
 */
using UnityEngine;

public class ItemEntrySlot : SiftSlot {
	
	public const float Width = 175;
	public const float Height = 76;
	
	/// <summary>
	/// Forwards the double-click only when MasterEmbed is the open window.
	/// </summary>
	void OnDoubleclick()
	{
		MasterEmbed wnd = MasterWnd.Wnd as MasterEmbed;
		if( wnd )
			wnd.OnDoubleClickGem( this );
	}

	public override	void	AddObj( CMD_G_ItemData data, GameObject parent = null )
	{
		// A zero count destroys the whole row instead of emptying it.
		if( data.iCount == 0 ) {
			Destroy( gameObject );
		}
		else {
			// White when the row sits under itself or no parent is given; grey under any other
			// parent.
			if( parent == null || parent == gameObject )
				GlobalMethod.SetGameObjectColor(gameObject, Color.white);
			else
				GlobalMethod.SetGameObjectColor(gameObject, Color.grey);
			base.AddObj ( data, parent );
			UpdateInfo( data );
		}
	}

	void UpdateInfo( CMD_G_ItemData itData )
	{
		UILabel lbName = cachedTransform.FindChild( "lbName" ).GetComponent<UILabel>();
		G_ItemBase gBase = Item.GetBase( itData.iID );
		CMD_G_EquipData eInfo = PlayerData.MyData.GetData<CMD_G_EquipData>( PlayerData.EQUIP, itData.key );
		lbName.text = Item.ColorName( ref gBase );

		// Equipment gets a second, green line such as LV.12, taken from the player's equip data
		// looked up by key.
		if( gBase.iTID == ScriptInfo.ITEM_TYPE_EQUIPMENT )
			lbName.text += "\n" + "[0E7300]LV." + eInfo.iLevel +"[-]" ;

		Transform t = cachedTransform.FindChild( "GOMark" );
		// GOMark shows only for indexes below 100.
		if( t != null )
			t.gameObject.SetActive( itData.iIndex < 100 );

		// 宝物、宝石可长按，宝石可快速镶入
		if( gBase.iTID == ScriptInfo.ITEM_TYPE_GEM ) {
			// Gem rows move on long press and also get double-click, which OnDoubleclick forwards.
			MvToggle = MoveToggle.OnLongpressed;
			// Each component is added only once, because UpdateInfo runs on every AddObj.
			if( gameObject.GetComponent<Longpress>() == null ) {
				gameObject.AddComponent<Longpress>();
			}
			if( gameObject.GetComponent<Doubleclick>() == null ) {
				gameObject.AddComponent<Doubleclick>();
			}
		}
	}
	
	public void UpdateInfo( Item it )
	{
		UpdateInfo( it.Data );
	}

}
