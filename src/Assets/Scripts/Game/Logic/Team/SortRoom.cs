/*
 * Builds the scene filter popup for the team room list and orders rooms for display. Init fills
 * the popup with "全部" plus one name per scene and maps each name to its scene id. A selection
 * sends the chosen id, or -1 for "全部", to WndTeamDuplicate's UpdateDisplay. SortRoomList and
 * SortByID return the rooms in display order.
 */
using UnityEngine;
using System.Collections.Generic;


public class SortRoom : MonoBehaviour
{
	public UIPopupList mLimitList;

	public int mSceneID;
	public static int mSortKey = 10000;
    private StrMap<int>mNameToIDs = new StrMap<int>();
	void Start()
	{

	}

	void Update()
	{

	}

	public void Init()
	{
		mLimitList.items.Clear();
		mLimitList.items.Add("全部");
		foreach (var item in TeamDuplicateData.mScenesInfo)
		{
			G_TeamDuplicate data = new G_TeamDuplicate();
			if (ScriptInfo.GetTeamDuplicate(((TeamDuplicateSceneData)item.Value).mSceneInfo.iSceneID, 0, ref data) <= 0)
			{
				Debug.LogError("读取脚本失败，id = " + ((TeamDuplicateSceneData)item.Value).mSceneInfo.iSceneID);
			}
			string sceneName = ChatInput.BytesToString(data.cSceneName);
			mLimitList.items.Add(sceneName);
			// A repeated scene name is still listed again but keeps the first scene's id.
			if (!mNameToIDs.ContainsKey(sceneName) )
			{
				mNameToIDs.Add(sceneName, ((TeamDuplicateSceneData)item.Value).mSceneInfo.iSceneID);
			}
		}

		mLimitList.onSelectionChange = OnSelectionChange;
	}

	void OnSelectionChange(string item)
	{
		if (item == "全部")
		{
			mSceneID = -1;
		}
		else
		{
			mSceneID = mNameToIDs[item];
		}
		
		MasterWnd.UpdateDisplay<WndTeamDuplicate>(mSceneID);
	}

	static public List<object> SortRoomList(XMap<int, object> data)
	{
		XMap<int, object> ret = data;
		XMap<int, List<object>> pair = new XMap<int, List<object>>();
		int fightingStatus;
		foreach (var item in ret)
		{
			// The key is the scene id, plus mSortKey when the room has more than 3 players; for
			// example, scene 5 with 2 players gives 5, and scene 3 with 4 players gives 10003.
			fightingStatus = ((CMD_G_TeamDuplicateRoom)item.Value).iSceneID + (((CMD_G_TeamDuplicateRoom)item.Value).iCount <= 3 ? 0 : mSortKey);
			if (!pair.ContainsKey(fightingStatus))
			{
				pair.Add(fightingStatus, new List<object>());
			}
			pair[fightingStatus].Add(item.Value);
		}

		List<int> idSorted = new List<int>();
		foreach (var item in pair)
		{
			idSorted.Add(item.Key);
		}
		idSorted.Sort();

		List<object> ret2 = new List<object>();
		// Both passes walk the keys from highest to lowest. The first pass takes rooms with 3 or
		// fewer players and the second takes the rest, so scene ids must stay below mSortKey or
		// rooms land in the wrong pass.
		for (int i = idSorted.Count - 1; i >= 0; i--)
		{
			if (idSorted[i] >= mSortKey)
			{
				continue;
			}
			foreach (var item in pair[idSorted[i]])
			{
				ret2.Add(item);
			}
		}
		for (int i = idSorted.Count - 1; i >= 0; i--)
		{
			if (idSorted[i] < mSortKey)
			{
				continue;
			}
			foreach (var item in pair[idSorted[i]])
			{
				ret2.Add(item);
			}
		}

		return ret2;
	}

	static public List<object> SortByID(XMap<int, object> data, int sceneID)
	{
		// The filtering is done on a copy, so the caller's map keeps all its rooms.
		XMap<int, object> ret = new XMap<int, object>(data);
		List<int> delID = new List<int>();
		foreach (var item in data)
		{
			if (((CMD_G_TeamDuplicateRoom)item.Value).iSceneID != sceneID)
			{
				delID.Add(item.Key);
			}
		}
		foreach (int id in delID)
		{
			ret.Remove(id);
		}

		return SortRoomList(ret);
	}
}
