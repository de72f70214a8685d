// 充值窗口（预制件 WndCharge）：按充值表列出充值项（ChargeEntry），服务端下单后交给 SDK 支付
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChargeWnd : MasterWnd
{
    // 读充值表的缓冲长度：表长没有别处定下，取 ScriptInfo 其它列表（兵种表）调用处的 100
    const int MAX_CHARGE_LIST = 100;

    public UIPanel pnClip;          // 充值项列表
    public UILabel lbDiamond;       // 现有钻石

    List<ChargeEntry> listEntry = new List<ChargeEntry>();

    public static void Create()
    {
        MasterWnd.Create("WndCharge");
    }

    void Awake()
    {
        WindowName.text = "充 值";
    }

    void Start()
    {
        // Start only fills the diamond label. The charge list itself is built by InitDisplay.
        UpdateDisplay(null);
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;

        int[] pids = new int[MAX_CHARGE_LIST];
        // GetChargeList returns how many IDs it wrote, and only that many entries are created.
        int count = ScriptInfo.GetChargeList(ref pids);
        for (int i = 0; i < count; i++)
        {
            G_ChargeData data = new G_ChargeData();
            ScriptInfo.G_GetChargeData(pids[i], ref data);

            GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ChargeEntry", pnClip.gameObject);
            ChargeEntry entry = go.GetComponent<ChargeEntry>();
            entry.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = pnClip.GetComponent<UIDraggablePanel>();
            // Each entry is named after its iPID.
            entry.name = data.iPID.ToString();
            // Entries stack downward, using the list count before this entry is added. The third
            // entry, for example, sits at y = -2 * ChargeEntry.height.
            entry.cachedTransform.localPosition = new Vector3(0f, -ChargeEntry.height * listEntry.Count, 0f);
            entry.Init(data);
            // The buy button sends OnBtnBuy to its own entry object, not to the window.
            GlobalMethod.RegistObjectMessage(entry.btnBuy.gameObject, entry.gameObject, "OnBtnBuy", UIButtonMessage.Trigger.OnClick, true);
            listEntry.Add(entry);
        }
    }

    public override void UpdateDisplay(object obj)
    {
        lbDiamond.text = GlobalMethod.FormatValue(TownMain.MasterInfo.iDiamond);
    }

    /// <summary>
    /// 服务端确认订单后调起 SDK 支付
    /// </summary>
    public static void CallPayEntry(int pid, string order, string dev = "")
    {
        // dev defaults to an empty string when the caller has none.
        SdkControl.Pay(pid, order, dev);
    }
}
