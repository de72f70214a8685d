/*
 * A lottery panel that shows one of three turntables both as a prize wheel and as a two-chain slot
 * machine, and runs a draw. The selected TurntableData is kept in m_selectTurntable and also in
 * the static m_oldTurntable, so a reopened panel starts on the last choice. ClickRun checks the
 * conditions locally, then sets m_bStartRun and the master status before sending the draw request.
 * The static TurntalbeRun or TurntableError is then expected to reach the open window. StartRun
 * spins both displays to the same target index, and the wheel's end callback, OnRunEnd, clears the
 * flag and shows what was won. While a run is in progress, the flag and IsRunning block new draws,
 * changes of turntable and closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LotteryActivitiesPanel : MasterWnd
{
    /// <summary>
    /// Capacity of the wheel and machine slot arrays. SetReward ignores any index at or above this
    /// value.
    /// </summary>
    public const int SLOT_SIZE = 14;
    public GameObject[] m_propList = new GameObject[SLOT_SIZE];
    public UISprite[] m_icons = new UISprite[SLOT_SIZE];
    public PrizesTurntable m_turntable;
    public SlotMachine m_slotMachine;
    public GameObject m_btNomal;
    public GameObject m_btSilver;
    public GameObject m_btGold;
    public UILabel m_lbTime;
    public UILabel m_lbCost;
    public UISprite m_spSelectName;
    public UILabel m_lbBroadcase;
    public GameObject m_panelTip;
    public GameObject m_openTip;
    public GameObject m_objLights;
    public TweenPosition m_hand;
    private GameObject m_objDrag;

    /// <summary>
    /// Static so the last selected turntable, including one built locally by SelectTurntable,
    /// survives closing the panel. InitPanel tries it before searching for an active turntable.
    /// </summary>
    private static TurntableData m_oldTurntable = null;
    private GameObject[] m_turntableslots = new GameObject[SLOT_SIZE];
    private GameObject[] m_machineSlots = new GameObject[SLOT_SIZE];
    private MarkControl m_markControl;
    TurntableData m_selectTurntable;
    bool m_bStartRun = false;
    int m_iHandMoveTime = 0;
    public static void Create()
    {
        MasterWnd.Create("Activities/LotteryActivitiesPanel");
    }
    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btNomal, gameObject, "ClickNomal", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btSilver, gameObject, "ClickSilver", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btGold, gameObject, "ClickGold", UIButtonMessage.Trigger.OnClick);
        m_hand.onFinished = OnFinished;
    }

    /// <summary>
    /// Counts completed passes of the hand tween. The first pass resets the tween, and the second
    /// destroys the hand object.
    /// </summary>
    void OnFinished(UITweener tween)
    {
        m_iHandMoveTime++;
        if (m_iHandMoveTime >= 2)
        {
            Destroy(tween.gameObject);
            return;
        }
        tween.Reset();
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 0;
        InitPanel();
    }

    void InitPanel()
    {
        TurntableData turntableObj = m_oldTurntable;
        if (turntableObj == null)
        {   
            turntableObj = TurntableData.FindActiveTurnTable();
        }
      
        if (turntableObj == null)
        {
            OnClose();
            Toast.Show("没有转盘活动！");
            return;
        }
        m_selectTurntable = turntableObj;
        UpdateDisplay(null);
    }

    /// <summary>
    /// Runs when the wheel animation ends. It first returns the master to town status, then raises
    /// reward toasts and refreshes the chat line and broadcast label.
    /// </summary>
    void OnRunEnd(object param)
    {
        m_bStartRun = false;
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;

        Toast.ClearQueue();
        CMD_G_MasterData mi = TownMain.GetMasterInfo();
        //没有数值类型的虚拟值，需要处理，保证不改变
        CMD_G_MasterData oldData = mi;
        int iItemID = 0;
        int iCount = 0;
        // For a resource reward, the won amount is added to oldData's matching field. For example,
        // a reward count of 500 on a field holding 1000 sets it to 1500. Item rewards instead
        // return their ID and count here and are toasted separately below.
        MakeVirsualData(ref oldData, ref iItemID, ref iCount);
        Toast.Rewarded(ref mi, ref oldData);
        if (iItemID != 0 && iCount > 0)
        {
            Toast.Rewarded(iItemID, iCount);
        }

        // Only the newest whole-chat entry is pushed to the town chat.
        if (ChatInput.wholeChat.Count > 0)
        {
            TownChat.UpdateTownChat(((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]).chatTxt);
        }

        m_lbBroadcase.text = TurntableData.GetBroadcast();
    }
    public override void UpdateDisplay(object obj)
    {
        UpdateGoButton();
        G_NomalValue[] datas = m_selectTurntable.GetRewards();
        GameObject parentCircle = m_slotMachine.TChainA.gameObject;
        GameObject parentMachine = m_slotMachine.TChainB.gameObject;
        List<Transform> childrenA = new List<Transform>();
        List<Transform> childrenB = new List<Transform>();
        // The first half of the rewards go on chain A and the rest on chain B. With 14 rewards,
        // indices 0 to 6 go to A, 7 to 12 to B, and 13 to B with a callback. Every reward also
        // gets a wheel slot under m_propList[i].
        int iPrepare = datas.Length / 2;
        for (int i = 0; i < datas.Length; i++)
        {
            SetReward(m_turntableslots, i, m_propList[i], datas[i], null, true, null);
            //记录奖励数据
            if (i < iPrepare)
                SetReward(m_machineSlots, i, parentCircle, datas[i], childrenA, false);
            else if (i >= (datas.Length - 1))    //最后一个元素资源加载的较慢
            {
                // m_slotMachine.Init is called only from the last reward's creation callback. It
                // receives the lists as filled up to that moment.
                SetReward(m_machineSlots, i, parentMachine, datas[i], childrenB, false, delegate(System.Object p)
                {
                    m_slotMachine.Init(childrenA, childrenB);
                });
            }
            else
            {
                SetReward(m_machineSlots, i, parentMachine, datas[i], childrenB, false);
            }
        }

        int iBaseLeftTimes = m_selectTurntable.GetBaseTime();
        int iVipTimes = m_selectTurntable.GetVIPTime();
        // iTimes is compared with the base and VIP allowances as the count already used. With base
        // 3 and VIP 2, 1 used shows 4 left, and 4 used shows 1 VIP time left.
        int iTimes = m_selectTurntable.GetData().iCount;
        if (iTimes >= iBaseLeftTimes)
        {
            // With no VIP times, the label names the VIP grade that grants the turntable privilege
            // and its extra count. If no grade grants it, the label shows 0.
            if (iVipTimes == 0)
            {
                G_VipPrivilege privilege;
                privilege = new G_VipPrivilege();
                //策划设定修改为计入体验次数
                int iLeft = VIPData.GetVipGradeByPrivilegeType(E_VIP_Define.VIP_PRIVILEGE_TURNTABLE, ref privilege);

                if (iLeft != -1)
                {   //可计入vip抽奖次数
                    G_VipType vipType;
                    vipType = new G_VipType();
                    // A return of 0 means the grade's VIP type was not found. Only an error is
                    // logged and the label keeps its previous text.
                    if (0 == ScriptInfo.GetVipTypeInfo(iLeft, ref vipType))
                    {
                        Debug.LogError("error vip grade = " + iLeft);
                    }
                    else
                    {
                        m_lbTime.text = "[FFC104]" + Converter.RealTrim(vipType.cName) + "可获得额外次数：[-]" + (int)privilege.fPriProperty;
                    }
                }
                else
                {
                    m_lbTime.text = "今日剩余次数：" + 0;
                }
            }
            else
            {
                m_lbTime.text = "VIP剩余次数：" + (iVipTimes + iBaseLeftTimes - iTimes);
            }
        }
        else
        {
            m_lbTime.text = "今日剩余次数：" + (iBaseLeftTimes + iVipTimes - iTimes);
        }

        int gold = m_selectTurntable.GetGoldCost();
        // Costs are negative. A negative gold cost marks a gold-priced turntable; otherwise the
        // diamond cost is shown. For example, a gold cost of -2000 shows 2000 gold.
        if (gold < 0)
        {
            m_lbCost.text = "[FFC104]抽奖需要：\n[-]" + -gold + "金币";
        }
        else
        {
            m_lbCost.text = "[FFC104]抽奖需要：\n[-]" + -m_selectTurntable.GetDiamondCost() + "钻石";
        }
        m_lbBroadcase.text = TurntableData.GetBroadcast();

        // The broadcast label's parent is cached once. It is given a BoxCollider if it lacks one,
        // and an existing collider is resized to the current widget bounds on every refresh.
        if (m_objDrag == null)
        {
            m_objDrag = m_lbBroadcase.transform.parent.gameObject;
        }
        BoxCollider bCollider = m_objDrag.GetComponent<BoxCollider>();
        if (bCollider == null)
        {
            bCollider = NGUITools.AddWidgetCollider(m_objDrag);
        }
        else
        {
            Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(m_objDrag.transform);
            bCollider.size = bound.size;
        }
        // The "open" tip is shown only while the selected turntable is inactive.
        m_openTip.SetActive(!m_selectTurntable.GetActiveStatus());
        SetLightClose();
    }
    void SetSelectName(string strName)
    {
        if (m_spSelectName != null)
        {
            m_spSelectName.spriteName = strName;
        }
    }
    /// <summary>
    /// Marks the button that matches the current turntable type and sets the matching title sprite.
    /// m_markControl is fetched lazily from the buttons' parent. An unknown type only logs an
    /// error.
    /// </summary>
    void UpdateGoButton()
    {
        if (m_markControl == null)
        {
            m_markControl = m_btNomal.transform.parent.GetComponent<MarkControl>();
        }
        switch ((TurntableData.E_TurntableID)m_selectTurntable.GetTurntableType())
        {
            case TurntableData.E_TurntableID.eNomal:
                {
                    m_markControl.SelectedOne(m_btNomal.name);
                    SetSelectName("txt_youxiu");
                    break;
                }
            case TurntableData.E_TurntableID.eSilver:
                {
                    m_markControl.SelectedOne(m_btSilver.name);
                    SetSelectName("txt_zuoyue");
                    break;
                }
            case TurntableData.E_TurntableID.eGold:
                {
                    m_markControl.SelectedOne(m_btGold.name);
                    SetSelectName("txt_shishi");
                    break;
                }
            default:
                Debug.LogError("error id");
                break;
        }
    }

    /// <summary>
    /// Changes the mi passed in by ref only for resource rewards. For item rewards it fills iItemID
    /// and iCount instead, and for any other type it leaves all three unchanged.
    /// </summary>
    void MakeVirsualData(ref CMD_G_MasterData mi, ref int iItemID, ref int iCount)
    {
        G_NomalValue reward = m_selectTurntable.GetReward();
        //没有数值类型的虚拟值，需要处理，保证不改变
        if (reward.iType == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES)
        {
            int iOldValue = TownMain.GetDataByType(ref mi, reward.iID);
            TownMain.SetDataByType(reward.iID, iOldValue + reward.iCount, ref mi);
        }
        else if (reward.iType == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM)
        {
            iItemID = reward.iID;
            iCount = reward.iCount;
        }
    }

    /// <summary>
    /// Replaces the slot at iIndex. The old object is destroyed, and the new one is stored in slots
    /// only when its creation callback fires. bCircle selects wheel styling or machine styling.
    /// Machine slots also get a quality border for items and a three-digit name, so index 7 becomes
    /// "007". transList and callBack are used only after creation.
    /// </summary>
    void SetReward(GameObject[] slots, int iIndex, GameObject protlist, G_NomalValue reward, List<Transform> transList = null, bool bCircle = true, CallBackFun callBack = null)
    {
        if (iIndex >= slots.Length)
            return;
        Destroy(slots[iIndex]);
        MSlot.DelegateCreated OnCreate = delegate(MSlot u)
        {
            slots[iIndex] = u.gameObject;
            UISprite border = u.Back;
            if (bCircle)
            {
                AssetBundleLoader.LoadAtlas("Atlas/UI/UIActivityEx", border, delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.spriteName = "win_wupingdi1";
                    sp.MakePixelPerfect();
                });
            }
            else
            {
                if (reward.iType == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM)
                {
                    TurntableSlot slot = (TurntableSlot)u;
                    G_ItemBase itemBase = slot.Obj.Base;
                    slot.Obj.spBorder.spriteName = Item.ItemQualityBorder[(int)itemBase.iQuality];
                    slot.Obj.spBorder.MakePixelPerfect();
                }
                AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", border, delegate(UIAtlas atlas, UISprite sp)
                {
                    sp.spriteName = "win_dikuang";
                    sp.MakePixelPerfect();
                });
                u.name = iIndex.ToString().PadLeft(3, '0');
            }
            if (transList != null)
            {
                transList.Add(u.transform);
            }
            if (callBack != null)
            {
                callBack(null);
            }
        };

        // A reward type that is neither resource nor item creates nothing, so OnCreate never runs.
        // For the last index, the slot machine is then never initialised.
        if (reward.iType == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES)
        {
            ResSlot.Create(protlist, reward.iID, reward.iCount, OnCreate);
        }
        else if (reward.iType == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM)
        {
            TurntableSlot.Create(protlist, 0, reward.iID, reward.iCount, delegate(MSlot slot) {
                //缩小Propitem为icon大小
                GlobalMethod.AdjustIconSize((slot as TurntableSlot).Obj.spBorder, 69, 69, false);
                OnCreate(slot);
            });
        }
        else
        {
            Debug.LogError("error type = " + reward.iType);
            return;
        }
    }
    /// <summary>
    /// When the server has no data for the type, a TurntableData is built locally from the type
    /// alone. Either way it becomes both the current and the remembered turntable before the panel
    /// refreshes.
    /// </summary>
    public void SelectTurntable(TurntableData.E_TurntableID eType)
    {
        TurntableData data = TurntableData.FindTurnTableByType((int)eType);
        if (data == null)
        {   //虚拟一个
            TurntableData turntableObj = new TurntableData(eType);
            m_oldTurntable = turntableObj;
            m_selectTurntable = turntableObj;
        }
        else
        {
            m_oldTurntable = data;
            m_selectTurntable = data;
        }

        UpdateDisplay(null);
    }

    void ClickNomal()
    {
        // While the machine is spinning, the current turntable's button is marked again and the
        // selection stays unchanged.
        if (m_slotMachine.IsRunning())
        {
            UpdateGoButton();
            return;
        }
        SelectTurntable(TurntableData.E_TurntableID.eNomal);
    }

    void ClickSilver()
    {
        if (m_slotMachine.IsRunning())
        {
            UpdateGoButton();
            return;
        }
        SelectTurntable(TurntableData.E_TurntableID.eSilver);
    }

    void ClickGold()
    {
        if (m_slotMachine.IsRunning())
        {
            UpdateGoButton();
            return;
        }
        SelectTurntable(TurntableData.E_TurntableID.eGold);
    }

    public static bool m_bPressDrag = false;
    /// <summary>
    /// Checks run in order: a run already pending, an inactive turntable, the bag check, the lord
    /// grade, times left, gold, then diamonds. Only after all pass are the flag and status set and
    /// the draw request sent. The flag stays set until OnRunEnd or ErrorRun clears it.
    /// </summary>
    public void ClickRun()
    {
        if (m_bStartRun)
            return;
        CMD_G_MasterData mi = TownMain.GetMasterInfo();
        if (!m_selectTurntable.GetActiveStatus())
        {
            Toast.Show("敬请期待~~");
            return;
        }
        if (!TowerAreaData.CheckBag())
        {
            return;
        }
        G_TurntableBase data = m_selectTurntable.GetBase();
        if (data.iGrade > mi.iGrade)
        {
            Toast.Show("需要领主等级 [ff0000]" + data.iGrade + " [-]级开启！");
            return;
        }
        if (m_selectTurntable.GetLeftTime() <= 0)
        {
            Toast.Show("您的次数已用完！");
        }
        else if (m_selectTurntable.GetGoldCost() + mi.iGold < 0)
        {
            Toast.Show("您的金币不足！");
        }
        else if (m_selectTurntable.GetDiamondCost() + mi.iDiamond < 0)
        {
            MessageBox.ShosLackDiamond("钻石不足");
        }
        else
        {
            m_bStartRun = true;
            MasterData.Status = MasterData.MasterStatus.STAT_TURNTABLE;
            ActivitiesNetMsg.SendTurntableDraw(m_selectTurntable.GetTurntableType());
        }
    }

    /// <summary>
    /// Entry point for a successful draw reply. It forwards to the open window only when
    /// MasterWnd.Wnd is set.
    /// </summary>
    public static void TurntalbeRun()
    {
        if (MasterWnd.Wnd != null)
        {
            (MasterWnd.Wnd as LotteryActivitiesPanel).StartRun();
        }
    }

    /// <summary>
    /// Entry point for a failed draw reply. The as-cast skips any window that is not this panel.
    /// </summary>
    public static void TurntableError()
    {
        LotteryActivitiesPanel panel = MasterWnd.Wnd as LotteryActivitiesPanel;
        if (panel != null)
        {
            panel.ErrorRun();
        }
    }
    /// <summary>
    /// Undoes ClickRun's flag and status so that another draw can be started.
    /// </summary>
    void ErrorRun()
    {
        m_bStartRun = false;
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
    }

    void StartRun()
    {
        UpdateDisplay(null);
        // Random.Range with ints excludes the upper bound, so the wheel makes 3 to 6 full turns of
        // 14 slots before landing on the reward index. For example, 5 turns and reward index 9
        // give 5 * 14 + 9 = 79. The wheel and the machine get the same target and the same second
        // argument, 15.
        int iAimIndex = UnityEngine.Random.Range(3, 7) * m_turntableslots.Length + m_selectTurntable.GetRewardIndex();
        m_turntable.Lottery(iAimIndex, 15, OnRunEnd);
        m_slotMachine.Run(iAimIndex, 15);
    }

    void SetLightClose()
    {
        m_turntable.SetLightClose();
        m_slotMachine.SetLightClose();
    }
    public override void OnButtonExit(GameObject go)
    {
        // While a run is in progress, exit is ignored once logged in. Otherwise the panel closes,
        // the status returns to town and a queued toast is dequeued.
        if (m_slotMachine.IsRunning() || m_bStartRun)
        {
            if (CityMain.HasLogined())
            {
                return;
            }
        }
        base.OnButtonExit(go);
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;
        Toast.Dequeue();
    }

    void ClickStart()
    {
        // Random.Range with equal int bounds returns that bound, so both calls always get 20.
        m_turntable.Lottery(UnityEngine.Random.Range(20, 20), 10);
        m_slotMachine.Run(UnityEngine.Random.Range(20, 20), 10);
    }
}
