/*
 * A formation position slot that holds one embattled Army. pos picks its row. The static maps key
 * rows 11–13, matching ArrayPos, to a sprite name and a bonus description, and ArrayIndexMap
 * assigns positions 1–5 to those rows. Double-clicking, or dragging the army anywhere except
 * another ArraySlot, sends it back to its list slot; the lord is kept in place. AddObj switches
 * between spFg and spMark depending on whether the army landed in this slot. GetArrayAttr totals
 * the talent bonuses that target a row and formats them as lines of text.
 */
using UnityEngine;

// <summary>
// 布阵UI 上阵的槽位
// </summary>
public class ArraySlot : Slot<Army, CMD_G_ArmyInfo> {
    // 顺便定义了个槽单元的大小
    public const float Width = 72f;
    public const float Height = 72f;

    /// <summary>
    /// The values equal the row keys in the maps below, and GetArrayAttr compares them as ints
    /// against a talent level's iTargetID.
    /// </summary>
    public enum ArrayPos {
        none = 0,
        前军 = 11,
        中军 = 12,
        后军 = 13
    }

    public UISprite spFg;
    public UISprite spMark;
    public ArrayPos pos;
    /// <summary>
    /// Example: positions 1 and 2 map to 11 (front), 3 maps to 12 (middle), and 4 and 5 map to 13
    /// (rear).
    /// </summary>
    public static XMap<int,int> ArrayIndexMap = new XMap<int, int>(){
		{1,11},
		{2,11},
		{3,12},
		{4,13},
		{5,13}
	};
    public static XMap<int, string> ArraySpriteMap = new XMap<int, string> {
		{11,"txt_qianjun"},
		{12,"txt_zhongjun"},
		{13,"txt_houjun"},
	};

    public static XMap<int, string> ArrayAttrMap = new XMap<int, string> {
        { 11, "免伤 [00ff00]+20%[-]  攻击 [ff0000]-5%[-] 生命[00ff00]+10%[-]" },
        { 12, "免伤 [00ff00]+10%[-]  攻击 [ff0000]+10%[-] 生命[00ff00]+5%[-]" },
        { 13, "免伤 [00ff00]+5%[-]  攻击 [ff0000]+5%[-] 生命[00ff00]+1%[-]" },
	};
    void Awake() {
        gameObject.AddComponent<Doubleclick>();
        // 不拖动物体，拖动ScrollView
        dragObj = gameObject.AddComponent<UIDragObject>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0f;
        ObjPosition = new Vector3(0f, 30f, 0f);
        // The foreground stays hidden until AddObj places an army in this slot.
        spFg.gameObject.SetActive(false);
    }
    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    void OnDoubleclick() {
        MasterArray mArray = MasterWnd.Wnd.GetComponent<MasterArray>();
        Army army = GetComponentInChildren<Army>();
        // Acts only when the current window has a MasterArray and this slot holds an army.
        if (mArray != null && army != null) {
            if (army.Data.iArmyID != TownMain.MasterInfo.iOccupation) {
                spFg.gameObject.SetActive(false);
                // The army's list slot is the child of pnClip named with its army ID.
                ArmySlot slot = mArray.pnClip.cachedTransform.FindChild(
                                    army.Data.iArmyID.ToString()).GetComponent<ArmySlot>();
                slot.PutObj(army);
            } else {
                Toast.Show("领主必须上阵", null, "DynamicPrefabs/UIToast/Toast");
            }
        }
    }

    protected override void ReleaseItem(Army obj, Collider col) {
        // 具体行为
        GameObject go = (col == null) ? null : col.gameObject;
        ArmySlot slot = (go == null) ? null : go.GetComponent<ArmySlot>();
        ArraySlot arraySlot = (go == null) ? null : go.GetComponent<ArraySlot>();
        UIDragPanelContents armyDrag = (go == null) ? null : go.GetComponent<UIDragPanelContents>();
        // Dropping onto another array slot swaps the armies. Example: A at front and B at rear;
        // dragging A onto rear moves B here and A there.
        if (arraySlot != null) {
            // 放入该位置时如果已有部队，将该部队下阵
            Army armyBak = arraySlot.GetComponentInChildren<Army>();
            if (armyBak != null) {
                PutObj(armyBak);
            }
            // 上阵
            arraySlot.PutObj(obj);
            return;
        }
        // Any army other than the lord goes back to its list slot. That slot is found by army ID
        // under either the list slot it was dropped on or the drag panel it was dropped on.
        if (obj.Data.iArmyID != TownMain.GetMasterInfo().iOccupation) {
            if (slot != null) {
                slot = slot.cachedTransform.parent.FindChild(
                    obj.Data.iArmyID.ToString()).GetComponent<ArmySlot>();
							
            } else if (armyDrag != null) {
                slot = armyDrag.draggablePanel.transform.FindChild(
                    obj.Data.iArmyID.ToString()).GetComponent<ArmySlot>();
            }
        } else {
            // A lord dropped on the list is refused with a notice and falls through to stay here.
            // A lord dropped anywhere else also stays, because slot is null.
            if (slot != null) {
                slot = null;
                Toast.Show("领主必须上阵", null, "DynamicPrefabs/UIToast/Toast");
            }
        }
        // With no target found, the army returns to this slot.
        if (slot != null) {
            slot.PutObj(obj);
        } else {
            PutObj(obj);
        }

    }

    public override string strObj {
        get {
            return "DynamicPrefabs/UIUnit/Army";
        }
    }

    public override void AddObj(CMD_G_ArmyInfo data, GameObject parent = null) {
        base.AddObj(data, parent);
        // A null parent or this slot means the army now sits here: the embattled count is
        // refreshed, the foreground shows and the mark hides. Otherwise the army went elsewhere
        // and the mark shows instead.
        if (parent == null || parent == gameObject) {
            MasterArray myArr = MasterWnd.Wnd as MasterArray;
            if (myArr) {
                myArr.getEmbattleArmies();
            }
            spFg.gameObject.SetActive(true);
            spMark.gameObject.SetActive(false);
        } else {
            spFg.gameObject.SetActive(false);
            spMark.gameObject.SetActive(true);
        }
        // 播放音效
        if (spFg.gameObject.activeInHierarchy) {
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_LINEUP, AudioMain.STYLE.NotOver);
            MasterWnd.Wnd.ShowItemTip(this);
        }
    }

    /// <summary>
    /// Left empty, so array slots show no selection state.
    /// </summary>
    public override void Toggle(bool bToggle) {
    }

    /// <summary>
    /// 提示部队上阵
    /// </summary>
    public void ToastEmbattle(CMD_G_ArmyInfo data) {
        string strName = string.Empty;
        // The lord's name comes from the master's nickname; other armies take theirs from the army
        // table. pos is printed by its enum name, for example 前军.
        if (data.iArmyID == TownMain.MasterInfo.iOccupation) {
            CMD_G_MasterData master = TownMain.MasterInfo;
            strName = Converter.RealTrim(ref master.cNickName);
        } else {
            G_Army army = new G_Army();
            ScriptInfo.GetArmyBase(data.iArmyID, ref army);
            strName = Converter.RealTrim(ref army.cArmyName);
        }
        Toast.Show(strName + "上阵(" + pos + ")", null, "DynamicPrefabs/UIToast/Toast");
    }

    /// <summary>
    /// Reads player dictionary 4 as the owned talents and walks the talent group ids from
    /// ScriptInfo, which fill a buffer of up to 10 entries. A group counts only when its first
    /// level's iPrevID is a key of that dictionary. Every level of a counted group whose target
    /// equals p is added into one G_TalentGroup total. Each positive stat then becomes one line of
    /// EquipmentTip.AttrInfoFormat text.
    /// </summary>
    public  static string GetArrayAttr (ArrayPos p,string sep = " ") {
        var Talent = PlayerData.MyData.GetDict(4);
        int[] glist =new int[10];
       int cnt= ScriptInfo.GetTalentGroupList (ref glist);
        string attrlist = string.Empty;
        var attr = new G_TalentGroup();
        for (int i=0; i< cnt; i++) {
			// A fresh list per group keeps levels from earlier groups out of this group.
			var TalentGroup = new System.Collections.Generic.List<G_TalentGroup>();
            if (ScriptInfo.GetTalentGroup(glist[i], TalentGroup) > 0) {

                if (Talent.ContainsKey(TalentGroup[0].iPrevID)) {
                    foreach (var level in TalentGroup) {
                        // Levels stack. Example: two levels with iAttack 5 that target row 11 give
                        // the front row iAttack 10.
                        if (level.iTargetID == (int)p) {
                            attr.iStrength += level.iStrength;
                            attr.iAgility += level.iAgility;
                            attr.iIntellect += level.iIntellect;
                            attr.iSpirit += level.iSpirit;
                            attr.iHealth += level.iHealth;
                            attr.fHealthPercent += level.fHealthPercent;
                            attr.iMana += level.iMana;
                            attr.iAttack += level.iAttack;
                            attr.iDefence += level.iDefence;
                            attr.fHitRate += level.fHitRate;
                            attr.fDodgeRate += level.fDodgeRate;

                            attr.fCritRate += level.fCritRate;
                            attr.fResilient += level.fResilient;
                            attr.fDmgIncPercent += level.fDmgIncPercent;
                            attr.fDmgDecPercent += level.fDmgDecPercent;
                            attr.iHPRecover += level.iHPRecover;
                            attr.iMPRecover += level.iMPRecover;
                        }
                    }
                }
            }
        }
        // Only totals above a tiny epsilon are printed, so zero or negative stats produce no line.
        // The same test serves both int and float fields.
        if (attr.iStrength > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (18, (float)attr.iStrength, 0, 0);
        }
        if (attr.iAgility > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (19, (float)attr.iAgility,0, 0);
        }
        if (attr.iIntellect > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (20, (float)attr.iIntellect,0, 0);
        }
        if (attr.iSpirit > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (21, (float)attr.iSpirit, 0, 0);
        }
        if (attr.iHealth > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (13, (float)attr.iHealth,0, 0);
        }
        if (attr.fHealthPercent > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (14, (float)attr.fHealthPercent, 0, 0);
        }
        if (attr.iMana > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (15, (float)attr.iMana,0, 0);
        }
        if (attr.iAttack > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (16, (float)attr.iAttack, 0, 0);
        }
        if (attr.iDefence > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (17, (float)attr.iDefence,0, 0);
        }
        if (attr.fHitRate > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (22, (float)attr.fHitRate, 0, 0);
        }
        if (attr.fDodgeRate > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (23, (float)attr.fDodgeRate, 0, 0);
        }
        if (attr.fCritRate > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (24, (float)attr.fCritRate, 0, 0);
        }
        if (attr.fResilient > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (25, (float)attr.fResilient, 0, 0);
        }
        if (attr.fDmgIncPercent > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (26, (float)attr.fDmgIncPercent, 0, 0);
        }
        if (attr.fDmgDecPercent > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (27, (float)attr.fDmgDecPercent, 0, 0);
        }
        if (attr.iHPRecover > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (41, (float)attr.iHPRecover, 0, 0);
        }

        if (attr.iMPRecover > 0.000001f) {
            attrlist += "\n" + EquipmentTip.AttrInfoFormat (42, (float)attr.iMPRecover, 0, 0);
        }
        // 要不然前面两个TipText字段需要多占一行
        return attrlist.TrimStart('\n');
    }

}
