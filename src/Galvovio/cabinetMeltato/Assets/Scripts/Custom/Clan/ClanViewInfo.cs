/*
 * Shows a clan's overview. This covers the name, a flag letter, rank and its change, member count
 * against the grade's cap, resources, level, leader, power, the announcement, the latest event and
 * donation progress toward the next grade. Start wires the buttons, greys the announcement button
 * for non-leaders, creates a child panel for dialogs and calls UpdateDisplay(null). UpdateDisplay
 * fills the labels from the base record and passes its argument on to PrepareList, which loads the
 * row prefab before InitMembers builds pooled ClanMemberEntry rows. InitDisplay uses the cached
 * member map, or requests the member list when there is none.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewInfo : ClanWndView
{
    // Inspector variables
    public UILabel lbFlag;
    public UILabel lbName;
    public UILabel lbLeader;
    public UILabel lbRank;
    public UILabel lbMember;
    public UILabel lbFood;
    public UILabel lbItemRes;
    public UILabel lbPower;
    public UILabel lbLevel;
    public UILabel lbAnnounce;        
    public UILabel lbEventLog;

    public UIImageButton btnViewSpot;
    public UIImageButton btnOtherClan;
    public UIImageButton btnDonate;
    public UIImageButton btnQuitClan;
    public UIImageButton btnUpGrade;
    public UIImageButton btnRelic; // 进入造物主幻境按钮
    public UIImageButton btnAnnounce;

    public UISprite m_spArrow;  // 排行旗标变化箭头
    
    /// <summary>
    /// Parent panel for the sub-dialogs opened by the buttons. UpdateDialog refreshes the dialog
    /// found under it.
    /// </summary>
    private UIPanel pnDlg;
    /// <summary>
    /// A pool of member rows that is reused across updates. Rows past the current member count are
    /// hidden, not destroyed.
    /// </summary>
    private List<ClanMemberEntry> listEntry = new List<ClanMemberEntry>();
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
		GlobalMethod.RegistObjectMessage(btnViewSpot.gameObject, gameObject, "OnButtonViewSpot", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnOtherClan.gameObject, gameObject, "OnButtonOtherClan", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnDonate.gameObject, gameObject, "OnButtonDonate", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnQuitClan.gameObject, gameObject, "OnButtonQuit", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnUpGrade.gameObject, gameObject, "OnButtonUpGrade", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnRelic.gameObject, gameObject, "OnButtonRelic", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnAnnounce.gameObject, gameObject, "OnButtonAnnounce", UIButtonMessage.Trigger.OnClick, true);

        // The leader check reads ClanData.MyData and PlayerData, not CurrentClan.
        if (!ClanData.MyData.IsClanLeader(PlayerData.MyData.UserID))
        {
            GlobalMethod.SetImageButtonSkin(btnAnnounce, "bt_hui", "bt_hui", "bt_hui");
            btnAnnounce.collider.enabled = false;
        }

        pnDlg = NGUITools.AddChild<UIPanel>(gameObject);
        pnDlg.name = "pnDialog";
        // The negative z offset keeps dialogs apart from the view's own content.
        pnDlg.cachedTransform.localPosition = new Vector3(0, 0, -10f);
        UpdateDisplay(null);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
    #endregion
    
    void OnButtonViewSpot()
    {
        UIFloatMenu.Close();
        ClanDlgSpot.Show(pnDlg.gameObject);
    }
    
    void OnButtonOtherClan()
    {
        MasterWnd.CreateNew("WndClanList", null);
    }
    
	void OnButtonDonate()
    {
        UIFloatMenu.Close();
		ClanDlgDonate.Show(pnDlg.gameObject);
	}
    
    void OnButtonQuit()
    {
        UIFloatMenu.Close();
        // The boss is compared against the player's game ID. The boss gets an error box, and
        // anyone else gets a confirm box that names MasterMessage's object and SendQuitClan as its
        // target.
        if (CurrentClan.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE).dwBossUID == PlayerInfo.m_dwGameID) // 队长退出战队
        {
            MessageBox.Show(MessageBox.MB.ERR, "[FF0000]出错了！[-]\0队长不能退出战队。");
        }
        else
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, "[FF8401]退出战队[-]\0当前贡献度会清空，请慎重考虑！", MasterMessage.Instance.gameObject, "SendQuitClan");
        }
    }

    // 升级战队按钮
    void OnButtonUpGrade()
    {
        ClanDlgFightTeamUpgrade.Create(pnDlg.gameObject);
    }
    
    // 造物主幻境按钮
    void OnButtonRelic()
    {
        // Reads the grade from ClanData.MyData, while the other handlers use CurrentClan.
        CMD_G_FightTeamBase tData = ClanData.MyData.GetData<CMD_G_FightTeamBase>();
        G_FightTeamUpgrade upgrade = FightTeamStructs.GetFightTeamUpgrade(tData.iGrade);
        if (upgrade.iOpenBoss != 0) // 可以进入
        {
            // Entry also requires the building with ID 107 to have a grade above zero.
            if (BuildingManager.GetBuildingData(107).iBuildingGrade > 0)
            {
                // Rebuilds the guide with two steps, the second pointing at the building, then
                // centres the scene on that building and closes this window.
                GuideArrow.Clear();
                GuideArrow.Insert(GuideStatus.Success, string.Empty, "OnClick", null, 6f, GuideMark.ArrowLayout.Hori);
                GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/107Zaowuzhuyiji", "OnClick", null, 6f, GuideMark.ArrowLayout.Vert);
                GuideArrow.Ready();
                ScenceMoveScript.MoveChildeToCenter("PanelGame/City/BuildingList/107Zaowuzhuyiji");
                OnClose();
            }
            else
            {
                Toast.Show("需要拥有造物主遗迹才可进入幻境", null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        else // 提示
        {
            int iGrade = tData.iGrade;
            // Walks grades upward from the current one until a grade's record has a nonzero
            // iOpenBoss, then shows that record's iTeamGrade. For example, if grades 3 and 4 are
            // closed and 5 is open, the toast names 5. A failed lookup logs an error and stops the
            // loop.
            while (true)
            {
                G_FightTeamUpgrade upgradeAfter = new G_FightTeamUpgrade();
                if (FightTeamStructs.G_GetFightTeamUpgrade(iGrade, ref upgradeAfter) == 0)
                {
                    Debug.LogError("Find FightTeam boss by FightTeam grade fail!!");
                    break;
                }
                if (upgradeAfter.iOpenBoss != 0)
                {
                    Toast.Show(string.Format("需要战队等级达到{0}才可进入幻境", upgradeAfter.iTeamGrade), null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
                iGrade++;
            }
        }
    }
    
    void OnButtonAnnounce()
    {
        UIFloatMenu.Close();
        ClanDlgAnnounce.Show(pnDlg.gameObject);
    }
    
    void PrepareList(object obj)
    {
        // The prefab must be loaded before InitMembers can instantiate rows from it.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanMemberEntry", (go) =>
        {
            InitMembers(obj);
        });
    }

    void InitMembers(object obj)
    {
        XMap<long, ValueType> dict = obj as XMap<long, ValueType>;

        if (dict != null)
        {
            int i = 0;
            // Each value in the map is cast to CMD_G_FightTeamMember as it is read.
            foreach (CMD_G_FightTeamMember member in dict.Values)
            {
                ClanMemberEntry e = null;
                if (i < listEntry.Count)
                {
                    e = listEntry[i];
                    e.gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanMemberEntry", pnClip.gameObject);
                    e = go.GetComponent<ClanMemberEntry>();
                    e.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
                    listEntry.Add(e);
                }
                e.Init(CurrentClan, member);
                i++;
            }
            for (int j = i; j < listEntry.Count; j++)
            {
                listEntry[j].gameObject.SetActive(false);
            }
            // Two passes place the rows. Members for whom GetStatus(1, iStatus) is true come
            // first, then the rest, each row one entry height lower. With four members of which
            // two pass, rows land at 0, -h, -2h and -3h.
            int gridRow = 0;
            for (int j = 0; j < i; j++)
            {
                CMD_G_FightTeamMember member = listEntry[j].getData();
                if (ClientData.GetStatus(1, member.iStatus))
                {
                    listEntry[j].transform.localPosition = new Vector3(0, -gridRow * ClanMemberEntry.Size.y, 0);
                    gridRow++;
                }
            }
            for (int j = 0; j < i; j++)
            {
                CMD_G_FightTeamMember member = listEntry[j].getData();
                if (!ClientData.GetStatus(1, member.iStatus))
                {
                    listEntry[j].transform.localPosition = new Vector3(0, -gridRow * ClanMemberEntry.Size.y, 0);
                    gridRow++;
                }
            }
        }
    }
    protected override IEnumerator InitDisplay()
    {
        yield return null;
        XMap<long, ValueType> dictMember = CurrentClan[ClanData.MEMBER] as XMap<long, ValueType>;
        if (dictMember != null)
        {
            UpdateDisplay(dictMember);
            GuideArrow.Continue();
        }
        else
        {
            ClanEventSender.Sender.SendClanListMember();
        }
    }
	
	// Interface realization
	public override void UpdateDisplay(object obj)
    {
        CalcStatus();
        CMD_G_FightTeamBase tData = CurrentClan.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
        G_FightTeamUpgrade upgrade = FightTeamStructs.GetFightTeamUpgrade(tData.iGrade);
        // The name is trimmed through RealTrim by reference, and the flag label below shows its
        // first character.
        lbName.text = Converter.RealTrim(ref tData.cFightTeamName);
        lbFlag.text = GlobalMethod.GetFirstChar(lbName.text);
        lbRank.text = "[692A00]排名: [-][0E7300]" + tData.iTop + "[-]";
        lbMember.text = "[692A00]成员: [-][0E7300]" + tData.nMember + "/" + upgrade.iPeopleNum + "[-]";
        lbFood.text = "[692A00]资源: [-][0E7300]" + tData.iResource + "[-]";
        lbLevel.text = "[692A00]等级: [-][0E7300]" + tData.iGrade + "[-]";
        lbLeader.text = "[692A00]队长: [-][0E7300]" + tData.cBossName + "[-]";
        lbPower.text = "[692A00]战斗力: [-][0E7300]" + tData.iFightingPower + "[-]";
        lbAnnounce.text = tData.cDescription;

        G_FightTeamUpgrade upgradeNext = new G_FightTeamUpgrade();
        // Looks up the next grade's record. If none exists, the current grade's record is used, so
        // iTeamGrade equals the current grade and the requirement shows as "-".
        if (FightTeamStructs.G_GetFightTeamUpgrade(tData.iGrade + 1, ref upgradeNext) == 0)
        {
            FightTeamStructs.G_GetFightTeamUpgrade(tData.iGrade, ref upgradeNext);
        }

        List<G_Resource> prizeCostData = new List<G_Resource>();
        List<G_Resource> prizegetdata = new List<G_Resource>();
        // PickCostReward fills the cost and reward lists for the next grade. The count of the cost
        // entry with ID 45 is negated for display, so -500 shows as 500, and if several such
        // entries exist the last one wins.
        GlobalMethod.PickCostReward(upgradeNext.iItemGroupID, prizeCostData, prizegetdata);
        int donateItem = 0;
        foreach (G_Resource res in prizeCostData)
        {
            if (res.iID == 45)
            {
                donateItem = -res.iCount;
            }
        }
        // Shows the donate item's name, the clan's count of it, and either the next grade's
        // requirement or "-" at the top grade.
        lbItemRes.text = string.Format("[692A00]{0}: [-][0E7300]{1}/{2}[-]",
            Converter.Bytes2String(Item.GetBase(ClanDlgDonate.ClanDonateItemID).szName),
            tData.iItemCount, (tData.iGrade == upgradeNext.iTeamGrade ? "-" : donateItem.ToString()));
        // 排名变化旗标
        int iArrowChange = tData.iTop - tData.iPrevTop;
        // The change is iTop minus iPrevTop. Zero hides the arrow, a positive value such as 3 to 5
        // shows win_jiantou2, and a negative value shows win_jiantou1.
        if (iArrowChange == 0)
        {
            m_spArrow.gameObject.SetActive(false);
        }
        else
        {
            m_spArrow.gameObject.SetActive(true);
            m_spArrow.spriteName = iArrowChange > 0 ? "win_jiantou2" : "win_jiantou1";
        }
        XMap<long, ValueType> dictEvent = CurrentClan.GetDict((int)ClanData.EVENT);
        if (dictEvent.Count > 0)
        {
            // The entry looked up with Count - 1 is parsed for display as the latest event.
            CMD_G_FightTeamEventLog tEvent = (CMD_G_FightTeamEventLog)dictEvent[dictEvent.Count - 1];
            lbEventLog.text = EventLogEntry.Parse(tEvent.cEventDesc);
        }
        else
        {
            lbEventLog.text = string.Empty;
        }
        // Called from Start with null, InitMembers finds no map and leaves the member list
        // untouched.
        PrepareList(obj);
    }
    
    public void UpdateDialog()
    {
        // Only the first BaseDlg under the dialog panel is refreshed.
        BaseDlg dlg = pnDlg.GetComponentInChildren<BaseDlg>();
        if (dlg)
        {
            dlg.UpdateDisplay();
        }
    }
}
