/*
 * A slot for one crafting design. Its parent decides the behaviour: inside a draggable panel it
 * becomes scrollable content and its label shows how many can be crafted; otherwise it shows
 * owned/required counts. Slots with a zero count are hidden. CalcDesignable works out the craft
 * count from recipe materials or chips and shows a toast when gold or materials run short.
 */
using UnityEngine;

public class DesignSlot : ItemSlot {
    public const float Width = 190f, Height = 75f;
    public bool draggable;
    void Awake() {
        UIDraggablePanel dragPanel = cachedTransform.parent.GetComponent<UIDraggablePanel>();
        if(dragPanel != null) {
            gameObject.AddComponent<UIDragPanelContents>().draggablePanel = dragPanel;
            // This flag selects both the tooltip route in OnClick and the label suffix in AddObj.
            draggable = true;
        }
        MvToggle = MoveToggle.None;
    }
    void Start() {}

    void Update() {}
    
    protected override void OnClick()
    {
        if(bActivate) Toggle(true);
        
        BaseTip.Hide();
        if(draggable)
            MasterWnd.Wnd.ShowItemTip(this);
        else
            GetComponentInChildren<Item>().ToolTip(Unit.goTemp);
    }
    
    public override void AddObj(CMD_G_ItemData data, GameObject parent = null) {
        // A count of zero or less hides the slot, but the mark below is still hidden either way.
        gameObject.SetActive((data.iCount>0));
        if(data.iCount>0) {
            var lb = cachedTransform.FindChild("lbName").GetComponent<UILabel>();
            base.AddObj(data, parent);
            var gb = Item.GetBase(data.iID);
            lb.text = Item.ColorName(ref gb,int.MaxValue);
            if(draggable)
                lb.text += "("+CalcDesignable(0)+")";
            else if(gb.iTID!=4){
                // Type 4 gets no count suffix. Otherwise, owning 3 of an item that needs 5 appends
                // "(3/5)".
                lb.text += "\n("+MasterItem.GetItemCount(data.iID)+"/"+data.iCount+")";
            }
        }
        var mark = cachedTransform.FindChild("GOMark");
        if(mark != null)
            mark.gameObject.SetActive(false);
    }

    public int CalcDesignable(int designID=0) {
        int designable = 0;
        if(designID==0)
            designID = int.Parse(gameObject.name);
        int cost = 0;
        G_ItemBase itembase = new G_ItemBase();
        if(ScriptInfo.GetItemBase(designID,ref itembase)) {
            if(itembase.iTID==1) {
                G_ItemDesign design = new G_ItemDesign();
                if(ScriptInfo.GetItemDesign(designID,ref design)) {
                    cost = design.iCostGold;
                    designable = int.MaxValue;
                    // The craftable count is the smallest owned/required ratio over non-zero
                    // material IDs, using integer division. For example, 7 of A needing 2 gives 3
                    // and 10 of B needing 5 gives 2, so the result is 2. If every material ID is
                    // 0, the result stays int.MaxValue.
                    for(int i=0 ; i<design.materials.Length ; ++i) {
                        if(design.materials[i].iMID!=0) {
                            int d = MasterItem.GetItemCount(design.materials[i].iMID)/design.materials[i].iCount;
                            if(designable > d)
                                designable = d;
                        }
                    }
                }
            }else if(itembase.iTID==3 || itembase.iTID==5){
                G_ItemChip chip = new G_ItemChip();
                if(ScriptInfo.G_GetItemChip(designID,ref chip)!=0) {
                    cost = chip.iCostGold;
                    // For chip types, the count is chips owned divided by chips per craft.
                    designable = MasterItem.GetItemCount(chip.iID)/chip.iCount;
                }
            }
        }
        
        // Gold cost is a negative change. If gold after paying would be below zero, the result is
        // forced to 0, whatever the materials allow.
        if(cost+TownMain.MasterInfo.iGold < 0) {
            Toast.Show("金币不足", null, "DynamicPrefabs/UIToast/Toast");
            designable = 0;
        } else if(designable < 1) {
            Toast.Show("材料不足", null, "DynamicPrefabs/UIToast/Toast");
        }
        return designable;
    }
}
