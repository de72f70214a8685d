/*
 * Shows the clan browse list as pages of 2 rows by 4 columns in a switchable panel, with page
 * buttons, name search, clan creation and a filter that hides full clans. `InitDisplay` requests
 * the list, and the map that arrives in `UpdateDisplay` waits for the entry prefab before
 * `InitList` rebuilds the entries. `InitList` records in `nEntry` how many entries it shows, and
 * `OnActivate` uses that count when it re-lays-out the list. A single clan record passed to
 * `UpdateDisplay` refreshes matching entries in place.
 */
using UnityEngine;
using System.Collections;

public class ClanSeekList : ClanWndSeek
{
	public UIImageButton btnCreate;
	public UIImageButton btnSearch;
	public UIButton btnPrev;
	public UIButton btnNext;
	public UIInput inputSearch;
	public UILabel lbPage;

	UISwitchablePanel switchablPanel;

	const int ROW = 2;
	const int COL = 4;

	// Use this for initialization
	void Start ()
	{
		GlobalMethod.RegistObjectMessage(btnCreate.gameObject, gameObject, "OnButtonCreate", UIButtonMessage.Trigger.OnClick);
		if (ClanData.MyData != null)
		{
			// The create button is only reskinned grey for players who already have clan data.
			// `OnButtonCreate` still handles a click and shows a toast instead.
			GlobalMethod.SetImageButtonSkin(btnCreate, "bt_hui", "bt_hui", "bt_hui");
		}
		GlobalMethod.RegistObjectMessage(btnSearch.gameObject, gameObject, "OnButtonSearch", UIButtonMessage.Trigger.OnClick);

		GlobalMethod.RegistObjectMessage(btnPrev.gameObject, gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnNext.gameObject, gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick);

		switchablPanel = pnClip.GetComponent<UISwitchablePanel>();
		switchablPanel.onSwitchFinished = OnSwitchFinished;

		CalcStatus();
	}

	// Update is called once per frame
	void Update () {}

	void OnActivate(bool bChecked)
	{
		// 遍历所有的战队ENTRY
		// 检查是否已经满员，满员则隐藏
		// 排除满员之后，再对未满员的进行排序和位置补齐
		int index = 0;
		// Only the first `nEntry` entries are considered. Visible entries get consecutive layout
		// indices, so hiding full clans closes the gaps before the panel refreshes.
		for (int i = 0; i < nEntry; ++i)
		{
			ClanEntry entry = listEntry[i] as ClanEntry;
			if (bChecked && entry.isFull())
			{
				listEntry[i].gameObject.SetActive(false);
			}
			else
			{
				listEntry[i].gameObject.SetActive(true);
				AlignEntry(entry, index++);
			}
		}
		switchablPanel.Refresh();
	}

	void OnSwitchFinished(int nPage)
	{
		lbPage.text = (nPage + 1).ToString();
	}
	
	void OnButtonPrev()
	{
		switchablPanel.SwitchPrevPage();
	}
	
	void OnButtonNext()
	{
		switchablPanel.SwitchNextPage();
	}
	
	void OnButtonCreate()
	{
		if (ClanData.MyData == null)
		{
			G_ValueRange valueRange = new G_ValueRange();
			ScriptInfo.GetValueRange(909, ref valueRange);

			// Creation requires the master grade to reach the integer part of the range's maximum
			// value. Below that, only the required grade is shown.
			if ((int)valueRange.fMaxVal > TownMain.GetMasterInfo().iGrade)
			{
				Toast.Show("需要领主等级达到" + (int)valueRange.fMaxVal);
			}
			else
			{
				AssetBundleLoader.AddChild(Unit.goTemp, "DynamicPrefabs/UIDialog/ClanDlgCreate");
			}
		}
		else
		{
			Toast.Show("你已经在一个战队中了");
		}
	}

	void OnButtonSearch()
	{
		if (string.IsNullOrEmpty(inputSearch.text))
		{
			Toast.Show("请输入有效的战队名称");
		}
		else
		{
			CMD_G_FightTeam_Seek seek = new CMD_G_FightTeam_Seek();
			seek.dwUserID = PlayerInfo.m_dwGameID;
			seek.cFightTeamName = inputSearch.text;

			ClanEventSender.Sender.SendSeekClan(seek);
		}
	}

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		ClanEventSender.Sender.SendClanListRequest();
	}

	/// <summary>
	/// Maps a list position to a page, row and column. For index 13: page 13/8 = 1, row (13%8)/4 =
	/// 1, column 5%4 = 1, so x = 1*4*width + 1*width = 5 widths and y = -1 height.
	/// </summary>
	private void AlignEntry(ClanEntry entry, int index)
	{
		int screen = index / (ROW * COL);
		int row = index % (ROW * COL) / COL;
		int col = index % (ROW * COL) % COL;
		entry.cachedTransform.localPosition = new Vector3(screen * ClanEntry.Size.x * COL + col * ClanEntry.Size.x, -row * ClanEntry.Size.y, 0);
	}

	private void PrepareList(XMap<long, System.ValueType> dict)
	{
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanEntry", delegate(GameObject go)
		{
			this.InitList(dict);
		});
	}

	private void InitList(XMap<long, System.ValueType> dict)
	{
		int index = 0;
		foreach (CMD_G_FightTeamInfo val in dict.Values)
		{
			// 自己的战队不显示
			if (ClanData.MyData != null && ClanData.MyData.GetData<uint>(1) == val.dwFTID)
			{
				continue;
			}

			ClanEntry entry = null;
			if (index < listEntry.Count)
			{
				entry = listEntry[index] as ClanEntry;
				entry.gameObject.SetActive(true);
			}
			else
			{
				GameObject goEntry = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanEntry", pnClip.gameObject);
				entry = goEntry.GetComponent<ClanEntry>();
				entry.gameObject.AddComponent<UISwitchPanelContants>().switchablePanel = switchablPanel;
				listEntry.Add(entry);
			}

			entry.Init(ClanData.GlobalData, (CMD_G_FightTeamInfo)val);


			AlignEntry(entry, index);
			++index;
		}
		// Only `nEntry` entries count as filled, so `OnActivate` ignores the hidden leftovers
		// beyond it.
		nEntry = index;
		for(int i = index; i < listEntry.Count; ++i)
		{
			listEntry[i].gameObject.SetActive(false);
		}

		switchablPanel.ResetPosition();
	}

	public override void UpdateDisplay (object obj)
	{
		this.CalcStatus();

		XMap<long, System.ValueType> dict = obj as XMap<long, System.ValueType>;
		if (dict != null)
		{
			this.PrepareList(dict);
		}
		else if (obj is CMD_G_FightTeamInfo)
		{
			CMD_G_FightTeamInfo newInfo = (CMD_G_FightTeamInfo)obj;
			// Every entry whose id matches the incoming record is re-initialised. Entries without
			// a match are left unchanged.
			foreach(ClanEntry entry in listEntry)
			{
				if (entry.getData().dwFTID == newInfo.dwFTID)
				{
					entry.Init(ClanData.GlobalData, newInfo);
				}
			}
		}
	}

}
