/*
 * Drives the lucky-wheel screen. It picks a wheel's data, fills the eight prize cells, shows draw
 * counts, cost and a scrolling broadcast, and turns a swipe or mouse-wheel scroll into a draw.
 * ClickRun checks the wheel's status, level, remaining draws and currency, marks a spin as pending
 * and sends the draw request. The server reply reaches StartRun through the static TurntalbeRun,
 * which starts TurntableMain toward the reward index with the swipe speed. TurntableEndFun then
 * clears the pending state, shows the rewards and refreshes the broadcast. Input and, once logged
 * in, exit are blocked while a spin runs or is pending; tab changes are refused while the wheel
 * turns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 转盘主界面
public class TurntablePanel : MasterWnd
{
    public TurntableMain   m_turntable; // 转盘
    public GameObject[]    m_propList; // 每个格子显示奖品
    public GameObject      m_btNomal; // 标签按钮，可以切换不同转盘
    public GameObject      m_btSilver;
    public GameObject      m_btGold;

    public UILabel         m_lbTime; // 转盘次数
    public UILabel         m_lbCost; // 转动消费，
    public UISprite        m_spSelectName; // 转盘名字
    public UILabel         m_lbBroadcase; // 跑马灯内容
    public TweenPosition   m_hand; // 手动滚动指向符号
    public GameObject      m_panelTip; // 预留转盘显示其他界面切换转盘使用
    public GameObject      m_openTip; // 是否开启滚动显示

    /// <summary>
    /// Spawned prize objects, one per cell. SetReward fills them asynchronously and destroys each
    /// one when its cell is redrawn.
    /// </summary>
    private GameObject[]   m_slots = new GameObject[8]; // 格子实例
    private GameObject     m_objDrag; // 跑马灯父物体

    private MarkControl    m_markControl; // 标签控制按钮组
    
    private TurntableData  m_selectTurntable; // 转盘类型，不同转盘不同格子和开启等级
    private float          m_fSpeed; // 手动滚动速度
    private float          m_fStartTime; // 按下开始滚动时间
    private Vector3        m_pressPosition; // 手动滚动初位置
    private int            m_iHandMoveTime; // 手指移动显示时间
    /// <summary>
    /// Set from sending the draw request until the wheel stops, which covers the wait for the
    /// server.
    /// </summary>
    private bool           m_bStartRun; // 点击开始滚动或者玩家手动滚动启动
    public static bool     m_bPressDrag = false; // 跑马灯滚动太快目前不允许手动滚动

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btNomal, gameObject, "ClickNomal", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btSilver, gameObject, "ClickSilver", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btGold, gameObject, "ClickGold", UIButtonMessage.Trigger.OnClick, true);
        m_markControl = m_btNomal.transform.parent.GetComponent<MarkControl>();

        m_hand.onFinished = OnFinished;

        // The flag is static and outlives earlier panels, so each new panel starts with it
        // cleared.
        m_bPressDrag = false;
        
    }

    // 手指移动动画循环两次
    private void OnFinished(UITweener tween)
    {
        // The hand hint plays twice: the first finish rewinds it and the second destroys its
        // object.
        ++m_iHandMoveTime;
        if(m_iHandMoveTime >= 2)
        {
            Destroy(tween.gameObject);
        }
        else
        {
            tween.Reset();
        }
    }
    /// <summary>
    /// Reads input only while no spin is running or awaiting the server and the broadcast is not
    /// being pressed.
    /// </summary>
    void Update()
    {
        /* 转盘转动相关 */
        if (m_turntable.IsRuning() || m_bStartRun || m_bPressDrag) //转盘转动中
        {
            return;
        }
        //处理触屏
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Ended)
            {
                // Swipe velocity in pixels per second from press to release. For 200 px right and
                // 100 px up in 0.5 s it is (400, 200), which TranslateP2S turns into 600 and caps
                // at 540. Swipes scoring 180 or less are ignored.
                Vector3 v3 = ((Vector3)touch.position - m_pressPosition) / (Time.time - m_fStartTime);
                float fLength = TranslateP2S(v3);
                if (fLength > 180)
                {
                    m_fSpeed = fLength;
                    ClickRun();
                }
            }
            else if (touch.phase == TouchPhase.Began)
            {
                m_fStartTime = Time.time;
                m_pressPosition = touch.position;
            }
        }

        float f = Input.GetAxis("Mouse ScrollWheel");
        if (f > 0.00f || f < 0.00f)
        {
            // Integer Random.Range excludes its upper bound, so a scroll gives a speed from 180 to
            // 539.
            m_fSpeed = UnityEngine.Random.Range(180, 540);
            ClickRun();
        }
    }

    // 创建界面
    static public void Create()
    {
        MasterWnd.Create("Activities/TurntablePanel", null, null);
    }
    static private TurntableData m_oldTurntable = null; // 将之前打开的那个转盘，方便下次快速打开。
    // 初始化界面，初始化默认转盘
    protected override IEnumerator InitDisplay()
    {
        // Waits one frame before reading the wheel data.
        yield return 0;
        InitPanel();
    }

    // 初始化默认转盘
    private void InitPanel()
    {
        // The wheel last chosen through SelectTurntable is reopened first; otherwise the first
        // active wheel is used. With neither, the panel closes with a notice.
        TurntableData tt = m_oldTurntable; // 上次的
        if (tt == null)
        {
            tt = TurntableData.FindActiveTurnTable(); // 寻找第一个开启的转盘
        }

        if(tt == null)
        {
            this.OnClose();
            Toast.Show("没有转盘活动！", null);
            return;
        }
        
        m_selectTurntable = tt;
        this.UpdateDisplay();
    }

    // 翻译转换手指距离到速度
    private float TranslateP2S(Vector3 delta)
    {
        // Uses the sum of absolute components rather than the vector's length, capped at 540.
        float fLength = Mathf.Abs(delta.x) + Mathf.Abs(delta.y);
        if(fLength > 540)
        {
            fLength = 540;
        }
        return fLength;
    }

    // 执行滚动转盘
    public void StartRun()
    {
        this.UpdateDisplay();
        // The reward index comes from the selected wheel's data, and the speed is the one set by
        // the swipe or scroll.
        m_turntable.StartRun(m_selectTurntable.GetRewardIndex(), m_fSpeed, TurntableEndFun);
    }

    // 转动转盘结束
    private void TurntableEndFun()
    {
        m_bStartRun = false;
        // Runs from TurntableMain's stop callback. The status goes back to town, undoing the
        // turntable status set by ClickRun.
        MasterData.Status = MasterData.MasterStatus.STAT_TOWN;

        Toast.ClearQueue();

        CMD_G_MasterData mi = TownMain.GetMasterInfo();
        CMD_G_MasterData volatility = mi;

        int iItemID = 0;
        int iCount = 0;

        // Currency rewards are written into volatility, and item rewards come back through iItemID
        // and iCount. Toast.Rewarded then compares mi with volatility, and a separate item notice
        // appears only for an item with a positive count.
        MakeVirsualData(ref volatility, ref iItemID, ref iCount);

        Toast.Rewarded(ref mi, ref volatility);

        if (iItemID != 0 && iCount > 0)
        {
            Toast.Rewarded(iItemID, iCount);
        }
        if (ChatInput.wholeChat.Count > 0)
        {
            // Pushes the newest whole-chat entry to the town chat.
            TownChat.UpdateTownChat(((WholeChat)ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]).chatTxt); // 获取聊天信息
        }
        
        m_lbBroadcase.text = TurntableData.GetBroadcast();
    }

    // 界面刷新函数
    public override void UpdateDisplay(object obj = null)
    {
        UpdateGoButton();

        G_NomalValue[] rewards = m_selectTurntable.GetRewards();
        // 显示当前转盘奖品框
        for (int i = 0; i < rewards.Length; i++)
        {
            SetReward(i, rewards[i]);
        }

        // 显示转动次数
        int iDayTime = m_selectTurntable.GetBaseTime(); // 每日免费次数
        int iVipTime = m_selectTurntable.GetVIPTime(); // vip次数
        int iCount = m_selectTurntable.GetData().iCount; // 剩余次数

        // iCount is subtracted from the allowances, so with 3 free draws, 2 VIP draws and iCount 1
        // the label reads 4. Once iCount reaches the free allowance, a wheel without VIP draws
        // names the VIP grade that grants extra draws, or shows 0 if there is none. A wheel with
        // VIP draws shows what remains of both.
        if (iCount >= iDayTime)
        {
            if (iVipTime == 0)
            {
                G_VipPrivilege gvp = new G_VipPrivilege();
                int iGrade = VIPData.GetVipGradeByPrivilegeType(E_VIP_Define.VIP_PRIVILEGE_TURNTABLE, ref gvp);
                if (iGrade != -1)
                {
                    G_VipType vipType = new G_VipType();
                    if (ScriptInfo.GetVipTypeInfo(iGrade, ref vipType) == 0)
                    {
                        Debug.LogError("error vip grade = " + iGrade);
                    }
                    else
                    {
                        m_lbTime.text = Converter.RealTrim(vipType.cName) + "可获得额外次数：" + (int)gvp.fPriProperty;
                    }
                }
                else
                {
                    m_lbTime.text = "今日剩余次数：" + 0;
                }
            }
            else
            {
                m_lbTime.text = "VIP剩余次数：" + (iVipTime + iDayTime - iCount);
            }
        }
        else
        {
            m_lbTime.text = "今日剩余次数：" + (iDayTime + iVipTime - iCount);
        }

        // 显示转动消费
        int iGold = m_selectTurntable.GetGoldCost();
        // Costs are stored as negative amounts, so a gold cost of -100 is shown as 100 gold. A
        // gold cost of zero or more shows the diamond cost instead.
        if (iGold < 0)
        {
            m_lbCost.text = "抽奖需要：" + -iGold + "金币";
        }
        else
        {
            m_lbCost.text = "抽奖需要：" + -m_selectTurntable.GetDiamondCost() + "钻石";
        }

        m_lbBroadcase.text = TurntableData.GetBroadcast(); // 显示跑马灯

        // 设置滚动条
        if (m_objDrag == null)
        {
            m_objDrag = m_lbBroadcase.transform.parent.gameObject;
        }
        // The broadcast's parent gets a collider for pressing. An existing collider is resized to
        // the current text bounds, so its press area follows the label.
        BoxCollider bc = m_objDrag.GetComponent<BoxCollider>();
        if (bc == null)
        {
            bc = NGUITools.AddWidgetCollider(m_objDrag);
        }
        else
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_objDrag.transform);
            bc.size = bounds.size;
        }

        m_openTip.SetActive(!m_selectTurntable.GetActiveStatus()); // 如果转盘没有开启则不允许玩家滚动，以及滚动转盘
    }

    // 设置转盘选项按钮，根据选中哪个图标
    private void UpdateGoButton()
    {
        if (m_markControl == null)
        {
            m_markControl = m_btNomal.transform.parent.GetComponent<MarkControl>();
        }
        // Highlights the tab and title sprite for the selected wheel's type; an unknown type only
        // logs an error.
        switch ((TurntableData.E_TurntableID)m_selectTurntable.GetTurntableType())
        {
            case TurntableData.E_TurntableID.eNomal:
                m_markControl.SelectedOne(m_btNomal.name);
                m_spSelectName.spriteName = "txt_youxiu";
                break;
            case TurntableData.E_TurntableID.eSilver:
                m_markControl.SelectedOne(m_btSilver.name);
                m_spSelectName.spriteName = "txt_zuoyue";
                break;
            case TurntableData.E_TurntableID.eGold:
                m_markControl.SelectedOne(m_btGold.name);
                m_spSelectName.spriteName = "txt_shishi";
                break;
            default:
                Debug.LogError("error id");
                break;
        }
    }

    // 因为服务器没有直接返回金币和元宝，故利用额外参数存储
    private void MakeVirsualData(ref CMD_G_MasterData mi, ref int iItemID, ref int iCount)
    {
        G_NomalValue reward = m_selectTurntable.GetReward();
        // Any other type changes nothing.
        if (reward.iType == 1) // 货币
        {
            TownMain.SetDataByType(reward.iID, reward.iCount, ref mi);
        }
        else if (reward.iType == 2) // 道具
        {
            iItemID = reward.iID;
            iCount = reward.iCount;
        }
    }

    // 设置转盘某个格子显示奖品
    private void SetReward(int iIndex, G_NomalValue reward)
    {
        // Indexes past the eight cells are skipped.
        if (iIndex >= m_slots.Length)
        {
            return;
        }

        // The old prize object is destroyed at once, and the new one is recorded only when its
        // asynchronous creation finishes. Types other than 1 and 2 leave the cell empty.
        GameObject.Destroy(m_slots[iIndex]);

        if (reward.iType == 1) // 货币
        {
            ResSlot.Create(m_propList[iIndex], reward.iID, reward.iCount,
            delegate(MSlot slot)
            {
                m_slots[iIndex] = slot.gameObject;
            });
        }
        else if (reward.iType == 2) // 道具
        {
            ItemSlot.Create(m_propList[iIndex], 0, reward.iID, reward.iCount,
            delegate(MSlot slot)
            {
                m_slots[iIndex] = slot.gameObject;
            }); 
        }
    }

    // 选择转盘，暂不可那，接口供与其他界面显示转盘使用
    public void SelectTurntable(TurntableData.E_TurntableID eType)
    {
        TurntableData tt = TurntableData.FindTurnTableByType((int)eType);
        if(tt == null)
        {
            // A wheel type without data still gets a fresh TurntableData, which is also remembered
            // for the next opening.
            TurntableData temp = new TurntableData(eType);
            m_oldTurntable = temp;
            m_selectTurntable = temp;
            
        }
        else
        {
            m_oldTurntable = tt;
            m_selectTurntable = tt;
        }
        this.UpdateDisplay();
    }

    // 如果转盘滚动为进行则无法选择转盘，更换转盘
    private void ClickNomal()
    {
        // During a spin the tab click is undone by reselecting the current wheel's tab.
        if (m_turntable.IsRuning())
        {
            UpdateGoButton();
            return;
        }
        SelectTurntable(TurntableData.E_TurntableID.eNomal);
    }
    private void ClickSilver()
    {
        if (m_turntable.IsRuning())
        {
            UpdateGoButton();
            return;
        }
        SelectTurntable(TurntableData.E_TurntableID.eSilver);
    }
    private void ClickGold()
    {
        if (m_turntable.IsRuning())
        {
            UpdateGoButton();
            return;
        }
        SelectTurntable(TurntableData.E_TurntableID.eGold);   
    }

    // 向服务器发送转动转盘信息
    public void ClickRun()
    {
        CMD_G_MasterData mi = TownMain.GetMasterInfo();
        if (!m_selectTurntable.GetActiveStatus()) // 检测转盘是否开启
        {
            Toast.Show("敬请期待~~", null);
            return;
        }
        G_TurntableBase tb = m_selectTurntable.GetBase();
        Debug.LogError(tb.iGrade + ":" + tb.iTurntableID);
        if (tb.iGrade > mi.iGrade) // 检测开启等级
        {
            Toast.Show("需要领主等级 [ff0000]" + tb.iGrade + " [-]级开启！", null);
            return;
        }

        if (m_selectTurntable.GetLeftTime() <= 0) // 检测转动次数是否有剩余
        {
            Toast.Show("您的次数已用完！", null);
            return;
        }

        // Costs are negative and added to the balance: a cost of -100 with 80 gold gives -20, so
        // the draw is refused. The diamond check below works the same way.
        if (m_selectTurntable.GetGoldCost() + mi.iGold < 0) // 检測转盘金币消费
        {
            Toast.Show("您的金币不足！", null);
            return;
        }

        if (m_selectTurntable.GetDiamondCost() + mi.iDiamond < 0) // 检测转盘元宝消费
        {
            MessageBox.ShosLackDiamond("钻石不足");
            return;
        }

        // Marking the spin pending blocks input and exit until TurntableEndFun clears it.
        m_bStartRun = true;
        MasterData.Status = MasterData.MasterStatus.STAT_TURNTABLE;
        ActivitiesNetMsg.SendTurntableDraw(m_selectTurntable.GetTurntableType());
    }

    //当收到服务器数据之后启动转盘
    static public void TurntalbeRun()
    {
        // Starts the spin on the open master window, cast to this panel; nothing happens when no
        // window is open.
        if (MasterWnd.Wnd != null)
        {
            (MasterWnd.Wnd as TurntablePanel).StartRun();
        }
    }

    //如果处于转动过程，锁定按钮ESC无效
    public override void OnButtonExit(GameObject go)
    {
        // Exit is ignored during a spin or while awaiting the server, but only once CityMain
        // reports a login. Otherwise the window closes and the status returns to town.
        if (m_turntable.IsRuning() || m_bStartRun)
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
}
