/*
 * Popup panel for one resource spot on the resource-grab map. Create opens the window with a
 * ResourceSpotData as its parameter, Ready casts it back, and InitPanel stores it and calls
 * UpdateDisplayIn. UpdateDisplayIn picks one of three layouts (wild monster, own team, other
 * team), each setting labels, cost, timers, button visibility and the depend slots. Awake stores
 * the panel in the static m_hInstance and OnDestroy clears it, so the static UpdateSpot overloads
 * can redraw the open panel. Button handlers check leadership, food and spot limits before sending
 * requests through ResourceGrabNetMsg. A forced attack first goes through a confirm dialog whose
 * callback is FucusOccupy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceSpotPanel : BaseResourceGrabPopup {
    public UILabel m_lbSpotName;
    public PropItem m_propGoldPer;
    public PropItem m_propGoldCur;
    public PropItem m_propFoodOrWorker;
    public UILabel m_lbCostTip;
    public UILabel m_lbTeamName;
    public UILabel m_lbVictorySign;
    public CityTime m_protectTime;
    public CityTime m_occupyTime;
    public GameObject m_btOccupy;
    public GameObject m_btProduct;
    public GameObject m_btProductStop;
    public GameObject m_btDepend;
    public GameObject m_btGiveUp;
    public GameObject m_productPanel;
    /// <summary>
    /// Up to three slots. InitDependItem fills them in order from slot 0 with monster IDs or team
    /// members.
    /// </summary>
    public DependItem[] m_dependPlayers = new DependItem[3];
    public GameObject m_btClose;
    public UISprite m_spSpotIcon;
    /// <summary>
    /// Parent of m_protectTime. SetProtectTime resolves it on first use and shows or hides the
    /// whole timer group through it.
    /// </summary>
    GameObject m_objProtectTime;

    /// <summary>
    /// The spot shown. Once set, InitPanel ignores any other spot object.
    /// </summary>
    ResourceSpotData m_spotData;

    /// <summary>
    /// spotData is passed as the window parameter, and Ready casts it back to ResourceSpotData.
    /// </summary>
    static public void Create(ResourceSpotData spotData) {
        MasterWnd2.Create("ResourceGrab/ResourceSpotPanel", null, spotData);
    }

    void Ready(System.Object param) {
        ResourceSpotData spotData = (ResourceSpotData)param;
        InitPanel(spotData);
    }

    /// <summary>
    /// Handlers are bound by method name string, so renaming a Click* method also requires changing
    /// its string here.
    /// </summary>
    void Awake () {
        GlobalMethod.RegistObjectMessage(m_btOccupy, gameObject, "ClickOccupy", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btProduct, gameObject, "ClickProduct", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btProductStop, gameObject, "ClickProductStop", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btDepend, gameObject, "ClickDepend", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btGiveUp, gameObject, "ClickGiveUp", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btClose, gameObject, "ClickClose", UIButtonMessage.Trigger.OnClick, true);
        // Lets the static UpdateSpot methods reach this panel. It holds the most recently awakened
        // panel.
        m_hInstance = this;

        // Overwrites any inspector value: the product panel is always the parent of the occupy
        // timer.
        m_productPanel = m_occupyTime.transform.parent.gameObject;
    }
	
	void Update () {
	
	}

    /// <summary>
    /// Redraws only for the first spot or the same spot object. For example, with spot A shown,
    /// UpdateSpot(B) does nothing and UpdateSpot(A) redraws.
    /// </summary>
    void InitPanel(ResourceSpotData spotData) {
        if (m_spotData != null && m_spotData != spotData) {
            return;
        }

        m_spotData = spotData;
        UpdateDisplayIn();
    }

    /// <summary>
    /// No-op when no panel is open.
    /// </summary>
    static public void UpdateSpot(ResourceSpotData spotData) {
        if (null != m_hInstance) {
            m_hInstance.InitPanel(spotData);
        }
    }

    /// <summary>
    /// Redraws the current spot from its data object, for example after that object has been
    /// updated.
    /// </summary>
    static public void UpdateSpot() {
        if (null != m_hInstance) {
            m_hInstance.InitPanel(m_hInstance.m_spotData);
        }
    }

    /// <summary>
    /// The monster check comes first, so a monster spot always gets the monster layout whatever
    /// IsMine returns.
    /// </summary>
    public override void UpdateDisplayIn() {
        m_spSpotIcon.spriteName = m_spotData.GetIconName();
        m_spSpotIcon.MakePixelPerfect();

        if (m_spotData.IsMonster()) {
            SetMonsterStatus();
        } else if (m_spotData.IsMine()) {
            SetMineTeamStatus();
        } else {
            SetOtherTeamStatus();
        }
    }

    /// <summary>
    /// The group's active state is changed only when it differs. The time is written only when the
    /// group is shown.
    /// </summary>
    void SetProtectTime(bool bActive, int iTime) {
        if (m_objProtectTime == null) {
            m_objProtectTime = m_protectTime.transform.parent.gameObject;
        }

        if (bActive != m_objProtectTime.activeSelf) {
            m_objProtectTime.SetActive(bActive);
        }

        if (bActive) {
            m_protectTime.SetTime(iTime);
        }
    }

    /// <summary>
    /// For monsters, the nonzero IDs from the quality data are packed from slot 0. For example, IDs
    /// 0, 7, 9 fill slots 0 and 1. Slots not reached keep their previous contents.
    /// </summary>
    void InitDependItem() {
        if (m_spotData.IsMonster()) {
            G_ResourceQuality gResQua = m_spotData.GetQuality();
            int idx = 0;
            if (idx < m_dependPlayers.Length && gResQua.iMonsterID1 != 0) {
                m_dependPlayers[idx++].Init((uint)gResQua.iMonsterID1);
            }
            if (idx < m_dependPlayers.Length && gResQua.iMonsterID2 != 0) {
                m_dependPlayers[idx++].Init((uint)gResQua.iMonsterID2);
            }
            if (idx < m_dependPlayers.Length && gResQua.iMonsterID3 != 0) {
                m_dependPlayers[idx++].Init((uint)gResQua.iMonsterID3);
            }
        } else {
            ResFightTeamMemInfo[] members = m_spotData.GetDependMem();
            for (int i = 0; i < members.Length; ++i) {
                m_dependPlayers[i].Init(members[i]);
            }
        }
    }

    /// <summary>
    /// Shows the product item with its count replaced by GetProductCount, then appends the interval
    /// in whole minutes. iInterval / 60 is integer division, so 3600 gives 60 and 90 gives 1.
    /// </summary>
    void SetProductPer() {
        G_NomalValue gItemValue = m_spotData.GetProductValue();
        gItemValue.iCount = m_spotData.GetProductCount();
        m_propGoldPer.SetInfoNew(gItemValue, 30, 30);
        m_propGoldPer.m_labelNum.text += " /每" + m_spotData.GetQuality().iInterval / 60 + "分钟";
    }

    void SetProductCur() {
        G_NomalValue gItemValue = m_spotData.GetProductValue();
        m_propGoldCur.SetInfoNew(gItemValue, 30, 30);
    }

    /// <summary>
    /// Monster layout: the not-normal suffix is added to the name, and the protect timer and
    /// product panel are hidden. Only the occupy button is shown.
    /// </summary>
    void SetMonsterStatus() {
        bool bNomal = m_spotData.IsNomal();

        m_lbSpotName.text = GlobalMethod.getIDStr(m_spotData.GetID()) + m_spotData.GetSpotName();
        if (!bNomal) {
            m_lbSpotName.text += "（爆发中）";
        }

        SetProductPer();
        m_lbCostTip.text = "占领消耗：";
        G_NomalValue gItemValue = new G_NomalValue();
        gItemValue.iType = 1;
        gItemValue.iID = 4;
        // GetFoodCost is handled as a negative amount, so negating it shows the positive quantity.
        // ClickOccupy compares the same negated value against the team's resource.
        gItemValue.iCount = -m_spotData.GetFoodCost();
        m_propFoodOrWorker.SetInfoNew(gItemValue, 30, 30, string.Empty, true);

        m_lbTeamName.text = "[00ff00]当前可占领[-]";

        m_lbVictorySign.text = "我是野怪我怕谁!";

        SetProtectTime(false, 0);
        m_occupyTime.SetTime(m_spotData.GetOccupyLeftTime());

        m_btOccupy.SetActive(true);
        m_btProduct.SetActive(false);
        m_btProductStop.SetActive(false);
        m_btDepend.SetActive(false);
        m_btGiveUp.SetActive(false);
        m_productPanel.SetActive(false);

        InitDependItem();
    }

    /// <summary>
    /// Other-team layout: red team name and visible protect timer. The product panel is shown with
    /// the current-product item hidden. Only occupy is offered.
    /// </summary>
    void SetOtherTeamStatus() {
        bool bNomal = m_spotData.IsNomal();

        m_lbSpotName.text = GlobalMethod.getIDStr(m_spotData.GetID()) + m_spotData.GetSpotName();
        if (!bNomal) {
            m_lbSpotName.text += "（爆发中）";
        }

        SetProductPer();
        m_lbCostTip.text = "占领消耗：";
        G_NomalValue gItemValue = new G_NomalValue();
        gItemValue.iType = 1;
        gItemValue.iID = 4;
        gItemValue.iCount = -m_spotData.GetFoodCost();
        m_propFoodOrWorker.SetInfoNew(gItemValue, 30, 30, string.Empty, true);

        m_lbTeamName.text = "[ff0000]" + m_spotData.GetTeamName() + "[-]";

        m_lbVictorySign.text = m_spotData.GetVectorySign();

        SetProtectTime(true, m_spotData.GetProtectLeftTime());
        m_occupyTime.SetTime(m_spotData.GetOccupyLeftTime());

        m_btOccupy.SetActive(true);
        m_btProduct.SetActive(false);
        m_btProductStop.SetActive(false);
        m_btDepend.SetActive(false);
        m_btGiveUp.SetActive(false);
        m_productPanel.SetActive(true);
        m_propGoldCur.gameObject.SetActive(false);

        InitDependItem();
    }

    /// <summary>
    /// Own-team layout: blue team name, occupy hidden, and depend and give-up buttons shown.
    /// Production can be started only from SPOT_IDLE.
    /// </summary>
    void SetMineTeamStatus() {
        bool bNomal = m_spotData.IsNomal();

        m_lbSpotName.text = GlobalMethod.getIDStr(m_spotData.GetID()) + m_spotData.GetSpotName();
        if (!bNomal) {
            m_lbSpotName.text += "（爆发中）";
        }

        SetProductPer();
        m_lbCostTip.text = "占领消耗：";
        G_NomalValue gItemValue = new G_NomalValue();
        gItemValue.iType = 1;
        gItemValue.iID = 4;
        gItemValue.iCount = -m_spotData.GetFoodCost();
        m_propFoodOrWorker.SetInfoNew(gItemValue, 30, 30, string.Empty, true);

        m_lbTeamName.text = "[0000ff]" + m_spotData.GetTeamName() + "[-]";

        m_lbVictorySign.text = m_spotData.GetVectorySign();

        SetProtectTime(true, m_spotData.GetProtectLeftTime());
        m_occupyTime.SetTime(m_spotData.GetOccupyLeftTime());

        m_btOccupy.SetActive(false);

        if (m_spotData.GetStatus() == ENUM_RES_SPOT_STATUS.SPOT_IDLE) {
            m_btProduct.SetActive(true);
        } else {
            m_btProduct.SetActive(false);
        }

        m_btProductStop.SetActive(false);
        m_btDepend.SetActive(true);
        m_btGiveUp.SetActive(true);
        m_productPanel.SetActive(true);

        SetProductCur();

        InitDependItem();
    }

    /// <summary>
    /// Checks run in this order and the first failure shows a toast: region open, caller is leader,
    /// enough food (normal spots only), team spot limit. A spot still under protection needs a
    /// confirmed forced attack. Otherwise an ordinary occupy request is sent.
    /// </summary>
    void ClickOccupy() {
        ResourceRegionData regionData = m_spotData.GetScenceData().GetRegionData();
        if (!regionData.IsAllOpen()) {
            Toast.Show("队长等级不符合要求");
            return;
        }
        if (!m_spotData.IsLeader()) {
            Toast.Show("您不是队长，无权进行此操作！");
            return;
        }
        CMD_G_FightTeamBase fightTeamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
        Debug.Log(fightTeamBase.iResource);
        // For example, GetFoodCost -50 with iResource 30 gives 50 > 30, so the request is refused.
        if (m_spotData.IsNomal() && -m_spotData.GetFoodCost() > fightTeamBase.iResource) {
            Toast.Show("您的战队食物不足！");
            return;
        }

        List<ResourceSpotData> spotList = ResourceSpotData.GetMySpot();
        // The spot limit comes from the upgrade row for the team's grade. Owning as many spots as
        // iResoureSpot already blocks occupying another.
        G_FightTeamUpgrade gFightTeamUpgrade = FightTeamStructs.GetFightTeamUpgrade(fightTeamBase.iGrade);
        if (spotList.Count >= gFightTeamUpgrade.iResoureSpot) {
            Toast.Show("您战队的资源点数已达到上限");
            return;
        }

        // Normal spots offer a gold or food choice in SelectBox, and both options call
        // FucusOccupy. Otherwise a MessageBox confirms the single cost from GetFocusOccupyCost and
        // passes its resource ID to FucusOccupy.
        if (m_spotData.GetProtectLeftTime() > 0) {
            G_ResourceArea gResArea = m_spotData.GetAreaData();
            int iCostAct = 0;
            int iCostRes = 0;
            if (m_spotData.IsNomal()) {
                iCostAct = -gResArea.iFocusOccupyNomal;
                iCostRes = -gResArea.iFocusOccupyNomalFood;
                string strMessage = "是否对[FFC104]" + m_spotData.GetTeamName() + "[-]战队的[FFC104]" + m_spotData.GetSpotName() + "[-]\n矿点进行强攻？";
                SelectBox.CreateSpotFocus(strMessage, string.Empty, GlobalMethod.FormatValue(iCostAct), GlobalMethod.FormatValue(iCostRes), gameObject, "FucusOccupy",
                    gameObject, "FucusOccupy", ScriptInfo.VALUE_TYPE_GOLD, ScriptInfo.VALUE_TYPE_FOOD);
            } else {
                G_NomalValue gCostRes = m_spotData.GetFocusOccupyCost();
                string sResCost = "[FFC104]" + GWord.dictResType[gCostRes.iID] + "x" + GlobalMethod.FormatValue(-gCostRes.iCount) + "[-]";
                string strMessage = "是否消耗" + sResCost + "对[FFC104]" + m_spotData.GetTeamName() + "[-]战队的[FFC104]" +
                    m_spotData.GetSpotName() + "[-]矿点进行强攻？";
                MessageBox.Show(MessageBox.MB.CONFIRM, strMessage, gameObject, "FucusOccupy", gCostRes.iID);
            }
        } else {
            CMD_G_ResSpotInfo spotInfo = m_spotData.GetSpotInfo();
            // Resource type 0 marks an ordinary occupy. FucusOccupy passes the chosen resource
            // type instead.
            ResourceGrabNetMsg.SendOccupyApply(spotInfo.iScenceID, spotInfo.iSpotID, ClanData.MyData.ClanID, 0);
        }
    }

    /// <summary>
    /// Builds one LackRes from the area costs, using the Nomal or ACTV fields by spot state and the
    /// gold or food field by iResType. Gold is checked through MasterData.CalcLackResource, which
    /// aborts on false. Any other type is compared with the team's resource. For example,
    /// iFocusOccupyNomalFood -200 gives 200, so a team resource of 150 is refused.
    /// </summary>
    void FucusOccupy(int iResType) {
        G_ResourceArea gResArea = m_spotData.GetAreaData();
        LackRes[] lks = new LackRes[1];
        lks[0].iType = (int)GuideLack.ELackType.ELT_RES;
        lks[0].iID = iResType;
        if (m_spotData.IsNomal()) {
            lks[0].iCount = iResType == ScriptInfo.VALUE_TYPE_GOLD ? -gResArea.iFocusOccupyNomal : -gResArea.iFocusOccupyNomalFood;
        } else {
            lks[0].iCount = iResType == ScriptInfo.VALUE_TYPE_GOLD ? -gResArea.iFocusOccupyACTV : -gResArea.iFocusOccupyACTVFood;
        }
        if (iResType == ScriptInfo.VALUE_TYPE_GOLD) {
            if (!MasterData.CalcLackResource(ref lks, true)) {
                return;
            }
        } else {
            CMD_G_FightTeamBase fightTeamBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(ClanData.BASE);
            if (fightTeamBase.iResource < lks[0].iCount) {
                Toast.Show("战队资源不足");
                return;
            }
        }
        CMD_G_ResSpotInfo spotInfo = m_spotData.GetSpotInfo();
        ResourceGrabNetMsg.SendOccupyApply(spotInfo.iScenceID, spotInfo.iSpotID, ClanData.MyData.ClanID, iResType);
    }

    void ClickProduct() {
        CMD_G_ResSpotInfo spotInfo = m_spotData.GetSpotInfo();
        // Identifies the spot by owning team ID, scene ID and spot ID, the same triple used by
        // give-up.
        ResourceGrabNetMsg.SendProductApply(spotInfo.teamInfo.dwTeamID, spotInfo.iScenceID, spotInfo.iSpotID);
    }

    void ClickProductStop() {
        Toast.Show("no this command!");
    }

    /// <summary>
    /// Closes this panel before opening the settings panel for the same spot.
    /// </summary>
    void ClickDepend() {
        if (m_spotData.CanSet()) {
			OnClose();
            SpotSettingPanel.Create(m_spotData);
        } else {
            Toast.Show("您不是队长，无权进行此操作！");
        }
    }

    void ClickGiveUp() {
        if (m_spotData.CanSet()) {
            CMD_G_ResSpotInfo spotInfo = m_spotData.GetSpotInfo();
            ResourceGrabNetMsg.SendGiveUpApply(spotInfo.teamInfo.dwTeamID, spotInfo.iScenceID, spotInfo.iSpotID);
        } else {
            Toast.Show("您不是队长，无权进行此操作！");
        }
    }

    void ClickClose() {
		OnClose();
    }

    /// <summary>
    /// Clearing the static reference makes UpdateSpot a no-op once the panel is gone.
    /// </summary>
    protected override void OnDestroy() {
        base.OnDestroy();

        m_hInstance = null;
    }

    static ResourceSpotPanel m_hInstance;
}
