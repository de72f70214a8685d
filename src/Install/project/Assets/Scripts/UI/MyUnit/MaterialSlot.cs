/*
 * Shows one required material as held/required. The count is red when the player is short, and
 * GOMark shows once enough are held.
 */
using UnityEngine;

// 素材列表格子
public class MaterialSlot : ItemSlot {	

	public UILabel lbCount;
	public GameObject goMark;
	
	// Use this for initialization
	void Awake() {
		// The count label is the child named lbName.
		lbCount = cachedTransform.Find("lbName").GetComponent<UILabel>();
		goMark = cachedTransform.Find("GOMark").gameObject;
		MvToggle = MoveToggle.None;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public override	void	AddObj( CMD_G_ItemData data, GameObject parent = null )
	{
		if( data.iID > 0 ) {
			base.AddObj( data, parent );
			// Holding 3 of 5 gives "[FF0000]3/5[-]" and hides the mark. Holding 5 or more turns
			// the count white and shows the mark.
			int count = MasterItem.GetItemCount( data.iID );
			if( count < data.iCount )
				lbCount.text = "[FF0000]";
			else
				lbCount.text = "[FFFFFF]";
			goMark.SetActive( count >= data.iCount );
			lbCount.text += count + "/" + data.iCount + "[-]";
		}
		else {
			// An id of 0 or less clears the slot, the mark and the label.
			RemoveObj();
			goMark.SetActive( false );
			lbCount.text = string.Empty;
		}
	}
}
