/*
 * Shows a clan's crusade lineup. It has a row of member slots built from the clan's member data,
 * and crusade slots filled from the elite IDs in the clan's base record. InitDisplay creates one
 * ClanMemberSlot per member and indexes each by user ID in slotMember. UpdateDisplay then fills
 * the crusade slots, flags the members who are in the lineup and sums their fighting power. A clan
 * leader gets working save and reset buttons: save sends the crusade slots' user IDs, and reset
 * hands non-boss members back to their member slots.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClanViewCrusade : ClanWndView
{
	// Inspector variables
	public UIImageButton btnSave;
	public UIImageButton btnReset;
	public CrusadeSlot[] slotCrusade;
	public UILabel lbPower;
	
	/// <summary>
	/// Maps a user ID to the ClanMemberSlot created for it. Values are stored as object and cast
	/// back on read, and OnButtonReset, UpdateDisplay and FindSlot all look up through this map.
	/// </summary>
	private XMap<uint, object> slotMember = new XMap<uint, object>();
	
	// Function variables
	#region UNITY_CALLBACKs
	// Use this for initialization
	void Start ()
	{
		if (IsClanLeader)
		{
			// Click handlers are wired only for the leader. Other players get both buttons with
			// disabled colliders and a greyed sprite instead.
			GlobalMethod.RegistObjectMessage(btnSave.gameObject, gameObject, "OnButtonSave", UIButtonMessage.Trigger.OnClick, true);
			GlobalMethod.RegistObjectMessage(btnReset.gameObject, gameObject, "OnButtonReset", UIButtonMessage.Trigger.OnClick, true);
		}
        else
        {
            (btnSave.GetComponent<BoxCollider>() as Collider).enabled = false;
            btnSave.target.spriteName = "bt_hui";
            (btnReset.GetComponent<BoxCollider>() as Collider).enabled = false;
            btnReset.target.spriteName = "bt_hui";
        }
        CalcStatus();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    void OnButtonSave()
    {
        CMD_G_FightTeam_Crusade tData = new CMD_G_FightTeam_Crusade();
        // The array is fixed at three entries. A crusade slot without an object leaves its entry
        // at 0, the default for uint.
        tData.dwPlayerID = new uint[3];
        tData.dwUserID = PlayerInfo.m_dwGameID;
        tData.dwFTID = CurrentClan.ClanID;
        for (int i = 0; i < slotCrusade.Length; i++)
        {
            if (slotCrusade[i].Obj)
            {
                tData.dwPlayerID[i] = slotCrusade[i].Obj.Data.UserID;
            }
        }
        ClanEventSender.Sender.SendClanCrusade(tData);
    }

    void OnButtonReset()
    {
        CMD_G_FightTeamBase tData = CurrentClan.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
        foreach (CrusadeSlot s in slotCrusade)
        {
            if (s.Obj)
            {
                // The boss always stays in the lineup. Every other member has its labels cleared
                // and its object put back into the member slot found by its user ID.
                if (s.Obj.Data.UserID != tData.dwBossUID)
                {
                    s.lbName.text = string.Empty;
                    s.lbPower.text = string.Empty;
                    (slotMember[s.Obj.Data.UserID] as ClanMemberSlot).PutObj(s.Obj);
                }
            }
        }
    }

    protected override IEnumerator InitDisplay()
    {
        // Waits one frame before reading the member data and building slots.
        yield return null;
        int i = 0;
        XMap<long, ValueType> dict = CurrentClan[ClanData.MEMBER] as XMap<long, ValueType>;
        foreach (ValueType v in dict.Values)
        {
            CMD_G_FightTeamMember data = (CMD_G_FightTeamMember)v;
            Slot<ClanMember, CLI_ClanMember>.Create<ClanMemberSlot>(pnClip.gameObject, new CLI_ClanMember(CurrentClan.ClanID, data.dwUserID),
                "DynamicPrefabs/UIUnit/ClanMemberSlot",
                (s) =>
                {
                    ClanMemberSlot slot = s as ClanMemberSlot;
                    // The lambda captures i and increments it when the callback runs, so positions
                    // follow callback order: the first slot sits at x 0, the second at 130 and the
                    // third at 260.
                    slot.transform.localPosition = new Vector3((i++) * 130f, 0, 0);
                    slotMember.Add(slot.Obj.Data.UserID, slot);
                });
        }
        UpdateDisplay(null);
    }
	
	// Interface realization
	public override void UpdateDisplay(object obj)
    {
        CalcStatus();
        int iPower = 0;
        CMD_G_FightTeamBase tData = CurrentClan.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
        uint dwClanID = CurrentClan.ClanID;
        foreach (ClanMemberSlot s in slotMember.Values)
        {
            // Clears every flag before marking, so a member who left the lineup does not stay
            // flagged.
            s.InArray = false;
        }
        for(int i=0; i<tData.dwElite.Length; i++)
        {
            // A zero elite ID marks an empty position, and that crusade slot is emptied.
            if (tData.dwElite[i] != 0)
            {
                slotCrusade[i].AddObj(new CLI_ClanMember(dwClanID, tData.dwElite[i]));

                object o = null;
                ClanMemberSlot slot;
                if (slotMember.TryGetValue(tData.dwElite[i], out o))
                {
                    slot = o as ClanMemberSlot;
                    slot.InArray = true;
                }
                else
                {
                    // A missing member slot is only logged. The member's power is still read and
                    // added below.
                    Debug.LogError("Unexist Fightteam Elite: " + tData.dwElite[i]);
                }
                CMD_G_FightTeamMember member = CurrentClan.GetData<CMD_G_FightTeamMember>((int)ClanData.MEMBER, tData.dwElite[i]);
                iPower += member.iFightingPower;
            }
            else
            {
                slotCrusade[i].RemoveObj();
            }
        }
        // The total sums the elites' iFightingPower. For example, elites with 1200 and 800 show
        // 2000.
        lbPower.text = "[692A00]出阵战斗力: [-][0E7300]" + iPower + "[-]";
    }
	#endregion
	
	// Custom
    public ClanMemberSlot FindSlot(uint uid)
    {
        ClanMemberSlot slot = null;
        
        object obj = null;
        // Returns null when no slot was created for the given user ID.
        slotMember.TryGetValue(uid, out obj);
        slot = obj as ClanMemberSlot;

        return slot;
    }
}
