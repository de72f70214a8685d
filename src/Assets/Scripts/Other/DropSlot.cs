/*
 * Item slot used by DropList: it scrolls with the list's draggable panel, clears its count label,
 * shows the item's coloured name and, on click, calls DropList.ShowItemTip.
 */
using UnityEngine;

public class DropSlot : ItemSlot {
    public const int Width = 220;
    public const int Height = 130;

    void Awake() {
        MvToggle = MoveToggle.None;
        // The parent must carry a UIDraggablePanel so that dragging a slot scrolls the whole list.
        GetComponent<UIDragPanelContents>().draggablePanel = transform.parent.GetComponent<UIDraggablePanel>();
    }

    // Use this for initialization
    void Start() {
        if (Obj) {
            Obj.lbCnt.text = string.Empty;
            transform.Find("Label").GetComponent<UILabel>().text = Item.ColorName(Obj.Data.iID);
        }
    }

    // Update is called once per frame
    void Update() {
    }

    override protected void OnClick() {
        if (bActivate) Toggle(true);
        DropList.ShowItemTip(GetComponentInChildren<Item>());
    }

    public override void Toggle(bool bToggle) {
    }
}
