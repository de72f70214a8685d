/*
 * Buff window that stacks pooled BuffSlot rows inside pnClip. InitDisplay waits a frame, loads the
 * slot prefab, and builds one slot per CMD_G_BuffData in the player's dictionary 6. UpdateDisplay
 * adds a slot when it is given buff data. UpdateDisplay and RemoveBuff both re-lay the list out.
 * OnDestroy returns every slot to the pool before the base teardown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuffList : MasterWnd
{
	public UIPanel pnClip;

	/// <summary>
	/// Order of this list is display order, and every slot in it is owned by this window until
	/// removed or destroyed.
	/// </summary>
	List<BuffSlot> listBuff = new List<BuffSlot>();

	protected override void OnDestroy()
	{
		foreach (BuffSlot slot in listBuff)
		{
			slot.DestroyPooled();
		}
		base.OnDestroy();
	}

	protected override IEnumerator InitDisplay()
	{
		yield return 1;

		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/BuffSlot", delegate(GameObject go)
		{
			XMap<long, System.ValueType> dict = PlayerData.MyData.GetDict(6) as XMap<long, System.ValueType>;
			foreach (CMD_G_BuffData data in dict.Values)
			{
				BuffSlot buffSlot = BaseSlot.CreatePooled(pnClip.gameObject, go, data) as BuffSlot;
				// Each slot is named after its buff group, which RemoveBuff logs.
				buffSlot.name = data.iGroup.ToString();
				listBuff.Add(buffSlot);
			}
			UpdateDisplay(null);
		});
	}

	public void RemoveBuff(BuffSlot slot)
	{
		Debug.Log("RemoveBuff : Group = " + slot.name);
		listBuff.Remove(slot);
		slot.DestroyPooled();
		UpdateDisplay(null);
	}

	public override void UpdateDisplay(System.Object obj)
	{
		if (obj is CMD_G_BuffData)
		{
			CMD_G_BuffData data = (CMD_G_BuffData)obj;
			GameObject buffPrefab = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/BuffSlot");
			BuffSlot buffSlot = BaseSlot.CreatePooled(pnClip.gameObject, buffPrefab, data) as BuffSlot;
			buffSlot.name = data.iGroup.ToString();
			listBuff.Add(buffSlot);
		}

		for (int i = 0; i < listBuff.Count; i++)
		{
			// Row i sits 100 units below the row before it, e.g. i=2 at y=-200; laying out from
			// scratch after each add or remove closes any gaps.
			listBuff[i].transform.localPosition = new Vector3(0, -100 * i, 0);
		}
	}
}
