// 事件奖励面板：收获建筑事件的奖励后弹出，列出所得的金币、食物、文明和道具（BuildingModel.BuildingGetEventAward 用）
using UnityEngine;

public class EventAwardPanel : MonoBehaviour
{
    const string WIN_PATH = "DynamicPrefabs/BuildingPanel/EventAwardPanel";

    public GameObject m_btExit;
    public GameObject m_objReward;      // 奖励格子的父节点

    public static void Create(CMD_G_AwardEvent award)
    {
        // Ready casts its param back to CMD_G_AwardEvent, so the object handed to AddChild here
        // has to be the award itself.
        AssetBundleLoader.AddChild(MasterWnd.goRoot, WIN_PATH, award, null);
    }

    void Ready(object param)
    {
        name = "EventAwardPanel";
        transform.localPosition = new Vector3(0, 0, -5);
        // The background collider and the exit button both send ClickExit, so a tap outside the
        // panel closes it just as the button does.
        MasterWnd.InitCollider(gameObject, "ClickExit", true);
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
        Init((CMD_G_AwardEvent)param);
    }

    void Init(CMD_G_AwardEvent award)
    {
        // Each non-zero field adds one slot under m_objReward, in the order gold, food,
        // civilization, prop 1, prop 2. Zero fields add nothing, so an award with every field 0
        // opens an empty panel. Negative values are non-zero and still get a slot.
        if (award.iGold != 0)
        {
            ResSlot.Create(m_objReward, ScriptInfo.VALUE_TYPE_GOLD, award.iGold);
        }
        if (award.iFood != 0)
        {
            ResSlot.Create(m_objReward, ScriptInfo.VALUE_TYPE_FOOD, award.iFood);
        }
        if (award.iCiviliNum != 0)
        {
            ResSlot.Create(m_objReward, ScriptInfo.VALUE_TYPE_CIVILIXP, award.iCiviliNum);
        }
        if (award.iProp1 != 0)
        {
            // Each prop field is one item ID shown with a count of 1.
            ItemSlot.Create(m_objReward, 0, award.iProp1, 1);
        }
        if (award.iProp2 != 0)
        {
            ItemSlot.Create(m_objReward, 0, award.iProp2, 1);
        }
    }

    void ClickExit()
    {
        Destroy(gameObject);
    }
}
