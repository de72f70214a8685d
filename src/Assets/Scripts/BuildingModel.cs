/*
 * Drives the on-screen look and click handling of one city building from the BuildingDataInfo
 * record it fetches by m_iBuildingID. Start links the record back to this component, locates the
 * building's UI holders and effects, then creates the head-state icon and the time slider
 * asynchronously; InitBuilding runs once both exist, placing the building and applying its skin
 * and current state. SetStateSprite maps a BuildingMainState to an Update*Status method that
 * toggles the head icon, time slider, grade label and effects. OnClick gates on VIP and unlock
 * checks, then opens the panel or sends the message for the current state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class BuildingModel : MonoBehaviour
{
    /// <summary>
    /// Overwritten in Start with the numeric building ID and then used in InitBuilding to look up
    /// this building's map node.
    /// </summary>
    public int m_iMapID = 0;
    /// <summary>
    /// Key used in Start to fetch this building's data record from BuildingManager.
    /// </summary>
    public E_BuildingID m_iBuildingID;

    /// <summary>
    /// Set in InitBuilding to the map node position after CityMap.AdjustZ.
    /// </summary>
    public Vector3 m_productPosition;

    /// <summary>
    /// Copied from the data record in Start; SetActivityEffect shows its effect only when this
    /// equals 41.
    /// </summary>
    public int activityEffect = new int();
    /// <summary>
    /// UI中建筑状态提示图片所在物体
    /// </summary>
    GameObject m_objState;
    /// <summary>
    /// UI中建筑生产提示图片所在物体
    /// </summary>
    GameObject m_objTime;

    /// <summary>
    /// 采集或者等级的父类
    /// </summary>
    GameObject m_objCentor;
    /// <summary>
    /// UI中建筑等级提示图片所在物体
    /// </summary>
    GameObject m_objLV;
    /// <summary>
    /// UI中显示建筑外观图片的物体，可改变其中图片作为建筑等级或者其他样式的显示
    /// </summary>
    UISprite m_spBuildingSkin;



    /// <summary>
    /// 建筑状态提示UI
    /// </summary>
    BuildingHeadState m_headState;
    /// <summary>
    /// 采集UI是时间条
    /// </summary>
    TimeSlider m_timeSlider;
    /// <summary>
    /// 建筑等级提示UI是个label
    /// </summary>
    UILabel m_lbGrade;
    /// <summary>
    /// 建筑生产时添加的特效
    /// </summary>
    Transform m_workingEffect;
    /// <summary>
    /// 建筑生产时的烟雾特效
    /// </summary>
    GameObject m_objSmoke;
    /// <summary>
    /// 建筑建造完成后产生的闪烁特效
    /// </summary>
    SpriteShining m_spriteShining;
    /// <summary>
    /// 火
    /// </summary>
    EffectFire m_effectFire;

    /// <summary>
    /// Optional "Wheat" child found by InitWheat; it is toggled only for the 农田 building type.
    /// </summary>
    GameObject m_objwheat;

    /// <summary>
    /// Optional "Effect" child found by InitEffect; it is shown only while the building grade is
    /// above 0.
    /// </summary>
    GameObject m_objEffect;

    /// <summary>
    /// 添加building的transform，并
    /// </summary>
    Transform m_tranself ;
    /// <summary>
    /// 用于记录建筑开始建造时图片放大了第几次
    /// </summary>
    int m_iCreateStep = 0;

    /// <summary>
    /// Holds the BuildingDataInfo for this building and is cast at each use. It stays null when the
    /// ID is unknown, and Start then returns before any other setup, so the other methods assume it
    /// is set.
    /// </summary>
    public object m_buildingData;

    /// <summary>
    /// 开始游戏时
    /// </summary>
    void Awake()
    {
    }
    void Start()
    {
        // This must run first, because every Init and Set method below casts m_buildingData.
        m_buildingData = BuildingManager.GetBuildingData((int)m_iBuildingID);
        if (m_buildingData == null)
        {
            Debug.LogError("no this building id = !" + m_iBuildingID);
            return;
        }
		((BuildingDataInfo)m_buildingData).buildingModel = this;

        // The back-link above lets static helpers such as SDoorUpdateState and ClearAllState reach
        // this component through the data record.
        activityEffect = ((BuildingDataInfo)m_buildingData).activityEffect;
        m_iMapID = (int)m_iBuildingID;

        // InitPanel must come before InitGrade and InitEffect, because it fills m_objLV,
        // m_objCentor and the skin sprite they use.
        InitPanel();
		InitGrade();
		InitWorkingEffect();
		// With true, this only adds the animation when activityEffect is 41; otherwise it does
		// nothing.
		SetActivityEffect(true);//showout
		InitEffect();
		SetShinning(false);
		
		InitWheat();

        // InitBuilding is not called here, because the head and slider are created asynchronously
        // and InitBuilding is deferred until both exist.
        AddChildren();
    }

    void AddChildren()
    {
        // Counts the outstanding async creations. Each callback decrements it, and whichever
        // finishes second sees 0 and calls InitBuilding, so the order in which they complete does
        // not matter.
        int count = 2;
        /*1*/
        BuildingHeadState.Create(m_objState, "bt_kexinjian", true, (go) =>
            {
                m_headState = go.GetComponent<BuildingHeadState>();
                // Clicks on the head icon are routed to this component's OnClick, the same as
                // clicks on the building.
                GlobalMethod.RegistObjectMessage(go, gameObject, "OnClick", UIButtonMessage.Trigger.OnClick);
                SetHead(false);

                count--;
                if (count == 0)
                    InitBuilding();
            });
        /*2*/
        TimeSlider.Create(m_objTime, 1, 1, (go) =>
            {
                m_timeSlider = go.GetComponent<TimeSlider>();
                // Created hidden; a state update shows it later when a timer applies.
                SetTimeSlider(false, 1, 1);

                count--;
                if (count == 0)
                    InitBuilding();
            });
    }

    /// <summary>
    /// 建筑建造完成时图片可切换为半成品状态
    /// </summary>
    void BuildingTimeTicket()
    {
        // Called every second by InvokeRepeating while a grade-0 building is being built. When no
        // time is left it shows image index 3 and stops all Invoke calls on this component.
        if (((BuildingDataInfo)m_buildingData).iUpGradeTimeLeft <= 0)
        {
            ((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, 3);
            CancelInvoke();
            return;
        }
        // Progress from 0 to 1, with the cast avoiding integer division. For example, with
        // iNeedTime 100: 50 s left gives 0.5 and image 0, 30 s left gives 0.7 and image 1, and 10
        // s left gives 0.9 and image 2.
        float fScale = 1 - (float)((BuildingDataInfo)m_buildingData).iUpGradeTimeLeft / (((BuildingDataInfo)m_buildingData).InfoBuildingUpgrade.iNeedTime);
        if (fScale < 0.6f )
        {
            // m_iCreateStep keeps the atlas from being requested again every tick while the
            // progress stays in the same band.
            if (m_iCreateStep != 1)
            {
                ((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, 0);
                m_iCreateStep = 1;
            }
        }
        else if (fScale < 0.8f )
        {
            if (m_iCreateStep != 2)
            {
                ((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, 1);
                m_iCreateStep = 2;
            }
        }
        else
        {
            if (m_iCreateStep != 3)
            {
                ((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, 2);
                m_iCreateStep = 3;
            }
        }
    }

    /// <summary>
    /// 点击空闲建筑状态
    /// </summary>
    protected virtual void ClickWhenFree()
    {
        // Grade 0 means the building is not built yet, so the build panel opens instead of the
        // function panel.
        if (((BuildingDataInfo)m_buildingData).iBuildingGrade == 0)
        {
            BuildingBuildPanel.Create(((BuildingDataInfo)m_buildingData).iBuildingID);
        }
        else
        {
            BuildingFunctionPanel.Create(((BuildingDataInfo)m_buildingData).iBuildingID);
        }
        // Runs after either panel is opened.
        WorkerMain.RecoverWorker((int)m_iBuildingID);
    }
    /// <summary>
    /// 点击可收获建筑状态
    /// </summary>
    protected virtual void ClickWhenCanHarvest()
    {
        E_BuildingType eType = (E_BuildingType)((BuildingDataInfo)m_buildingData).iBuildingType;
        // Only these two types put harvested items into the bag, so a bag slot must be free first;
        // when SearchEmptySlot returns 0, an error toast shows and no harvest message is sent.
        if (eType == E_BuildingType.资源场 || eType == E_BuildingType.洞穴)
        {
            if (MasterItem.SearchEmptySlot(ScriptInfo.ITEM_SLOT_BAG) == 0)
            {
                Toast.Error(GSTR.dictErrorInfo, 4);
                return;
            }
        }
        BuildingManager.SendHavestMsg((int)m_iBuildingID);
        GuidePrompt.RefreshPrompt("收获了!", ((BuildingDataInfo)m_buildingData).iBuildingID);
    }
    /// <summary>
    /// 点击升级时建筑状态
    /// </summary>
    protected virtual void ClickWhenUpgrade()
    {
        UpgradeSpeedPanel.Create((int)m_iBuildingID);
    }
    /// <summary>
    /// 点击生产时建筑状态
    /// </summary>
    protected virtual void ClickWhenProducting()
    {
        ProductSpeedPanel.Create((int)m_iBuildingID);
    }

    protected virtual void ClickWhenEvent()
    {
        // Sends the award request for the stored event index; the visual reset happens later, when
        // the state changes to eEvented.
        EventNetMsg.SendApplyEventAward(((BuildingDataInfo)m_buildingData).iEventIndex, 0, 1);
        GuidePrompt.RefreshPrompt("建筑事件", ((BuildingDataInfo)m_buildingData).iBuildingID);
    }

    /// <summary>
    /// 更新为空闲状态
    /// </summary>
    public virtual void UpdateFreeStatus()
    {
        // The free-icon head is shown only for a product-capable, unlocked, built building of a
        // type other than 民居; the grade label and the "Effect" child follow grade > 0.
        WorkerMain.RecoverWorker((int)m_iBuildingID);
        if ((((BuildingDataInfo)m_buildingData).iBuildingType != (int)E_BuildingType.民居)
            || ((((BuildingDataInfo)m_buildingData).iBuildingType == (int)E_BuildingType.造物主遗迹)))
        {
            if ((((BuildingDataInfo)m_buildingData).bHasProductType) && ((BuildingDataInfo)m_buildingData).BeUnlocked() 
                && (((BuildingDataInfo)m_buildingData).iBuildingGrade >0))
            {
                SetHeadState(true, "bt_kongxian");
            }
        }
        if (((BuildingDataInfo)m_buildingData).iBuildingGrade > 0)
        {
            SetGrade(true);
            SetEffect(true);
        }
        else
        {
            SetGrade(false);
            SetEffect(false);
        }
        // The built 传送门 building derives its head icon and timer from its resource spots instead.
        if (((BuildingDataInfo)m_buildingData).iBuildingType == (int)E_BuildingType.传送门 && ((BuildingDataInfo)m_buildingData).iBuildingGrade > 0)
            DoorUpdateState();
    }

    public void DoorUpdateState()
    {
        // Spot priority is: any idle spot shows the free icon, otherwise any full spot shows the
        // full icon, otherwise the producing spot with the least time left drives the slider. If
        // the list is empty, both are hidden.
        ResourceSpotData fristFreeSpot = null;
        ResourceSpotData lessSpot = null;
        ResourceSpotData fullSpot = null;

        var mySpotList = ResourceSpotData.GetMySpot();
        foreach (var i in mySpotList)
        {
            var spotStatus = i.GetStatus();
            if (spotStatus == ENUM_RES_SPOT_STATUS.SPOT_IDLE)
            {
                fristFreeSpot = i;
            }
            else if (spotStatus == ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING)
            {
                // Keeps the smallest remaining time. For example, spots with 120 s and 45 s left
                // leave lessSpot on the 45 s one.
                if (lessSpot == null || (i.GetProductLeftTime() < lessSpot.GetProductLeftTime()))
                {
                    lessSpot = i;
                }
            }
            else if (spotStatus == ENUM_RES_SPOT_STATUS.SPOT_FULL)
            {
                fullSpot = i;
            }
        }
        if (fristFreeSpot != null)
        {
            SetHeadState(true, "bt_kongxian");
            SetTimeSlider(false);
        }
        else if (fullSpot != null)
        {
            SetHeadState(true, "icon_shiqu");
			SetTimeSlider(false);
        }
        else if (lessSpot != null)
        {
            SetHeadState(false);
            // Only the current value is passed here, so the slider total is the default of 1.
            SetTimeSlider(true, lessSpot.GetProductLeftTime());
        }
        else
        {
            SetHeadState(false);
            SetTimeSlider(false);
        }

		SetWorkerEffect(true);
    }

    public static void SDoorUpdateState()
    {
        // Static entry point for code without a reference to the door model; the model is null
        // until that building's Start has run, and the call is skipped then.
        BuildingModel doorBuildingModel = BuildingManager.GetBuildingData((int)E_BuildingID.传送门).buildingModel;
        if (doorBuildingModel != null) doorBuildingModel.DoorUpdateState();
    }

    /// <summary>
    /// 更新为已收获状态
    /// </summary>
    protected virtual void UpdateHarvestedStatus()
    {
        // The award items pop up at this building's local position from the awardInfo in the data
        // record.
        BuildingGetHarvestAward();
        SetHeadState(false);
        SetWorkerEffect(false);
        if (((BuildingDataInfo)m_buildingData).iBuildingType == (int)E_BuildingType.农田)
        {
            SetWheat(false);
        }
        ((BuildingDataInfo)m_buildingData).SetBuldingFree();//将客户端的状态改为free

    }
    protected virtual void UpdateEventedStatus()
    {
        // Same reset as a harvest but for an event, so the fire effect is removed instead of the
        // wheat.
        BuildingGetHarvestAward();
        SetHeadState(false);
        SetFire(false);
		((BuildingDataInfo)m_buildingData).SetBuldingFree();//将客户端的状态改为free
	}
	protected virtual void UpdateEventTimeoutStatus()
	{
		// A timed-out event gives no award and only clears the icon and the fire.
		SetHeadState(false);
		SetFire(false);
		((BuildingDataInfo)m_buildingData).SetBuldingFree();//将客户端的状态改为free
	}
    /// <summary>
    /// 更新为可收获状态
    /// </summary>
    protected virtual void UpdateHarvestStatus()
    {
        SetTimeSlider(false);
        // The head icon name comes from the data record's strEventIcon.
        SetHeadState(true, (((BuildingDataInfo)m_buildingData).strEventIcon));
        SetWorkerEffect(false);
		// The worker is returned once production has finished and is waiting for harvest.
		WorkerMain.RecoverWorker((int)m_iBuildingID);
        if (((BuildingDataInfo)m_buildingData).iBuildingType == (int)E_BuildingType.农田)
        {
            SetWheat(true);
        }
        SetGrade(true);
    }
    /// <summary>
    /// 更新升级状态
    /// </summary>
    protected virtual void UpdateUpgradingStatus()
    {
        // The slider shows the time left out of the total upgrade time.
        SetTimeSlider(true, ((BuildingDataInfo)m_buildingData).iUpGradeTimeLeft, ((BuildingDataInfo)m_buildingData).InfoBuildingUpgrade.iNeedTime);
        SetShinning(false);
        SetHeadState(false);
        if (((BuildingDataInfo)m_buildingData).iBuildingGrade == 0)//以建造状态建筑
        {
            // Resetting the step to 0 makes the first BuildingTimeTicket call always apply a
            // construction image.
            m_iCreateStep = 0;
            InvokeRepeating("BuildingTimeTicket", 1, 1);//建筑建造过程中根据时间变化状态图片
        }
        SetGrade(true);
    }
    /// <summary>
    /// 更新升级完毕状态
    /// </summary>
    protected virtual void UpdateUpgradedStatus()
    {
        // Grade 1 here means construction has just finished, so the construction ticker is stopped
        // and the real skin is loaded. CancelInvoke without arguments also cancels any pending
        // EndTotemImageEffect.
        if (((BuildingDataInfo)m_buildingData).iBuildingGrade == 1)
        {
            CancelInvoke();
            UpdateAtlas();
        }
        SetTimeSlider(false);
        //特效
        EffectBuildingUpgrade.Create(m_objCentor);

        ((BuildingDataInfo)m_buildingData).SetBuldingFree();
    }
    /// <summary>
    /// 更新生产中状态
    /// </summary>
    protected virtual void UpdateProductingStatus()
    {
        SetHeadState(false);
        // The total time comes from GetTotalProductTime, so the slider shows the remaining share
        // of production.
        SetTimeSlider(true, ((BuildingDataInfo)m_buildingData).iProductTimeLeft, ((BuildingDataInfo)m_buildingData).GetTotalProductTime());
        SetWorkerEffect(true);
        if (((BuildingDataInfo)m_buildingData).iBuildingType == (int)E_BuildingType.农田)
        {
            SetWheat(true);
        }
        SetGrade(true);
    }
    protected virtual void UpdateEventStatus()
    {

        // Shows fire for the IDs listed in CityResourceInfo.m_fireEventID, then shows the event
        // icon.
        SetBuildingEvent(((BuildingDataInfo)m_buildingData).iEventID, ((BuildingDataInfo)m_buildingData).iEventIndex);
        SetGrade(true);
    }

    /// <summary>
    /// 以建筑当前状态区分，点击时会触发相应功能
    /// </summary>
    public void OnClick()
    {
        // A click at the end of a scene drag is ignored, so panning the map does not open panels.
        if(ScenceMoveScript.m_bDrag)
        {
            return;
        }
        // For a building whose mainState value is 0, the VIP check runs only when BeUnlockedVip is
        // true. A building that is not VIP-unlocked never reaches the switch, and a built one gets
        // an explanation from TipExt.
        if ((int)((BuildingDataInfo)m_buildingData).mainState == 0)
        {
            int vipGarde = 0;
            // CheckBuildingOpenOr fills vipGarde with the required VIP level so the toast can name
            // it.
            if (((BuildingDataInfo)m_buildingData).BeUnlockedVip())
            {
                if (!VIPMain.CheckBuildingOpenOr(((BuildingDataInfo)m_buildingData).iBuildingID, ref vipGarde))
                {
                    Toast.Show("需要VIP[ff0000]" + VIPMain.GetVipName(vipGarde) + "[-]才能开启");
                    AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLICKBUILDING);
                    return;
                }
            }
            else
            {
                if (((BuildingDataInfo)m_buildingData).iBuildingGrade > 0)
                    TipExt();
                return;
            }
        }
          AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLICKBUILDING);
        // Marks this building as selected before dispatching on its state.
        BuildingMarkMain.UpdateSelectedBuilding(this);
        switch (((BuildingDataInfo)m_buildingData).mainState)
        {
            case (BuildingMainState.eFree):
                {
                    ClickWhenFree();
                    break;
                }
            case (BuildingMainState.eHavest):
                {
                    ClickWhenCanHarvest();
                    break;
                }
            case (BuildingMainState.eUpGrading):
                {
                    ClickWhenUpgrade();
                    break;
                }
            case (BuildingMainState.eProducting):
                {
                    ClickWhenProducting();
                    break;
                }
            case (BuildingMainState.eEvent):
                {
                    ClickWhenEvent();
                    break;
                }
            default:
                {
                    // States such as eHavested or eUpGraded have no click action and are logged
                    // here.
                    Debug.LogError(((BuildingDataInfo)m_buildingData).mainState);
                    break;
                }
        }
    }
    /// <summary>
    /// Explains why a locked building cannot be entered. 元素塔 and 造物主遗迹 show a guide dialog with
    /// their own conditions, and any other type shows a toast with the master grade required.
    /// </summary>
    void TipExt() {
        var masterInfo = TownMain.GetMasterInfo();
        G_Building dt = ((BuildingDataInfo)m_buildingData).InfoBulding;
        if(dt.iBT == (int)E_BuildingType.元素塔)
        {
            if (masterInfo.iGrade < dt.iMasterGrade)
            {
                string name = "智者";
                string imagePath = "DynamicPrefabs/Bust/bsx_yinshi";
                string cont = "您的实力还没达到" + dt.iMasterGrade + "级，无法进入此幻境，赶紧提升您的实力吧!";

                GuideDialog.Param dlgParam = new GuideDialog.Param();
                dlgParam.dlgList = new List<GuideDialog.Dialog>();
                dlgParam.dlgList.Add(GuideDialog.CreateDialog(name, imagePath, cont));

                GuideDialog.Show(dlgParam);
                return;
            }
        }else if (dt.iBT == (int)E_BuildingType.造物主遗迹)
        {
            G_FunctionOpen fo = new G_FunctionOpen();
            // Reads the function-open entry for type 10 to get the grade at which a team can be
            // joined.
            ScriptInfo.GetFunctionOpenByType(10, ref fo);
            int bossOpenGrade = FightTeamStructs.GetBossOpenGrade();
            // Blocks entry when the master grade is too low, when there is no team data, or when
            // the team grade at index 2 of ClanData.MyData is below the boss open grade.
            if (masterInfo.iGrade < fo.iOpenGrade || ClanData.MyData == null || ((CMD_G_FightTeamBase)ClanData.MyData[2]).iGrade < bossOpenGrade)
            {
                string name = "智者";
                string imagePath = "DynamicPrefabs/Bust/bsx_yinshi";
                string cont = "在你" + fo.iOpenGrade + "级的时候可加入战队，当战队等级达到"+bossOpenGrade+"级即可进入此建筑，赶紧加入战队，提升战队等级吧!";

                GuideDialog.Param dlgParam = new GuideDialog.Param();
                dlgParam.dlgList = new List<GuideDialog.Dialog>();
                dlgParam.dlgList.Add(GuideDialog.CreateDialog(name, imagePath, cont));

                GuideDialog.Show(dlgParam);
                return;
            }
        }else
        if (masterInfo.iGrade < dt.iMasterGrade)
        {
            Toast.Show("需要领主等级达到 [ff0000]" + ((BuildingDataInfo)m_buildingData).InfoBulding.iMasterGrade + "[-] 级开启");
            return;
        }
    }

    /// <summary>
    /// Entry point for state changes. It maps each BuildingMainState to its Update method and logs
    /// any state that is not handled.
    /// </summary>
    public void SetStateSprite(BuildingMainState eState)
    {
        switch (eState)
        {
            case BuildingMainState.eFree:
                UpdateFreeStatus();
                break;
            case BuildingMainState.eHavested:
                UpdateHarvestedStatus();
                break;
            case BuildingMainState.eEvented:
                UpdateEventedStatus();
                break;
			case BuildingMainState.eEventTimeOut:
				UpdateEventTimeoutStatus();
				break;
			case BuildingMainState.eHavest:
                UpdateHarvestStatus();
                break;
            case BuildingMainState.eUpGrading:
                UpdateUpgradingStatus();
                break;
            case BuildingMainState.eUpGraded:
                // The doubled semicolon is an empty statement and has no effect.
                UpdateUpgradedStatus(); ;
                break;
            case BuildingMainState.eProducting:
                UpdateProductingStatus();
                break;
            case BuildingMainState.eEvent:
                UpdateEventStatus();
                break;
            default:
                Debug.LogError(((BuildingDataInfo)m_buildingData).mainState);
                break;
        }
    }

    public void InitBuilding()
    {
        // Needs m_iMapID to match a map node; it runs from AddChildren once the head and slider
        // exist.
        m_productPosition = CityMap.AdjustZ(CityMap.GetNodeByID(m_iMapID).position);
        // The skin is set first, so the state update can then overlay icons on it.
        UpdateAtlas();
        SetStateSprite(((BuildingDataInfo)m_buildingData).mainState);
    }

    public void SetBuildingEvent(int iEventID, int iEventIndex)
    {
        // Fire appears only for event IDs in the fire list; every event shows the event icon.
        if (CityResourceInfo.m_fireEventID.Contains(iEventID))
        {
            SetFire(true);
        }
        SetHeadState( true,((BuildingDataInfo)m_buildingData).strEventIcon);
    }

    private void BuildingGetHarvestAward()
    {
        AwardItem.CreateManyAwardItems(this.transform.localPosition, ((BuildingDataInfo)m_buildingData).awardInfo);
    }
    private void BuildingGetEventAward()
    {
        // Builds the award command from the data record's awardInfo and the saved event index, and
        // opens the award panel after the items pop up.
        AwardItemsInfo awardInfo = ((BuildingDataInfo)m_buildingData).awardInfo;
        AwardItem.CreateManyAwardItems(this.transform.localPosition, ((BuildingDataInfo)m_buildingData).awardInfo);
        CMD_G_AwardEvent award = new CMD_G_AwardEvent();
        award.iAwardID = 0;
        award.iCiviliNum = awardInfo.iCivi;
        award.iFood = awardInfo.iFood;
        award.iGold = awardInfo.iGold;
        award.dwUserID = PlayerInfo.m_dwGameID;
        {
            award.iIndex = ((BuildingDataInfo)m_buildingData).iEventSavedIndex;
        }
        award.iProp1 = awardInfo.iProp1;
        award.iProp2 = awardInfo.iProp2;
        award.et = (int)ENUM_EventType.EVENT_BUILDING;
        EventAwardPanel.Create(award);
    }

    /// <summary>
    /// Selecting adds a SpriteBlink on the skin sprite. Deselecting destroys the SpriteBlink found
    /// on this object and resets the local scale to one.
    /// </summary>
    public void SetBeSelected(bool bSelected)
    {
        if (bSelected)
        {
            SpriteBlink blink = this.gameObject.AddComponent<SpriteBlink>();
            blink.AddSprite(m_spBuildingSkin);
        }
        else
        {
            Destroy(this.GetComponent<SpriteBlink>());
            this.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Typed view of m_buildingData for other classes.
    /// </summary>
    public BuildingDataInfo buildingData
    {
        get { return (BuildingDataInfo)m_buildingData; }
    }
    /// <summary>
    ///  将atlas中图片赋值给建筑大小的图片上
    /// 根据建筑当前等级切换建筑图片（不能根据等级计算是否用atlas中等级图片时建筑等级计算错误，如果建筑被隐藏时，主界面建筑等级和当前等级不一样）
    /// </summary>
    public void UpdateAtlas()
    {
        // Built buildings use their grade's atlas; unbuilt ones show a can-build, VIP-gated or
        // greyed-out look.
        if (((BuildingDataInfo)m_buildingData).iBuildingGrade>0)
        {
			if((E_BuildingType)((BuildingDataInfo)m_buildingData).iBuildingType == E_BuildingType.图腾)
			{
				// The totem shows its CanOpenButton image only when the TotemImage function entry
				// has iTaskID 0 and the master grade reaches fo.iGrade; otherwise it shows the
				// Grade1 image.
				CMD_G_FunctionOpen fo = PlayerData.MyData.GetData<CMD_G_FunctionOpen>(PlayerData.FUNC,(long)MainUI.FUNC.TotemImage);
				CMD_G_MasterData masterData = TownMain.GetMasterInfo();
				if(fo.iTaskID == 0 && masterData.iGrade >= fo.iGrade)
				{
					((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, (int)E_BuildingImageGrade.CanOpenButton);
				}else
				{
					((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, (int)E_BuildingImageGrade.Grade1);
				}
			}else
			{
				((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); });
			}
            
            
        }
        else
        {
            if (((BuildingDataInfo)m_buildingData).BeUnlockedVip())
            {
                // VIP-unlocked but unbuilt: if the player's VIP level allows it, the building can
                // be built; otherwise a VIP placeholder sprite is shown.
                if (VIPMain.CheckBuildingOpenOr(((BuildingDataInfo)m_buildingData).iBuildingID))
                {
                    SetCanBuild();
                }
                else
                {
                    SetVIPCanBuild();
                }
            }
            else
            {
                // Not unlocked: the atlas is cleared and every overlay is hidden.
                SetSkin(null, new Color32(140, 140, 140, 255));
                ClearState();
            }
            
        }
    }

    private void SetHeadState(bool bActive,string strIcon = "", bool bHideBack = false)
    {
        SetHead(bActive, strIcon, bHideBack);
    }

    public void SetCanBuild()
    {
        // Shows the head icon with its background hidden, loads atlas image index 1 and starts the
        // shine.
        SetHeadState(true, "bt_kexinjian", true);
        ((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) => { SetSkin((UIAtlas)atlas, Color.white); }, 1);//可建状态
        SetShinning(true);
		SetGrade(true);
	}
    public void SetVIPCanBuild()
    {
        SetHeadState(false);
        SetGrade(false);
		// Loads the TownItem UI atlas into the skin sprite and sets a fixed sprite name, sized to
		// its pixels.
		AssetBundleLoader.LoadAtlas("Atlas/UI/TownItem", m_spBuildingSkin, (atlas, sp) => {
			sp.spriteName = "mupaijianzq";
			sp.MakePixelPerfect();
			sp.color = Color.white;
		});
	}

    private void ClearState()
    {
        // Hides every overlay. The wheat is touched only for the 农田 type because other buildings
        // have no wheat child.
        SetHead(false);
        SetTimeSlider(false, 1,1);
        SetGrade(false);
        SetFire(false);
        if(((BuildingDataInfo)m_buildingData).iBuildingType == (int)E_BuildingType.农田)
        {
            SetWheat(false);
        }
    }

    public static void ClearAllState()
    {
        // Static helper that clears the overlays of every building with a live model.
        foreach (BuildingDataInfo i in BuildingManager.buildingDataList.Values)
        {
            if (i.buildingModel != null)
            {
                i.buildingModel.ClearState();
            }
        }
    }

    private void InitEffect()
    {
        // The "Effect" child is optional; when it is missing, SetEffect does nothing.
        Transform effect = transform.FindChild("Effect");
        if (effect != null)
        {
            m_objEffect = effect.gameObject;
        }
    }

    private void SetEffect(bool bActive)
    {
        // SetActive is called only when the state actually changes.
        if (m_objEffect != null && m_objEffect.activeSelf != bActive) m_objEffect.SetActive(bActive);
    }

    /// <summary>
    /// 设置生产特效（放在建筑父类是因为特效位置是单个物体）
    /// </summary>
    private void InitWorkingEffect()
    {
        if (m_workingEffect == null)
        {
            // The "WorkingEffect" child may be missing; SetWorkerEffect then has no effect.
            m_workingEffect = transform.FindChild("WorkingEffect");
            SetWorkerEffect(false);
        }
    }

    public void SetActivityEffect(bool flag = true) {
        // The child is looked up before the branch, so passing false removes an "ActivityEffect"
        // object created by an earlier call with true.
        Transform tf = transform.FindChild("ActivityEffect");
        if (flag) {
            if (activityEffect == 41) {
                GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_4002", "4002_", false, 1, "ActivityEffect");
            }
        }
        else {
            if (tf != null) {
                Destroy(tf.gameObject);
            }
        }
    }

    private void SetWorkerEffect(bool bActive)
    {
        if (m_workingEffect != null && m_workingEffect.gameObject.activeSelf != bActive)
        {
            m_workingEffect.gameObject.SetActive(bActive);
        }
    }

    private void InitGrade()
    {
        // Expects m_objLV, which InitPanel sets, to contain "NameLv/lbGrade"; a missing child
        // throws here.
        GameObject objState = m_objLV.transform.FindChild("NameLv").gameObject;
        objState.name = "NameLv";
        objState.transform.localPosition = new Vector3(0f, 0f, -1f);
        m_lbGrade = m_objLV.transform.FindChild("NameLv/lbGrade").GetComponent<UILabel>();
        SetGrade(false);
    }
    /// <summary>
    /// 判断建筑是否已经达到最大等级切换名字
    /// </summary>
    private void SetGrade(bool bActive)
    {
        // m_objLV is null until InitPanel runs.
        if (m_objLV == null) return;
        if (bActive != m_objLV.activeSelf) m_objLV.SetActive(bActive);
        if (bActive)
        {
            // A maximum-grade building at grade 1 hides the label instead of showing a number.
            if (((BuildingDataInfo)m_buildingData).bMaxGrade && ((BuildingDataInfo)m_buildingData).iBuildingGrade == 1)
            {
                m_objLV.SetActive(false);
            }
            else
            {
                // The grade is padded to three characters, so grade 5 becomes "  5".
                m_lbGrade.text = (((BuildingDataInfo)m_buildingData).iBuildingGrade).ToString().PadLeft(3, ' ');
            }
        }
    }

    private void InitPanel()
    {
        m_tranself  = transform;
        // The UI holder is found by this GameObject's name under the grandparent's "PanelUI
        // Building", so the names must match.
        Transform tran_UI = m_tranself.parent.parent.FindChild("PanelUI Building/" + name);
        Vector3 pos = m_tranself.localPosition;
        if (m_iBuildingID != E_BuildingID.农田 && m_iBuildingID != E_BuildingID.农田2 && m_iBuildingID != E_BuildingID.农田3
            && m_iBuildingID != E_BuildingID.农田4)
        {
            // Only non-farmland buildings have their Z adjusted by CityMap. pos was read before
            // the adjustment, so the UI copy gets the original X and Y with Z 0.
            m_tranself.localPosition = CityMap.AdjustZ(pos);
        }
        pos.z = 0;
        tran_UI.localPosition = pos;

        m_objCentor = tran_UI.FindChild("Centor").gameObject;
        m_objState = tran_UI.FindChild("Head").gameObject;
        m_objTime = tran_UI.FindChild("Time").gameObject;
        m_objLV = tran_UI.FindChild("LV").gameObject;

        // The "Colliders" child scales the whole building to 1.1 when pressed, over 0.05 s.
        UIButtonScale uiBtnScale = m_tranself.FindChild("Colliders").gameObject.AddComponent<UIButtonScale>();
        uiBtnScale.hover = Vector3.one;
        uiBtnScale.pressed = new Vector3(1.1f, 1.1f, 1f);
        uiBtnScale.duration = 0.05f;
        uiBtnScale.tweenTarget = m_tranself;
        m_spBuildingSkin = (m_tranself.FindChild("Skin/Sprite")).GetComponent<UISprite>();
        // The skin starts without an atlas until UpdateAtlas sets one.
        m_spBuildingSkin.atlas = null;
    }

    /// <summary>
    /// 设置进度时间条
    /// </summary>
	private void InitTimeSlider()
		{
			// Creates the slider only if none exists, hidden.
			if (m_timeSlider == null)
			{
				TimeSlider.Create(m_objTime, 1, 1, (go) =>
				{
					m_timeSlider = go.GetComponent<TimeSlider>();
					SetTimeSlider(false);
				});
			}
		}

		private void SetTimeSlider(bool bActive, int iCur = 1, int iTotal = 1)
		{
			// The slider is null until its async creation finishes, so calls made before that are
			// ignored.
			if (m_timeSlider == null) return;
			// The value is updated only when the slider is shown; hiding it leaves the old value.
			if (bActive) m_timeSlider.SetValue(iCur, iTotal);
			if (m_timeSlider.gameObject.activeSelf != bActive) m_timeSlider.gameObject.SetActive(bActive);
		}
    /// <summary>
    /// 切换状态图片
    /// </summary>
		private void InitHead()
		{
        // Creates the head icon only if none exists, wires its click to OnClick and hides it.
        if(m_headState == null)
        {
            BuildingHeadState.Create(m_objState, "bt_kexinjian", true, (go) =>
            {
                m_headState = go.GetComponent<BuildingHeadState>();
                GlobalMethod.RegistObjectMessage(go, gameObject, "OnClick", UIButtonMessage.Trigger.OnClick);
                SetHead(false);
            });
        }
		}

		private void SetHead(bool bActive,string strIcon = "", bool bHideBack = false)
		{
        // The head is null until its async creation completes, so calls made before that are
        // ignored.
        if(m_headState == null)
        {
            return;
        }
			if(bActive != m_headState.gameObject.activeSelf) m_headState.gameObject.SetActive(bActive);
			// The icon and background are re-initialised each time the head is shown.
			if (bActive) m_headState.Init(strIcon, bHideBack);
		}

		private void SetSkin(UIAtlas atlas, Color cColor)
		{
        // The atlas is reassigned and resized only when it changes, so repeated calls with the
        // same atlas keep the current size. A null atlas clears the sprite, and the color is
        // applied only when an atlas is set.
        if(m_spBuildingSkin.atlas != atlas)
        {
            m_spBuildingSkin.atlas = atlas;
            if (atlas != null) m_spBuildingSkin.MakePixelPerfect();
        }
        if (atlas != null) m_spBuildingSkin.color = cColor;
		}

		private void SetShinning(bool bActive)
		{
        if(bActive)
        {
            // Only one shine is created. It blends the current skin atlas with image index 5,
            // which is loaded asynchronously.
            if (m_spriteShining == null)
            {
                ((BuildingDataInfo)m_buildingData).GetBuildingAtlas((atlas) =>
                {
                    m_spriteShining = SpriteShining.StartShining(m_spBuildingSkin.gameObject, m_spBuildingSkin.atlas,
                        (UIAtlas)atlas);
                }, 5);
            }
        }else
        {
        if(m_spriteShining != null)
        {
            // Destroys the SpriteShining component, so that SetShinning(true) can create a new
            // one.
            Destroy(m_spriteShining);
            m_spriteShining = null;
        }
        }
		}

		private void SetFire(bool bActive)
		{
        if (bActive)
        {
            // The fire is created asynchronously under m_objCentor; its reference is stored in the
            // callback.
            if (m_effectFire == null)
            {
                EffectFire.BuildingCreateFire(5, m_objCentor.transform, (go) =>
                {
                    m_effectFire = go.GetComponent<EffectFire>();
                });
            }
        }
        else
        {
            if(m_effectFire != null)
            {
                // Destroys the whole fire object, not just its component.
                Destroy(m_effectFire.gameObject);
                m_effectFire = null;
            }
        }
		}

    private void SetWheat(bool bActive)
    {
        if (m_objwheat != null)
        {
            m_objwheat.SetActive(bActive);
        }
    }

    private void InitWheat()
    {
        if (m_objwheat == null)
        {
            // Only farmland prefabs are expected to have a "Wheat" child; when it is missing,
            // SetWheat does nothing.
            Transform ttt = transform.FindChild("Wheat");
            if (ttt != null)
            {
                m_objwheat = ttt.gameObject;
                SetWheat(false);
            }
        }
    }
    /// <summary>
    /// 图腾使用后产生闪烁特效
    /// </summary>
    public void StartTotemImageEffect()
    {
        // Plays the upgrade effect and the shine; after 3 seconds EndTotemImageEffect stops the
        // shine and re-evaluates the totem image through UpdateAtlas.
        EffectBuildingUpgrade.Create(m_objCentor);
        SetShinning(true);
        Invoke("EndTotemImageEffect", 3f);
    }
    private void EndTotemImageEffect()
    {
        // UpdateAtlas runs after the shine stops, so the skin matches the current function-open
        // state.
        SetShinning(false);
        UpdateAtlas();
    }
}
