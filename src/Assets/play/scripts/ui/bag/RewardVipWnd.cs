/*
 * Shows today's VIP gift and the VIP level sprite, with a claim button that appears after one
 * frame. A non-zero gift ID from VIPData means the gift can still be claimed. That ID decides both
 * the button skin and whether a click sends the request or shows a toast.
 */
using UnityEngine;
using System.Collections;

public class RewardVipWnd : MasterWnd 
{
    public GameObject slotRoot;
    public UIImageButton btnGet;
    public UISprite spLevel;

    void Start()
    {
        CheckRewardFunc();

        GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnGetVipReward", UIButtonMessage.Trigger.OnClick, true);
        btnGet.gameObject.SetActive(false);
    }

    void Update()
    {

    }

    private void OnGetVipReward()
    {
        if (VIPData.GetGiftID() != 0)
        {
            VIPNetMsg.SendVIPGiftRequest();
        }
        else
        {
            Toast.Show("今天的VIP奖励已领取", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;
        btnGet.gameObject.SetActive(true);
        this.UpdateDisplay(null);
    }

    public override void UpdateDisplay(object obj)
    {
        if (VIPData.GetGiftID() != 0)
        {
            GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
        }
        else
        {
            GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
        }

        G_VipType vip = VIPData.GetVipType();
        if (vip.iGrade > 0)
        {
            // Only a VIP grade above 0 gets a gift slot, built from that grade's iGiftID with a
            // count of 1 and toggled off once it is created.
            Slot<Item, CMD_G_ItemData>.Create<ItemSlot>(slotRoot, new CMD_G_ItemData() { iID = vip.iGiftID, iCount = 1 }, "DynamicPrefabs/UIUnit/ItemSlot",
            delegate(MSlot s)
            {
                s.Toggle(false);
            });
        }
        spLevel.spriteName = "txt_5_" + vip.iGrade;
    }
}
