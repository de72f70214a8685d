/*
 * A popup shown after an enchant slot levels up. Create loads the prefab through TowerBasePanel
 * and clears toasts. Init takes the enchant record, treats its grade plus one as the new grade,
 * and shows the old and new grade and attribute value from the upgrade table.
 */
using UnityEngine;

public class MasterEnchantSuc : TowerBasePanel
{
    public UILabel lbOldGrade;
    public UILabel lbNewGrade;
    public UILabel lbName;
    public UILabel lbOldValue;
    public UILabel lbNewValue;
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {

    }

    public static void Create(GameObject parent, CMD_G_EnchantData ed)
    {
        TowerBasePanel.Create("DynamicPrefabs/UIUnit/MasterEnchantSuc", parent, (go) =>
        {
            MasterEnchantSuc mes = go.GetComponent<MasterEnchantSuc>();
            mes.Init(ed);
        });
        Toast.ClearToasts();
    }

    protected override void Init()
    {
        GlobalMethod.RegistObjectMessage(this.m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
        MasterWnd.InitCollider(gameObject, string.Empty, true);
        transform.localPosition = Vector3.back * 5f;
    }

    public void Init(CMD_G_EnchantData ed)
    {
        // After the increment, iGrade - 1 is the old grade, so a record at grade 3 shows 3 to 4.
        ++ed.iGrade;
        G_EnchantData itEnchant = new G_EnchantData();
        EnchantStructs.GetEnchantData(ed.iBID, ed.iIDX, ref itEnchant);
        
        G_EnchantUpgrade up = new G_EnchantUpgrade();
        // The same up record is filled twice, so oldValue must be read before the second lookup
        // overwrites it.
        EnchantStructs.GetEnchantUpgrade(itEnchant.iRuleID, ed.iGrade - 1, ref up);
        float oldValue = up.fAttrValue;
        EnchantStructs.GetEnchantUpgrade(itEnchant.iRuleID, ed.iGrade, ref up);
        float newValue = up.fAttrValue;

        lbOldGrade.text = (ed.iGrade - 1).ToString();
        lbOldValue.text = EquipmentTip.AttrFormat(itEnchant.iAID, oldValue, false);
        string attr = string.Empty;
        GWord.dictAttrType.TryGetValue(itEnchant.iAID, out attr);
        lbName.text = "[ff8b00]" + attr + ":[-]";
        lbNewGrade.text = "[2dcf22]" + ed.iGrade + "[-]";
        lbNewValue.text = "[2dcf22]+" + EquipmentTip.AttrFormat(itEnchant.iAID, newValue, false);
    }
}
