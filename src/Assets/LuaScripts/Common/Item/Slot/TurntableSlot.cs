/*
 * Creates a TurntableSlot from its prefab, packing the index, item ID and count into a
 * CMD_G_ItemData.
 */
using UnityEngine;

public class TurntableSlot : ItemSlot {

	public static void Create(GameObject parent, int iIndex, int iID, int iCount, MSlot.DelegateCreated onCreated = null)
    {
		CMD_G_ItemData data = new CMD_G_ItemData();
		data.iIndex = iIndex;
		data.iID = iID;
		data.iCount = iCount;
		
		Create<TurntableSlot>(parent, data, "DynamicPrefabs/UIUnit/TurntableSlot", onCreated);
    }
}
