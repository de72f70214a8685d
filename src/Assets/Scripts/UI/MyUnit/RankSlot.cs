/*
 * A rank entry in a scrollable list. Clicking it shows the rank's tip. Toggle swaps the Bg sprite
 * between pressed and released skins, and goPressed keeps at most one pressed entry at a time.
 */
using UnityEngine;

public class RankSlot : Slot<Rank, G_RankStatus> {

	public const float Width = 100;
	public const float Height = 120;

	// Use this for initialization
	void Awake() {
		// Binds drag events to the parent's UIDraggablePanel, so dragging the entry scrolls the
		// list.
		gameObject.AddComponent<UIDragPanelContents>().draggablePanel 
			= cachedTransform.parent.GetComponent<UIDraggablePanel>();
		MvToggle = MoveToggle.None;
		ObjPosition = new Vector3( 0, 0, 0 ); 
	}

	void Start () {
	}

	void Update () {
	}

	protected override void OnClick()
	{
		MasterWnd.Wnd.ShowItemTip( GetComponentInChildren<Rank>() );
	}

	public override	string	strObj { get { return "DynamicPrefabs/UIUnit/Rank"; } }

	public override	void	Toggle( bool bToggle )
	{
		// Levels 1 to 9 all map to the same base sprite name.
		XMap< int, string> dictRankSkin = new XMap<int, string> {
			{1, "win_beibaoge"},
			{2, "win_beibaoge"},
			{3, "win_beibaoge"},
			{4, "win_beibaoge"},
			{5, "win_beibaoge"},
			{6, "win_beibaoge"},
			{7, "win_beibaoge"},
			{8, "win_beibaoge"},
			{9, "win_beibaoge"}
		};
		
		// With no Rank child, nothing changes.
		Rank r = GetComponentInChildren<Rank>();
		if( r == null )
			return;
		G_RankStatus data = r.Data;
		
		UISprite sp = cachedTransform.FindChild("Bg").GetComponent<UISprite>();
		if( bToggle ) {
			// Pressing releases the previously pressed entry first. A Bg showing Skin.disable
			// keeps that sprite while pressed.
			if( goPressed != gameObject ) {
				if( goPressed != null ) 
					goPressed.Toggle( false );
				if( sp.spriteName != Skin.disable ) {
					// The pressed skin ends in 2. A level above the player's rank uses the literal
					// name; otherwise the map entry is used.
					if( TownMain.MasterInfo.iRank < data.iLevel )
						sp.spriteName = "win_beibaoge2";
					else
						sp.spriteName = dictRankSkin[data.iLevel] + "2";
				}
				goPressed = this;
			}
		}
		else {
			// Releasing always sets a skin ending in 1 and clears goPressed.
			if( TownMain.MasterInfo.iRank < data.iLevel  )
				sp.spriteName = "win_beibaoge1";
			else
				sp.spriteName = dictRankSkin[data.iLevel] + "1";
			goPressed = null;
		}
		// Resizes the sprite to match its new image.
		sp.MakePixelPerfect();
	}
}
