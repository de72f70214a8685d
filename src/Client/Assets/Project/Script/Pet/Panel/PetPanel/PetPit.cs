/*
 * Drop target for a dragged pet item: a drop onto a PetSlot destroys the item, and any other drop
 * puts it back into this pit.
 */
using UnityEngine;

public class PetPit : Slot<PetItem, PetItemStruct>
{
	void Start()
	{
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
        PetSlot pSlot = (target == null) ? null : target.GetComponent<PetSlot>();
		if (pSlot)
		{
            Destroy(myIt.gameObject);
            return;
        }	
		
		//left
		PutObj(myIt, null);
	}
}
