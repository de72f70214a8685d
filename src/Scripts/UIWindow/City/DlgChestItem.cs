/*
 * Shows a popup with the items from an array of LackRes entries, sized to fit them. Init stores
 * the array and destroys the popup when the array is null or empty. Start wires both buttons to
 * close the popup and builds one slot, cloned from a template, for each entry of type 3.
 */
using UnityEngine;

public class DlgChestItem : PopupWnd
{
    public UISprite spBack;
    public UIButton btnClose;
    public UIImageButton btnConfirm;
    public ItemSlot slotItem;

    LackRes[] reses;


    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(btnConfirm.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);

        if (null != reses && 0 < reses.Length)
        {
            InitDisplay();
        }

    }

    void Update()
    {
    }

    void InitDisplay()
    {
        int count = reses.Length;
        int index = 0;
        // Centres the slots 100 units apart around x = 0: with three entries, left is -100 and the
        // slots sit at -100, 0 and 100. The spread counts every entry, including entries of other
        // types that get no slot.
        float left = -(100f * (count - 1) / 2);
        GameObject p = slotItem.cachedTransform.parent.gameObject;
        // The template is activated while cloning so that the copies come out active, then hidden
        // again at the end.
        slotItem.gameObject.SetActive(true);
        foreach (LackRes res in reses)
        {
            if (3 == res.iType)
            {
                GameObject go = NGUITools.AddChild(p, slotItem.gameObject);
                ItemSlot slot = go.GetComponent<ItemSlot>();
                slot.AddObj(new CMD_G_ItemData() { iID = res.iID, iCount = res.iCount }, null);
                slot.cachedTransform.localPosition = new Vector3(left + 100f * (index++), 0, 0);
                slot.cachedTransform.Find("lbName").GetComponent<UILabel>().text = Item.ColorName(res.iID);
                slot.GetComponent<BoxCollider>().enabled = false;
            }
        }
        slotItem.gameObject.SetActive(false);

        // Background width is 100 per entry plus the left and right borders, with a minimum of
        // 300; the close button is then placed at the top-right corner inside the border.
        float width = 100f * count + spBack.border.x + spBack.border.z;
        if (width < 300)
        {
            width = 300;
        }
        spBack.cachedTransform.localScale = new Vector3(width, spBack.cachedTransform.localScale.y, 1);
        this.btnClose.transform.localPosition = new Vector3(spBack.cachedTransform.localScale.x / 2 - spBack.border.z, spBack.cachedTransform.localScale.y / 2 - spBack.border.w, 0);
    }

    protected override void Init(object param)
    {
        reses = (LackRes[])param;
        base.Init(param);
        if (null != reses && 0 < reses.Length)
        {
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void Show(LackRes[] reses)
    {
        Create("DynamicPrefabs/UIDialog/DlgChestItem", reses);

    }
}
