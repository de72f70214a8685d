// 铁匠铺－洗练窗口（预制件 WndForge）：选一件装备洗练其附加属性，新属性暂存于 PlayerData.ForgeTmp，由玩家保留或替换
using UnityEngine;
using System.Collections;
using System.Text;

/// <summary>
/// mItem ties the parts together: ShowItemTip sets it, OnBtnForge sends it, and UpdateDisplay
/// redraws only for it.
/// </summary>
public class MasterForge : ForgeWnd
{
    public ItemSlot slotEquip;      // 选中的装备
    public UILabel lbName;          // 名称与强化等级
    public UILabel lbForgeOld;      // 现有的洗练属性
    public UILabel lbForgeNew;      // 洗练出的新属性（暂存）
    public GameObject btnForge;     // 普通洗练（引导：GOCostNormal/Button - NormalForge）
    public GameObject btnKeep;      // 保留原属性（MasterEventSender.SendForgeEquipConfirm 按名字 btnKeep 认）
    public GameObject btnReplace;   // 替换为新属性（按名字 btnReplace 认）

    /// <summary>
    /// The field is static, so the selection outlives this window instance. Start clears it to null
    /// each time a window starts.
    /// </summary>
    static Item mItem = null;
    public static Item ItemSelected
    {
        get { return mItem; }
    }

    void Awake()
    {
        WindowName.text = "洗 练";

        GameObject go = MasterMessage.Instance.gameObject;
        GlobalMethod.RegistObjectMessage(btnForge, gameObject, "OnBtnForge", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnKeep, go, "SendForgeEquipConfirm", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnReplace, go, "SendForgeEquipConfirm", UIButtonMessage.Trigger.OnClick, true);

        // The guide stays paused until InitDisplay has built the equipment list.
        GuideArrow.Pause(); // 暂停播放新手引导
    }

    void Start()
    {
        CheckSmithyFunc();

        lbName.text = string.Empty;
        lbForgeOld.text = string.Empty;
        lbForgeNew.text = string.Empty;
        btnKeep.SetActive(false);
        btnReplace.SetActive(false);
        mItem = null;
    }

    protected override IEnumerator InitDisplay()
    {
        // Waiting one frame lets the window finish setting up before the equipment list is built.
        yield return 1;

        InitEquipments(ScriptInfo.ITEM_TYPE_EQUIPMENT);

        GuideArrow.Continue(); // 继续播放新手引导
    }

    void OnBtnForge()
    {
        // Without a selection only a toast appears, and no request is sent.
        if (mItem == null)
        {
            Toast.Show("请选择要洗练的装备");
            return;
        }

        CMD_G_ForgeEquip stForge = new CMD_G_ForgeEquip();
        stForge.dwUserID = PlayerInfo.m_dwGameID;
        // The request identifies the equipment by iIndex, while ShowForge and UpdateDisplay match
        // it by key.
        stForge.index = mItem.Data.iIndex;
        stForge.iForgeType = ScriptInfo.EQUIP_FORGE_TYPE_NORMAL;
        // A new array of FORGE_ATTRS elements is sent, with every element at 0.
        stForge.bLock = new int[InfoDefine.FORGE_ATTRS];
        MasterMessage.Send("SendForgeEquip", stForge);
    }

    // 各条洗练属性，一行一条
    static string FormatForge(int itemID, CMD_G_Forge[] forge)
    {
        StringBuilder stb = new StringBuilder();
        if (forge != null)
        {
            for (int i = 0; i < forge.Length; i++)
            {
                // Attributes with iAID 0 are skipped, and a newline goes only between entries.
                // Null input or all-empty attributes give "".
                if (forge[i].iAID != 0)
                {
                    if (stb.Length > 0)
                        stb.Append('\n');
                    stb.Append(EquipmentTip.AttrForgeFormat(itemID, forge[i].iAID, forge[i].fValue));
                }
            }
        }
        return stb.ToString();
    }

    void ShowForge(CMD_G_EquipData equip)
    {
        G_ItemBase itemBase = mItem.Base;
        Item.InitName(lbName, ref itemBase, equip.iLevel);

        lbForgeOld.text = FormatForge(mItem.Data.iID, equip.Forge);

        // 未确认的新属性
        G_ForgeData forgeNew = PlayerData.MyData.GetData<G_ForgeData>(PlayerData.ForgeTmp, (long)mItem.Data.key);
        // A pending result counts only when the stored record's key equals this item's key.
        // Otherwise the new label is cleared and both Keep and Replace are hidden.
        bool bNew = forgeNew.key == mItem.Data.key;
        lbForgeNew.text = bNew ? FormatForge(mItem.Data.iID, forgeNew.Forge) : string.Empty;
        btnKeep.SetActive(bNew);
        btnReplace.SetActive(bNew);
    }

    public override void ShowItemTip(object obj)
    {
        Item item = obj as Item;
        if (item != null)
        {
            mItem = item;
            slotEquip.AddObj(item.Data, null);
            // The equipment data is looked up by key, so the displayed attributes come from the
            // equipment record rather than the item slot.
            ShowForge(Item.GetEquipData(item.Data.key));
        }
    }

    public override void UpdateDisplay(object obj)
    {
        CMD_G_EquipData equip = (CMD_G_EquipData)obj;
        // Updates for other equipment are ignored. Checking mItem first matters because ShowForge
        // reads from it.
        if (mItem != null && equip.key == mItem.Data.key)
        {
            ShowForge(equip);
        }
    }
}
