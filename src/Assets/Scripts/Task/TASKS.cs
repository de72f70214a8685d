/*
 * Receives task messages from the game server, keeps two shared static task tables and the task
 * list in step with them, and sends task requests back. Start registers the main/sub command
 * pairs, and HandleNetMsg routes each payload by those IDs to one Rev method. Each Rev method
 * converts the bytes to structs and drops records whose user ID differs from
 * PlayerInfo.m_dwGameID. It then updates TaskListPanel, master resources, buildings or guide
 * state. The static Send methods fill request structs, serialize them with Converter and hand them
 * to HandleGameNetMessage. ClearData empties both static tables and the task list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TASKS : GameMsgHandler
{
	
	// Use this for initialization
	void Start () 
	{
        // The pairs registered here are released by UnregisterNetEventSelf in OnDestroy.
        RegisterNetMsg();
    }

    public AudioClip m_audioTaskFinish;

    /// <summary>
    /// Maps a main task ID to a TaskData stored as object. It is emptied by RevTaskInfo and
    /// ClearData. RevTaskUpdate treats a missing key as a task just accepted.
    /// </summary>
    public static XMap<int, object> m_taskData = new XMap<int, object>();

    /// <summary>
    /// Maps a main task ID to a List&lt;int&gt; of building IDs. An entry is removed once its
    /// buildings have been told of completion, by a reward or by a non-zero inquiry reply, so each
    /// building is notified once per entry.
    /// </summary>
    public static XMap<int, object> m_taskBuldingRelation = new XMap<int, object>();


    /// <summary>
    /// SUB_G_TASK_INFO is the only sub ID registered under MAIN_G_ENTER_ENV, which matches the
    /// outer switch in HandleNetMsg. The sub IDs used by SendFastTask, SendRewardTask and
    /// SendTaskRole are only sent, not registered here.
    /// </summary>
    private void RegisterNetMsg()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_RECEIVE);
        RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_UPDATE);
        RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_REWARD);
        RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_REQUEST_FAIL);
        RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_FAST_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_TASK_INFO);
        RegisterNetEvent(CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_COMPLETE_INQUIRY);
    }
	
	/// <summary>
	/// Dispatches on the main ID first, then on the sub ID. An unknown sub ID under the task main
	/// ID is logged as an error. An unknown sub ID under MAIN_G_ENTER_ENV falls through its inner
	/// switch silently, because that switch has no default.
	/// </summary>
	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
        switch (netData.dwMainID)
        {
            case (int)CMD_GAME.MAIN_G_ENTER_ENV:
                switch (netData.dwSubID)
                {
                    case (int)CMD_GAME.SUB_G_TASK_INFO:
                        RevTaskInfo(netData.byteData);
                        break;
                }
                break;
            case (int)CMD_GAME.MAIN_G_TASK_EVENT_CITY:
                switch (netData.dwSubID)
                {
                    case (int)CMD_GAME.SUB_G_TASK_REQUEST_FAIL:
                        RevTaskRequestFail(netData.byteData);
                        break;
                    case (int)CMD_GAME.SUB_G_TASK_REWARD:
                        RevTaskReward(netData.byteData);
                        break;
                    case (int)CMD_GAME.SUB_G_TASK_RECEIVE:
                        RevTaskReceive(netData.byteData);
                        break;
                    case (int)CMD_GAME.SUB_G_TASK_UPDATE:
                        RevTaskUpdate(netData.byteData);
                        break;
                    case (int)CMD_GAME.SUB_G_TASK_FAST_SUC:
                        RevTaskFastSuc(netData.byteData);
                        break;
                    case (int)CMD_GAME.SUB_G_TASK_COMPLETE_INQUIRY:
                        RevTaskInquiry(netData.byteData);
                        break;
                    default:
                        Debug.LogError("serious error ! mainID =" + (CMD_GAME)netData.dwMainID + "   subID=" + (CMD_GAME)netData.dwSubID);
                        break;
                }
                break;
            default:
                Debug.LogError("serious error ! mainID =" + (CMD_GAME)netData.dwMainID + "   subID=" + (CMD_GAME)netData.dwSubID);
                break;
        }

	}

    /// <summary>
    /// Uses the same CMD_G_TaskRequest layout as SendRewardTask. Only the sub command tells the two
    /// requests apart.
    /// </summary>
    public static void SendFastTask(int iMainTaskID)
    {
        CMD_G_TaskRequest scTaskFastDone = new CMD_G_TaskRequest();
        scTaskFastDone.iTaskID = iMainTaskID;
        scTaskFastDone.dwUserID = PlayerInfo.m_dwGameID;

        byte[] buffer = Converter.Struct2Bytes(scTaskFastDone);
        HandleGameNetMessage.SendNetData(buffer, CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_COMPLETE_FAST);
    }

    public static void SendRewardTask(int iMainTaskID)
    {
        CMD_G_TaskRequest scTaskFastDone = new CMD_G_TaskRequest();
        scTaskFastDone.iTaskID = iMainTaskID;
        scTaskFastDone.dwUserID = PlayerInfo.m_dwGameID;

        byte[] buffer = Converter.Struct2Bytes(scTaskFastDone);
        HandleGameNetMessage.SendNetData(buffer, CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_REWARD_REQUEST);
    }

    /// <summary>
    /// The whole array goes out as one message, with the structs serialized back to back. Replies
    /// come back under the same sub ID and are handled by RevTaskInquiry.
    /// </summary>
    public static void SendInquiryTask(CMD_G_TaskInquiry[] taskList)
    {
        byte[] buffer = Converter.Structs2Bytes(taskList);
        HandleGameNetMessage.SendNetData(buffer, CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_COMPLETE_INQUIRY);
    }

    /// <summary>
    /// The role enum is sent as its integer value.
    /// </summary>
    public static void SendTaskRole(ENUM_RoleType eType)
    {
        CMD_G_TaskRole scTaskRole = new CMD_G_TaskRole();

        scTaskRole.dwUserID = PlayerInfo.m_dwGameID;
        scTaskRole.iRoleType = (int)eType;

        byte[] buffer = Converter.Struct2Bytes(scTaskRole);
        HandleGameNetMessage.SendNetData(buffer, CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_ROLE);
    }


    /// <summary>
    /// Queues a guide arrow on the list item for MainID, so TaskListPanel.m_taskList must hold an
    /// entry for that ID. If the task is already done, a second arrow is queued on the get button
    /// of the task panel.
    /// </summary>
    public static void Prompt(int MainID)
    {
        GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(((TaskItem)TaskListPanel.m_taskList[MainID]).gameObject), "OnClick", null, 6f, GuideMark.ArrowLayout.Hori);
        if (((TaskItem)TaskListPanel.m_taskList[MainID]).taskInfo.bIsDone)
        {
            GuideArrow.Insert(GuideStatus.Success, "TaskPanel4/ButtonGet", "OnClick", null, 6f, GuideMark.ArrowLayout.Hori);
        }
    }

    /// <summary>
    /// Treats the message as a full snapshot, so m_taskData is cleared before anything is added.
    /// Each record's sub task ID is resolved to its main task through the script table. AddNewTask
    /// runs before UpdataTask so that the list entry exists when progress is applied to it.
    /// </summary>
    private void RevTaskInfo(byte[] bData)
    {
        m_taskData.Clear();
        CMD_G_TaskData[] scTaskDatas = Converter.Bytes2Structs<CMD_G_TaskData>(bData, 0);
        foreach (var taskData in scTaskDatas)
        {
            if (taskData.dwUserID != PlayerInfo.m_dwGameID)
            {
                Debug.LogError("not my user id");
                continue;
            }

            G_TaskSubTask scSubTask = new G_TaskSubTask();
            ScriptInfo.GetSubTaskInfo(taskData.iSubTaskID, ref scSubTask);

            // A main ID of 0 means the sub task lookup found no owning task, so the record is
            // logged and skipped.
            if (scSubTask.iTaskID != 0)
            {
                TaskListPanel.AddNewTask(scSubTask.iTaskID);
                TaskListPanel.UpdataTask(scSubTask.iTaskID, taskData.iSubTaskID, taskData.iDoneTime);
            }
            else
            {
                Debug.LogError("[TASK] >> error sub id :" + taskData.iSubTaskID);
            }
        }
    }


    /// <summary>
    /// The fail code is used directly as an index into CityResourceInfo.m_strTaskRequestFail. Code
    /// 0 shows a confirm box that targets PanelUI with OpenMasterWnd and "WndItem". Any other code
    /// shows a plain OK box.
    /// </summary>
    private void RevTaskRequestFail(byte[] bData)
    {
        CMD_G_TaskRequestFail scFail = Converter.Bytes2Struct<CMD_G_TaskRequestFail>(bData);
        if (scFail.dwUserID != PlayerInfo.m_dwGameID)
        {
            Debug.LogError("not my user id");
            return;
        }

        if ((int)scFail.enFail == 0)
        {
            MessageBox.Show(MessageBox.MB.CONFIRM, CityResourceInfo.m_strTaskRequestFail[(int)scFail.enFail], GameObject.Find("PanelUI"),
                      "OpenMasterWnd", "WndItem");
        }
        else
        {
            MessageBox.Show(MessageBox.MB.OK, CityResourceInfo.m_strTaskRequestFail[(int)scFail.enFail]);
        }
    }

    private void RevTaskReward(byte[] bData)
    {
        // The chat tip receives the raw bytes before the user ID check runs.
        ChatMessage.UserTipsTaskReward(bData);
		
        CMD_G_TaskReward scTaskReward = Converter.Bytes2Struct<CMD_G_TaskReward>(bData);

        if (scTaskReward.dwUserID != PlayerInfo.m_dwGameID)
        {
            Debug.LogError("not my user id");
            return;
        }

        // Guide story, main UI sync and list removal happen before the master data refresh.
        GuideStory.FinishTask(scTaskReward.iTaskID);

        MainUI.SyncFunc(scTaskReward.iTaskID);

        TaskListPanel.DeleteDoneTask(scTaskReward.iTaskID);

        // fresh master info
        CMD_G_MasterData scMaster = TownMain.GetMasterInfo();
        // The resource fields are assigned, not added, so the values in the reward message replace
        // the current ones.
        scMaster.iCiviliNum = scTaskReward.iCiviliNum;
        scMaster.iDiamond = scTaskReward.iDiamod;
        scMaster.iFood = scTaskReward.iFood;
        scMaster.iGold = scTaskReward.iGold;
        scMaster.iPotential = scTaskReward.iPotential;
        scMaster.iRankXp = scTaskReward.iPrestige;
        scMaster.iSkillSoul = scTaskReward.iSoul;
        scMaster.iStamina = scTaskReward.iStamina;
        scMaster.iGradeXp = scTaskReward.iXp;

        TownMain.SetMasterInfo(scMaster, false);


        List<int> listBuldings;

        object outValue;
        // Each listed building is told the task is complete. The entry is then removed, so a later
        // inquiry reply finds nothing left to notify.
        if (m_taskBuldingRelation.TryGetValue(scTaskReward.iTaskID, out outValue))
        {
            listBuldings = (List<int>)outValue;
            foreach (var item in listBuldings)
            {
                BuildingManager.GetBuildingData(item).TaskComplete(scTaskReward.iTaskID);
            }
            m_taskBuldingRelation.Remove(scTaskReward.iTaskID);
        }

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_GETGIFT, AudioMain.STYLE.New);

        G_TaskRelation scTask = new G_TaskRelation();
        ScriptInfo.GetTaskInfo(scTaskReward.iTaskID, ref scTask);

        // If the task panel is the open master window, it is closed.
        if (MasterWnd.Wnd is TaskPanel)
        {
            MasterWnd.Wnd.OnButtonExit(null);
        }

        G_FunctionOpen scOpen = new G_FunctionOpen();

        // Function-open row 0 is looked up. When the lookup returns a non-negative result and this
        // task is that row's opening task, the town is marked open, and the DuplicateScenario exit
        // button is shown if that window exists.
        if (ScriptInfo.GetFunctionOpen(0, ref scOpen) >= 0 && scTaskReward.iTaskID == scOpen.iOpenTask)
        {
            DuplicateData.mTownOpen = true;

            if (WndBase.GetInstance<DuplicateScenario>() != null)
            {
                WndBase.GetInstance<DuplicateScenario>().buttonExit.SetActive(true);
            }

        }
    }

    /// <summary>
    /// A received task is only added to the list; its progress arrives later through update
    /// messages.
    /// </summary>
    private void RevTaskReceive(byte[] bData)
    {
        CMD_G_TaskRequest scTaskRequest = Converter.Bytes2Struct<CMD_G_TaskRequest>(bData);

        if (scTaskRequest.dwUserID != PlayerInfo.m_dwGameID)
        {
            Debug.LogError("not my user id");
            return;
        }
        TaskListPanel.AddNewTask(scTaskRequest.iTaskID);
    }

    /// <summary>
    /// For each record, the sub task row is looked up and guide events are raised. The task is
    /// added to the list if it is missing, and its progress is applied. The task panel is refreshed
    /// once after the loop rather than once per record.
    /// </summary>
    private void RevTaskUpdate(byte[] bData)
    {
        CMD_G_TaskUpdate[] scTaskUpdate = Converter.Bytes2Structs<CMD_G_TaskUpdate>(bData, 0);

        Debug.Log("Update Task");

        foreach (var task in scTaskUpdate)
        {
            if (task.dwUserID != PlayerInfo.m_dwGameID)
            {
                Debug.LogError("not my user id");
                continue;
            }

            G_TaskSubTask scSubTask = new G_TaskSubTask();
            ScriptInfo.GetSubTaskInfo(task.iSubTaskID, ref scSubTask);

            if (!m_taskData.ContainsKey(scSubTask.iTaskID))
            {
                GuideStory.AcceptTask(scSubTask.iTaskID);
            }

            // The match is exact. For example, with a script iTime of 3, a reported time of 3
            // fires AccomplishSubTask, while 2 does not.
            if (task.iTime == scSubTask.iTime)
            {
                GuideStory.AccomplishSubTask(scSubTask.iSubTaskID);
            }

            if (scSubTask.iTaskID != 0)
            {
                if (!TaskListPanel.m_taskList.ContainsKey(scSubTask.iTaskID))
                {
                    TaskListPanel.AddNewTask(scSubTask.iTaskID);
                }

                TaskListPanel.UpdataTask(scSubTask.iTaskID, task.iSubTaskID, task.iTime);
            }
            else
            {
                Debug.LogError("error sub task ID = " + task.iSubTaskID);
            }
        }

        MasterWnd.UpdateDisplay<TaskPanel>(null);
    }

    /// <summary>
    /// Only the diamond count is taken from this message. All sub tasks of the item are then set to
    /// their totals and the list row is redrawn.
    /// </summary>
    private void RevTaskFastSuc(byte[] bData)
    {
        CMD_G_MasterData scMaster = TownMain.GetMasterInfo();
        TownMain.SetMasterInfo(scMaster, false);

        CMD_G_TaskFastSuc scTaskFastSuc = Converter.Bytes2Struct<CMD_G_TaskFastSuc>(bData);

        scMaster.iDiamond = scTaskFastSuc.iDiamod;
        TownMain.SetMasterInfo(scMaster, false);

        ((TaskItem)TaskListPanel.m_taskList[scTaskFastSuc.iTaskID]).DoneAllSubTask();
        TaskListPanel.UpdateItem(scTaskFastSuc.iTaskID);

        MasterWnd.UpdateDisplay<TaskPanel>(null);
    }

    /// <summary>
    /// A non-zero status notifies each related building of completion and drops the relation entry.
    /// A zero status resets each building's finish task ID to 0 but keeps the entry, so a later
    /// reward can still reach those buildings.
    /// </summary>
    private void RevTaskInquiry(byte[] bData)
    {
        CMD_G_TaskReply[] scTaskReply = Converter.Bytes2Structs<CMD_G_TaskReply>(bData, 0);

        foreach (var reply in scTaskReply)
        {
            if (reply.iStatus != 0)
            {
                List<int> listBuldings;

                object outValue;
                if (m_taskBuldingRelation.TryGetValue(reply.iTaskID, out outValue))
                {
                    listBuldings = (List<int>)outValue;
                    foreach (var item in listBuldings)
                    {
                        BuildingManager.GetBuildingData(item).TaskComplete(reply.iTaskID);
                    }
                    m_taskBuldingRelation.Remove(reply.iTaskID);
                }
            }
            else
            {
                List<int> listBuldings;

                object outValue;
                if (m_taskBuldingRelation.TryGetValue(reply.iTaskID, out outValue))
                {
                    listBuldings = (List<int>)outValue;
                    foreach (var item in listBuldings)
                    {
                        BuildingManager.GetBuildingData(item).SetFinishTaskID(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Undoes the registrations made in Start.
    /// </summary>
    private void OnDestroy()
    {
        UnregisterNetEventSelf();
    }

    /// <summary>
    /// Static, so it can run without an instance. Each TaskItem is deleted, and the panel's
    /// ClearTask runs only if the panel instance exists.
    /// </summary>
    public static void ClearData()
    {
        m_taskBuldingRelation.Clear();
        m_taskData.Clear();

        foreach (TaskItem item in TaskListPanel.m_taskList.Values)
        {
            item.Delete();
        }
        if (TaskListPanel.m_hinstance)
        {
            TaskListPanel.m_hinstance.ClearTask();
        }
    }

    /// <summary>
    /// Returns the first unfinished task that has a sub task of type 6000 whose city task row has
    /// iRole equal to eType. Otherwise it returns null. Which task counts as first follows the
    /// enumeration order of m_taskData values. A city lookup that returns 0 is logged, and the
    /// search continues.
    /// </summary>
    public static TaskData GetRoleTask(ENUM_RoleType eType)
    {
        TaskData taskData = null;

        G_TaskCity scTaskCity = new G_TaskCity();
        SubTaskInfo[] subTaskData = null;

        foreach (TaskData item in m_taskData.Values)
        {
            subTaskData = item.subTaskList;
            foreach (var sub in subTaskData)
            {
                if (sub.iType != 6000)
                {
                    continue;
                }

                if (ScriptInfo.GetCityTaskInfo(sub.iSubID, ref scTaskCity) != 0)
                {
                    if (scTaskCity.iRole == (int)eType && !item.bIsDone)
                    {
                        return item;
                    }
                }
                else
                {
                    Debug.LogError("error id = " + sub.iSubID);
                }
            }
        }

        return taskData;
    }

    /// <summary>
    /// The result depends only on bIsDone of the stored tasks; iTaskType does not enter into it. It
    /// returns true as soon as any stored task is done.
    /// </summary>
    public static bool HasCommpeletTask(int iTaskType)
    {
        foreach (TaskData item in m_taskData.Values)
        {
            if (item.bIsDone)
            {
                return true;
            }
        }
        return false;
    }

}
