/*
 * Runs the main activities window: a list of activity types on one side and a content area for the
 * selected type. InitActiveType adds a list item for each type from 1 to 35 that has activities,
 * skipping 21, and selects the type remembered in a static. SetSelectedItem acts by type: the
 * discount type shows the discount goods area, and several types open their own windows and reset
 * the remembered type to 0. Any other type fills the normal panel with description, time and
 * reward items sorted by ID. UpdateDisplay reacts to reward updates by closing the window or
 * selecting the updated activity's type again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ActivitiesMainPanel : MasterWnd
{
    const string WIN_PATH = "Activities/ActivitiesMainPanel";
    public GameObject m_obActivitiesList;
    public UILabel m_lbExplain;          // 说明文本
    public UILabel m_lbTime;             // 活动时间
    public GameObject m_obAwardList;       // 奖励列表
    public BoxCollider m_boxCollider;    // 碰撞器


    // 打折活动的控件
    public GameObject m_nomal;           // 常规活动容器物体
    public GameObject m_goldDiscount;    // 金币打折活动容器物体

    public GameObject m_goldsList;       // 金币活动的物品
    public UILabel m_lbDiscountTime;     // 金币打折的说明文本

    public GameObject m_btEntryShop;     // 进入商城

    int m_iActivityType;
    /// <summary>
    /// Static, so it lasts across window openings. 0 means none, and the first type found is then
    /// chosen.
    /// </summary>
    static int m_iOldActivityType = 0;  //保存上次的活动类型
    // Use this for initialization
    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btEntryShop, gameObject, "ClickEntryShop");
    }

    // 静态方法，生成NGUI窗口
    public static void Create()
    {
        MasterWnd.Create(WIN_PATH, null, delegate(GameObject go)
        {
            ActivitiesMainPanel win = go.GetComponent<ActivitiesMainPanel>();
            win.InitActiveType();
        });
    }

    // 初始化活动类型列表
    private void InitActiveType()
    {
        // Types are checked in rising order, so the default is the lowest type that has
        // activities.
        for (int i = 1; i <= 35; i++)
        {
            if (i == 21)
            {
                // 这个类型是新手引导类型，不要了
                continue;
            }
            if (ActivitiesData.HasTypeActivity(i))   // 活动列表中有此类型活动
            {
                ActivityItem.Create(i, m_obActivitiesList, delegate(GameObject go)
                {
                    GlobalMethod.RegistObjectMessage(go, gameObject, "ClickActivity");
                });
                if (m_iOldActivityType == 0)  // 默认选择第一项
                {
                    m_iOldActivityType = i;
                }

            }
        }
        SetSelectedItem(m_iOldActivityType);
        MarkControl m = m_obActivitiesList.GetComponent<MarkControl>();
        m.SelectedOne(m_iOldActivityType.ToString());
    }

    // 设置选中的条目
    private void SetSelectedItem(int iActivityType)
    {
        m_iActivityType = iActivityType;
        m_iOldActivityType = iActivityType;
        // Types that open their own window set m_iOldActivityType back to 0. Without that,
        // ClickActivity would ignore a second click on the same item, and the next opening of this
        // window would select that type again.
        if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_TYPE_TEMAI)
        {
            SetDiscountPanel();
        }
        else if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_TYPE_MOBILE_CHECK)
        {
            PhoneVerficationPanel.Create();
            m_iOldActivityType = 0;
        }
        else if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_FIRST_CHARGE)
        {
            FirstChargePanel.Create();
            m_iOldActivityType = 0;
        }
        else if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_BUY_GIFT)
        {
            // The gift window opens only when a current activity of that type exists. Otherwise a
            // toast says the activity has ended.
            ActivitiesData aCurData = ActivitiesData.GetCurDataByType(m_iActivityType);
            if (aCurData == null)
            {
                Toast.Show("此活动已结束！");
            }
            else
            {
                BuyGiftBagPanel.Create(m_iActivityType);
            }
            m_iOldActivityType = 0;
        }
        else if (m_iActivityType == (int)ENUM_ActiveType.ACTIVE_LUCK_MONEY)
        {
            LotteryActivitiesPanel.Create();
            m_iOldActivityType = 0;
        }
        else
        {
            SetNomalePanel();
        }
    }

    // 更新打折的面板
    private void UpdateGoodsDiscount(int iType)
    {
        List<System.Object> aDatas = new List<object>();
        ActivitiesData.GetDataByType(iType, aDatas);
        G_ActiveEventData data;
        G_ItemBase itemBase = new G_ItemBase();
        // Clears the goods list, then checks each activity's item ID in iProperty1 against the
        // item table, with a toast for unknown IDs, before MyGrid redoes the layout.
        GlobalMethod.DestroyChildren(m_goldsList.transform);
        foreach (ActivitiesData aData in aDatas)
        {
            data = aData.GetData();
            ScriptInfo.GetItemBase(data.iProperty1, ref itemBase);
            // An iID of 0 after the lookup is taken to mean the item was not found.
            if (itemBase.iID == 0)
            {
                Toast.Show("错误的物品ID = " + data.iProperty1);
            }
        }
        m_goldsList.GetComponent<MyGrid>().SetUpdate();
        G_ActiveEventType typeData = new G_ActiveEventType();
        ScriptInfo.GetActiveEventType(iType, ref typeData);
        if (typeData.iType == 0)
        {
            Toast.Show("错误的活动类型ID =" + iType);
        }
        else
        {
            m_lbDiscountTime.text = Converter.RealTrim(Encoding.UTF8.GetString(typeData.cDescript2));
        }
    }

    public override void UpdateDisplay(System.Object obj)
    {
        if (obj is CMD_G_ActiveEventRewardUpdate)   // 更新奖励信息
        {
            CMD_G_ActiveEventRewardUpdate updateData = (CMD_G_ActiveEventRewardUpdate)obj;
            // An activity ID of 0 means a reward was claimed, and the window closes. Otherwise the
            // updated activity's type is selected again to refresh the view.
            if (updateData.iActiveID == 0) // 领取活动奖励
            {
                OnClose();
            }
            else
            {
                G_ActiveEventData data = new G_ActiveEventData();
                ScriptInfo.GetActiveEvent(updateData.iActiveID, ref data);
                SetSelectedItem(data.iType);
            }
        }
    }

    // 这个方法用于排序

    static int SortTestObj2Compare(System.Object obj1, System.Object obj2)
    {
        // Orders activities by rising ID by subtracting one ID from the other.
        return ((ActivitiesData)obj1).GetID() - ((ActivitiesData)obj2).GetID();
    }
    #region EVENT METHOD
    // 活动列表点击事件
    void ClickActivity(GameObject param)
    {
        ActivityItem temp = param.GetComponent<ActivityItem>();
        // A click on the type already selected does nothing.
        if (temp.GetActivityType() == m_iOldActivityType)
        {
            return;
        }
        SetSelectedItem(temp.GetActivityType());
    }

    private void ClickEntryShop()
    {
        MasterWnd.Create("WndMall", null, null);
    }

    // 设置活动常规面板
    private void SetNomalePanel()
    {
        m_nomal.SetActive(true);
        m_goldDiscount.SetActive(false);
        G_ActiveEventType data = new G_ActiveEventType();
        int iRtn = ScriptInfo.GetActiveEventType(m_iActivityType, ref data);
        if (iRtn != 1)
        {
            Debug.LogError("script error id = " + m_iActivityType);
            return;
        }
        m_lbExplain.text = Converter.RealTrim(Encoding.UTF8.GetString(data.cDescript));
        m_lbTime.text = Converter.RealTrim(Encoding.UTF8.GetString(data.cDescript2));

        // 奖励显示
        GlobalMethod.DestroyChildren(m_obAwardList.transform);
        List<System.Object> activityData = new List<System.Object>();
        ActivitiesData.GetDataByType(m_iActivityType, activityData);
        // Sorted by ID, so award items get indexes in ID order, starting at 1.
        activityData.Sort(SortTestObj2Compare);

        //生成子节点 
        int iY = 0;
        int iIndex = 0;
        foreach (ActivitiesData aData in activityData)
        {
            iIndex += 1;
            ActivityAwardItem.CreateItem(iIndex, aData, m_obAwardList, delegate(GameObject go)
            {
                ActivityAwardItem script = go.GetComponent<ActivityAwardItem>();
                go.transform.localPosition = new Vector3(0, iY, 0);
                iY -= script.GetWindowHeight() + 10;
            });
        }

        // 边界碰撞体
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_boxCollider.transform);
        m_boxCollider.size = bounds.size;
        m_boxCollider.center = new Vector3(0f, -bounds.size.y / 2.0f, 0f);  // 控制拖动位置
        m_boxCollider.center = bounds.center;                               // 控制内容居中
    }

    // 设置折扣面板
    private void SetDiscountPanel()
    {
        m_nomal.SetActive(false);
        m_goldDiscount.SetActive(true);
        UpdateGoodsDiscount(m_iActivityType);
    }
    #endregion

}
