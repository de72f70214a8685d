/*
 * An item slot for the world boss windows that opens the item's tooltip when clicked. Create
 * builds a slot from an index, an item id and a count, and hides the slot's count label when the
 * count is zero or less. A click reuses the shared Unit.goTemp sub panel as the tooltip host and
 * creates that panel if it is missing.
 */
using UnityEngine;

public class WndItemSlot : ItemSlot
{
    public GameObject goPanel;
	// Use this for initialization
	void Awake()
	{
        // Sets the base slot's move toggle to None, so the slot responds to the player only
        // through OnClick.
        base.MvToggle = Slot<Item, CMD_G_ItemData>.MoveToggle.None;
	}
	
	void Start() 
	{
	
	}
    void Update()
    {

    }
    protected override void OnClick() {
        if (bActivate) Toggle(true);
        if (Unit.goTemp == null)
        {
            Unit.CreateSubPanel(transform.parent.gameObject);
        }
        Unit.goTemp.transform.position = new Vector3(0, 0, -1.6f);
        BaseTip.Hide(null);
        Item m_item = Obj;
        if (m_item != null) {
            Transform bg = cachedTransform.Find("Bg");
            // Anchors the tooltip to a child named Bg when there is one, otherwise to the slot
            // itself.
            if (bg == null) bg = cachedTransform;
            m_item.ToolTip(Unit.goTemp, bg, false);
        }
    }

    public static void Create(GameObject parent, int index, int id, int count, MSlot.DelegateCreated onCreated = null)
    {
        Slot<Item, CMD_G_ItemData>.Create<WndItemSlot>(parent,
            new CMD_G_ItemData() { iIndex = index, iID = id, iCount = count }, PATH, delegate(MSlot slot)
            {
                if (onCreated != null) onCreated(slot);
                Transform child = slot.transform.FindChild("Count");
                if(child != null && count <= 0){  child.gameObject.SetActive(false); }
            });
    }


    public void SetTipsPanel(GameObject panel)
    {
        goPanel = panel;
    }
}
