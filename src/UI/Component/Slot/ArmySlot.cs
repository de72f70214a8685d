/*
 * A slot in the army list of the formation window that holds one Army. A long press, or a mostly
 * horizontal drag, lifts the army. A mostly vertical drag marks the panel as scrolling and leaves
 * the army in place. Dropping on an ArraySlot embattles the army: an occupant of that slot goes
 * back to its own list slot, unless the occupant is the lord, and an empty target is refused once
 * three armies are embattled. InArray records that the army is in formation and shows goMark.
 */
using UnityEngine;


public class ArmySlot : Slot<Army, CMD_G_ArmyInfo> {

    // 背景宽高
    public const float Width = 180f;
    public const float Height = 100f;
    /// <summary>
    /// Static, so drag and press state is shared by every ArmySlot.
    /// </summary>
    private static GameObject mDragging; // 当前哪个单元正在被拖拽

    private static Unit mPressed; // 当前哪个单元正在被按着

    /// <summary>
    /// Set by a vertical drag and cleared on the next press, so one gesture either scrolls or
    /// lifts, never both.
    /// </summary>
    private static bool bScrolling;
    public UISprite spLock;
    GameObject goMark;
    bool mInArray = false;

    public static GameObject goDragging {
        get {
            return mDragging;
        }
        protected set {
            mDragging = value;
        }
    }

    public override GameObject GetDragging {
        get {
            return goDragging;
        }
        protected set {
            goDragging = value;
        }
    }

    public static Unit goPressed {
        get {
            return mPressed;
        }
        protected set {
            mPressed = value;
        }
    }

    public override Unit GetPressed {
        get {
            return goPressed;
        }
        protected set {
            goPressed = value;
        }
    }

    public bool InArray {
        get {
            return mInArray;
        }
        set {
            // Only a slot that holds an Army child changes state; on an empty slot the flag stays
            // as it was and the mark is untouched.
            var unit = base.GetComponentInChildren<Army>();
            if (unit != null) {
                mInArray = value;
                goMark.SetActive(value);
            }
        }
    }

    void Awake() {
        // 添加长按动作
        gameObject.AddComponent<Longpress>();
        // 支持拖动
        gameObject.AddComponent<UIDragPanelContents>().draggablePanel =
            cachedTransform.parent.GetComponent<UIDraggablePanel>();
        // 不拖动物体，拖动ScrollView
        dragObj = gameObject.AddComponent<UIDragObject>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0f;
        dragObj.scale = Vector3.zero;
        MvToggle = MoveToggle.OnLongpressed;
        dragType = DragType.Copy;
        // The prefab must have children named GOMark and spLock; both start hidden.
        goMark = cachedTransform.Find("GOMark").gameObject;
        spLock = cachedTransform.Find("spLock").GetComponent<UISprite>();
        goMark.SetActive(false);
        spLock.gameObject.SetActive(false);
    }

    void Update() {
    }

    protected override void OnClick() {
        if (bActivate) {
            Toggle(true);
        }
        // The item tip is shown whether or not the slot is activated.
        if (MasterWnd.Wnd != null) {
            MasterWnd.Wnd.ShowItemTip(GetComponentInChildren<Army>());
        }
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
        // Example: delta (5,2) is mostly horizontal and lifts the army; delta (1,6) sets
        // bScrolling, and later drags are ignored until the next press.
        if (dltaX > dltaY) {
            this.OnLongpress();
        } else {
            bScrolling = true;
        }
    }

    protected override void OnLongpress() {
        // 只有部队活动栏才能拖动且不是已经上阵的
        if (MasterWnd.Wnd is MasterArray && !InArray) {
            base.OnLongpress();
        }
    }


    protected override void ReleaseItem(Army myIt, Collider col) {
        // A null collider leaves arraySlot null, which returns the army to this slot.
        GameObject go = (col == null) ? null : col.gameObject;
        ArraySlot arraySlot = (go == null) ? null : go.GetComponent<ArraySlot>();
        if (arraySlot != null) {
            // 上阵 直接放置
            if (!InArray) {
                // 如果要移动的位置已经有部队了
                Army armyBak = arraySlot.GetComponentInChildren<Army>();
                if (armyBak != null) {
                    // The lord cannot be pushed out of formation, so the drop is refused and the
                    // dragged army comes back here.
                    if (armyBak.Data.iArmyID == TownMain.MasterInfo.iOccupation) {
                        Toast.Show("领主必须上阵", null, "DynamicPrefabs/UIToast/Toast");
                        PutObj(myIt);
                        return;
                    } else if(armyBak.Data.iArmyID!=TownMain.MasterInfo.iOccupation){
                    // The displaced army's list slot is the sibling whose name is its army ID.
                    ArmySlot armySlot = cachedTransform.parent.FindChild(
                                            armyBak.Data.iArmyID.ToString()).GetComponent<ArmySlot>();
                        if (armySlot != null) {
                            armySlot.PutObj(armyBak);
                        }
                    }
                } else {
                    MasterArray myArr = MasterWnd.Wnd as MasterArray;
                    if (myArr != null) {
                        // The cap is checked only when the target is empty. A swap keeps the
                        // embattled count unchanged.
                        if (myArr.getEmbattleArmies() == 3) {
                            Toast.Show("上阵单位过多", null, "DynamicPrefabs/UIToast/Toast");
                            PutObj(myIt);
                            return;
                        }
                    } 
                }
                // The army is placed before InArray is set, then the placement is announced with
                // the target slot's position name.
                arraySlot.PutObj(myIt);  
                InArray = true;
                arraySlot.ToastEmbattle(myIt.Data);
            } else {
                // 给出提示 已经上阵
                Toast.Show("The Army is allready in Array!", null, "DynamicPrefabs/UIToast/Toast");
                PutObj(myIt);
            }
        }
        // 所有不合法操作都会返回原地
        else {
            PutObj(myIt);
        }
    }

    public override string strObj {
        get {
            return "DynamicPrefabs/UIUnit/Army";
        }
    }

    /// <summary>
    /// Putting an army back here always clears InArray. When it lands in this slot, the window
    /// recounts the embattled armies.
    /// </summary>
    public override void PutObj(Army obj, GameObject parent = null, UITweener.OnFinished onTweenEnd = null) {
        base.PutObj(obj, parent, onTweenEnd);
        InArray = false;
        if (parent == null || parent == gameObject) {
            // 下阵 刷新上阵单位
            MasterArray myArr = MasterWnd.Wnd as MasterArray;
            if (myArr) {
                myArr.getEmbattleArmies();
            }
        }
    }
}
