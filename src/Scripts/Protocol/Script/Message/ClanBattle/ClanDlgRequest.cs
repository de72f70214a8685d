/*
 * Shows the pending join requests for the current clan as a scrolling list. UpdateDisplay uses the
 * clan's REQUEST map, or asks the server for it when it is missing. PrepareList waits for the row
 * prefab to load and then InitList fills pooled rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClanDlgRequest : BaseDlg
{
	public UIPanel pnClip;
	public UIButton btnClose;
	public UILabel lbEmpty;
	
	private UIDraggablePanel draggablePanel;
	private List<ClanMemberRequestEntry> listEntry = new List<ClanMemberRequestEntry>();
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
		
		lbEmpty.gameObject.SetActive(false);
		
		draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
        draggablePanel.dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
		
		UpdateDisplay();
	}
	
	void Update()
    {
		
	}
	
	void PrepareList(XMap<long, System.ValueType> dict)
	{
		// The dict is captured by the callback, which runs only after the row prefab has loaded.
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanMemberRequestEntry", (GameObject go)=>{
			InitList(dict);
		});
	}
	
	void InitList(XMap<long, System.ValueType> dict)
	{
		int showCount = 0;
		foreach (CMD_G_FightTeamMember data in dict.Values)
		{
			ClanMemberRequestEntry entry = null;
			
			if (showCount < listEntry.Count)
			{
				entry = listEntry[showCount];
				entry.gameObject.SetActive(true);
			}
			else
			{
				GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanMemberRequestEntry", pnClip.gameObject);
				entry = go.GetComponent<ClanMemberRequestEntry>();
				entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
				listEntry.Add(entry);
			}
			entry.Init((MasterWnd.Wnd as ClanWndView).CurrentClan, data);
			
			// Rows are 40 units apart, and rows are reused from listEntry before new ones are
			// created.
			entry.cachedTransform.localPosition = new Vector3(0, -(showCount++) * 40, 0);
		}
		for (int i = showCount; i < listEntry.Count; ++i)
		{
			listEntry[i].gameObject.SetActive(false);
		}
		
		// The empty label is shown only when the map has no requests.
		lbEmpty.gameObject.SetActive(dict.Count == 0);
	}
	
	public override void UpdateDisplay()
	{
		ClanData client = (MasterWnd.Wnd as ClanWndView).CurrentClan;
		XMap<long, System.ValueType> dict = client[(int)ClanData.REQUEST] as XMap<long, System.ValueType>;
		if (dict != null)
		{
			PrepareList(dict);
		}
		else
		{
			// The map is null until the request list has been fetched, so it is requested here.
			ClanEventSender.Sender.SendClanListResume();
		}
	}
	
	// 静态方法
	public static void Show(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgRequest", null);
	}
}
