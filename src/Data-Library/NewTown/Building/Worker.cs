/*
 * Drives a town worker through a two-level state machine: the main state says what the worker is
 * doing, and the sub-state says how far that job has got. MoveEnd, an override of the base class,
 * advances the state after each step, usually eRun, then eAdjust, then the work animation.
 * CompleteWork, CancelEventToWorker and the event methods switch jobs from outside, saving
 * interrupted work or events with WorkerMain. Workers are loaded through AssetBundleLoader by
 * CreateWorker, and Ready positions each one and adds it to WorkerMain.m_createdWorker.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class Worker : CityObject
{
    public GameObject m_effectAir;           // 采矿镐动画
    public HeadState m_headState;               // 头顶上的状态

    /// <summary>
    /// Passed to ChangeAnimation when MoveEnd replays an event animation.
    /// </summary>
    public int m_iLazyFBS = 10;

    public int m_iKaizaoFBS = 10;               // 铁匠铺 (开造)
    public int m_iDigFBS = 10;                  // 矿场 (挖矿)
    public int m_iCutFBS = 10;                 // 伐木场和宠物房 (伐木)
    public int m_iBuildFBS = 10;                // 建造 (建造)

    // 各种动画
    public string m_strKaizao = string.Empty;             
    public string m_strDig = string.Empty;                
    public string m_strCut = string.Empty;                 
    public string m_strBuild = string.Empty;                

    /// <summary>
    /// Holds the per-worker state read by MoveEnd and OnClick: main and sub state, target building,
    /// event ID, event index, award choice and icon text.
    /// </summary>
    private WorkerInfo m_workerInfo = new WorkerInfo();

    // 任务等级扣掉的数量
    public const int WORKER_TASK_LEVEL_FLAG = 10;

    /// <summary>
    /// RecvEvent chooses the worker's animation from this map by event ID.
    /// </summary>
    public static XMap<int, string> m_eventAndAnimation = new XMap<int, string>()
    {
        {101,"ro_hungry"}, { 102, "ro_sleep_zhengmian"}, {103, "ro_hungry"},
    };

    protected override void MoveEnd()
    {
        switch (m_workerInfo.mainState)
        {
            // An idle worker hands control back to BaseAI on every arrival.
            case E_WorkerMainState.eNoJob:
                {
                    BaseAI();
                }
                break;
            case E_WorkerMainState.eCreateBuild:
                {
                    LogicCreateBuild();
                }
                break;
            case E_WorkerMainState.eEvent:
                {
                    // An event keeps the worker in place and plays the animation named by the
                    // stored event icon text.
                    m_workerInfo.subState = E_WorkerSubState.eNon;
                    ChangeAnimation(m_workerInfo.strEventIcon, m_iLazyFBS, 0);
                }
                break;
            // The nested eRun and eAdjust cases are the same walk for every production state:
            // reaching the building's tile starts an adjust move to its production point, and
            // reaching that point starts the state's work animation. eProductWood and eTrainPet
            // both use the cut animation.
            case E_WorkerMainState.eProductOre:
                {
                    switch (m_workerInfo.subState)
                    {
                        case E_WorkerSubState.eRun:
                            {
                                m_workerInfo.subState = E_WorkerSubState.eAdjust;                             
                                BaseAdjustMove(m_workerInfo.building.m_productPosition);                               
                            }
                            break;
                        case E_WorkerSubState.eAdjust:
                            {
                                m_workerInfo.subState = E_WorkerSubState.eProduct;                               
                                ChangeAnimation(m_strKaizao, m_iKaizaoFBS, 0);
                            }
                            break;
                        // Any other sub-state on arrival is logged as an error, and the worker is
                        // left where it is.
                        default:
                            Debug.LogError(m_workerInfo.subState);
                            break;
                    }
                }
                break;
            case E_WorkerMainState.eProductStone:
                {
                    switch (m_workerInfo.subState)
                    {
                        case E_WorkerSubState.eRun:
                            {                               
                                m_workerInfo.subState = E_WorkerSubState.eAdjust;                               
                                BaseAdjustMove(m_workerInfo.building.m_productPosition);                               
                            }
                            break;
                        case E_WorkerSubState.eAdjust:
                            {                             
                                m_workerInfo.subState = E_WorkerSubState.eProduct;
                                ChangeAnimation(m_strDig, m_iDigFBS, 0);                                
                            }
                            break;
                        default:
                            Debug.LogError(m_workerInfo.subState);
                            break;
                    }
                }
                break;

            case E_WorkerMainState.eProductWood:
                {
                    switch (m_workerInfo.subState)
                    {
                        case E_WorkerSubState.eRun:
                            {
                                m_workerInfo.subState = E_WorkerSubState.eAdjust;                             
                                BaseAdjustMove(m_workerInfo.building.m_productPosition);
                            }
                            break;
                        case E_WorkerSubState.eAdjust:
                            {
                                m_workerInfo.subState = E_WorkerSubState.eProduct;
                                ChangeAnimation(m_strCut, m_iCutFBS, 0);                          
                            }
                            break;
                        default:
                            Debug.LogError("err");
                            break;
                    }
                }
                break;

            case E_WorkerMainState.eTrainPet:
                {
                    switch (m_workerInfo.subState)
                    {
                        case E_WorkerSubState.eRun:
                            {
                                m_workerInfo.subState = E_WorkerSubState.eAdjust;                              
                                BaseAdjustMove(m_workerInfo.building.m_productPosition);
                            }
                            break;
                        case E_WorkerSubState.eAdjust:
                            {
                                m_workerInfo.subState = E_WorkerSubState.eProduct;
                                ChangeAnimation(m_strCut, m_iCutFBS, 0);
                            }
                            break;
                        default:
                            Debug.LogError("err");
                            break;
                    }
                }
                break;

            case E_WorkerMainState.eBackHome:
                {
                    // Going home ends the unit: it is destroyed and removed from the worker list.
                    Destroy(this.gameObject);
                    WorkerMain.m_createdWorker.Remove(this);
                }
                break;

            case E_WorkerMainState.eRedBag:
                {
                    // eRedBag workers keep wandering to random tiles after each arrival.
                    this.RunToRandID();
                }
                break;

            default:
                Debug.LogError("err");
                break;
        }
    }

    void OnClick()
    {
        switch (m_workerInfo.mainState)
        {
            case E_WorkerMainState.eNoJob:
                {
                    Toast.Show("又想抓我干苦力，快逃啊！", null, "DynamicPrefabs/UIToast/Toast");
                    // An idle worker runs to a random tile when clicked.
                    RunToRandID();
                }
                break;
            case E_WorkerMainState.eProductStone:
            case E_WorkerMainState.eProductFood:
            case E_WorkerMainState.eProductWood:
            case E_WorkerMainState.eProductOre:
            case E_WorkerMainState.eCreateBuild:
                {
                    // Clicks on a working worker are forwarded to its building.
                    m_workerInfo.building.OnClick();
                }
                break;

            case E_WorkerMainState.eEvent:
                {
                    G_Event stEvent = new G_Event();
                    ScriptInfo.GetEvent(m_workerInfo.iEventID, ref stEvent);
                    string strDialog = Encoding.UTF8.GetString(stEvent.cDialog).TrimEnd('\0');
                    string strChoice1 = Encoding.UTF8.GetString(stEvent.cChoice1).TrimEnd('\0');
                    string strChoice2 = Encoding.UTF8.GetString(stEvent.cChoice2).TrimEnd('\0');
                    // With no dialog, the award is requested with the iAwardID that RecvEvent set
                    // to 0; otherwise the choice box calls SelectButtonA or SelectButtonB by name.
                    if (strDialog == string.Empty)
                    {
                        EventNetMsg.SendApplyEventAward(m_workerInfo.iEventIndex, m_workerInfo.iAwardID, (int)ENUM_EventType.EVENT_WORKER);
                        m_workerInfo.subState = E_WorkerSubState.eApllying;
                    }
                    else
                    {
                        SelectBox.CreateEventQ("隐士", strDialog, strChoice1, strChoice2, this.gameObject, "SelectButtonA", this.gameObject, "SelectButtonB");
                    }

                    // 刷新引导提示
                    GuidePrompt.RefreshPrompt("工人事件", this);
                }
                break;
            case E_WorkerMainState.eRedBag:
                {
                    // A request that is already sent or answered is not repeated. The sub-state
                    // only becomes eApllying when SendActiveRequest reports success, so a failed
                    // send can be retried by clicking again.
                    if (m_workerInfo.subState == E_WorkerSubState.eApllyed || m_workerInfo.subState == E_WorkerSubState.eApllying)
                    {
                        Toast.Show("点你妹啊，加班费已经被你扣了！", null, "DynamicPrefabs/UIToast/Toast");
                        return;
                    }

                    // 请求派发工资
                    ActivitiesData data = ActivitiesData.GetFirstDataByType((int)ENUM_ActiveType.ACTIVE_RED_BAG);

                    if (ActivitiesNetMsg.SendActiveRequest(data))
                    {
                        m_workerInfo.subState = E_WorkerSubState.eApllying;
                    }
                }
                break;
            default:
                Debug.LogError("error worker status :" + m_workerInfo.mainState);
                break;
        }
    }

    // 工人来了，领东西
    private void GetAward()
    {
        G_EventAward data = new G_EventAward();
        ScriptInfo.GetEventAward(this.m_workerInfo.iEventID, this.m_workerInfo.iAwardID, ref data);

        AwardItemsInfo awardItemsInfo = new AwardItemsInfo();
        awardItemsInfo.iCivi = data.iCivi;
        // Float amounts are truncated to int, so 7.8 food gives 7.
        awardItemsInfo.iFood = (int)data.fFood;
        awardItemsInfo.iGold = (int)data.fGold;
        awardItemsInfo.iProp1 = data.iProp1;
        awardItemsInfo.iPropNum1 = data.iPropNum1;
        awardItemsInfo.iProp2 = data.iProp2;
        awardItemsInfo.iPropNum2 = data.iPropNum2;
        awardItemsInfo.iXp = (int)data.fXp;

        AwardItem.CreateManyAwardItems(transform.localPosition, awardItemsInfo);

        // After the items are spawned, the worker is reset to idle with no event or icon and
        // handed to BaseAI.
        m_workerInfo.iEventID = 0;
        m_workerInfo.iAwardID = 0;
        m_workerInfo.iEventIndex = 0;
        m_workerInfo.mainState = E_WorkerMainState.eNoJob;
        m_workerInfo.subState = E_WorkerSubState.eNon;
        m_headState.SetHeadState(string.Empty, false);
        m_workerInfo.strEventIcon = string.Empty;
        BaseAI();
    }

    // 对外接口
    public static void CreateWorker(E_WorkerType eWorkerType, AssetBundleLoader.DelegateAdded onFinish = null)
    {
        // A result of -1 means no empty tile exists, and no worker is created.
        int iMapID = CityMap.RandEmptyBoxID();
        if (iMapID == -1)
        {
            Debug.LogError("err");
            return;
        }

        // Delegates to the overload that loads the prefab at the chosen tile.
        CreateWorker(eWorkerType, iMapID, onFinish);        
    }

    private struct Param
    {
        public int iMapID;

        public E_WorkerType eWorkerType;
    }

    private void Ready(object param = null)
    {
        // param must be a boxed Param; a null or differently typed argument throws at this cast.
        Param param1 = (Param)param;
        
        Transform tran = this.transform;
        tran.localScale = Vector3.one;
        tran.localPosition = CityMap.GetPositon(param1.iMapID);
        // The name comes from the list size before this worker is added, so the first worker is
        // Worker0.
        this.name = "Worker" + WorkerMain.m_createdWorker.Count;

        WorkerMain.m_createdWorker.Add(this);
        Init(param1.iMapID, param1.eWorkerType);                
    }

    public static void CreateWorker(E_WorkerType eWorkerType, int iMapID, AssetBundleLoader.DelegateAdded onFinish)
    {
        GameObject go = GameObject.Find("City/CityEvent");
        // Without the City/CityEvent parent the call returns silently, and onFinish is never
        // called.
        if (go == null)
        {
            return;
        }

        Param param = new Param();
        param.eWorkerType = eWorkerType;
        param.iMapID = iMapID;
        // The Param carries the tile and the worker type to the loaded prefab; onFinish is handed
        // to the loader unchanged.
        AssetBundleLoader.AddChild(go, "DynamicPrefabs/CityUnit/WorkerModel", param, onFinish);        
    }

    /// <summary>
    /// 工作
    /// </summary>
    public void CompleteWork()
    {
        // 先控制工人，再刷新列表状态
        StopWork();

        // Once the free-worker count reaches WORKER_TASK_LEVEL_FLAG (10), the finishing worker
        // leaves instead of taking more work. The same constant is also the horizontal step in
        // LogicCreateBuild.
        if (WorkerMain.iFreeWorkerCount >= WORKER_TASK_LEVEL_FLAG)
        {
            BackHome();
            return;
        }
        
	    // Queued work comes first, then a saved event, then idle AI; a task whose state is eNoJob
	    // is treated as no task.
	    WorkerTaskNode workTask = WorkerMain.GetAndDeleteWorkTask();
        if (workTask.eState != E_WorkerMainState.eNoJob)
        {
            BuildingDataInfo buildingData = BuildingManager.GetBuildingData(workTask.iBuildingID);
            // If the building data is missing, GoToBuilding sends the worker to a random empty
            // tile.
            GoToBuilding(buildingData == null ? null : buildingData.buildingModel, workTask.eState, E_GoToWorkType.eNomal);
            return;
        }
        else
        {
            int iEventWorkerData = WorkerMain.GetAndDeleteSavedEvent();
            // Zero means no event is saved.
            if (iEventWorkerData != 0)
            {
                G_NormalEventProbability data = new G_NormalEventProbability();
                ScriptInfo.GetWorkerEvent(iEventWorkerData, ref data);
                RecvEvent(data.iEventID, iEventWorkerData);
            }
            else
            {
                BaseAI();
            }
        }
    }

    /// <summary>
    /// 停工
    /// </summary>
    private void BreakWork()
    {
        // The snapshot of the interrupted job is stored with WorkerMain, where CompleteWork
        // discards it.
        WorkerTaskNode workTask = StopWork();
        WorkerMain.SaveWorkTask(workTask);
    }

    /// <summary>
    /// 停止工作
    /// </summary>
    public WorkerTaskNode StopWork()
    {
        // The snapshot is taken before the fields are reset, so it records the job being left; a
        // worker without a building records building ID 0.
        WorkerTaskNode workTask = new WorkerTaskNode();
        workTask.iBuildingID = this.m_workerInfo.building == null ? 0 : (int)this.m_workerInfo.building.m_iBuildingID;
        workTask.eType = E_GoToWorkType.eNomal;
        workTask.eState = this.m_workerInfo.mainState;

        m_effectAir.SetActive(false);
        m_workerInfo.strEventIcon = string.Empty;
        m_headState.SetHeadState(string.Empty, false);
        m_workerInfo.mainState = E_WorkerMainState.eNoJob;
        m_workerInfo.subState = E_WorkerSubState.eNon;
        m_workerInfo.building = null;
        return workTask;
    }

    /// <summary>
    /// 接收事件
    /// </summary>
    /// <param name="iEventID"></param>
    public void RecvEvent(int iEventID, int iEventIndex)
    {
        // The award choice starts at 0, which OnClick uses when the event has no dialog.
        m_workerInfo.mainState = E_WorkerMainState.eEvent;
        m_workerInfo.iAwardID = 0;
        m_workerInfo.iEventIndex = iEventIndex;
        m_workerInfo.iEventID = iEventID;

        G_Event stEvent = new G_Event();
        ScriptInfo.GetEvent(iEventID, ref stEvent);
        m_workerInfo.strEventIcon = Encoding.UTF8.GetString(stEvent.cIcon);
        // The icon text comes from a fixed byte buffer and is trimmed before it names the head
        // sprite and, later, the MoveEnd animation.
        Converter.RealTrim(ref m_workerInfo.strEventIcon);
        // Clicking the head icon calls OnClick on this object.
        m_headState.SetHeadState("icon_" + m_workerInfo.strEventIcon, true, this.gameObject, "OnClick");
        StopMove();
        // The second argument is fixed at 4 here, where the other calls pass one of the FBS
        // fields.
        ChangeAnimation(m_eventAndAnimation[iEventID], 4, 0);

        //显示提示红点
        GuidePrompt.PromptWorkerEvent(this);
    }

    /// <summary>
    /// 去指定位置
    /// </summary>
    /// <param name="iMapID"></param>
    public void GoToDestination(int iMapID, E_WorkerMainState eState, E_GoToWorkType type = E_GoToWorkType.eNomal)
    {
        m_workerInfo.mainState = eState;
        // A normal trip runs to the tile and lets MoveEnd pick up from eRun on arrival. Any other
        // type places the worker on the tile at once and calls MoveEnd with eAdjust, skipping the
        // walk. For eProductWood that goes straight to eProduct and the cut animation.
        if (type == E_GoToWorkType.eNomal)
        {            
            m_workerInfo.subState = E_WorkerSubState.eRun;           
            RunTo(iMapID);
        }
        else
        {
            m_workerInfo.subState = E_WorkerSubState.eAdjust;
            StopMove();
            m_iCurMapID = iMapID;
            ChangeDestination(iMapID);
            transform.localPosition = CityMap.AdjustZ(CityMap.GetPositon(iMapID));
            MoveEnd();
        }
    }

    /// <summary>
    /// 去指定建筑（如果building为null，则随机走一个空地块）
    /// </summary>
    /// <param name="building"></param>
    /// <param name="type"></param>
    public void GoToBuilding(BuildingModel building, E_WorkerMainState eState, E_GoToWorkType type = E_GoToWorkType.eNomal)
    {
        int iDestMapID = 0;

        // With no building, the worker walks to a random empty tile, and m_workerInfo.building
        // keeps its previous value.
        if (building == null)
        {
            iDestMapID = CityMap.RandEmptyBoxID();
        }
        else
        {
            // Buildings of type eRandom only accept a worker coming to build them; any other state
            // leaves the worker unchanged.
            if (building.buildingData.iBuildingType == (int)E_BUILDING_TYPE.eRandom && eState != E_WorkerMainState.eCreateBuild)
            {
                return;
            }

            m_workerInfo.building = building;
            iDestMapID = building.m_iMapID;
        }

        GoToDestination(iDestMapID, eState, type);
    }

    void Init(int mapID, E_WorkerType eWorkerType)
    {
        // The base initialisation with the map tile comes first; then every job and event field is
        // reset before BaseAI takes over.
        Init(mapID);

        m_workerInfo.building = null;
        m_workerInfo.iEventID = 0;
        m_workerInfo.iEventIndex = 0;
        m_workerInfo.iAwardID = 0;
        m_workerInfo.mainState = E_WorkerMainState.eNoJob;
        m_workerInfo.subState = E_WorkerSubState.eNon;
        m_workerInfo.eWorkerType = eWorkerType;

        m_effectAir.SetActive(false);       
        m_headState.SetHeadState(string.Empty, false);
        BaseAI();
    }

    /// <summary>
    /// 逻辑：创建建筑
    /// </summary>
    private void LogicCreateBuild()
    {
        switch (m_workerInfo.subState)
        {
            case E_WorkerSubState.eRun:
                {
                    m_workerInfo.subState = E_WorkerSubState.eAdjust;                    
                    BaseAdjustMove(m_workerInfo.building.m_productPosition);
                }
                break;

            case E_WorkerSubState.eAdjust:
                {
                    m_workerInfo.subState = E_WorkerSubState.eCreateBuild;                    
                    // Random.Range with int bounds excludes the upper one, so the build animation
                    // gets 2, 3 or 4 as its third argument.
                    int iRand = UnityEngine.Random.Range(2, 5);
                    ChangeAnimation(m_strBuild, m_iBuildFBS, iRand);
                    m_effectAir.SetActive(true);

                    AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_BUILD, AudioMain.STYLE.NotOver);
                }
                break;

            case E_WorkerSubState.eCreateBuild:
                {
                    m_workerInfo.subState = E_WorkerSubState.eAdjust;
                    Vector3 newPoint = new Vector3();
                    int iArg = 0;
                    // iLocalID cycles 0, 1, 2, 3, 4 and back to 0, giving iArg values of 0, 1, 2,
                    // -1 and -2. Example: at iLocalID 3, iArg is -1, so the target is x minus 10
                    // and y plus 1 from the production point. Setting the sub-state back to
                    // eAdjust makes the next arrival start another build animation, so the worker
                    // alternates between building and shifting around the site.
                    if (m_workerInfo.iLocalID == 0)
                    {
                        m_workerInfo.iLocalID++;
                        iArg = 0;
                    }
                    else if (m_workerInfo.iLocalID == 1)
                    {
                        m_workerInfo.iLocalID++;
                        iArg = 1;
                    }
                    else if (m_workerInfo.iLocalID == 2)
                    {
                        m_workerInfo.iLocalID++;
                        iArg = 2;
                    }
                    else if (m_workerInfo.iLocalID == 3)
                    {
                        m_workerInfo.iLocalID++;
                        iArg = -1;
                    }
                    else if (m_workerInfo.iLocalID == 4)
                    {
                        m_workerInfo.iLocalID = 0;
                        iArg = -2;
                    }
                    newPoint.x = m_workerInfo.building.m_productPosition.x + WORKER_TASK_LEVEL_FLAG * iArg;
                    newPoint.y = m_workerInfo.building.m_productPosition.y - 1 * iArg;
                    BaseAdjustMove(newPoint);
                    m_effectAir.SetActive(false);
                }
                break;

            default:
                Debug.LogError("err");
                break;
        }
    }

    #region 选项

    void SelectButtonA()
    {
        // Choice A asks for award 0 and choice B for award 1, both under the saved event index,
        // and the sub-state marks the request as pending.
        m_workerInfo.subState = E_WorkerSubState.eApllying;
        m_workerInfo.iAwardID = 0;
        EventNetMsg.SendApplyEventAward(m_workerInfo.iEventIndex, m_workerInfo.iAwardID, (int)ENUM_EventType.EVENT_WORKER);
    }

    void SelectButtonB()
    {
        m_workerInfo.subState = E_WorkerSubState.eApllying;
        m_workerInfo.iAwardID = 1;
        EventNetMsg.SendApplyEventAward(m_workerInfo.iEventIndex, m_workerInfo.iAwardID, (int)ENUM_EventType.EVENT_WORKER);
    }

    #endregion

    /// <summary>
    /// 采集回来
    /// </summary>
    public void StartHavest()
    {
        m_headState.SetHeadState(string.Empty, false);
        GetAward();
        // This runs after GetAward has already reset the worker and called BaseAI, so the worker
        // ends with sub-state eHavesting.
        m_workerInfo.subState = E_WorkerSubState.eHavesting;
    }

    private int CancelEvent()
    {
        // Returns the event ID before it is cleared so that callers can save it. The award choice
        // and icon text are left as they were, and Stay(2) is called last.
        int iEventID = m_workerInfo.iEventID;
        m_workerInfo.mainState = E_WorkerMainState.eNoJob;
        m_workerInfo.subState = E_WorkerSubState.eNon;
        m_workerInfo.iEventID = 0;
        m_workerInfo.iEventIndex = 0;
        //工人获得事件停工也要设置头顶状态
        m_headState.SetHeadState(string.Empty, false);
        Stay(2);
        return iEventID;
    }

    private void BreakEvent()
    {
        int iEventID = CancelEvent();
        WorkerMain.SaveWorkerEvent(iEventID);
    }

    /// <summary>
    /// 工人任务超时
    /// </summary>
    public void EventTimeOut()
    {
        // A timed-out event is dropped, not saved with WorkerMain as BreakEvent does.
        CancelEvent();

        // 刷新引导提示
        GuidePrompt.RefreshPrompt("工人事件", this);
    }

    public void CancelEventToWorker(BuildingModel building, E_WorkerMainState eState, E_GoToWorkType type = E_GoToWorkType.eNomal)
    {
        // The current activity is kept before the reassignment: an event is saved through
        // BreakEvent, and production or building work through BreakWork. Idle and other states are
        // simply replaced.
        switch (m_workerInfo.mainState)
        {
            case E_WorkerMainState.eEvent:
                {
                    BreakEvent();
                }
                break;

            case E_WorkerMainState.eProductStone:
            case E_WorkerMainState.eProductFood:
            case E_WorkerMainState.eProductWood:
            case E_WorkerMainState.eProductOre:
            case E_WorkerMainState.eTrainPet:
            case E_WorkerMainState.eCreateBuild:
                {
                    BreakWork();
                }
                break;

            default:
                break;
        }

        // The worker is then sent off with the new state in every case.
        GoToBuilding(building, eState, type);
    }

    /// <summary>
    /// 回家
    /// </summary>
    public void BackHome()
    {
        // On arrival at the camp tile, MoveEnd's eBackHome case destroys the worker.
        m_workerInfo.mainState = E_WorkerMainState.eBackHome;
        RunTo(WorkerMain.iRandCampMapID);
    }

    #region 访问接口

    public E_WorkerMainState mainState
    {
        get
        {
            return m_workerInfo.mainState;
        }
    }

    public int iEventID
    {
        get
        {
            return m_workerInfo.iEventID;
        }
    }

    public E_WorkerSubState subState
    {
        get
        {
            return m_workerInfo.subState;
        }

        // Lets outside code set the sub-state directly, bypassing the transitions in MoveEnd.
        set
        {
            m_workerInfo.subState = value;
        }
    }

    public int iCurMapID
    {
        get
        {
            return m_iCurMapID;
        }
    }

    public int iBuildingID
    {
        get
        {
            if (m_workerInfo.building != null)
            {
                return (int)m_workerInfo.building.m_iBuildingID;
            }
            else
            {
                return 0;
            }
        }
    }

    public string strEventIcon
    {
        get
        {
            // Adds the same "icon_" prefix that RecvEvent uses for the head sprite.
            return "icon_" + m_workerInfo.strEventIcon;
        }
    }

    #endregion
}
