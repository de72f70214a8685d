/*
 * Shows clan recruitment entries in a single horizontal row of a switchable panel, with page
 * buttons and a page label. `InitDisplay` requests the recruit list after one frame, and the map
 * that arrives in `UpdateDisplay` waits for the entry prefab before `InitList` fills, sorts and
 * positions the entries. If the map is empty and a previous window is recorded, that window is
 * opened again.
 */
using UnityEngine;
using System.Collections;

public class ClanSeekRecruit : ClanWndSeek
{
	public UIButton btnPrev;
	public UIButton btnNext;
	public UILabel lbPage;

	UISwitchablePanel switchablPanel;

	// Use this for initialization
	void Start ()
	{
		GlobalMethod.RegistObjectMessage(btnPrev.gameObject, gameObject, "OnButtonPrev", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnNext.gameObject, gameObject, "OnButtonNext", UIButtonMessage.Trigger.OnClick);

		switchablPanel = pnClip.GetComponent<UISwitchablePanel>();
		switchablPanel.onSwitchFinished = OnSwitchFinished;

		CalcStatus();
	}
	
	// Update is called once per frame
	void Update () {}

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

	protected override IEnumerator InitDisplay()
	{
		yield return null;
		ClanEventSender.Sender.SendClanListRecruit();
	}

	private void PrepareList(XMap<long, System.ValueType> dict)
	{
		AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanRecruitEntry", delegate(GameObject go)
		{
			this.InitList(dict);
		});
	}
	
	private void InitList(XMap<long, System.ValueType> dict)
	{
		int index = 0;
		foreach (CMD_G_FightTeamRecruit val in dict.Values)
		{
			ClanRecruitEntry entry = null;
			if (index < listEntry.Count)
			{
				entry = listEntry[index] as ClanRecruitEntry;
				entry.gameObject.SetActive(true);
			}
			else
			{
				GameObject goEntry = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanRecruitEntry", pnClip.gameObject);
				entry = goEntry.GetComponent<ClanRecruitEntry>();
				entry.gameObject.AddComponent<UISwitchPanelContants>().switchablePanel = switchablPanel;
				listEntry.Add(entry);
			}

			// Entries are reused by position, and their initial order is not final: they are
			// placed only after the sort below.
			entry.Init(ClanData.GlobalData, val);
			++index;
		}
		
		for (int i = index; i < listEntry.Count; ++i)
		{
			listEntry[i].gameObject.SetActive(false);
		}

		// The sort uses the entries' own comparison, and hidden entries stay in the list, so the
		// placement loop skips them. Active entries get consecutive x positions one entry width
		// apart.
		listEntry.Sort();

		index = 0;
		for (int i = 0; i < listEntry.Count; ++i)
		{
			ClanRecruitEntry entry = listEntry[i] as ClanRecruitEntry;
			if (entry.gameObject.activeSelf)
			{
				entry.cachedTransform.localPosition = new Vector3(index++ * ClanRecruitEntry.Size.x, 0, 0);
			}
		}

		switchablPanel.ResetPosition();

		// An empty recruit map with a recorded previous window reopens that window through
		// `MasterWnd.Create`.
		if (dict.Count == 0 && !string.IsNullOrEmpty(MasterWnd.lastWindow))
		{
			MasterWnd.Create(MasterWnd.lastWindow);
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
