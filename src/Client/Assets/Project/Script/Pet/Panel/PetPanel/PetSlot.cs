/*
 * Pet list cell that hands out copies of its pet item by long-press drag; a drop onto a PetPit
 * places the item there.
 */
using UnityEngine;

public class PetSlot : Slot<PetItem, PetItemStruct>
{
	void Awake()
	{
		gameObject.AddComponent<Longpress>();
		gameObject.AddComponent<UIDragPanelContents>().draggablePanel 
			= transform.parent.GetComponent<UIDraggablePanel>();
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0f;
		// A zero drag scale keeps the slot itself still while dragging, and scrolling is left to
		// the parent draggable panel.
		dragObj.scale = Vector3.zero;
		MvToggle = MoveToggle.OnLongpressed;
		dragType = DragType.Copy;
	}

	void Update()
	{
	}

    public override string strObj
    {
        get { return "DynamicPrefabs/UIUnit/PetItem"; }
    }

    protected override void ReleaseItem(PetItem myIt, Collider col)
    {
        GameObject target = (col == null) ? null : col.gameObject;
        PetPit pit = (target == null) ? null : target.GetComponent<PetPit>();
        if (pit != null)
        {
            pit.PutObj(myIt, null);

            // In copy mode the drag target is re-pointed at the PetItem still in this slot, so the
            // next drag copies again.
            if (dragType == DragType.Copy)
            {
                gameObject.GetComponent<UIDragObject>().target = gameObject.GetComponentInChildren<PetItem>().transform;
            }
        }
        else
        {
            PutObj(myIt, null);
        }
    }
}
