/*
 * Runs the town's workers: it creates permanent workers up to the master data limit, sends them to
 * producing or upgrading buildings, hands out worker events and runs the red-bag activity. Work
 * requests are split between new temporary workers, queued in m_workTaskList and spawned one per
 * frame in Update, and existing workers picked by GetCanDoWorker. Requests no worker can take are
 * kept in m_savedWorkTasks, and events in m_savedEvent, for later pickup. The static lists are
 * shared by all callers, and most entry points return early unless the next scene is "Town".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WorkerMain : MonoBehaviour
{
    private const int CAMP_MAP_ID = 21;
    /// <summary>
    /// Upper bound on permanent workers, and also the divisor that groups worker state values in
    /// GetCanDoWorker.
    /// </summary>
    public const int m_maxWorkerCount = 10;

    //贤者所在的地图点: 离贤者 NPC 位置最近的地图节点 (贤者召集空闲工人跑过去)
    public static int SAGE_INDEX
    {
        get
        {
            // Scans every map node for the smallest squared distance to the sage; squared values
            // keep the same order without a square root. With no nodes, the result is 0.
            Vector3 sagePos = NPCRole.GetRoleByType(ENUM_RoleType.eSage).m_rolePosition;
            int iMapID = 0;
            float fMin = float.MaxValue;
            foreach (NodeDataEx node in CityMap.m_nodeDatas)
            {
                float fDist = (node.position - sagePos).sqrMagnitude;
                if (fDist < fMin)
                {
                    fMin = fDist;
                    iMapID = node.iID;
                }
            }
            return iMapID;
        }
    }

    /// <summary>
    /// Maps a building type to the worker state value that RecoverWorkingWorker uses to resume
    /// production; types 2, 5, 103 and 104 all map to 23.
    /// </summary>
    public static readonly XMap<int, int> m_buildingProductType = new XMap<int, int>()
    {
        {103, 23},
        {102, 20},
        {101, 22},
        {3, 20},
        {2, 23},
        {5, 23},
        {6, 24},
        {104, 23},
    };

    //all data
    public static List<Worker> m_createdWorker = new List<Worker>();
    /// <summary>
    /// Holds event indices that found no free worker; GetAndDeleteSavedEvent takes them back
    /// first-in, first-out.
    /// </summary>
    public static List<int> m_savedEvent = new List<int>();
    /// <summary>
    /// Holds tasks no existing worker could take; GetAndDeleteWorkTask takes them back first-in,
    /// first-out.
    /// </summary>
    public static List<WorkerTaskNode> m_savedWorkTasks = new List<WorkerTaskNode>();

    //camp zone mapid

    public static List<int> m_campMapID = new List<int>();
    public static int m_icampIndex = 0;

    /// <summary>
    /// Pending temporary-worker spawns; Update creates one per frame.
    /// </summary>
    public static List<WorkerTaskNode> m_workTaskList = new List<WorkerTaskNode>();
    /// <summary>
    /// Start and ClearWorkerData set this flag, and Update then rebuilds the workers once after
    /// login.
    /// </summary>
    public static bool m_bNeedUpdate = false;
    /// <summary>
    /// Guards the red-bag run, so only one can start until AllStopRedBag clears the flag.
    /// </summary>
    public static bool m_bRedBag = false;

    void OnDestroy()
    {
        ClearWorker();

        m_campMapID.Clear();
        m_workTaskList.Clear();
    }

    void Update()
    {
        if (m_bNeedUpdate && CityMain.HasLogined())
        {
            // Clearing the flag first makes the rebuild run once per request.
            m_bNeedUpdate = false;
            // While activity type 32 is open, the whole worker limit goes to the red bag instead
            // of free workers being created.
            ActivitiesData actData = ActivitiesData.GetFirstDataByType (32);
            if(null != actData &&
               ActivityStatusControl.E_Status.eOpen == actData.GetOpenStatus())
            {
                int workerB = 0;
                CMD_G_MasterData masterData = TownMain.GetMasterInfo ();
                StartWork(null, workerB, masterData.iMaxWorker, E_WorkerMainState.eRedBag, E_GoToWorkType.eNomal);

                //recover
                RecoverWorkingWorker();
            }
            else
            {
                CreateFreeWorker();
                RecoverWorkingWorker();
            }

            // Replays worker events already received, so each one gets a worker or is saved.
            foreach (CMD_G_Event eventData in EventNetMsg.m_EventList)
            {
                if (eventData.et == ENUM_EventType.EVENT_WORKER)
                {
                    WorkerEventHappen(eventData);
                }
            }
        }

        //delay call
        if (m_workTaskList.Count > 0)
        {
            // Takes one queued task per frame. The callback captures node and looks up the
            // building only once the worker exists, so a missing building passes a null model.
            WorkerTaskNode node = m_workTaskList[0];
            m_workTaskList.RemoveAt(0);

            Worker.CreateWorker(E_WorkerType.eTemporary, iRandCampMapID,
                                (GameObject go) =>
                                {
                                    Worker worker = go.GetComponent<Worker>();
                                    BuildingDataInfo info = BuildingManager.GetBuildingData(node.iBuildingID);
                                    BuildingModel model = (info == null) ? null : info.buildingModel;
                                    worker.GoToBuilding(model, node.eState, node.eType);
                                });
        }
    }

    void RecoverWorkingWorker()
    {
        BuildingMainState mainState = BuildingMainState.eFree;
        // Every producing or upgrading building that has a model gets its workers sent straight
        // there; production uses the state that m_buildingProductType gives for the building type.
        foreach (BuildingDataInfo info in BuildingManager.buildingDataList.Values)
        {
            mainState = info.mainState;

            if (mainState == BuildingMainState.eProducting)
            {
                if (info.buildingModel != null)
                {
                    StartWork(info.buildingModel, 0, -info.GetCostWorker(),
                              (E_WorkerMainState)m_buildingProductType[info.iBuildingType], E_GoToWorkType.eImmediate);
                }
            }
            else if (mainState == BuildingMainState.eUpGrading)
            {
                if (info.buildingModel != null) 
                {
                    StartWork(info.buildingModel, 0, -info.GetCostWorker(),
                              E_WorkerMainState.eCreateBuild, E_GoToWorkType.eImmediate);
                }
            }
        }
    }

    void Start()
    {
        m_bNeedUpdate = true;
    }

    public static void InitCampMapID()
    {
        m_campMapID.Clear();

        foreach (BuildingDataInfo info in BuildingManager.buildingDataList.Values)
        {
            // Buildings of type 1 in opened regions with a nonzero grade count as camps.
            if (info.iBuildingType == 1 &&
                info.GetRegionOpened() &&
                info.iBuildingGrade != 0)
            {
                m_campMapID.Add(info.iBuildingID);
            }
        }

        m_icampIndex = 0;
    }

    public static void UpdateWorkerSystem()
    {
        if (Loading.NextLevelName != "Town")
        {
            return;
        }

        CMD_G_MasterData masterData = TownMain.GetMasterInfo ();
        // Capped at 10: with iMaxWorker 12 and 7 created, 3 are added, and a negative difference
        // adds none.
        int totalCount = (masterData.iMaxWorker < m_maxWorkerCount) ? masterData.iMaxWorker : m_maxWorkerCount;
        int increaseCount = totalCount - m_createdWorker.Count;

        for (int i = 0; i < increaseCount; i++)
        {
            Worker.CreateWorker(E_WorkerType.ePermanent);
        }
    }

    void CreateFreeWorker()
    {
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        // Works like UpdateWorkerSystem, but sizes from iWorker rather than iMaxWorker.
        int totalCount = (masterData.iWorker < m_maxWorkerCount) ? masterData.iWorker : m_maxWorkerCount;
        int increaseCount = totalCount - m_createdWorker.Count;

        for (int i = 0; i < increaseCount; i++)
        {
            Worker.CreateWorker(E_WorkerType.ePermanent);
        }
    }

    public static void ClearWorker()
    {
        // Only empties the lists; unlike ClearWorkerData, it leaves the worker objects in place.
        m_createdWorker.Clear();
        m_savedEvent.Clear();
        m_savedWorkTasks.Clear();
    }

    /// <summary>
    /// Always map 2, which is where Update spawns temporary workers.
    /// </summary>
    public static int iRandCampMapID
    {
        get 
        {
            return 2;
        }
    }

    public static void RecoverWorker(int iBuildingID)
    {
        if (Loading.NextLevelName != "Town")
        {
            return;
        }

        // The building's saved tasks are dropped first, so no worker picks them up again.
        DeleteWorkTask(iBuildingID);

        List<Worker> tempList = new List<Worker>();

        // Hidden workers of this building are shown again with a blank head state. Matching
        // workers are gathered before any CompleteWork call, so those calls run outside this
        // enumeration.
        foreach (Worker worker in m_createdWorker)
        {
            if (worker.iBuildingID == iBuildingID)
            {
                if (worker.gameObject.activeInHierarchy == false)
                {
                    worker.gameObject.SetActive(true);
                    worker.m_headState.SetHeadState(string.Empty);
                }

                tempList.Add(worker);
            }
        }

        foreach (Worker worker in tempList)
        {
            worker.CompleteWork();
        }

        for (int i = 0; i < m_workTaskList.Count; i++)
        {
            if (m_workTaskList[i].iBuildingID == iBuildingID)
            {
                // Stepping back after a removal keeps the next entry, now at index i, from being
                // skipped.
                m_workTaskList.RemoveAt(i);
                i--;
            }
        }
    }

    private static void AddWorkTaskList(int iBuildingID, E_WorkerMainState eState, E_GoToWorkType type, int iCount)
    {
        // One node is filled and added iCount times.
        WorkerTaskNode node = new WorkerTaskNode();

        for (int i = 0; i < iCount; i++)
        {
            node.iBuildingID = iBuildingID;
            node.eType = type;
            node.eState = eState;
            m_workTaskList.Add(node);
        }
    }

    public static void StartWork(BuildingModel building, int iWorkerTotal, int iWorkerCount, 
                                 E_WorkerMainState eState, E_GoToWorkType type = E_GoToWorkType.eNomal)
    {
        // Outside the town scene, requests are ignored.
        if (Loading.NextLevelName != "Town")
        {
            return;
        }

        if (eState == E_WorkerMainState.eRedBag)
        {
            if (m_bRedBag == true)
            {
                return;
            }
            m_bRedBag = true;
        }

        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        // Free room is the limit minus the workers created and the spawns queued. Example: a limit
        // of 8 with 5 created and 1 queued gives 2, so a request for 3 queues 2 spawns and sends 1
        // existing worker.
        int iCreateCount = masterData.iMaxWorker - (m_createdWorker.Count + m_workTaskList.Count);

        // With enough room, every requested worker is a new temporary one.
        if (iCreateCount > iWorkerCount)
        {
            int iBuildingID = (building == null) ? 0 : (int)building.m_iBuildingID;
            AddWorkTaskList(iBuildingID, eState, type, iWorkerCount);
        }
        else if (iCreateCount > 0)
        {
            int iSaveWorkCount = iWorkerCount - iCreateCount;
            int iBuildingID = (building == null) ? 0 : (int)building.m_iBuildingID;
            AddWorkTaskList(iBuildingID, eState, type, iCreateCount);
            CreatedWorkerToWork(building, iSaveWorkCount, eState, type);     
        }
        else
        {
            // With no room left, only existing workers are used.
            CreatedWorkerToWork(building, iWorkerCount, eState, type);
        }
    }

    public static void AllStopRedBag()
    {
        if (m_bRedBag == false)
        {
            return;
        }

        m_bRedBag = false;

        // Every worker finishes its current work, whether it is red-bag work or not.
        foreach (Worker worker in m_createdWorker)
        {
            worker.CompleteWork();
        }
    }

    public static void DeleteRedBag(int iCount)
    {
        int iDelCount = iCount;

        // First, each applying worker is marked applied and uses up one of iCount. The second pass
        // marks other workers only while some count remains. With iCount 3 and two applying
        // workers, one more worker is marked.
        foreach (Worker worker in m_createdWorker)
        {
            if (worker.subState == E_WorkerSubState.eApllying)
            {
                worker.subState = E_WorkerSubState.eApllyed;
                iDelCount--;
            }
        }

        foreach (Worker worker in m_createdWorker)
        {
            if (iDelCount <= 0)
            {
                break;
            }

            if (worker.subState != E_WorkerSubState.eApllyed)
            {
                worker.subState = E_WorkerSubState.eApllyed;
                iDelCount--;
            }
        }
    }

    static void CreatedWorkerToWork(BuildingModel building, int iCount, E_WorkerMainState eState, E_GoToWorkType type = E_GoToWorkType.eNomal)
    {
        for (int i = 0; i < iCount; i++)
        {
            int iBuildingID = (building == null) ? 0 : (int)building.m_iBuildingID;

            // For each requested worker, picks the best eligible worker near the building; a
            // building ID of 0 ignores distance.
            Worker canDoWorker = GetCanDoWorker(iBuildingID, eState);

            if (canDoWorker != null)
            {
                canDoWorker.CancelEventToWorker(building, eState, type);
            }
            else if(eState != E_WorkerMainState.eRedBag)
            {
                // No worker is eligible, so non-red-bag work is saved as a task, while red-bag
                // work is dropped.
                WorkerTaskNode node = new WorkerTaskNode();
                node.iBuildingID = iBuildingID;
                node.eState = eState;
                node.eType = type;
                SaveWorkTask(node);
            }
        }
    }
    
    static Worker GetCanDoWorker(E_WorkerMainState eState)
    {
        // Rounds the state value down to a multiple of 10, so 23 gives 20; only workers below that
        // value can be taken.
        int iCondition = ((int)eState / m_maxWorkerCount) * m_maxWorkerCount;

        int iTempState = 100;
        int iCurState = 0;
        foreach (Worker worker in m_createdWorker)
        {
            iCurState = (int)worker.mainState;
            // A worker in state 0 wins at once. Otherwise, the lowest state value under the
            // threshold is taken, and values of 100 or more never are.
            if (iCurState == 0)
            {
                return worker;
            }
        }
        
        Worker result = null;
        foreach (Worker worker in m_createdWorker)
        {
            iCurState = (int)worker.mainState;
            if (iCurState < iCondition &&
                iCurState < iTempState)
            {
                iTempState = iCurState;
                result = worker;
            }
        }
        
        return result;
    }

    public static Worker GetEventApplyWorker(int iEventID)
    {
        foreach (Worker worker in m_createdWorker)
        {
            if (worker.iEventID == iEventID && worker.subState == E_WorkerSubState.eApllying)
            {
                return worker;
            }
        }
        
        return null;
    }

    public static Worker GetEventWorker(int iEventID)
    {
        foreach (Worker worker in m_createdWorker)
        {
            if (worker.iEventID == iEventID)
            {
                return worker;
            }
        }

        return null;
    }

    public static void WokerEventTimeOut(int iEventID, int iEventIndex)
    {  
        // Looks up by event ID alone, whatever the worker's sub-state.
        Worker worker = GetEventWorker(iEventID);
        
        if(worker == null)
        {
            // No worker holds the event, so its saved index is dropped and an error is logged.
            m_savedEvent.Remove(iEventIndex);
            Debug.LogError("time out err");
            return;
        }
        
        worker.EventTimeOut();
    }

    public static void WorkerGetEventAward(int iEventID)
    {
        // Only a worker still applying for this event starts harvesting.
        Worker worker = GetEventApplyWorker(iEventID);
        
        if (worker == null)
        {
            return;
        }
        
        worker.StartHavest();
    }

    public static int GetAndDeleteSavedEvent()
    {
        // A result of 0 means nothing was saved.
        int iResult = 0;
        if (m_savedEvent.Count > 0)
        {
            iResult = m_savedEvent[0];
            m_savedEvent.RemoveAt(0);
        }
        
        return iResult;
    }

    public static WorkerTaskNode GetAndDeleteWorkTask()
    {
        // An empty queue returns a fresh default node.
        WorkerTaskNode node = new WorkerTaskNode();

        if (m_savedWorkTasks.Count > 0)
        {
            node = m_savedWorkTasks[0];
            m_savedWorkTasks.RemoveAt(0);
        }
        
        return node;
    }

    static void WorkerEventHappen(int iEventID, int iIndex)
    {
        Worker worker = GetCanDoWorker(E_WorkerMainState.eEvent);

        if (worker == null)
        {
            // No worker is available, so the event index is kept for later.
            SaveWorkerEvent(iIndex);
        }
        else
        {
            worker.RecvEvent(iEventID, iIndex);
        }
    }

    public static void WorkerEventHappen(CMD_G_Event eventData)
    {
        G_NormalEventProbability behvrPro = new G_NormalEventProbability();
        // The event ID comes from the script table entry for the event's index.
        ScriptInfo.GetWorkerEvent(eventData.iIndex, ref behvrPro);
        WorkerEventHappen(behvrPro.iEventID, eventData.iIndex);
    }

    public static Worker GetCanDoWorker(int iDestMapID, E_WorkerMainState eState)
    {
        // Uses the same threshold as the other overload: only state values below the multiple of
        // 10 under eState qualify.
        int iCondition = ((int)eState / m_maxWorkerCount) * m_maxWorkerCount;
        
        int iTempState = 100;
        int iCurState = 0;
        
        Worker result = null;
        float fShortest = 1.0E+9f;
        float fTemp = 0;
        foreach (Worker worker in m_createdWorker)
        {
            iCurState = (int)worker.mainState;
            if (iCurState < iCondition &&
                iCurState < iTempState)
            {
                // With map 0, every distance is 0, so the first eligible worker stays chosen.
                if (iDestMapID == 0)
                {
                    fTemp = 0;
                }
                else
                {
                    fTemp = CityMap.GetTowPointLeng (worker.iCurMapID, iDestMapID);
                }

                // A later worker replaces the current pick only when both its state value is lower
                // and its path is shorter, since both bounds tighten together.
                if (fTemp < fShortest)
                {
                    iTempState = iCurState;
                    fShortest = fTemp;
                    result = worker;
                }
            }
        }
        
        return result;
    }

    public static Worker GetNearestEventWorker(int iDestMapID)
    {
        Worker result = null;
        float fShortest = 1.0E+9f;
        float fTemp = 0;
        foreach (Worker worker in m_createdWorker)
        {
            // Only workers already in the event state are considered.
            if (worker.mainState == E_WorkerMainState.eEvent)
            {
                fTemp = CityMap.GetTowPointLeng(worker.iCurMapID, iDestMapID);
                if (fTemp < fShortest)
                {
                    fShortest = fTemp;
                    result = worker;
                }
            }
        }
        
        return result;
    }
    
    public static void SaveWorkerEvent(int iIndex)
    {
        m_savedEvent.Add(iIndex);
    }

    public static void SaveWorkTask(WorkerTaskNode node)
    {
        m_savedWorkTasks.Add(node);
    }

    public static void DeleteWorkTask(int iBuildingID)
    {
        // Matches are gathered first because a List cannot be changed during its foreach.
        List<WorkerTaskNode> tempList = new List<WorkerTaskNode>();

        foreach (WorkerTaskNode node in m_savedWorkTasks)
        {
            if (node.iBuildingID == iBuildingID)
            {
                tempList.Add(node);
            }
        }

        foreach (WorkerTaskNode node in tempList)
        {
            m_savedWorkTasks.Remove(node);
        }
    }

    public static int iFreeWorkerCount
    {
        get
        {
            int iCount = 0;

            foreach (Worker worker in m_createdWorker)
            {
                // Counts only the workers that have no job.
                if (worker.mainState == E_WorkerMainState.eNoJob)
                {
                    iCount++;
                }
            }

            return iCount;
        }
    }

    public static void ClearWorkerData()
    {
        foreach (Worker worker in m_createdWorker)
        {
            // Unlike ClearWorker, this destroys the worker objects and resets the flags, so Update
            // rebuilds on the next frame after login.
            GameObject.Destroy(worker.gameObject);
        }
        
        m_workTaskList.Clear();
        m_savedEvent.Clear();
        m_savedWorkTasks.Clear();
        m_campMapID.Clear();
        m_createdWorker.Clear();
        m_bNeedUpdate = true;
        m_bRedBag = false;
    }
}
