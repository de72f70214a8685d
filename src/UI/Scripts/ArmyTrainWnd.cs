// 兵营训练窗口（预制件 WndArmyTrain）：列出已有的士兵，选中后训练（升级）或进阶
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Builds one slot per army except the lord's, and the base class tracks which army is selected.
/// Both buttons send their message without arguments, after checking that an army is selected.
/// </summary>
public class ArmyTrainWnd : ArmyWnd
{
    public UIPanel pnClip;          // 士兵列表，格子以兵种所需兵营等级 iArmyCampGrade 命名（引导点 pnClip/<兵种类型>）
    public GameObject btnTrain;     // 训练（升级）：MasterEventSender.SendArmyUplevel
    public GameObject btnUpgrade;   // 进阶：MasterEventSender.SendArmyUpgrade
    public UILabel lbInfo;          // 选中士兵的名称与等级

    void Awake()
    {
        WindowName.text = "兵 营";

        GlobalMethod.RegistObjectMessage(btnTrain, gameObject, "OnBtnTrain", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnUpgrade, gameObject, "OnBtnUpgrade", UIButtonMessage.Trigger.OnClick, true);

        // The guide is paused until InitDisplay has created the slots it points at, and then
        // resumed.
        GuideArrow.Pause(); // 暂停播放新手引导
    }

    void Start()
    {
        lbInfo.text = string.Empty;
    }

    protected override IEnumerator InitDisplay()
    {
        // Building waits one frame.
        yield return 1;

        // 领主本身不在兵营里训练
        int nIndex = 0;
        XMap<long, ValueType> fmtArmy = PlayerData.MyData.GetDict(PlayerData.ARMY);
        foreach (ValueType val in fmtArmy.Values)
        {
            CMD_G_ArmyInfo army = (CMD_G_ArmyInfo)val;
            // Armies whose ID matches the lord's occupation are left out of the list.
            if (army.iArmyID == TownMain.GetMasterInfo().iOccupation)
                continue;

            G_Army gArmy = new G_Army();
            ScriptInfo.GetArmyBase(army.iArmyID, ref gArmy);
            // Each slot keeps its own index, because the callback runs later while nIndex goes on
            // changing. The slot with index 2 ends up at y = -2*ArmySlot.Height.
            int idx = nIndex++;
            Slot<Army, CMD_G_ArmyInfo>.Create<ArmySlot>(pnClip.gameObject, army, "DynamicPrefabs/UIUnit/ArmySlot",
                (MSlot s) =>
                {
                    ArmySlot slot = s as ArmySlot;
                    // gArmy is declared inside the loop, so each callback names its slot from its
                    // own army's data.
                    slot.name = gArmy.iArmyCampGrade.ToString();
                    slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, -idx * ArmySlot.Height, slot.transform.localPosition.z);
                });
        }

        GuideArrow.Continue(); // 继续播放新手引导
    }

    bool CheckSelected()
    {
        if (mArmy == null)
        {
            Toast.Show("请选择一个兵种");
            return false;
        }
        return true;
    }

    void OnBtnTrain()
    {
        if (CheckSelected())
            MasterMessage.Send("SendArmyUplevel", null);
    }

    void OnBtnUpgrade()
    {
        if (CheckSelected())
            MasterMessage.Send("SendArmyUpgrade", null);
    }

    void ShowArmy()
    {
        if (mArmy == null)
        {
            lbInfo.text = string.Empty;
            return;
        }
        G_Army gArmy = mArmy.Base;
        lbInfo.text = "[692A00]" + Converter.RealTrim(ref gArmy.cArmyName) + "[-]  [0E7300]LV." + mArmy.Data.iArmyGrade + "[-]";
    }

    // 升级成功的特效（进阶成功另有提示）
    public void PlayAnimation()
    {
        // The effect plays on the selected slot's parent, so an army must be selected.
        GlobalMethod.CreateEffectAnimation(mArmy.cachedTransform.parent.gameObject, "DynamicPrefabs/UIEffects/ui_4018", "4018_", true, 1.25f, "_UniqueAnimation");
    }

    public override void ShowItemTip(object obj)
    {
        base.ShowItemTip(obj);
        // The label refreshes whether or not the base class changed the selection.
        ShowArmy();
    }

    // 升级/进阶后的部队数据：请求是为当前选中的部队发的，就地更新它的格子
    public override void UpdateDisplay(object obj)
    {
        // The selected army's parent object holds its ArmySlot, and AddObj feeds the new data into
        // that slot.
        mArmy.cachedTransform.parent.GetComponent<ArmySlot>().AddObj((CMD_G_ArmyInfo)obj, null);
        ShowArmy();
    }
}
