/*
 * Base slot for item icons. A click selects the slot when it is active, closes any open tip, and
 * shows the held item's tooltip. PutObj ignores null items and destroys empty stacks before
 * handing them to the generic Slot.
 */
using UnityEngine;

// 物品类
public class ItemSlot : Slot<Item, CMD_G_ItemData> {
	
	public const float Width = 68;
	public const float Height = 68;
	public const string STR_OBJ = "DynamicPrefabs/UIUnit/Item";
	public const string PATH = "DynamicPrefabs/UIUnit/ItemSlot";
	
	void Awake()
	{
		MvToggle = MoveToggle.None;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected override	void	OnClick()
	{
		if( bActivate == true ) {
			base.Toggle( true );
		}
		BaseTip.Hide();
		Item it = Obj;
		if( it != null ){
			// The tooltip is anchored to the Bg child when there is one, else to the slot. Its
			// third argument is false only for SiftSlot and its subclasses. ShowItemTip runs even
			// when the slot is empty.
			Transform parent = cachedTransform.Find("Bg");
			if( parent == null )
				parent = cachedTransform;
			it.ToolTip( goTemp, parent, !( this is SiftSlot) );
		}
		MasterWnd.Wnd.ShowItemTip(it);
	}
	
	protected override	void	OnDrag( Vector2 delta )
	{
		BaseTip.Hide();
		base.OnDrag( delta );
	}
	
	public override	string	strObj { get { return STR_OBJ; } }

	public override void	PutObj( Item item, GameObject parent = null, UITweener.OnFinished onTweenEnd = null )
	{
		if( item == null )
			return;
		// A stack with a count of 0 or less is destroyed and still passed on to the base
		// placement.
		if( item.Data.iCount <= 0 )
			Destroy( item.gameObject );
		base.PutObj( item, parent, onTweenEnd );
			
	}

	public static void Create( GameObject parent, int index, int id, int count, DelegateCreated onCreated = null )
	{
		// Builds item data from the index, id and count, then instantiates the ItemSlot prefab at
		// PATH.
		ItemSlot.Create<ItemSlot>( parent, new CMD_G_ItemData { iIndex = index, iID = id, iCount = count  }, PATH, onCreated );
	}
}
