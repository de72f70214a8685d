/*
 * Lists players the user can invite to the clan: either mutual or pending friends, or the current
 * clan's random player list, depending on which checkbox is ticked. OnActivate hides every row and
 * picks a list function. PrepareList waits for the row prefab to load before calling that
 * function. InitEntry reuses pooled rows from listEntry or creates new ones. UpdateDisplay reruns
 * the same selection when fresh data arrives.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClanDlgInvite : BaseDlg
{
	public UILabel label;
	public UIPanel pnClip;
	public UIImageButton btnInvite;
	public UIImageButton btnRefresh;
	public UIButton btnClose;
	public UICheckbox[] cks;
	
    private UIDraggablePanel draggablePanel;
	private List<ClanMemberInviteEntry> listEntry = new List<ClanMemberInviteEntry>();
	
	private delegate void DelegateList();
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnInvite.gameObject, gameObject, "OnButtonInvite", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRefresh.gameObject, gameObject, "OnButtonRefresh", UIButtonMessage.Trigger.OnClick, true);
		
		draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
        draggablePanel.dragEffect = UIDraggablePanel.DragEffect.MomentumAndSpring;
		
		// The invite button starts hidden.
		btnInvite.gameObject.SetActive(false);
	}
	
	void Update()
	{
		
	}
	
	/// <summary>
	/// Only a true event redraws, and only the first ticked checkbox decides the list.
	/// </summary>
	void OnActivate(bool bChecked)
	{
		if (bChecked)
		{
			foreach (UICheckbox ck in cks)
			{
				if (ck.isChecked)
				{
					// 隐藏所有Entry
					foreach (ClanMemberInviteEntry entry in listEntry)
					{
						// Every row is hidden first, so a list that shows nothing leaves no stale
						// rows behind.
						entry.gameObject.SetActive(false);
					}
					
					// 再重新执行对应逻辑并显示
					if (ck.name == "ckFriend")
					{
						PrepareList(listFriends);
					}
					else
					{
						PrepareList(listRandom);
					}
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// n is the display slot: rows below listEntry.Count are reused, and higher slots create a new
	/// draggable row. Rows are stacked downward by Size.y each.
	/// </summary>
	void InitEntry(ClientData client, int id, CMD_G_PlayerData data, int n)
	{
		ClanMemberInviteEntry entry = null;
		if (n < listEntry.Count)
		{
			entry = listEntry[n];
			entry.gameObject.SetActive(true);
		}
		else
		{
			GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanMemberInviteEntry", pnClip.gameObject);
			entry = go.GetComponent<ClanMemberInviteEntry>();
			entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
			listEntry.Add(entry);
		}
		entry.Init(client, id, data);
		
		entry.cachedTransform.localPosition = new Vector3(0, -n * ClanMemberInviteEntry.Size.y, 0);
	}
	
	void PrepareList(DelegateList listFunc)
	{
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanMemberInviteEntry", (GameObject go)=>{
			listFunc();
		});
	}
	
	void listFriends()
	{
		btnRefresh.gameObject.SetActive(false);
		XMap<long, System.ValueType> temp = new XMap<long, System.ValueType>();
		// Two passes add mutual friends, then pending ones, into temp, with each friend record's
		// bytes read as a player record.
		foreach (CMD_G_FriendData data in SocialData.mFriends.Values)
		{
			CMD_G_PlayerData player = Converter.Bytes2Struct<CMD_G_PlayerData>(Converter.Struct2Bytes(data));
			if (player.iF_Status == (int)EFriendMutual.FriendMutual_Double)
			{
				temp.Add(player.dwPlayerID, player);
			}
		}
		foreach (CMD_G_FriendData data in SocialData.mFriends.Values)
		{
			CMD_G_PlayerData player = Converter.Bytes2Struct<CMD_G_PlayerData>(Converter.Struct2Bytes(data));
			if (player.iF_Status == (int)EFriendMutual.FriendMutual_OnWay)
			{
				temp.Add(player.dwPlayerID, player);
			}
		}
		
		// The merged map is stored in the FRIEND slot, which is the slot InitEntry hands each row.
		PlayerData.MyData[(int)PlayerData.FRIEND] = temp;
		int showCount = 0;
		foreach (CMD_G_PlayerData player in temp.Values)
		{
			// Players already in the clan are skipped, and showCount advances only for rows
			// actually shown.
			if ( !ClanData.MyData.hasData((int)ClanData.MEMBER, player.dwPlayerID))
				InitEntry(PlayerData.MyData, (int)PlayerData.FRIEND, player, showCount++);
		}
		for (int i = showCount; i < listEntry.Count; ++i)
			listEntry[i].gameObject.SetActive(false);
		
		if (showCount > 0)
			label.text = string.Empty;
		else 
			label.text = "没有好友";
	}
	
	void listRandom()
	{
		btnRefresh.gameObject.SetActive(true);
		ClanData client = (MasterWnd.Wnd as ClanWndView).CurrentClan;
		
		XMap<long, System.ValueType> dict = client[(int)ClanData.PLAYER] as XMap<long, System.ValueType>;
		// A null map means the player list has not been fetched yet, so it is requested from the
		// server instead.
		if (dict != null)
		{
			if (dict.Count > 0)
			{
				int showCount = 0;
				foreach (CMD_G_PlayerData data in dict.Values)
				{
					InitEntry(client, (int)ClanData.PLAYER, data, showCount++);
				}
				for (int i = showCount; i < listEntry.Count; ++i)
				{
					listEntry[i].gameObject.SetActive(false);
				}
				label.text = string.Empty;
			}
			else
			{
				label.text = "没有玩家";
			}
		}
		else
		{
			ClanEventSender.Sender.SendClanListPlayer();
		}
	}
	
	public override void UpdateDisplay()
	{
		OnActivate(true);
	}
	
	void OnButtonInvite()
	{
      // Invite is forwarded to the row referenced by ClanMemberInviteEntry.goPressed.
      ClanMemberInviteEntry.goPressed.SendMessage("OnButtonInvite");
	}
	
	void OnButtonRefresh()
	{
		ClanEventSender.Sender.SendClanListPlayer();
	}
	
	///////////////////////////////////////////////////
	//						静态方法
	///////////////////////////////////////////////////
	public static void Show(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgInvite", null);
	}
}
