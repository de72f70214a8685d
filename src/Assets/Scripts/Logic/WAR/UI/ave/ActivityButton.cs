/*
 * Drives one icon button in the activity bar. Create loads the prefab with the activity type as
 * its parameter, and Ready uses that type to name the object by sort ID and call InitButton.
 * UpdateDisPlay picks which ActivitiesData entry is current for the type and stores it in
 * m_curData. It then sets the tip, the timer, the glow effect and the icon to match that entry's
 * state. OnClick and ClickOnlineGift read m_curData to open the matching panel. OnSelect closes
 * the whole button list through ActivityButtonList when focus moves somewhere unrelated.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityButton : MonoBehaviour
{
    public CityTime m_time = null;
    public UISprite m_spIcon = null;
    public UILabel m_lbTip = null;

    /// <summary>
    /// Filled by ActivitiesData.GetDataByType on every InitButton call.
    /// </summary>
    private List<object> m_dataList = new List<object>();
    /// <summary>
    /// The entry the button currently stands for, or null when nothing is running. Null is what
    /// makes the button show the ended tip and refuse clicks.
    /// </summary>
    private ActivitiesData m_curData = null;
    private int m_iActivityType = 0;
    private UISpriteAnimationEx m_effect = null;
    public static void Create(GameObject parent, int iActivityType,AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/ActivityButton", iActivityType,onFinish);
    }

    void Start()
    {

    }

    private void Ready(System.Object param)
    {
        int iActivityType = (int)param;

		G_ActiveEventType baseVal = new G_ActiveEventType();
		ScriptInfo.GetActiveEventType(iActivityType, ref baseVal);

        // Padding the sort ID to six digits, for example 42 to 000042, makes names sort as text in
        // the same order as the numbers.
        name = baseVal.iSortID.ToString().PadLeft(6,'0');

        InitButton(iActivityType);
    }


	void Update () 
    {
	}

    public int GetActType()
    {
        return m_iActivityType;
    }

    /// <summary>
    /// InitButton stores the type before calling UpdateDisPlay because UpdateDisPlay reads
    /// m_iActivityType. ActivityButtonList calls it again to refresh existing buttons.
    /// </summary>
    public void InitButton(int iActivityType)
    {
        m_iActivityType = iActivityType;

        ActivitiesData.GetDataByType(iActivityType, m_dataList);

        UpdateDisPlay();
    }

    public void UpdateDisPlay()
    {
        // Online gift, lottery and server PVE each pick their entry in a special way. Server PVE
        // falls back to the clan PVP entry when it has no current entry of its own. Every other
        // type uses the current entry of its own type.
        if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_ONLINEGIFT)
        {
            m_curData = ActivitiesData.FindCurOnlineGift();
        }
        else if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_LOTTERY)
        {
            m_curData = ActivitiesData.GetFirstDataByType((int)ENUM_ActiveType.ACTIVE_LOTTERY);
        }
        else if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_SERVER_PVE)
        {
            m_curData = ActivitiesData.GetCurDataByType((int)ENUM_ActiveType.ACTIVE_SERVER_PVE);

            if (m_curData == null)
                m_curData = ActivitiesData.GetCurDataByType((int)ENUM_ActiveType.ACTIVE_CLAN_PVP);
        }
        else
        {
            m_curData = ActivitiesData.GetCurDataByType(m_iActivityType);
        }
		
        if (m_curData == null)
        {
            SetTip(true, "已结束");
            SetTime(false);
            SetEffect(false);
            // Returning early leaves the icon sprite unchanged for buttons whose activity has
            // ended.
            return;
        }
        else
        {
            ENUM_ActiveStatus iState = (ENUM_ActiveStatus)m_curData.GetCompeleteState();
            switch (iState)
            {
                case ENUM_ActiveStatus.ACTIVE_COMPLETED:
                    {
                        SetTip(false, string.Empty);
                        SetTime(false);
                        SetEffect(true);
                        break;
                    }
                case ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
                    {
                        SetTip(false, string.Empty);
                        // Only the online gift shows a countdown while it is not yet complete.
                        if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_ONLINEGIFT)
                        {
                            SetTime(true);
                        }
                        else
                        {
                            SetTime(false);
                        }
                        SetEffect(false);
                        break;
                    }
                case ENUM_ActiveStatus.ACTIVE_RECEVED:
                    {
                        // The tip is hidden here, so the given text is not applied.
                        SetTip(false, "已领取");
                        SetTime(false);
                        SetEffect(false);
                        break;
                    }
            }
        }

        // The icon name is looked up by activity type in ACTIVITY_ICON_NAME and cast to string,
        // then the sprite is resized to its native pixel size.
        m_spIcon.spriteName = (string)ActivitiesData.ACTIVITY_ICON_NAME[m_iActivityType];
        m_spIcon.MakePixelPerfect();
    }

    private void OnClick()
    {
        if (m_curData == null)
        {
            Toast.Show("活动暂未开启或已结束！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        switch (m_iActivityType)
        {
            case (int)ENUM_ActiveType.ACTIVE_CDKEY:
                {
                    CDKeyPanel.Create();
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_DISCOUNT:
            case (int)ENUM_ActiveType.ACTIVE_LIMITGIFT:
                {
                    BuyGiftBagPanel.Create(m_iActivityType);
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_PHONEV://手机验证
                {
                    PhoneVerficationPanel.Create();
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_ONLINEGIFT:
                {
                    ClickOnlineGift();
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_VIP:
                {
                    ClickVIP();
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_LOTTERY:
                {
                    LotteryActivitiesPanel.Create();
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_DAILY_LOGIN:
                {
                    CMD_G_DailyLogin data = PlayerData.MyData.GetData<CMD_G_DailyLogin>(PlayerData.SIGNIN);
                    // Opens the daily window while bReward is 0; any other value opens the active
                    // window instead.
                    if (data.bReward == 0)
                    {
                        MasterWnd.CreateNew("WndDaily", null, null);
                    }
                    else
                    {
                        MasterWnd.CreateNew("WndActive", null, null);
                    }
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_CHARGE:
            case (int)ENUM_ActiveType.ACTIVE_SINGLECHARGE:
                {
                    AccumulateChargePanel.Create(m_iActivityType);
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_SERVER_PVE:
                {
                    WndServerClanPvPActivity.Create();
                    break;
                }
            case (int)ENUM_ActiveType.ACTIVE_WISHING:
                {
                    MasterWnd.Create("DragonBall/WndDragonBall", null, null);
                    break;
                }
            default:
                {
                    Debug.LogError("error type ! = " + m_iActivityType);
                    break;
                }
        }
    }

    private void ClickVIP()
    {
        // Non‑VIP players and players at the highest VIP level only get a toast. All other players
        // get the upgrade panel.
        if (false == VIPData.IsVIP())
        {
            Toast.Show("VIP才能参加此活动！", null, "DynamicPrefabs/UIToast/Toast");
        }
        else
        {
            if (VIPData.IsVIPFull())
            {
                Toast.Show("您已是最高等级VIP，无需参加此活动", null, "DynamicPrefabs/UIToast/Toast");
            }
            else
            {
                VIPUpgradePanel.Create();
            }
        }
    }
    private void ClickLimitGift()
    {
    }

    private void ClickOnlineGift()
    {
        if (m_curData == null)
        {
            Toast.Show("没有在线礼包了！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // Not complete shows the gift tip, complete sends the claim request, and already claimed
        // shows a toast. Any other state does nothing.
        ENUM_ActiveStatus iState = (ENUM_ActiveStatus)m_curData.GetCompeleteState();
        switch (iState)
        {
            case ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
                {
                    OnlineGiftBagTip.Show(m_curData);
                    break;
                }
            case ENUM_ActiveStatus.ACTIVE_COMPLETED:
                {
                    ActivitiesNetMsg.SendActiveRequest(m_curData.GetID());
                    break;
                }
            case ENUM_ActiveStatus.ACTIVE_RECEVED:
                {
                    Toast.Show("亲，您已领取过了，别太贪心哦", null, "DynamicPrefabs/UIToast/Toast");
                    break;
                }
        }
    }

    public ActivitiesData GetData()
    {
        return m_curData;
    }

    private void SetEffect(bool bActive)
    {
        if (bActive)
        {
            GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_");
        }
        else
        {
            GlobalMethod.DeleteEffectAnimation(gameObject);
        }
    }

    private void SetTime(bool bActive)
    {
        GameObject   goTime = m_time.gameObject;
        // The active flag is set only when it changes. The remaining time is read from m_curData,
        // so this must only be called with true when m_curData is set.
        if (goTime.activeSelf != bActive)
        {
            goTime.SetActive(bActive);
        }
        if (bActive)
        {
            m_time.SetTime(m_curData.GetCompeletLeftTime());
        }
    }

    private void SetTip(bool bActive, string strTip = "")
    {
        GameObject goTip = m_lbTip.gameObject;
        if (goTip.activeSelf != bActive)
        {
            goTip.SetActive(bActive);
        }
        if (bActive)
        {
            m_lbTip.text = strTip;
        }
    }

    /// <summary>
    /// When the button loses focus, the list stays open if the online gift tip is the current
    /// window, or if the click landed on the drag area, one of its children, or the list itself.
    /// Any other click, including one that hit no box collider, hides the list.
    /// </summary>
    private void OnSelect(bool bSelect)
    {
        if (false == bSelect)
        {
            BoxCollider boxCollider = UICamera.lastHit.collider as BoxCollider;
            if (boxCollider)
            {
                Transform objTarget = boxCollider.transform;
                if (MasterWnd.Wnd is OnlineGiftBagTip
                    || objTarget == ActivityButtonList.GetInstance.m_objDragItem
                    || objTarget.parent == ActivityButtonList.GetInstance.m_objDragItem
                    || objTarget == ActivityButtonList.GetInstance.transform)
                {
                    return;
                }
            }
            ActivityButtonList.ForcusHideButtons();
        }
    }
}
