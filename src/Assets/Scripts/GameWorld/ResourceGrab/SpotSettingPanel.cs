/*
 * A popup where the leader of a resource spot places up to three clan members into depend slots
 * and edits the vectory sign text, then sends the result to the server. Create opens it through
 * MasterWnd2, and the spot data comes back through Ready into InitPanel. UpdateDisplayIn rebuilds
 * one TeamMemberSlot per clan member and fills the depend slots from the spot data. ClickSave and
 * ClickClose both read the edited setting with GetSetting and test it against the spot's server
 * info with Campare. Outside code refreshes the open panel through UpdateDisplay and can reopen it
 * later through m_spotDataOld and CheckStatus.
 */
using UnityEngine;
using System;

public class SpotSettingPanel : BaseResourceGrabPopup
{
    public GameObject m_objMemberPanel;
    public UIInput m_inputVectorySign;
    public GameObject m_btSave;
    public GameObject m_btReset;
    public GameObject m_btClose;

    public static ResourceSpotData m_spotDataOld = null;

    private ResourceSpotData m_spotData = null;
    /// <summary>
    /// GetSetting builds a three-entry array and indexes this array with the same index, so it
    /// needs at least three slots. slotMember below maps a member's user ID to that member's list
    /// slot.
    /// </summary>
    public DependSlot[] m_dependSlots = new DependSlot[3];

    //成员slot,攻略部署中成员上阵 影响这里
    private XMap<uint, object> slotMember = new XMap<uint, object>();

    public static void Create(ResourceSpotData spotData)
    {
        MasterWnd2.Create("ResourceGrab/SpotSettingPanel",
            null, spotData, EventBlocker.EventBlockType.Cancel);
    }
    /// <summary>
    /// Receives the object passed to MasterWnd2.Create, so the cast expects a ResourceSpotData.
    /// </summary>
    void Ready(object param)
    {
        InitPanel((ResourceSpotData)param);
    }

	// Use this for initialization
	void Start ()
    {
        Unit.CreateSubPanel(gameObject);

        GlobalMethod.RegistObjectMessage(m_btReset, gameObject,
            "ClickReset", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btSave, gameObject,
            "ClickSave", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btClose, gameObject,
            "ClickClose", UIButtonMessage.Trigger.OnClick, true);
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    #region Data Method

    void InitPanel(ResourceSpotData spotData)
    {
        m_spotData = spotData;

        UpdateDisplayIn();
    }

    void UpdatePanel(ResourceSpotData spotData)
    {
        // Updates for any other spot object are ignored; this is a reference comparison.
        if (m_spotData != spotData)
        {
            return;
        }

        //资源点已不是我的，关闭页面
        if (!spotData.IsMine())
        {
            OnClose();
            return;
        }

        //否则刷新页面
        UpdateDisplayIn();
    }

    public override void UpdateDisplayIn()
    {
        //初始化成员
        ClearSlotMember();

        // count is captured by the creation callback and advances only when a slot actually
        // arrives, so slots sit 120 units apart in callback order: the first at x=0, the second at
        // 120.
        int count = 0;
        XMap<long, System.ValueType> clanMembers = ClanData.MyData[ClanData.MEMBER] as XMap<long, System.ValueType>;
        foreach (System.ValueType dataValue in clanMembers.Values)
        {
            CMD_G_FightTeamMember data = (CMD_G_FightTeamMember)dataValue;
            TeamMemberSlot.Create<TeamMemberSlot>(m_objMemberPanel, new CLI_ClanMember(ClanData.MyData.ClanID, data.dwUserID),
                "DynamicPrefabs/UIUnit/ClanMemberSlot",
                (slot) =>
                {

                    TeamMemberSlot relSlot = slot as TeamMemberSlot;
                    relSlot.transform.localPosition = new Vector3((count++) * 120.0f, 0.0f, 0.0f);
                    slotMember.Add(data.dwUserID, relSlot);
                    //根据每个人的状态判断是否在protect区域
                    if (ClientData.GetStatus(ClanData.FLAG_GUARD, data.iStatus))
                    {
                        relSlot.InArray = true;
                    }
                    else
                    {
                        relSlot.InArray = false; ;
                    }
                });
        }


        m_inputVectorySign.text = m_spotData.GetVectorySign();

        ClearDependSlot();
        uint[] dependPlayers = m_spotData.GetDependPlayer();
        for (int i = 0; i < dependPlayers.Length; ++i)
        {
            if (dependPlayers[i] != 0)
            {
                m_dependSlots[i].AddObj(new CLI_ClanMember(m_spotData.GetTeamID(),dependPlayers[i]));

                // Marking the member's list slot InArray blocks dragging that member again,
                // because TeamMemberSlot.OnLongpress requires InArray to be false.
                TeamMemberSlot slot = (TeamMemberSlot)slotMember[dependPlayers[i]];
                slot.InArray = true;
            }
        }
    }

    /// <summary>
    /// Only local: each placed member goes back to its list slot, the depend slot is emptied and
    /// the sign is cleared; nothing is sent until ClickSave.
    /// </summary>
    void ClickReset()
    {
        for (int i = 0; i < m_dependSlots.Length; ++i)
        {
            if (m_dependSlots[i].Obj != null)
            {
                TeamMemberSlot slot = FindSlot(m_dependSlots[i].Obj.Data.UserID);
                slot.PutObj(m_dependSlots[i].Obj);
                slot.InArray = true;
                m_dependSlots[i].ClearInfo();
            }
        }

        m_inputVectorySign.text = string.Empty;
    }

    void ClickSave()
    {
        CMD_G_ResSpotInfo curSpotInfo = m_spotData.GetSpotInfo();

        int[] iDependPlayers = null;
        string strVectorySign = null;
        GetSetting(ref iDependPlayers, ref strVectorySign);

        // Campare returns true when nothing changed, and then no message is sent.
        if (Campare(ref curSpotInfo, ref iDependPlayers, ref strVectorySign))
        {
            return;
        }

        ResourceGrabNetMsg.SendDependApply(curSpotInfo.iScenceID, curSpotInfo.iSpotID, curSpotInfo.teamInfo.dwTeamID, iDependPlayers, strVectorySign);
    }

    /// <summary>
    /// Empty depend slots leave 0, so only slot 1 holding user 42 gives {0, 42, 0}. Trailing '|'
    /// characters are removed from the sign.
    /// </summary>
    void GetSetting(ref int[] iDependPlayers, ref string strVectorySign)
    {
        iDependPlayers = new int[3];

        for (int i = 0; i < iDependPlayers.Length; ++i)
        {
            if (null != m_dependSlots[i].Obj)
            {
                iDependPlayers[i] = (int)m_dependSlots[i].Obj.Data.UserID;
            }
        }

        strVectorySign = m_inputVectorySign.text.TrimEnd('|');
    }

    /// <summary>
    /// Returns false at the first differing member ID (checked by position, three entries) or if
    /// the trimmed stored sign differs; true means the edit matches the server state.
    /// </summary>
    bool Campare(ref CMD_G_ResSpotInfo rsi, ref int[] iDepends, ref string strVectorySign)
    {
        for (int i = 0; i < iDepends.Length; ++i)
        {
            if (rsi.dependPlayers[i].dwUserID != iDepends[i])
            {
                return false;
            }
        }

        string curStr = Converter.RealTrim(rsi.cVictorySign);
        if (curStr != strVectorySign)
        {
            return false;
        }

        return true;
    }
    #endregion


    #region Slot Method
    public TeamMemberSlot FindSlot(uint uid)
    {
        TeamMemberSlot slot = null;
        object value = null;

        slotMember.TryGetValue(uid, out value);
        slot = (TeamMemberSlot)value;

        return slot;
    }

    /// <summary>
    /// The slot GameObjects are destroyed before the map is cleared, so rebuilding the list does
    /// not leave old slots under m_objMemberPanel.
    /// </summary>
    void ClearSlotMember()
    {
        foreach (TeamMemberSlot slot in slotMember.Values)
        {
            Destroy(slot.gameObject);
        }
        slotMember.Clear();
    }

    void ClearDependSlot()
    {
        foreach (DependSlot slot in m_dependSlots)
        {
            slot.RemoveObj();
            slot.ClearInfo();
        }
    }
    #endregion

    void ClickClose()
    {
        CMD_G_ResSpotInfo curSpotInfo = m_spotData.GetSpotInfo();

        int[] iDependPlayers = null;
        string strVectorySign = null;
        GetSetting(ref iDependPlayers, ref strVectorySign);

        // An unchanged setting closes at once; otherwise a confirm box routes "yes" to ClickSave
        // and the panel stays open.
        if (Campare(ref curSpotInfo, ref iDependPlayers, ref strVectorySign))
        {
            OnClose();
        }
        else
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, "布防提示\0当前设置有改变，是否要保存？", gameObject, "ClickSave");
        }
    }

    public static void UpdateDisplay(ResourceSpotData spotData)
    {
        // Acts only when the current MasterWnd2 window is this panel.
        if (MasterWnd2.InstanceEx != null && MasterWnd2.InstanceEx is SpotSettingPanel)
        {
            SpotSettingPanel panel = MasterWnd2.InstanceEx as SpotSettingPanel;
            panel.UpdatePanel(spotData);
        }
    }

    #region CheckStatus
    public static void CheckStatus()
    {
        if (m_spotDataOld != null)
        {
            if (m_spotDataOld.IsMine() && m_spotDataOld.IsLeader())
            {
                Create(m_spotDataOld);
            }
        }
        m_spotDataOld = null;
    }
    #endregion

}
