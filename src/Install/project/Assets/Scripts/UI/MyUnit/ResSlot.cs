/*
 * A slot holding a resource as CRes with G_Resource data. It starts unselected, is selected on
 * click when active, and shows the resource's tooltip.
 */
using UnityEngine;

public class ResSlot : Slot<CRes, G_Resource > {
	public const float Width = 68;
	public const float Height = 68;
	
	// Use this for initialization
	void Awake()
	{
		MvToggle = MoveToggle.None;
	}

	void Start () {
		// Applies the released look at start.
		Toggle( false );
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	protected override	void	OnClick()
	{
		if( bActivate == true ) {
			Toggle( true );
		}
		BaseTip.Hide();
		CRes res = Obj;
		if( res != null )
			res.ToolTip( null );
	}

	public override	string	strObj { get { return "DynamicPrefabs/UIUnit/CRes"; } }
	
	/// <summary>
	/// Wraps an id and a count into a G_Resource for the generic AddObj.
	/// </summary>
	public void AddObj( int ID, int Count )
	{
		G_Resource vG;
		vG = new G_Resource();
		vG.iID = ID;
		vG.iCount = Count;
		AddObj( vG, null );
	}
	
	/// <summary>
	/// Uses the ItemSlot prefab path, filled with resource data.
	/// </summary>
	public static void Create( GameObject parent, int id, int count, DelegateCreated onCreated = null )
	{
		ResSlot.Create<ResSlot>( parent, new G_Resource { iID = id, iCount = count  }, "DynamicPrefabs/UIUnit/ItemSlot", onCreated );
	}
	
	
}
