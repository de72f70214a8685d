// 合成窗口(EquipDesignWnd)图纸、符文、碎片列表里的一项(DynamicPrefabs/UIUnit/DesignEntry)：名称和现有材料能合成的数量，点击后窗口显示它的材料
using UnityEngine;

/// <summary>
/// The count is computed by CalcTarget when the entry is set up and again when CheckDesignable
/// runs, so the later check sees the current inventory.
/// </summary>
public class DesignEntry : Unit
{
    /// <summary>
    /// 一项的大小 (同 DesignSlot 的列表项)
    /// </summary>
    public static readonly Vector3 Size = new Vector3(DesignSlot.Width, DesignSlot.Height, 0f);

    /// <summary>
    /// 现有材料能合成的数量 (列表里能合成的排在前面)
    /// </summary>
    public int nTarget;

    private CMD_G_ItemData m_data;
    private int m_iCostGold;    // 合成一个要的金币

    /// <summary>
    /// 设置为玩家背包里的一种图纸或碎片
    /// </summary>
    public void Init(PlayerData player, CMD_G_ItemData data)
    {
        m_data = data;
        // CalcTarget also sets m_iCostGold, so it has to run before anything reads the cost.
        nTarget = CalcTarget();

        G_ItemBase itBase = Item.GetBase(data.iID);
        UILabel lbName = cachedTransform.FindChild("lbName").GetComponent<UILabel>();
        // The label reads as the coloured name followed by the count in brackets, for example
        // "name(3)".
        lbName.text = Item.ColorName(ref itBase, int.MaxValue) + "(" + nTarget + ")";
    }

    public CMD_G_ItemData getData()
    {
        return m_data;
    }

    /// <summary>
    /// 现在能否合成，不能时提示原因 (同 DesignSlot.CalcDesignable 的提示)
    /// </summary>
    public bool CheckDesignable()
    {
        // Gold is checked before materials, so when both are short only the gold toast appears.
        int n = CalcTarget();
        if (m_iCostGold > TownMain.MasterInfo.iGold)
        {
            Toast.Show("金币不足", null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        if (n < 1)
        {
            Toast.Show("材料不足", null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 玩家现有材料能合成的数量：图纸按各材料，碎片、符文按 G_ItemChip 的材料 (算法同 DesignSlot.CalcDesignable)
    /// </summary>
    private int CalcTarget()
    {
        // The result stays 0 when the base lookup fails, or when the item is not a design, chip or
        // gem.
        int designable = 0;
        m_iCostGold = 0;

        G_ItemBase itembase = new G_ItemBase();
        if (ScriptInfo.GetItemBase(m_data.iID, ref itembase))
        {
            if (itembase.iTID == ScriptInfo.ITEM_TYPE_DESIGN)
            {
                G_ItemDesign design = new G_ItemDesign();
                if (ScriptInfo.GetItemDesign(m_data.iID, ref design))
                {
                    // The cost is stored as the negation of the table's iCostGold, and
                    // CheckDesignable compares that against the player's gold.
                    m_iCostGold = -design.iCostGold;
                    // The count is the minimum over all materials, starting from int.MaxValue.
                    // Example: need 2 of A with 7 owned (3) and 3 of B with 5 owned (1), giving 1.
                    // Materials with iMID 0 are skipped.
                    designable = int.MaxValue;
                    for (int i = 0; i < design.materials.Length; ++i)
                    {
                        if (design.materials[i].iMID != 0)
                        {
                            int d = MasterItem.GetItemCount(design.materials[i].iMID) / design.materials[i].iCount;
                            if (designable > d)
                            {
                                designable = d;
                            }
                        }
                    }
                }
            }
            else if (itembase.iTID == ScriptInfo.ITEM_TYPE_CHIP || itembase.iTID == ScriptInfo.ITEM_TYPE_GEM)
            {
                G_ItemChip chip = new G_ItemChip();
                // This lookup signals success with a non-zero int, whereas GetItemDesign returns a
                // bool.
                if (ScriptInfo.G_GetItemChip(m_data.iID, ref chip) != 0)
                {
                    m_iCostGold = -chip.iCostGold;
                    // Example: 25 owned and 10 needed per craft gives 25/10 = 2, because integer
                    // division drops the remainder.
                    designable = MasterItem.GetItemCount(chip.iID) / chip.iCount;
                }
            }
        }
        return designable;
    }

    void OnClick()
    {
        // The entry marks itself selected and hides any open tip before the window shows its
        // materials.
        Toggle(true);
        BaseTip.Hide();
        MasterWnd.Wnd.ShowItemTip(this);
    }
}
