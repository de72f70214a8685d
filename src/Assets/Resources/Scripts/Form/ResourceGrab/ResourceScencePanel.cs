/*
 * Window for one scene of a resource region, showing spot items, a checkbox row for the region's
 * scenes, left and right scene buttons, a popup of the team's own spots and the activity timer.
 * Create and ReCreate choose the scene and refuse entry when there is no scene or no open spot.
 * ChangeScence tells the server, stores the scene as current and in the static m_oldScenceData,
 * then redraws. That static value lets a later argument-free Create return to the last viewed
 * scene.
 */
using UnityEngine;

public class ResourceScencePanel : BaseResourceGrabPanel {

    const int MAX_SPOT_COUNT_PER_SCENCE = 10;
    public UILabel m_lbRegionName;
    public GameObject m_btToLeft;
    public GameObject m_btToRight;
    public MyPopupList m_btMySpot;
    public GameObject m_btRegionMap;
    public GameObject m_btDesc;
	public GameObject m_spotsList;

    public UILabel m_lbTimeTip;
    public CityTime m_cityTime;
    ResourceScenceData m_scenceData;
    /// <summary>
    /// ExecInitSpots fills these by position: the n-th spot the scene map yields uses item n and
    /// parent n.
    /// </summary>
    public SpotItem[] m_spotItemList = new SpotItem[MAX_SPOT_COUNT_PER_SCENCE];
    public GameObject[] m_spotParent = new GameObject[MAX_SPOT_COUNT_PER_SCENCE];

    public static ResourceScenceData m_oldScenceData = null;
    public CheckboxControl m_boxControl;

    /// <summary>
    /// A null argument falls back to the last viewed scene, or else to the first scene of the first
    /// region. When there is no region, the scene stays null and only a toast is shown.
    /// </summary>
    public static void Create(ResourceScenceData scenceData = null)
    {
        if (scenceData == null)
        {
            ResourceRegionData regionData = ResourceRegionData.GetFirstRegion();
            if (regionData == null)
            {
                scenceData = null;
                m_oldScenceData = null;
            }
            else
            {
                scenceData = (m_oldScenceData != null) ? m_oldScenceData : regionData.GetFirstScence();
            }

        }
        if (scenceData == null)
        {
            Toast.Show("您需要在一个战队中才能进入资源区！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        // Entry also needs at least one open spot.
        if (ResourceSpotData.GetOpenDic().Count <= 0)
        {
            Toast.Show("开启的矿点数为0，无法进入！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        // ChangeScence runs inside the load callback, so it sees the created window's component.
        MasterWnd.Create("ResourceGrab/ResourceScencePanel", null, delegate(GameObject go)
        {
            ResourceScencePanel rsp = go.GetComponent<ResourceScencePanel>();
            rsp.ChangeScence(scenceData);
        });
    }
    // Use this for initialization
    void Awake()
    {
        GlobalMethod.RegistObjectMessage(m_btToLeft, gameObject, "ClickToLeft", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btToRight, gameObject, "ClickToRight", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRegionMap, gameObject, "ClickRegionMap", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btDesc, gameObject,"ClickDesc", UIButtonMessage.Trigger.OnClick,true);
        InitMySpotBt();
    }
    /// <summary>
    /// Sets the popup to open upward, with InitBeforeClick filling its items just before it opens
    /// and ClickPopBt handling a pick.
    /// </summary>
    void InitMySpotBt()
    {
        m_btMySpot.m_eType = MyPopupList.E_Type.eUp;
        m_btMySpot.m_clickFun = ClickPopBt;
        m_btMySpot.m_initFun = InitBeforeClick;
        m_btMySpot.m_prefabPath = "DynamicPrefabs/ResourceGrab/ButtonSpot";
        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, delegate(UIAtlas atlas, UISprite sp)
        {
            m_btMySpot.m_atlas = atlas;
        });
        m_btMySpot.m_bgName = "win_tangkuang";
    }

    /// <summary>
    /// Redraws the spots, region title, checkbox row and arrow buttons. Scene indexes are 1-based:
    /// index 1 hides the left arrow, and an index equal to the scene count hides the right one, so
    /// a one-scene region hides both.
    /// </summary>
    public override void UpdateDisPlayIn()
    {
        InitSpots();
        ResourceRegionData regionData = m_scenceData.GetRegionData();
        m_lbRegionName.text = "[fff2c5]" + regionData.GetName() + "(LV." + regionData.GetOpenGrade() + ")[-]";
        
        int iIndex = m_scenceData.GetIndex();
        int iMax = regionData.GetScenceCount();
        // There is one box per scene in the region, and the current scene's box is checked.
        m_boxControl.CreateBox(iMax);
        m_boxControl.SetCheckbox(iIndex);
        if (iIndex == iMax)
        {
            m_btToRight.SetActive(false);
        }
        else
        {
            m_btToRight.SetActive(true);
        }
        if (iIndex == 1)
        {
            m_btToLeft.SetActive(false);
        }
        else
        {
            m_btToLeft.SetActive(true);
        }
        SetTimeStatus(ResourceSpotData.GetActivityStatus(), ResourceSpotData.GetActivityTime());
    }
    /// <summary>
    /// Open shows a countdown to the activity's end, waiting shows the next start time as text, and
    /// closed shows a fixed message. Any other status leaves both widgets as they were.
    /// </summary>
    void SetTimeStatus(ENUM_SpotActivityStatus eStatus, int iTime)
    {
        if (eStatus == ENUM_SpotActivityStatus.eOpen)
        {
            m_lbTimeTip.text = "活动结束时间 ";
            m_cityTime.gameObject.SetActive(true);
            m_cityTime.SetTime(iTime, false, null);
        }
        else if (eStatus == ENUM_SpotActivityStatus.eWaiting)
        {
            m_lbTimeTip.text = "下次活动时间 " + CityTime.CalcuTime(iTime);
            m_cityTime.gameObject.SetActive(false);
        }
        else if (eStatus == ENUM_SpotActivityStatus.eClose)
        {
            m_lbTimeTip.text = "本次活动已结束";
            m_cityTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The apply message is sent first, then m_scenceData is set before UpdateDisPlayIn reads it.
    /// </summary>
    public void ChangeScence(ResourceScenceData scenceData)
    {
        ResourceGrabNetMsg.SendScenceApply(scenceData.GetRegionData().GetRegionID(), scenceData.GetID());
        m_scenceData = scenceData;
        m_oldScenceData = scenceData;
        UpdateDisPlayIn();
    }

    /// <summary>
    /// Assigns spots to slots in map order, starting at slot 0. An empty slot gets a new SpotItem
    /// under its parent, which receives the data through Ready; an existing item is reset with
    /// Init.
    /// </summary>
    void ExecInitSpots()
    {
        XMap<int, object> spotDataList = m_scenceData.GetSpotsData();
        int iIndex = 0;
        foreach (ResourceSpotData spotData in spotDataList.Values)
        {
            int iIndex1 = iIndex;
            if (m_spotItemList[iIndex] == null)
            {
                m_spotItemList[iIndex1] = AssetBundleLoader.AddChild(
                    "DynamicPrefabs/ResourceGrab/SpotItem", m_spotParent[iIndex1]).
                    GetComponent<SpotItem>();
                m_spotItemList[iIndex1].Ready(spotData);
            }
            else
            {
                m_spotItemList[iIndex1].Init(spotData);
            }
            iIndex++;
        }
    }

    /// <summary>
    /// Slots are filled only inside the callback of the SpotItem prefab load.
    /// </summary>
    void InitSpots()
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/ResourceGrab/SpotItem", delegate(GameObject go)
        {
            ExecInitSpots();
        });
    }

    /// <summary>
    /// spotData is not read; every existing item is refreshed, then the timer.
    /// </summary>
    public void UpdateScence(ResourceSpotData spotData = null)
    {
        foreach (SpotItem spotItem in m_spotItemList)
        {
            if (spotItem != null)
            {
                spotItem.UpdateItem();
            }
        }
        SetTimeStatus(ResourceSpotData.GetActivityStatus(), ResourceSpotData.GetActivityTime());
    }
    /// <summary>
    /// Forwards only when the current MasterWnd window is a scene panel; otherwise the update is
    /// dropped.
    /// </summary>
    public static void UpdateSpot(ResourceSpotData spotData)
    {
        if (null != MasterWnd.Wnd && MasterWnd.Wnd is ResourceScencePanel)
        {
            (MasterWnd.Wnd as ResourceScencePanel).UpdateScence(spotData);
        }
    }

    public void SelectOneSpot(ResourceScenceData scenceData, ResourceSpotData spotData = null)
    {
        ResourceSpotData destData = spotData;
        if (destData == null)
        {
            destData = scenceData.GetFirstSpot();
        }
    }

    public override void UpdateDisplay(object obj)
    {
        UpdateScence(null);
    }
    /// <summary>
    /// Reuses an open scene panel, switching to a different scene or just refreshing the same one.
    /// With no panel open, Create runs with its entry checks.
    /// </summary>
    public static void ReCreate(ResourceScenceData scenceData)
    {
        if (null != MasterWnd.Wnd && MasterWnd.Wnd is ResourceScencePanel)
        {
            ResourceScencePanel scencePanel = MasterWnd.Wnd as ResourceScencePanel;
            if (scencePanel.m_scenceData != scenceData)
            {
                scencePanel.ChangeScence(scenceData);
            }
            else
            {
                scencePanel.UpdateScence(null);
            }
        }
        else
        {
            ResourceScencePanel.Create(scenceData);
        }
    }

    void ClickRegionMap()
    {
        ResourceRegionPanel.Create();
    }
    /// <summary>
    /// Shows the description from active event row 26, or a toast when that lookup returns 0.
    /// </summary>
    void ClickDesc()
    {
        G_ActiveEventType RowData = new G_ActiveEventType();
        if (ScriptInfo.GetActiveEventType(26, ref RowData) == 0)
        {
            Toast.Show("没有活动介绍！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        MessageBox.Show(MessageBox.MB.OK, Converter.RealTrim(RowData.cDescript2), null);
    }
    void ClickToLeft()
    {
		int iIndex = m_scenceData.GetIndex ();
        // Pre-decrement: from index 2 this reads entry 1 of the region's index map, the previous
        // scene. The left arrow is hidden at index 1.
        ResourceScenceData nextScencData = (ResourceScenceData)m_scenceData.GetRegionData().GetScenceDataIndex()[--iIndex];
        ChangeScence(nextScencData);
    }
    void ClickToRight()
    {
        int iIndex = m_scenceData.GetIndex();
        // Pre-increment: from index 2 this reads entry 3, the next scene. The right arrow is
        // hidden at the last index.
        ResourceScenceData nextScencData = (ResourceScenceData)m_scenceData.GetRegionData().GetScenceDataIndex()[++iIndex];
        ChangeScence(nextScencData);
    }
    /// <summary>
    /// Fills the popup with the team's own spots just before it opens, using spot names as labels,
    /// empty sprite names and the spot objects as item keys. When there are none, a toast is shown
    /// and the label array is set to null, so the popup builds no list.
    /// </summary>
    void InitBeforeClick(MyPopupList param)
    {
        //获取我的点
        System.Collections.Generic.List<ResourceSpotData> spotList = ResourceSpotData.GetMySpot();
        if (spotList.Count > 0)
        {
            param.m_itemLableName = new string[spotList.Count] ;
            param.m_itemSpriteName = new string[spotList.Count];
            param.m_itemIndex = new System.Object[spotList.Count];
            for (int ii = 0; ii < spotList.Count; ii++)
            {
                param.m_itemLableName[ii] = Converter.RealTrim(spotList[ii].GetSpotName());
                param.m_itemSpriteName[ii] = Converter.RealTrim("");
                param.m_itemIndex[ii] = spotList[ii];
            }
        }
        else
        {
            Toast.Show("你的战队还没有占领资源点!", null, "DynamicPrefabs/UIToast/Toast");

            param.m_itemLableName = null;
            param.m_itemSpriteName = null;
        }
    }
    /// <summary>
    /// The item key is the spot itself, so the scene holding it is opened through Create.
    /// </summary>
    void ClickPopBt(System.Object iIndex)
    {
        ResourceSpotData spotData = (ResourceSpotData)iIndex;
        ResourceScencePanel.Create(spotData.GetScenceData());
    }

    /// <summary>
    /// After the base exit, the exit message names the scene being left.
    /// </summary>
    public override void OnButtonExit(GameObject go)
    {
        base.OnButtonExit(go);
        ResourceGrabNetMsg.SendOutScence(m_scenceData.GetID());
    }
}
