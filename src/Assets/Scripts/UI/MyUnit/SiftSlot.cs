/*
 * A bag slot for the embed and inheritance windows. It keeps its own static dragged and pressed
 * state and decides what a drop does: place the item in an InheritSlot, embed it in a GemSlot, or
 * return it here. Awake enables copy-dragging with long-press only when MasterInherit is the open
 * window.
 */
using UnityEngine;

// 物品类
public class SiftSlot : ItemSlot {
	
	static GameObject mDragging;
	static Unit mPressed;
	/// <summary>
	/// new hides the inherited static, so SiftSlot and all its subclasses share this one dragged
	/// object.
	/// </summary>
	public static new GameObject goDragging
	{
		get { return mDragging; }
		protected set { mDragging = value; }
	}
	/// <summary>
	/// Overriding the accessor lets inherited code that reads or sets GetDragging reach SiftSlot's
	/// static instead.
	/// </summary>
	public override GameObject GetDragging
	{
		protected set { goDragging = value; }
		get { return goDragging; }
	}
	public static new Unit goPressed
	{
		get { return mPressed; }
		protected set { mPressed = value; }
	}
	public override Unit GetPressed
	{
		protected set { goPressed = value; }
		get { return goPressed; }
	}
	
	void Awake()
	{
		// 有时宝箱会把SiftSlot放置场景上，而不放到UISwitchablePanel下
		UISwitchablePanel sp = cachedTransform.parent.GetComponent<UISwitchablePanel>();
		if( sp != null ) {
			gameObject.AddComponent<UISwitchPanelContants>().switchablePanel = sp;
		}
		// 如果为背包格子，先按下不关闭的拖动障碍
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0.0f;
		// A zero scale keeps the drag object from moving the slot itself.
		dragObj.scale = Vector3.zero;
		// In MasterInherit the item is dragged as a copy and moves only after a long press.
		if( (MasterWnd.Wnd as MasterInherit) != null ) {
			dragType = DragType.Copy;
			MvToggle = MoveToggle.OnLongpressed;
			gameObject.AddComponent<Longpress>();
		}
		else
			MvToggle = MoveToggle.None;
	}

	protected override	void	OnClick()
	{
		if( bActivate == true ) 
			Toggle( true );
		MasterWnd.Wnd.ShowItemTip( Obj );
	}

	protected override	void	ReleaseItem( Item myIt, Collider col )
	{
		GameObject goSelect = col == null ? null : col.gameObject;
		InheritSlot slotSlect = goSelect == null ? null : goSelect.GetComponent<InheritSlot>();
		GemSlot gemSlot = goSelect == null ? null : goSelect.GetComponent<GemSlot>();
		// Dropping on an inheritance slot first hands any item already there back to
		// MasterInherit, then places the dragged one.
		if( slotSlect != null ) {//要放入传承包
			Item myIt2 = slotSlect.GetComponentInChildren<Item>();
			if( myIt2 != null ) {//接受的位置已经存在
				MasterInherit.PutItem( myIt2 );
			}
			slotSlect.PutObj( myIt );
			MasterWnd.Wnd.ShowItemTip(myIt);
			return;
		}
		if( gemSlot != null )   // 宝石砸孔
		{
			//目前镶嵌时，一定要镶嵌宝石、镶嵌格子是激活的
			if( gemSlot.bActivate == true && myIt.Base.iTID == ScriptInfo.ITEM_TYPE_GEM )
			{
				// Embedding needs an active socket and a gem. CheckEmbedType then rejects a gem
				// kind already held in another socket.
				if( MasterWnd.GetInstance<MasterEmbed>().CheckEmbedType( myIt.Data.iID, gemSlot.slotIndex ) == false )
				{
					Toast.Show("同一种宝石只能镶嵌一颗");
				}
				else
				{
					bool bEmbed = true;
					//将原来的物品丢弃
					Item embedItem = gemSlot.Obj;
					if( embedItem != null )
					{
						// Dropping the same gem as the one already socketed does nothing. A
						// different gem replaces the old one only when the bag has room for it.
						if(embedItem.Data.iID == myIt.Data.iID)
							bEmbed = false;
						else if( MasterItem.SearchEmptySlot( 100 ) != 0 )
							Destroy( embedItem.gameObject );
						else
						{
							Toast.Error( GSTR.dictErrorInfo, 4 );
							bEmbed = false;
						}
					}
					if( bEmbed )
					{
						// One unit goes into the socket and the dragged stack is re-initialised
						// with one fewer. The message carries the socket index.
						CMD_G_ItemData data2 = myIt.Data;
						data2.iCount = 1;
						gemSlot.AddObj( data2 );
						data2.iCount = myIt.Data.iCount - 1;
						myIt.Init( data2 );
						data2.iIndex = gemSlot.slotIndex;
						MasterMessage.Send( "SendEmbedGem", data2 );
						//镶嵌
					}
				}
			}
		}
		// Every path except the inheritance drop returns the item here. If its count is now 0 or
		// less, PutObj destroys it.
		PutObj( myIt );
	}
}
