/*
 * Runs a clan's management tab. It has invite, recruit, requests, announcement and dismiss buttons
 * above a member list of ClanMemberDEntry rows. Start creates the dialog panel, wires the buttons
 * and calls UpdateDisplay(null); a null argument enables the buttons for the leader and greys them
 * for everyone else. A member map passed to UpdateDisplay rebuilds the list once its prefab has
 * loaded. Invite and recruit open their dialogs only while the member count is below the grade's
 * cap, and UpdateDialog and CloseDialog act on the dialog under the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewManage : ClanWndView
{
    // Inspector variables
    public UIImageButton btnInvite;
    public UIImageButton btnRecruit;
    public UIImageButton btnRequests;
    public UIImageButton btnAnnounce;
    public UIImageButton btnDismiss;

	// Local variables
    private UIPanel pnDlg;
    /// <summary>
    /// A pool of member rows that is reused across updates. Extra rows are hidden rather than
    /// destroyed.
    /// </summary>
    private List<ClanMemberDEntry> listEntry = new List<ClanMemberDEntry>();

	// Function variables
    #region UNITY_CALLBACKs
    // Use this for initialization
    void Start()
    {
        // Create dialog
        pnDlg = NGUITools.AddChild<UIPanel>(gameObject);
        pnDlg.name = "pnDialog";
        pnDlg.cachedTransform.localPosition = new Vector3(0, 0, -10f);

        // Buttons
        GlobalMethod.RegistObjectMessage(btnInvite.gameObject, gameObject, "OnButtonInvite", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnRecruit.gameObject, gameObject, "OnButtonRecruit", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnRequests.gameObject, gameObject, "OnButtonRequests", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnAnnounce.gameObject, gameObject, "OnButtonAnnounce", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnDismiss.gameObject, gameObject, "OnButtonDismiss", UIButtonMessage.Trigger.OnClick, true);
        UpdateDisplay(null);
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    void OnButtonInvite()
    {
        UIFloatMenu.Close();
        CMD_G_FightTeamBase tData = CurrentClan.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
        G_FightTeamUpgrade upgrade = FightTeamStructs.GetFightTeamUpgrade(tData.iGrade);
        // The clan is full once nMember reaches the grade's iPeopleNum. At 20 of 20 a toast is
        // shown instead of the dialog.
        if (tData.nMember < upgrade.iPeopleNum)
        {
            ClanDlgInvite.Show(pnDlg.gameObject);
        }
        else
        {
            Toast.Show("你的战队已满员，不能邀请成员加入", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    void OnButtonRecruit()
    {
        UIFloatMenu.Close();
        CMD_G_FightTeamBase tData = CurrentClan.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
        G_FightTeamUpgrade upgrade = FightTeamStructs.GetFightTeamUpgrade(tData.iGrade);
        // The same cap check as invite applies before the recruit dialog opens.
        if (tData.nMember < upgrade.iPeopleNum)
        {
            ClanDlgRecruit.Show(pnDlg.gameObject);
        }
        else
        {
            Toast.Show("你的战队已满员，不能发布招募信息", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    void OnButtonRequests()
    {
        UIFloatMenu.Close();
        ClanDlgRequest.Show(pnDlg.gameObject);
    }

    void OnButtonAnnounce()
    {
        UIFloatMenu.Close();
        ClanDlgAnnounce.Show(pnDlg.gameObject);
    }

    void OnButtonDismiss()
    {
        UIFloatMenu.Close();
        // The confirm box names MasterMessage's object and SendDismissClan as its target. This
        // view sends nothing itself.
        MessageBox.Show(MessageBox.MB.CONFIRM, "[FF8401]解散战队[-]\0所有战队成员的贡献度会清空，请慎重考虑！", MasterMessage.Instance.gameObject, "SendDismissClan");
    }

    protected override IEnumerator InitDisplay()
    {
        yield return null;
        // Uses the cached member map when present, and otherwise requests the member list without
        // drawing anything.
        XMap<long, ValueType> dictMember = CurrentClan[ClanData.MEMBER] as XMap<long, ValueType>;
        if(dictMember != null)
        {
            UpdateDisplay(dictMember);
        }
        else
        {
            ClanEventSender.Sender.SendClanListMember();
        }
    }

    private void PrepareList(XMap<long, ValueType> dict)
    {
        // InitList runs in the load callback, so AddChild can instantiate the prefab.
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ClanMemberDEntry", (go) =>
            {
                InitList(dict);
            });
    }

    void InitList(XMap<long, ValueType> dict)
    {
        int i = 0;
        // Each map value is cast to CMD_G_FightTeamMember. Pooled rows are reused first, and new
        // rows are created only past the pool's size.
        foreach (CMD_G_FightTeamMember member in dict.Values)
        {
            ClanMemberDEntry e = null;
            if (i < listEntry.Count)
            {
                e = listEntry[i];
                e.gameObject.SetActive(true);
            }
            else
            {
                GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ClanMemberDEntry", pnClip.gameObject);
                e = go.GetComponent<ClanMemberDEntry>();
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
        // Rows are laid out in two passes. Members for whom GetStatus(1, iStatus) is true come
        // first, then the rest, each row one entry height below the previous one.
        int gridRow = 0;
        for (int j = 0; j < i; j++)
        {
            CMD_G_FightTeamMember member = listEntry[j].getData();
            if (ClientData.GetStatus(1, member.iStatus))
            {
                listEntry[j].transform.localPosition = new Vector3(0, -gridRow * ClanMemberDEntry.Size.y, 0);
                gridRow++;
            }
        }
        for (int j = 0; j < i; j++)
        {
            CMD_G_FightTeamMember member = listEntry[j].getData();
            if (!ClientData.GetStatus(1, member.iStatus))
            {
                listEntry[j].transform.localPosition = new Vector3(0, -gridRow * ClanMemberDEntry.Size.y, 0);
                gridRow++;
            }
        }
    }

    // Interface realization
    public override void UpdateDisplay(object obj)
    {
        CalcStatus();
        // Button state is refreshed only on a null argument, as Start passes. Calls that carry a
        // member map leave the buttons as they are.
        if (obj == null)
        {
            UIImageButton[] btns = new UIImageButton[] { btnInvite, btnRecruit, btnRequests, btnAnnounce, btnDismiss };
            foreach (UIImageButton b in btns)
            {
                if (IsClanLeader)
                {
                    (b.GetComponent<BoxCollider>() as Collider).enabled = true;
                    // Restores the button's normal sprite, undoing a greyed "bt_hui" skin from an
                    // earlier non-leader state.
                    b.target.spriteName = b.normalSprite;
                }
                else
                {
                    (b.GetComponent<BoxCollider>() as Collider).enabled = false;
                    b.target.spriteName = "bt_hui";
                }
            }
        }
        XMap<long, ValueType> dict = obj as XMap<long, ValueType>;
        if (dict != null)
        {
            PrepareList(dict);
        }
    }

    public void UpdateDialog()
    {
        // Recomputes the view status before refreshing the first BaseDlg under the dialog panel.
        CalcStatus();
        BaseDlg dlg = pnDlg.GetComponentInChildren<BaseDlg>();
        if (dlg)
        {
            dlg.UpdateDisplay();
        }
    }

    public void CloseDialog()
    {
        BaseDlg dlg = pnDlg.GetComponentInChildren<BaseDlg>();
        if (dlg)
        {
            // Closes the dialog by sending it OnClose, letting the dialog run its own close
            // handling.
            dlg.gameObject.SendMessage("OnClose");
        }
    }
}
