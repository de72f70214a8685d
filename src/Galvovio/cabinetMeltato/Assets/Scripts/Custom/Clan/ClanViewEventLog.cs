/*
 * Lists a clan's event log entries and filters them by checkbox. InitDisplay uses the cached event
 * map when there is one, and otherwise asks the server for it. UpdateDisplay loads the entry
 * prefab first, then updateDisplay fills a pool of EventLogEntry objects, with nEvent counting the
 * ones in use. OnActivate picks the filter from the first checked box, and Filter shows the
 * matching entries and restacks them. Awake pauses the guide arrow, and InitDisplay resumes it
 * when cached data was shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewEventLog : ClanWndView
{
	// Inspector variables
    public UICheckbox[] cks;
    
	// Local variables
    private UIDraggablePanel draggablePanel;

	// Function variables
    private int nEvent = 0; // Count

    /// <summary>
    /// A pool of entries. Those past nEvent are hidden but kept so later updates can reuse them.
    /// </summary>
    private List<EventLogEntry> listEvent = new List<EventLogEntry>();
    #region UNITY_CALLBACKs
    
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
        GuideArrow.Pause();
	}

	// Use this for initialization
	void Start ()
	{
        draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
        CalcStatus();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
    
    void OnActivate(bool bChecked)
    {
        if (bChecked)
        {
            foreach (UICheckbox ck in cks)
            {
                if (ck.isChecked)
                {
                    // The checkbox named "ckClanEvent" selects entries with a nonzero iReport; any
                    // other checked box selects entries where it is zero.
                    if (ck.name == "ckClanEvent")
                    {
                        Filter(true);
                    }
                    else
                    {
                        Filter(false);
                    }
                    // Only the first checked box in cks decides the filter.
                    break;
                }
            }
        }
    }

    void Filter(bool eventID)
    {
        List<EventLogEntry> entryList = new List<EventLogEntry>();
        for (int i = 0; i < nEvent; i++)
        {
            EventLogEntry e = listEvent[i];
            int iID = e.getData().iReport;
            // With eventID true, entries with a nonzero iReport are shown; with false, only
            // entries whose iReport is zero are shown.
            if ((eventID && iID != 0) || (!eventID && iID == 0))
            {
                e.gameObject.SetActive(true);
                entryList.Add(e);
            }
            else
            {
                e.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < entryList.Count; i++)
        {
            // y is ((i + 1) - count) times the entry height. With three entries they land at -2h,
            // -h and 0, so the last shown entry sits at y 0 and earlier ones go below it.
            entryList[i].cachedTransform.localPosition = new Vector3(0, ((i + 1) - entryList.Count) * EventLogEntry.Size.y, 0);
        }
        // Puts the scroll position back in range after entries were shown, hidden and moved.
        draggablePanel.ResetPosition();
    }
	#endregion

    protected override IEnumerator InitDisplay()
    {
        yield return null;
        XMap<long, ValueType> dict = CurrentClan[ClanData.EVENT] as XMap<long, ValueType>;
        if (dict != null)
        {
            UpdateDisplay(dict);
            GuideArrow.Continue();
        }
        else
        {
            // Without a cached event map, nothing is drawn here and a list request is sent
            // instead.
            ClanEventSender.Sender.SendClanListEventLog();
        }
    }

    void updateDisplay(XMap<long, ValueType> dict)
    {
        nEvent = 0;
        foreach (KeyValuePair<long, ValueType> kv in dict)
        {
            if (kv.Value is CMD_G_FightTeamEventLog)
            {
    			CMD_G_FightTeamEventLog tData = (CMD_G_FightTeamEventLog)kv.Value;
                EventLogEntry entry = null;
                // Reuses a pooled entry when one is free, and instantiates a new one from the
                // loaded prefab only when the pool runs out.
                if (nEvent < listEvent.Count)
                {
                    entry = listEvent[nEvent];
                }
                else
                {
                    GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/EventLogEntry", pnClip.gameObject);
                    entry = go.GetComponent<EventLogEntry>();
                    // Hooks the entry to the clip panel's draggable panel so that dragging it
                    // scrolls the list.
                    entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
                    listEvent.Add(entry);
                }
                entry.Init(CurrentClan, (int)kv.Key, tData);
                entry.name = kv.Key.ToString();
                nEvent++;
            }
            else
            {
                // A value that is not an event record ends the whole update. Leftover entries are
                // then not hidden and the filter is not reapplied.
                return;
            }
        }
        // Hides pool entries left over from a longer earlier list.
        for (int i = nEvent; i < listEvent.Count; i++)
        {
            listEvent[i].gameObject.SetActive(false);
        }
        // Reapplies the filter of the checked box, which also lays the entries out.
        OnActivate(true);
    }

	// Interface realization
	public override void UpdateDisplay(object obj)
    {
        CalcStatus();
        XMap<long, ValueType> dict = obj as XMap<long, ValueType>;
        if (dict != null)
        {
            // updateDisplay runs in the load callback, so AddChild can instantiate the prefab.
            AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/EventLogEntry", (go) =>
                {
                    updateDisplay(dict);
                });
        }
    }
}
