/*
 * Draws one treasure-chest cell of the accumulated charge or consume panel: its threshold, a
 * progress slider and a chest sprite for the activity's completion state. One static field, m_old,
 * shared by every cell, holds the selected cell. A click moves the selection, redraws the old and
 * the new cell, and tells AccumulateChargePanel to show this activity's rewards. Create loads the
 * cell prefab under a parent and passes the activity data along.
 */
using UnityEngine;

public class AccumulateActivityItem : MonoBehaviour
{
    public UISprite m_spIcon;
    public UISlider m_slider;
    public UISprite m_sliderBG;
    public Number m_number;
    public GameObject m_objArrowUp;

    ActivitiesData m_aData;    // 玩家活动数据

    public ActivitiesData aData { get { return m_aData; } }

    void Ready(System.Object param)
    {
        ActivitiesData kind = (ActivitiesData)param;
        // The object is named by its ID padded to 8 digits, so ID 42 becomes "00000042" and string
        // order matches ID order.
        name = kind.GetID().ToString().PadLeft(8, '0');
        Init(kind);
    }

    // Use this for initialization
    void Start()
    {
    }

    // 工厂方法
    static public void Create(ActivitiesData aData, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/AccumulateActivityItem", aData, onFinish);
    }

    public void Init(ActivitiesData aData)
    {
        m_aData = aData;
        UpdateDis();
    }

    // 更新物品显示状态
    static AccumulateActivityItem m_old = null;
    public void UpdateDis()
    {
        G_ActiveEventData data = m_aData.GetData();
        switch (data.iType)
        {
            case (int)ENUM_ActiveType.ACTIVE_TYPE_CHARGE:
                m_sliderBG.spriteName = "win_zijindutiao1";
                break;
            case (int)ENUM_ActiveType.ACTIVE_TYPE_CONSUME:
                m_sliderBG.spriteName = "win_qingjindutuao1";
                break;
            default:
                Debug.LogError("not surpot type = " + data.iType);
                break;
        }
        m_number.SetValue(GlobalMethod.FormatValue(data.iProperty1));
        SetIcon();
    }

    // 设置已领取的状态
    private void SetRecivedStatus()
    {
        m_spIcon.spriteName = "icon_baoxiang2";
        m_slider.sliderValue = 1f;
    }

    private void SetUnCompleteStatus(float fValue)
    {
        // Only the selected cell gets the highlighted chest sprite.
        if (m_old == this)
        {
            m_spIcon.spriteName = "icon_baoxiangxuanzhog";
        }
        else
        {
            m_spIcon.spriteName = "icon_baoxiang1";
        }
        m_slider.sliderValue = fValue;
    }

    private void SetUnOpenStatus()
    {
        m_spIcon.spriteName = "icon_baoxiang3";
        m_slider.sliderValue = 0f;
    }

    private void SetIcon()
    {
        G_ActiveEventData data = m_aData.GetData();
        switch (m_aData.GetCompeleteState())
        {
            case (int)ENUM_ActiveStatus.ACTIVE_RECEVED:
                SetRecivedStatus();
                break;
            case (int)ENUM_ActiveStatus.ACTIVE_COMPLETED:
                SetUnCompleteStatus(1);
                break;
            case (int)ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
                // fProperty2, cast to int, holds the ID of a linked activity, and 0 means none. A
                // threshold of 0 counts as full progress. Example: progress 300 toward 1000 gives
                // 0.3.
                int iNextID = (int)data.fProperty2;
                float fValue = 1f;
                if (data.iProperty1 != 0)
                {
                    fValue = (float)m_aData.GetProgress() / (float)data.iProperty1;
                }
                if (iNextID == 0)
                {
                    SetUnCompleteStatus(fValue);
                }
                else
                {
                    ActivitiesData aNData = null;
                    ActivitiesData.TryGetData(iNextID, out aNData);
                    // While the linked activity is not yet received, this chest shows as unopened
                    // with an empty slider. Once it is, real progress shows.
                    if (aNData.GetCompeleteState() != (int)ENUM_ActiveStatus.ACTIVE_RECEVED)
                    {
                        SetUnOpenStatus();
                    }
                    else
                    {
                        SetUnCompleteStatus(fValue);
                    }
                }
                break;
        }
        // The arrow shows only on the selected cell.
        m_objArrowUp.SetActive(m_old == this);
    }

    public void OnClick()
    {
        if (m_old == this)
        {
            return;
        }
        // The old cell is redrawn after m_old moves, so it loses its highlight, and then this cell
        // gains it.
        AccumulateActivityItem temp = m_old;
        m_old = this;
        if (temp != null)
        {
            temp.SetIcon();
        }
        SetIcon();
        AccumulateChargePanel.SetSelect(m_aData);
    }
}
