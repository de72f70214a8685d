// 黑市窗口（预制件 WndBlack）：按位置 1~6 排列的黑市商品（ShopSlot 以位置为购买编号），可请求刷新
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Black-market goods are laid out three per row in slotList, and the slots are reused across
/// refreshes instead of being rebuilt.
/// </summary>
public class BlackShop : ShopWnd
{
    private const int slotCols = 3;

    public UIImageButton btnRefresh;	// 刷新黑市：MasterEventSender.SendRefreshMarket
    public UILabel lbRefreshTime;

    protected override void Init()
    {
        // Type is assigned before base.Init, so anything base.Init does already runs with
        // ShopType.Black.
        Type = ShopType.Black;
        base.Init();
    }

    void Start()
    {
        WindowName.text = "黑 市";
        GlobalMethod.RegistObjectMessage(btnRefresh.gameObject, MasterMessage.Instance.gameObject, "SendRefreshMarket", UIButtonMessage.Trigger.OnClick, true);
    }

    protected override IEnumerator InitDisplay()
    {
        // Yielding a plain value makes the coroutine wait one frame before it loads anything.
        yield return 1;

        // The ShopSlot prefab is loaded first, and the slots are filled only in the callback.
        // UpdateDisplay later takes the same path through GetPrefab, which relies on this load
        // having finished.
        AssetBundleLoader.LoadPrefab(
            "DynamicPrefabs/UIUnit/ShopSlot",
            (GameObject go)=>{
                UpdateDisplay(PlayerData.MyData.GetDict(PlayerData.BlackShop));
                GuideArrow.Continue();
            });
    }

    protected override void AsignSlot(ShopSlot slot, int idx)
    {
        // Each slot moves 207 across and 155 down. For example, idx 4 gives row 1 and col 1, so
        // the slot sits at (1*207+11, -155) = (218, -155).
        float cx = 207f; float cy = 155f;
        int row = idx / slotCols;
        int col = idx % slotCols;
        slot.transform.localPosition = new Vector3((col*cx) + 11, -row*cy, 0f);
    }

    public override void UpdateDisplay(object obj)
    {
        lbMoney.text = GlobalMethod.FormatValue(TownMain.MasterInfo.iDiamond);
        lbRefreshTime.text = "下次自动刷新时间：[0E7300]" + CalcNextRefreshTime() + "[-]";

        // A whole map redraws every good, any other non-null object redraws from the stored map,
        // and null only re-evaluates the slots already shown.
        if (obj is XMap<long, ValueType>)
        {
            XMap<long, ValueType> dlist = obj as XMap<long, ValueType>;
            GameObject go = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/ShopSlot");

            int calc = 0;
            foreach (var kvp in dlist)
            {
                ShopSlot slot = null;
                // Existing slots are reused in enumeration order, and a pooled slot is created
                // only when the map holds more entries than slotList. The leftover slots are
                // hidden after the loop.
                if (calc < slotList.Count)
                {
                    slot = slotList[calc];
                    slot.gameObject.SetActive(true);
                }
                else
                {
                    slot = ShopSlot.CreatePooled<ShopSlot>(pnClip.gameObject, go);
                    slotList.Add(slot);
                }

                slot.name = kvp.Key.ToString();	// 黑市以位置为购买编号
                slot.AddObj((CMD_G_ItemData)kvp.Value);
                // Layout follows enumeration order (calc), not the position key, so the grid order
                // is the map's iteration order.
                AsignSlot(slot, calc);

                calc++;
            }
            for (int i = calc; i < slotList.Count; i++)
            {
                slotList[i].gameObject.SetActive(false);
            }
        }
        else if (obj != null)
        {
            // 一格的更新 (iID 为位置, 已记入黑市的数据): 按位置重新显示
            UpdateDisplay(PlayerData.MyData.GetDict(PlayerData.BlackShop));
        }
        else
        {
            // 钱变了：刷新各商品的可买状态
            foreach (var slot in slotList)
            {
                // Hidden slots are skipped because they still hold data from an earlier, longer
                // list.
                if (slot.gameObject.activeSelf)
                {
                    slot.AddObj(slot.Obj.Data);
                }
            }
        }
    }
}
