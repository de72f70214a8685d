/*
 * Shows the rewards from a tower slot occupation. Create loads the prefab through
 * TowerBasePanel.Create, and its callback passes the award message to Init(tsa), which adds one
 * resource, item or item-group slot under m_objReward for each entry. The parameterless Init
 * override wires the exit button and the collider to ClickExit.
 */
using UnityEngine;

public class TowerRewardPanel : TowerBasePanel
{
    public GameObject m_objReward;
    public UILabel m_lbTimeTip;

    public static void Create( GameObject parent, CMD_G_TowerSlotAward tsa)
    {
        string path = "DynamicPrefabs/ElemTower/TowerRewardPanel";

        TowerBasePanel.Create(path, parent, delegate(GameObject go)
        {
            TowerRewardPanel wnd = go.GetComponent<TowerRewardPanel>();
            wnd.Init(tsa);
        });
    }

    override protected void Init()
    {
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
        MasterWnd.InitCollider(gameObject, "ClickExit", false);
        // Sets the panel at z -5 relative to its parent.
        transform.localPosition = new Vector3(0, 0, -5.0f);
    }

    public void Init(CMD_G_TowerSlotAward tsa)
    {
        m_lbTimeTip.text = "[FFC104]本次占领共获得如下奖励:[-]";

        // Each of the four resource pairs and the two item pairs is shown only when both its type
        // or ID and its amount are nonzero. For example, iGetResType2 = 3 with iGetResNum2 = 0
        // adds nothing.
        if (tsa.gReward.iGetResType1 != 0 && tsa.gReward.iGetResNum1 != 0)
        {
            ResSlot.Create(m_objReward, tsa.gReward.iGetResType1, tsa.gReward.iGetResNum1,null);
        }

        if (tsa.gReward.iGetResType2 != 0 && tsa.gReward.iGetResNum2 != 0)
        {
            ResSlot.Create(m_objReward, tsa.gReward.iGetResType2, tsa.gReward.iGetResNum2,null);
        }

        if (tsa.gReward.iGetResType3 != 0 && tsa.gReward.iGetResNum3 != 0)
        {
            ResSlot.Create(m_objReward, tsa.gReward.iGetResType3, tsa.gReward.iGetResNum3,null);
        }

        if (tsa.gReward.iGetResType4 != 0 && tsa.gReward.iGetResNum4 != 0)
        {
            ResSlot.Create(m_objReward, tsa.gReward.iGetResType4, tsa.gReward.iGetResNum4, null);
        }

        if (tsa.gReward.iGetItemID1 != 0 && tsa.gReward.iGetItemNum1 != 0)
        {
            ItemSlot.Create(m_objReward, 0, tsa.gReward.iGetItemID1, tsa.gReward.iGetItemNum1,null);
        }

        if (tsa.gReward.iGetItemID2 != 0 && tsa.gReward.iGetItemNum2 != 0)
        {
            ItemSlot.Create(m_objReward, 0, tsa.gReward.iGetItemID2, tsa.gReward.iGetItemNum2,null);
        }

        // Both item-group IDs go to ItemTypeSlot.Create as they are, with no zero check here,
        // unlike the pairs above.
        int[] groups = new int[2];
        groups[0] = tsa.gReward.iGetItemGroupID1;
        groups[1] = tsa.gReward.iGetItemGroupID2;
        ItemTypeSlot.Create(groups, m_objReward, null);
    }
}
