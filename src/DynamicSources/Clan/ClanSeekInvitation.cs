/*
 * Lists clan invitations for a player who is in no clan. After one frame the display uses the
 * invitation map cached in the clan global data, and if that map is missing it asks the server for
 * the list. Any map that arrives through `UpdateDisplay` first waits for the entry prefab to load,
 * then fills reused or new entries in a vertical list.
 */
using UnityEngine;
using System.Collections;

public class ClanSeekInvitation : ClanWndSeek
{
	// Use this for initialization
	void Start ()
	{
		CalcStatus();
	}
	
	// Update is called once per frame
	void Update () {}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		// Nothing is shown or requested when the player already has clan data.
		if (ClanData.MyData == null)
		{
			XMap<long, System.ValueType> dict = ClanData.GlobalData[5] as XMap<long, System.ValueType>;
			if (dict != null)
			{
				this.UpdateDisplay(dict);
			}
			else
			{
				ClanEventSender.Sender.SendClanListInvite();
			}
		}
	}

	private void PrepareList(XMap<long, System.ValueType> dict)
	{
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanInviteEntry", delegate(GameObject go)
		{
			this.InitList(dict);
		});
	}
	
	private void InitList(XMap<long, System.ValueType> dict)
	{
		int index = 0;
		foreach (CMD_G_FightTeamInfo val in dict.Values)
		{
			ClanInviteEntry entry = null;
			// Entries are reused from `listEntry` by position, and new ones are created only past
			// its end. Each entry sits at `-index` times the `ClanEntry` height, and entries left
			// over from a longer earlier list are hidden.
			if (index < listEntry.Count)
			{
				entry = listEntry[index] as ClanInviteEntry;
				entry.gameObject.SetActive(true);
			}
			else
			{
				GameObject goEntry = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanInviteEntry", pnClip.gameObject);
				entry = goEntry.GetComponent<ClanInviteEntry>();
				entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
				listEntry.Add(entry);
			}
			
			entry.Init(ClanData.GlobalData, (CMD_G_FightTeamInfo)val);
			entry.transform.localPosition = new Vector3(0, -index * ClanEntry.Size.y, 0);
			++index;
		}
		
		for(int i = index; i < listEntry.Count; ++i)
		{
			listEntry[i].gameObject.SetActive(false);
		}
	}

	public override void UpdateDisplay (object obj)
	{
		this.CalcStatus();

		XMap<long, System.ValueType> dict = obj as XMap<long, System.ValueType>;
		if (dict != null)
		{
			this.PrepareList(dict);
		}
	}
}
