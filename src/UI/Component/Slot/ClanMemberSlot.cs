/*
 * A member entry in the clan window's list that holds one ClanMember. A long press, or a mostly
 * vertical drag, lifts the member in the crusade view; a mostly horizontal drag marks scrolling
 * instead. Dropping on a CrusadeSlot places the member there: the previous occupant goes back to
 * its own slot, found by UserID, and InArray is set. For non-leaders lifting is disabled, and a
 * long press shows a throttled notice. AddObj fills the label with the nickname and fighting power
 * from the clan's member data.
 */
using UnityEngine;

/// <summary>
/// 军团副本成员节点
/// </summary>
public class ClanMemberSlot : Slot<ClanMember, CLI_ClanMember> {
    public const float Width = 130f;
    public const float Height = 125f;
    bool mInArray = false;
    UILabel lbName;
    static bool bScrolling;
    GameObject goMark;
    /// <summary>
    /// A minimum of 5 s of game time between notices. Example: with lastToastTime 0, a press at
    /// time 3 shows nothing, and a press at 7 shows the notice and blocks further notices until
    /// time passes 12.
    /// </summary>
    private const float ToastInterval = 5.0f;
    static float lastToastTime = 0;

    public bool InArray {
        get {
            return mInArray;
        }
        set {
            mInArray = value;
            goMark.gameObject.SetActive(mInArray);
        }
    }

    void Awake() {
        // 添加长按动作
        gameObject.AddComponent<Longpress>();
        // 不拖动物体，拖动ScrollView
        dragObj = gameObject.AddComponent<UIDragObject>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0f;
        dragObj.scale = Vector3.zero;
        // 支持拖动
        gameObject.AddComponent<UIDragPanelContents>().draggablePanel =
            cachedTransform.parent.GetComponent<UIDraggablePanel>();
        MvToggle = MoveToggle.OnLongpressed;
        dragType = DragType.Copy;
        lbName = transform.Find("lbName").GetComponent<UILabel>();
        goMark = transform.Find("GOMark").gameObject;
        goMark.SetActive(false);
        var wnd = MasterWnd.Wnd as ClanWndView;
        // Only a non-leader in a ClanWndView loses dragging. In any other window the slot stays
        // movable.
        if (wnd && !wnd.IsClanLeader) {
            MvToggle = MoveToggle.None;
            dragObj.scale = Vector3.zero;
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    protected override void OnClick() {
    }

    protected override void OnPress(bool pressed) {
        base.OnPress(pressed);
        if (pressed && bScrolling) {
            bScrolling = false;
        }
    }

    protected override void OnDrag(Vector2 delta) {
        if (bScrolling) return;
        float dltaX = Mathf.Abs(delta.x);
        float dltaY = Mathf.Abs(delta.y);
        // Here a vertical drag lifts and a horizontal drag scrolls.
        if (dltaX < dltaY) {
            this.OnLongpress();
        } else {
            bScrolling = true;
        }
    }

    protected override void OnLongpress() {
        float curr = Time.time;
        // The notice depends only on the throttle and on movement being disabled, so it can also
        // appear in windows other than the crusade view.
        if (lastToastTime + ToastInterval < curr && MvToggle == MoveToggle.None) {
            lastToastTime = curr;
            Toast.Show("你不是队长，无法进行出战操作", null, "DynamicPrefabs/UIToast/Toast");
        }

        // Lifting happens only in the crusade view and only for a member not already placed.
        if (MasterWnd.Wnd is ClanViewCrusade && !InArray) {
            base.OnLongpress();
        }
    }

    public override string strObj {
        get {
            return "DynamicPrefabs/UIUnit/ClanMember";
        }
    }

    protected override void ReleaseItem(ClanMember obj, Collider col) {
        // 具体行为
        GameObject go = (col == null) ? null : col.gameObject;
        CrusadeSlot crusadeSlot = (go == null) ? null : go.GetComponent<CrusadeSlot>();
        if (crusadeSlot != null) {
            if (crusadeSlot.Obj) {
                // The previous occupant is returned to the list slot matching its UserID, if that
                // slot exists.
                var oldSlot = MasterWnd.GetInstance<ClanViewCrusade>().FindSlot(crusadeSlot.Obj.Data.UserID);
                if (oldSlot) {
                    oldSlot.PutObj(crusadeSlot.Obj);
                }
            }
            crusadeSlot.PutObj(obj);
            InArray = true;
        } else {
            PutObj(obj);
        }
    }

    public override void AddObj(CLI_ClanMember data, GameObject parent = null) {
        base.AddObj(data, parent);
        var memberData = ClanData.GetInstance(data.ClanID).GetData<CMD_G_FightTeamMember>((int)ClanData.MEMBER, data.UserID);
        lbName.text = "[692A00]" + memberData.cNickName + "\n战斗力: [-][FFEEAC]" + memberData.iFightingPower + "[-]";
        // New data always starts out of formation with the mark hidden.
        InArray = false;
    }
}
