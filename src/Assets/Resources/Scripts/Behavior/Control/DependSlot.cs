/*
 * A drag-and-drop slot holding a team member, built on the generic Slot base, that shows the
 * member's nickname and fighting power from clan data. When a dragged member is released,
 * ReleaseItem picks the destination by the component on the collider under it. Another DependSlot
 * swaps members with this one, a TeamMemberSlot sends the member to its matching slot in the
 * active SpotSettingPanel, and anything else returns it here.
 */
using UnityEngine;

public class DependSlot : Slot<TeamMember, CLI_ClanMember>
{
    public UILabel lbName;
    public UILabel lbPower;

    void Awake()
    {
        dragObj = gameObject.AddComponent<UIDragObject>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0;
        dragObj.scale = Vector3.one;
        ObjPosition = new Vector3(0, -20f, 0);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    protected override void OnDrag(Vector2 delta)
    {
        base.OnDrag(delta);
        // If the base drag handling leaves no held object, the labels are blanked to match.
        if (Obj == null)
        {
            lbName.text = "";
            lbPower.text = "";
        }
    }

    public override void Toggle(bool bToggle)
    {
    }

    /// <summary>
    /// Prefab path reported to the base class for the held member object.
    /// </summary>
    public override string strObj
    {
        get
        {
            return "DynamicPrefabs/ResourceGrab/TeamMember";
        }
    }

    protected override void ReleaseItem(TeamMember obj, Collider col)
    {
        // A null collider, meaning a release over nothing, falls through to the last branch and
        // puts the member back here.
        GameObject go = col == null ? null : col.gameObject;
        DependSlot depend = go == null ? null : go.GetComponent<DependSlot>();
        TeamMemberSlot memberSlot = go == null ? null : go.GetComponent<TeamMemberSlot>();
        if (depend != null)
        {
            if (depend.Obj)
            {
                PutObj(depend.Obj, null, null);
            }
            depend.PutObj(obj, null, null);
        }
        else if (memberSlot)
        {
            // The hit slot is not used directly; the slot is found again by the member's UserID in
            // the current SpotSettingPanel. If the window is not that panel or no slot matches,
            // the member is placed nowhere.
            SpotSettingPanel settingPanel = MasterWnd2.InstanceEx as SpotSettingPanel;
            if (settingPanel)
            {
                memberSlot = settingPanel.FindSlot(obj.Data.UserID);
                if (memberSlot)
                {
                    memberSlot.PutObj(obj, null, null);
                }
            }
        }
        else
        {
            PutObj(obj, null, null);
        }
    }

    public override void AddObj(CLI_ClanMember data, GameObject parent = null)
    {
        base.AddObj(data, parent);
        // Details come from the cache of the member's clan (data.ClanID), read with the key 6 and
        // data.UserID.
        CMD_G_FightTeamMember memberInfo = ClanData.GetInstance(data.ClanID).GetData<CMD_G_FightTeamMember>(6, data.UserID);
        lbName.text = "[ffeeac]" + memberInfo.cNickName + "[-]";
        lbPower.text = "[692a00]战斗力：[-][0e7300]" + memberInfo.iFightingPower + "[-]";
    }

    public void ClearInfo()
    {
        lbName.text = "";
        lbPower.text = "";
    }
}
