// 元素之塔主界面：区域按钮(TowerButton)、本页关卡列表(CheckpointItem)、选中关卡的信息（未通关：闯关；已通关：占领位 TowerSlotInfoItem）、宝箱、战报
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The area, checkpoint and page are static, so closing and reopening, including the trip through
/// battle, returns to the same place. Clear resets that position. m_hWnd points at the open
/// instance, and the static update methods do nothing while it is null.
/// </summary>
public class TowerMainPanel : MasterWnd
{
    const string WIN_PATH = "ElemTower/TowerMainPanel";

    // 引导里按路径点击的节点：TowerMainPanel/Active/...
    const string PATH_CP_LIST = "Active/CPListPanel/List";
    const string PATH_NOPASS_INFO = "Active/NoPassCPInfoPanel";
    const string PATH_GO_PASS = "Active/NoPassCPInfoPanel/BtGoPass";
    const string PATH_PASS_INFO = "Active/PassCPInfoPanel";
    const string PATH_SLOT_INFO_LIST = "Active/PassCPInfoPanel/SlotInfoList";

    public GameObject m_objAreaList;    // 区域按钮
    public UILabel m_lbCPName;          // 选中关卡名
    public UILabel[] m_lbAdds = new UILabel[TowerDefineEx.MAX_ADDTION_NUM];   // 选中关卡的属性加成
    public GameObject m_btRecode;       // 战报
    public GameObject m_objNewRecode;   // 新战报提示
    public GameObject m_btElemAdd;      // 元素加持
    public GameObject m_btRaids;        // 扫荡
    public GameObject m_btFastPass;     // 最快通关

    public static bool m_bNeedLoadBatter = false;   // 占领别人的位置：占领成功后进入战斗
    public static bool m_bHasNewRecode = false;     // 有未看的战报
    public static bool m_bHasGuide = false;         // 引导会选关卡，打开时不用默认选择

    /// <summary>
    /// This is set in Init and cleared in OnDestroy only if it still refers to that instance.
    /// </summary>
    static TowerMainPanel m_hWnd = null;
    static bool m_bReOpen = false;                  // 从本界面进入战斗，回城后重新打开
    static TowerAreaData m_curArea = null;
    static TowerCheckpointData m_curCP = null;
    /// <summary>
    /// The page index is zero-based within the area. Page p shows floors p*CP_COUNT_PER_PAGE+1
    /// onward.
    /// </summary>
    static int m_iPage = 0;

    List<CheckpointItem> m_cpItems = new List<CheckpointItem>();
    List<TowerSlotInfoItem> m_slotItems = new List<TowerSlotInfoItem>();
    /// <summary>
    /// This is true while the page's CheckpointItems are still being created through callbacks.
    /// InitCPList and UpdateAll return early during that time.
    /// </summary>
    bool m_bCreatingCP = false;

    public static void Create()
    {
        MasterWnd.Create(WIN_PATH);
    }

    public static void ReCreate()
    {
        // Reopening happens only when OnDestroy recorded that the window closed for battle. The
        // pending-battle flag is cleared at the same time.
        if (m_bReOpen)
        {
            m_bReOpen = false;
            m_bNeedLoadBatter = false;
            Create();
        }
    }

    /// <summary>
    /// Clear resets the remembered position and the selection markers on CheckpointItem and
    /// TowerButton. It does not touch m_bHasNewRecode or m_bHasGuide.
    /// </summary>
    public static void Clear()
    {
        m_curArea = null;
        m_curCP = null;
        m_iPage = 0;
        m_bReOpen = false;
        m_bNeedLoadBatter = false;
        CheckpointItem.oldItem = null;
        TowerButton.oldBt = null;
    }

    protected override void Init()
    {
        base.Init();
        // m_hWnd is set before the buttons and checkpoints are built, so callbacks and static
        // refreshes reach this instance.
        m_hWnd = this;

        GlobalMethod.RegistObjectMessage(transform.Find(PATH_GO_PASS).gameObject, gameObject, "ClickGoPass", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRecode, gameObject, "ClickRecode", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btElemAdd, gameObject, "ClickElemAdd", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRaids, gameObject, "ClickRaids", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btFastPass, gameObject, "ClickFastPass", UIButtonMessage.Trigger.OnClick, true);

        foreach (TowerAreaData areaData in TowerAreaData.GetAreaList().Values)
        {
            // A button can become ready after InitCPList has already marked the current area. This
            // callback marks it selected as well.
            TowerButton.Create(areaData, m_objAreaList, delegate(GameObject go)
            {
                TowerButton bt = go.GetComponent<TowerButton>();
                if (bt.areaData == m_curArea)
                {
                    bt.BeSelect(true);
                }
            });
        }

        // While a guide is running, SetTowerGuide chooses the checkpoint later.
        if (!m_bHasGuide)
        {
            if (m_curArea == null || m_curCP == null)
            {
                TowerAreaData area = TowerAreaData.GetSuitabelArea();
                if (area != null)
                {
                    // The checkpoint after the player's current one is tried first, then the
                    // area's suitable checkpoint at 0. If both are null, PublicGoToCP returns
                    // without doing anything.
                    PublicGoToCP(TowerAreaData.GetCheckpointByID(TowerMethod.GetNextCPID(TowerAreaData.iMyCurCPID)) ?? area.GetSuitabelCp(0));
                }
            }
            else
            {
                PublicGoToCP(m_curCP);
            }
        }

        // The first-pass panel takes precedence. The treasure list opens only when that panel is
        // not shown.
        if (!TowerFirstPassPanel.CheckNewPass(gameObject))
        {
            TowerUseTreasurePanel.InitList(gameObject);
        }
        UpdateRecodeTip();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_hWnd == this)
        {
            m_hWnd = null;
        }
        // 切场景进战斗时被销毁：回城后 CityMain 调 ReCreate 重新打开
        m_bReOpen = MasterData.Status == MasterData.MasterStatus.STAT_BATTLE;
        CheckpointItem.oldItem = null;
        TowerButton.oldBt = null;
        if (m_curArea != null)
        {
            // Leaving the area is reported to the server. This pairs with the EnterApply made in
            // PublicGoToCP.
            TowerNetMsg.SendOutArea(m_curArea.iAreaID);
        }
    }

    // 切换到区域的第 iPage 页，选中关卡 cp
    public static void SetTower(TowerAreaData areaData, TowerCheckpointData cp, int iPage)
    {
        m_curArea = areaData;
        m_curCP = cp;
        m_iPage = iPage;
        if (m_hWnd != null)
        {
            // With the window closed only the statics change. The next Init goes back to m_curCP
            // through PublicGoToCP.
            m_hWnd.InitCPList();
        }
    }

    // 转到关卡 cp 所在的区域和页，并进入该页
    public static void PublicGoToCP(TowerCheckpointData cp)
    {
        if (cp == null)
        {
            return;
        }
        TowerAreaData areaData = TowerAreaData.GetAreaByID(cp.iAreaID);
        G_TowerArea ta = new G_TowerArea();
        areaData.GetTowerArea(ref ta);
        int iLow = 0, iHigh = 0, iPage = 0;
        // This fills the first and last checkpoint IDs of the page holding cp, together with that
        // page's index.
        TowerMethod.GetPageLowHighCPID(ref ta, cp.iCPID, ref iLow, ref iHigh, ref iPage);
        // If EnterApply refuses, nothing changes and the previous area and page stay shown.
        if (!TowerAreaData.EnterApply(ta.iAreaID, iLow, iHigh))
        {
            return;
        }
        SetTower(areaData, cp, iPage);
    }

    public static void SelectCP(TowerCheckpointData cp)
    {
        m_curCP = cp;
        if (m_hWnd != null)
        {
            m_hWnd.UpdateCPInfo();
        }
    }

    // 刷新显示；cp 不为空时只在它属于当前页时刷新
    public static void UpdateDis(TowerCheckpointData cp = null)
    {
        if (m_hWnd == null)
        {
            return;
        }
        // Floors are 1-based. If CP_COUNT_PER_PAGE were 10, floor 23 would give (23-1)/10 = 2, so
        // only page 2 refreshes.
        if (cp != null && (m_curArea == null || cp.iAreaID != m_curArea.iAreaID || (cp.iFloor - 1) / TowerDefineEx.CP_COUNT_PER_PAGE != m_iPage))
        {
            return;
        }
        m_hWnd.UpdateAll();
    }

    public static void UpdateTreasure()
    {
        // The list is rebuilt only when no treasure panel is already open.
        if (m_hWnd != null && TowerUseTreasurePanel.hWnd == null)
        {
            TowerUseTreasurePanel.InitList(m_hWnd.gameObject);
        }
    }

    public static void ShowReward(CMD_G_TowerSlotAward slotAward)
    {
        if (m_hWnd != null)
        {
            TowerRewardPanel.Create(m_hWnd.gameObject, slotAward);
        }
    }

    // 关卡属性加成写到 lbAdds（最多 MAX_ADDTION_NUM 条）
    public static void InitAddtion(G_AttributesReward ar, UILabel[] lbAdds)
    {
        // There are four fixed entries, so lbAdds must have at most four labels. A type of 0
        // leaves its label empty.
        int[] types = new int[] { ar.iResType1, ar.iResType2, ar.iResType3, ar.iResType4 };
        float[] nums = new float[] { ar.fResNum1, ar.fResNum2, ar.fResNum3, ar.fResNum4 };
        for (int i = 0; i < lbAdds.Length; ++i)
        {
            lbAdds[i].text = types[i] == 0 ? string.Empty
                : TowerDefineEx.m_AttributesName[types[i]] + " [2dcf22]+" + EquipmentTip.AttrFormat(types[i], nums[i]) + "[-]";
        }
    }

    void InitCPList()
    {
        if (m_curArea == null)
        {
            return;
        }
        // The old area button is deselected only when the area actually changed.
        if (TowerButton.oldBt != null && TowerButton.oldBt.areaData != m_curArea)
        {
            TowerButton.oldBt.BeSelect(false);
            TowerButton.oldBt = null;
        }
        foreach (TowerButton bt in m_objAreaList.GetComponentsInChildren<TowerButton>())
        {
            if (bt.areaData == m_curArea)
            {
                bt.BeSelect(true);
            }
        }

        // The first call creates the page's items and returns. Later calls only refresh them.
        if (m_cpItems.Count == 0)
        {
            // A call made during creation returns at once. The last creation callback runs
            // UpdateAll, which reads the statics as they are by then.
            if (m_bCreatingCP)
            {
                return;
            }
            m_bCreatingCP = true;
            GameObject list = transform.Find(PATH_CP_LIST).gameObject;
            for (int i = 0; i < TowerDefineEx.CP_COUNT_PER_PAGE; ++i)
            {
                // GetPageCP may return null on a short last page, but every slot is still created.
                CheckpointItem.Create(GetPageCP(i), i, list, delegate(GameObject go)
                {
                    m_cpItems.Add(go.GetComponent<CheckpointItem>());
                    if (m_cpItems.Count >= TowerDefineEx.CP_COUNT_PER_PAGE)
                    {
                        m_bCreatingCP = false;
                        // Callbacks may arrive in any order. Sorting by the numeric object name
                        // lets UpdateAll pair m_cpItems[i] with GetPageCP(i).
                        m_cpItems.Sort((a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name)));
                        UpdateAll();
                    }
                });
            }
            return;
        }
        UpdateAll();
    }

    TowerCheckpointData GetPageCP(int iIndex)
    {
        if (m_curArea == null)
        {
            return null;
        }
        object obj = null;
        // The key follows the same 1-based floor numbering UpdateDis uses. With 10 per page, page
        // 2 and index 3 give 24. A missing key yields null.
        m_curArea.GetCheckpointList().TryGetValue(m_iPage * TowerDefineEx.CP_COUNT_PER_PAGE + iIndex + 1, out obj);
        return obj as TowerCheckpointData;
    }

    void UpdateAll()
    {
        if (m_bCreatingCP)
        {
            return;
        }
        foreach (TowerButton bt in m_objAreaList.GetComponentsInChildren<TowerButton>())
        {
            bt.UpdateDis();
        }
        // The selection marker is cleared before the items are reset. UpdateCPInfo runs after this
        // loop, so UpdateSlotInfo reads oldItem as the loop left it.
        CheckpointItem.oldItem = null;
        for (int i = 0; i < m_cpItems.Count; ++i)
        {
            TowerCheckpointData cp = GetPageCP(i);
            m_cpItems[i].Init(cp);
            m_cpItems[i].BeSelected(cp != null && cp == m_curCP);
        }
        UpdateCPInfo();
        UpdateRecodeTip();
    }

    void UpdateCPInfo()
    {
        GameObject noPassInfo = transform.Find(PATH_NOPASS_INFO).gameObject;
        GameObject passInfo = transform.Find(PATH_PASS_INFO).gameObject;
        // With no selected checkpoint, both info panels are hidden.
        if (m_curCP == null)
        {
            noPassInfo.SetActive(false);
            passInfo.SetActive(false);
            return;
        }

        m_lbCPName.text = Converter.RealTrim(m_curCP.GetCheckPoint().cName);
        G_AttributesReward ar = new G_AttributesReward();
        m_curCP.GetPersonReward(ref ar);
        InitAddtion(ar, m_lbAdds);

        // A passed checkpoint shows its occupation slots. Otherwise the go-pass button appears
        // only for the player's next checkpoint.
        bool bPass = m_curCP.IsPass();
        noPassInfo.SetActive(!bPass);
        passInfo.SetActive(bPass);
        if (bPass)
        {
            UpdateSlotInfo();
        }
        else
        {
            transform.Find(PATH_GO_PASS).gameObject.SetActive(m_curCP.iCPID == TowerAreaData.iMyNextCPID);
        }
    }

    // 选中关卡在关卡条上当前翻到的两个占领位
    void UpdateSlotInfo()
    {
        // The selected item's page chooses the slot pair. With two slots per checkpoint, page 1
        // covers slots 2 and 3.
        int iPage = CheckpointItem.oldItem != null ? CheckpointItem.oldItem.iPage : 0;
        int iStart = iPage * TowerDefineEx.SLOT_COUNT_PER_CP;
        // The first call creates the items with their data and returns. Later calls re-initialise
        // them by the index stored in each name, because the callbacks may have arrived out of
        // order.
        if (m_slotItems.Count == 0)
        {
            GameObject list = transform.Find(PATH_SLOT_INFO_LIST).gameObject;
            for (int i = 0; i < TowerDefineEx.SLOT_COUNT_PER_CP; ++i)
            {
                int iIndex = i;
                TowerSlotInfoItem.Create(m_curCP, iStart + i, list, delegate(GameObject go)
                {
                    go.name = iIndex.ToString();    // 引导按位置找：SlotInfoList/0、SlotInfoList/1
                    m_slotItems.Add(go.GetComponent<TowerSlotInfoItem>());
                });
            }
            return;
        }
        for (int i = 0; i < m_slotItems.Count; ++i)
        {
            m_slotItems[i].Init(m_curCP, iStart + int.Parse(m_slotItems[i].name));
        }
    }

    void UpdateRecodeTip()
    {
        m_objNewRecode.SetActive(m_bHasNewRecode);
    }

    // 引导：转到引导的关卡
    void SetTowerGuide(object param)
    {
        // The guide flag is cleared so that later opens use the default selection again.
        m_bHasGuide = false;
        PublicGoToCP((TowerCheckpointData)param);
    }

    void ClickGoPass()
    {
        if (m_curCP != null)
        {
            TowerAreaData.PassApply(m_curCP.iCPID);
        }
    }

    void ClickRecode()
    {
        // The new-report marker clears as soon as the report panel opens.
        m_bHasNewRecode = false;
        UpdateRecodeTip();
        TowerFightRecodePanel.Create(gameObject);
    }

    void ClickElemAdd()
    {
        TowerElemAddPanel.Create(gameObject);
    }

    void ClickRaids()
    {
        TowerAreaData.RaidsApply();
    }

    void ClickFastPass()
    {
        if (m_curCP != null)
        {
            TowerFastPassPanel.Create(m_curCP.iCPID, gameObject);
        }
    }
}
