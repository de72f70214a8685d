/*
 * Detail row for one slot of a tower checkpoint. Create packs the checkpoint and slot ID into
 * Param for AssetBundleLoader.AddChild, and Ready unpacks it into Init, which stores both and lets
 * UpdateDis choose one of three layouts by slot owner: empty, the local player, or another player.
 * The occupied layouts show help hearts, name, grade, power, a protection or occupation countdown
 * and the avatar. The click handlers registered in Start send occupy, give-up and help requests
 * through TowerAreaData.
 */
using UnityEngine;
using System;

public class TowerSlotInfoItem : MonoBehaviour
{
    public UISprite m_spHeadIcon;
    public UILabel m_lbNameGrade;
    public GameObject m_objInfo;
    public GameObject[] m_objHeart = new GameObject[6];
    public GameObject m_btOccupy;
    public GameObject m_btBless;
    public UILabel m_lbPower;
    public CityTime m_cityTime;
    public GameObject m_btGiveUp;
    public UILabel m_lbTimeTip;

    protected int m_iSlotID;
    protected TowerCheckpointData m_cpData;
    protected const int MAX_HELP_NUM = 6;
    /// <summary>
    /// X offset of the occupy button when it sits beside the bless button on another player's slot.
    /// On an empty slot it is centred at zero instead.
    /// </summary>
    protected const float BT_OCCUPY_POSITON = 118;

    /// <summary>
    /// Bundles both values because AddChild carries a single object through to Ready.
    /// </summary>
    struct Param
    {
        public TowerCheckpointData cpData;
        public int iSlotID;
    }

    private void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btOccupy, gameObject, "ClickOccupy", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btGiveUp, gameObject, "ClickGiveup", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btBless, gameObject, "ClickBless", UIButtonMessage.Trigger.OnClick, true);
    }

    public static void Create( TowerCheckpointData cpData, int iSlotID, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        string path = "DynamicPrefabs/ElemTower/TowerSlotInfoItem";

        Param param = new Param();
        param.cpData = cpData;
        param.iSlotID = iSlotID;

        AssetBundleLoader.AddChild(parent, path, param, onFinish);
    }

    void Ready(object param)
    {
        Param p = (Param)param;

        Init(p.cpData, p.iSlotID);
        name = p.iSlotID.ToString();
    }

    public void Init( TowerCheckpointData cpData, int iSlotID)
    {
        m_iSlotID = iSlotID;
        m_cpData = cpData;

        UpdateDis();
    }

    protected void UpdateDis()
    {
        ElemTowerSlotInfo slotInfo = m_cpData.GetSlotInfo(m_iSlotID);

        // A dwUser of 0 marks an empty slot: the info is hidden and the occupy button is centred.
        // The bless and give-up buttons are left in whatever state they already had.
        if (slotInfo.userInfo.dwUser == 0)
        {
            if (m_objInfo.activeSelf)
            {
                m_objInfo.SetActive(false);
            }

            if (!m_btOccupy.activeSelf)
            {
                m_btOccupy.SetActive(true);
            }

            m_btOccupy.transform.localPosition = Vector3.zero;
        }
        else if (slotInfo.userInfo.dwUser == PlayerInfo.m_dwGameID)
        {
            if (!m_objInfo.activeSelf)
            {
                m_objInfo.SetActive(true);
            }

            if (m_btOccupy.activeSelf)
            {
                m_btOccupy.SetActive(false);
            }

            if (!m_btGiveUp.activeSelf)
            {
                m_btGiveUp.SetActive(true);
            }

            InitHeart();
            m_lbNameGrade.text = "[2dcf22]" + Converter.RealTrim(slotInfo.userInfo.cNickName) + "[-] [ff8b00]lv" + slotInfo.userInfo.iGrade + "[-]";
            m_lbPower.text = "[633100]战斗力:[-] [0F6F04]" + slotInfo.userInfo.iFightPower + "[-]";
            InitTime();

            // The avatar atlas path ends with the occupation number, so occupation 2 loads
            // ".../tx_2". The sprite is resized pixel-perfect once the atlas arrives.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + slotInfo.userInfo.iOccupation, m_spHeadIcon, delegate(UIAtlas atlas, UISprite sp) 
             {
                 sp.MakePixelPerfect();
             });
        }
        else
        {
            if (!m_objInfo.activeSelf)
            {
                m_objInfo.SetActive(true);
            }

            if (!m_btOccupy.activeSelf)
            {
                m_btOccupy.SetActive(true);
            }

            m_btOccupy.transform.localPosition = new Vector3(BT_OCCUPY_POSITON, 0, 0);

            if (!m_btBless.activeSelf)
            {
                m_btBless.SetActive(true);
            }

            if (m_btGiveUp.activeSelf)
            {
                m_btGiveUp.SetActive(false);
            }

            InitHeart();
            m_lbNameGrade.text = Converter.RealTrim(slotInfo.userInfo.cNickName) + " [ff8b00]lv" + slotInfo.userInfo.iGrade + "[-]"; ;
            m_lbPower.text = "[633100]战斗力:[-] [0F6F04]" + slotInfo.userInfo.iFightPower + "[-]";
            InitTime();

            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + slotInfo.userInfo.iOccupation, m_spHeadIcon, delegate(UIAtlas atlas, UISprite sp) 
            {
               sp.MakePixelPerfect();
           });
        }
    }

    /// <summary>
    /// Lights the first num hearts. With num = 2, hearts 0 and 1 show and hearts 2 to 5 hide; any
    /// num at or above the array length lights them all.
    /// </summary>
    protected void InitHeart()
    {
        int num = m_cpData.GetAleadyHelpNum(m_iSlotID);

        for (int i = 0; i < m_objHeart.Length; ++i)
        {
            if (i < num)
            {
                m_objHeart[i].SetActive(true);
            }
            else
            {
                m_objHeart[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// A positive protection time counts down under a red label and calls OnPrectedTimeEnd when it
    /// runs out. Otherwise the remaining occupation time is shown.
    /// </summary>
    protected void InitTime()
    {
        int num = m_cpData.GetSlotLeftProtectTime(m_iSlotID);

        if (num > 0)
        {
            m_lbTimeTip.text = "[ff0000]保护时间:";
            m_cityTime.SetTime(num, false, OnPrectedTimeEnd);
        }
        else
        {
            num = m_cpData.GetSlotLeftTime(m_iSlotID);
            m_lbTimeTip.text = "[633100]占领时间:";
            m_cityTime.SetTime(num, false);
        }
    }

    /// <summary>
    /// When protection ends, the label switches and the countdown restarts from the remaining
    /// occupation time, with no end callback.
    /// </summary>
    protected void OnPrectedTimeEnd()
    {
        m_lbTimeTip.text = "[633100]占领时间:";
        m_cityTime.SetTime(m_cpData.GetSlotLeftTime(m_iSlotID));
    }

    /// <summary>
    /// Called by name from the confirm box in ClickOccupy. It claims the pending award for the
    /// floor and slot recorded in that award.
    /// </summary>
    protected void GetAward()
    {
        CMD_G_TowerSlotAward tsa = TowerAreaData.GetSlotAward();

        TowerAreaData.SlotAwardGetApply(tsa.iFloor,tsa.iSlot);
    }

    /// <summary>
    /// Checks run in this order: a pending award (nonzero dwUserID) blocks with a confirm box; a
    /// protected slot asks to confirm a diamond-paid attack; otherwise a plain occupy request goes
    /// out with mode 0.
    /// </summary>
    protected void ClickOccupy()
    {
        CMD_G_TowerSlotAward tsa = TowerAreaData.GetSlotAward();

        if (tsa.dwUserID != 0)
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, "提示\0您现在有占领获得的奖励未领取，需要领取奖励后才可进行占领\0领取",
                gameObject, "GetAward");
            return;
        }

        int num = m_cpData.GetSlotLeftProtectTime(m_iSlotID);

        if (num > 0)
        {
            // The cost constant is negated for display, so a cost stored as -50 shows as 50.
            string msg = "资源强攻\0该点还在保护时间，消耗 [02F6FE]" + -(TowerAreaData.FOCUS_OCCUPY_COST);

            msg += " [-]钻石进行强攻?";
            // "FucusOccupy" is passed as a method-name string, so renaming that method breaks this
            // confirm box.
            MessageBox.Show(MessageBox.MB.YN, msg, gameObject, "FucusOccupy");
            return;
        }

        TowerAreaData.OccupyApply(m_cpData.iAreaID, m_cpData.iCPID, m_iSlotID, 0);
    }

    protected void ClickGiveup()
    {
        TowerAreaData.GiveupApply(m_cpData.iAreaID, m_cpData.iCPID, m_iSlotID);
    }

    protected void ClickBless()
    {
        TowerAreaData.HelpApply(m_cpData.iAreaID, m_cpData.iCPID, m_iSlotID);
    }

    protected void FucusOccupy()
    {
        // The cost is added to the balance: with 30 diamonds and a cost of -50, 30 + -50 = -20 <
        // 0, so a toast shows and no request is sent.
        if (TownMain.GetMasterInfo().iDiamond + TowerAreaData.FOCUS_OCCUPY_COST < 0)
        {
            Toast.Show("您的钻石不足，请先充值！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // Forced occupation uses mode 2, where ClickOccupy uses 0.
        TowerAreaData.OccupyApply(m_cpData.iAreaID, m_cpData.iCPID, m_iSlotID, 2);
    }
}
