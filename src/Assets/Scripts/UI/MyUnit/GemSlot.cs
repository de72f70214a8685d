/*
 * Drives one gem socket in the embedding window. It lists the socketed gem's attributes, offers to
 * punch the hole when the socket is not yet active, and takes the gem out on a double-click or
 * when the gem is dragged back to the item list. Each removal sends a SendEmbedGem message that
 * carries only the socket index. A removal goes ahead only when MasterItem.SearchEmptySlot(100)
 * returns nonzero. Punching is started through a confirmation dialog aimed at MasterMessage's
 * SendPunchEquip.
 */
using UnityEngine;

public class GemSlot : ItemSlot {	
	/// <summary>
	/// Socket position. It is sent as iIndex both here and when SiftSlot embeds a gem into this
	/// socket.
	/// </summary>
	public int slotIndex;
	public UISprite spLock;
	public UILabel lbAttr;
	
	void	Awake()
	{
		// Doubleclick is added so that OnDoubleclick receives events. The drag object gets no
		// effect and no momentum, so a dragged gem neither eases nor coasts after release.
		gameObject.AddComponent<Doubleclick>();
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0.0f;
		lbAttr.text = string.Empty;
	}
	
	protected override	void OnClick()
	{
		// Clicks are ignored until MasterEmbed has a selected item.
		if( MasterEmbed.ItemSelected != null ) {
			if( bActivate == true ) {
				// An active socket is selected. If it holds a gem, that gem's tooltip is shown at
				// the gem; if it is empty, the embed window's CheckFilter(5) runs instead.
				base.Toggle( true );
				if( Obj ) {
					BaseTip.Hide();
					Obj.ToolTip( goTemp, Obj.cachedTransform, false );
				}
				else
					MasterWnd.GetInstance<MasterEmbed>().CheckFilter( 5 );
			}
			else {
				CMD_G_ItemData itData = MasterEmbed.ItemSelected.Data;
				CMD_G_EquipData data = Item.GetEquipData( itData.key );
				// The cost read is for the next hole: with nSlot 2, the punch entry for slot 3 is
				// used. Costs are negated, so a stored -500 gold becomes nGold 500.
				int nSlot = data.nSlot;
				G_EquipPunch punch = new G_EquipPunch();
				EquipStructs.G_GetEquipPunch( nSlot + 1, ref punch );
				int nGold = -punch.iGold;
				int nDiamond = -punch.iDiamond;
				int nItemID = punch.iItemID;
				int nItemNum = -punch.iItemNum;
				LackRes[] lackRes = new LackRes[3];
				lackRes[0] = new LackRes( 0, 1, nGold );
				lackRes[1] = new LackRes( 0, 2, nDiamond );
				lackRes[2] = new LackRes( 3, nItemID, nItemNum );
				// The confirmation appears only when CalcLackResource returns true. Its text lists
				// only the costs that are nonzero.
				if( MasterData.CalcLackResource( ref lackRes, true ) == true ) {
					string strText = "装备打孔\0需要消耗";
					if( nGold != 0 )
						strText += nGold + "金币，";
					if( nDiamond != 0 )
						strText += nDiamond + "钻石，";
					if( nItemID != 0 )
						strText = strText + nItemNum + "个" + Item.ColorName( nItemID ) + "。";
					MessageBox.Show( MessageBox.MB.CONFIRM, strText + "确认打孔吗？", MasterMessage.Instance.gameObject, "SendPunchEquip" );
				}
			}
		}
	}

	void OnDoubleclick()
	{
		// Removing a gem needs a free bag place. The slot is cleared locally right after the
		// message is sent.
		if( Obj ) {
			if( MasterItem.SearchEmptySlot( 100 ) != 0 ) {
				CMD_G_ItemData itData = new CMD_G_ItemData();
				itData.iIndex = slotIndex;
				MasterMessage.Send( "SendEmbedGem", itData );
				RemoveObj();
				BaseTip.Hide();
			}
			else
				Toast.Error( GSTR.dictErrorInfo, 4 );
		}
	}

	protected override	void	ReleaseItem( Item myIt, Collider col )
	{
		// Dropping the gem on a SiftSlot, or on anything that scrolls or switches a panel, takes
		// it out. Any other target, or a full bag, puts the gem back here.
		GameObject goSelect = col == null ? null : col.gameObject;
		SiftSlot slotSift = goSelect == null ? null : goSelect.GetComponent<SiftSlot>();
		if( slotSift != null 
			|| ( goSelect != null && goSelect.GetComponent<UIDragPanelContents>() != null )
			|| ( goSelect != null && goSelect.GetComponent<UISwitchPanelContants>() != null ) ) {
			//直接丢弃的处理
			if( MasterItem.SearchEmptySlot( 100 ) != 0 ) {
				GameObject.Destroy( myIt.gameObject );
				CMD_G_ItemData itData = new CMD_G_ItemData();
				itData.iIndex = slotIndex;
				MasterMessage.Send( "SendEmbedGem", itData );
				return;
			}
			else
				Toast.Error( GSTR.dictErrorInfo, 4 );
		}
		PutObj( myIt );
	}

	public override void	AddObj( CMD_G_ItemData data, GameObject parent = null )
	{
		base.AddObj ( data, parent );
		G_ItemGem gem = Item.GetGem( data.iID );
		string strText = string.Empty;
		// Each attribute with a nonzero id that GWord.dictAttrType knows becomes one line. For two
		// such attributes the label reads "first\nsecond" once the trailing newline is trimmed.
		for( int i = 0; i < gem.Attr.Length; ++i ) {
			int attr = gem.Attr[i].iAID;
			float value = gem.Attr[i].fValue;
			if( attr != 0 && GWord.dictAttrType.ContainsKey( attr ) )
				strText += EquipmentTip.AttrInfoFormat( attr, value ) + "\n";
		}
		lbAttr.text = strText.TrimEnd( '\n' );
	}

	public override	void	RemoveObj( GameObject parent = null )
	{
		// The label is cleared before the base removal so that no attributes from the old gem stay
		// on screen.
		lbAttr.text = string.Empty;
		base.RemoveObj( parent );
	}
	
	public override void Enable( bool bEnable )
	{
		// Only the lock sprite reacts: it shows when the slot is disabled. The base Enable is not
		// called.
		spLock.gameObject.SetActive( bEnable == false );
	}
}
