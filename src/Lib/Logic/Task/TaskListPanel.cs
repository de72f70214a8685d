/*
 * Keeps the visible task list in step with the task data in TASKS.m_taskData, through static entry
 * points that other code can call whether or not the panel exists. The static m_taskList maps each
 * main task id to its TaskItem; the instance in m_hinstance, set in Awake and cleared in
 * OnDestroy, decides whether grid items are created or removed. Adding, updating and deleting
 * first change the data, then the matching item. A static dirty flag, raised on start and after
 * each add or delete, lets CheckTask run the saved guide jump at most once per change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TaskListPanel : MonoBehaviour {
    public static TaskListPanel m_hinstance = null;
    /// <summary>
    /// Static, so it outlives a panel; ClearTask in OnDestroy empties it with the instance.
    /// </summary>
    public static XMap<int, object> m_taskList = new XMap<int, object>();
    const int m_iMaxShowTask = 4;
    public GameObject m_taskListObj;
    public NBGride m_grid;
    public UIPanel m_dragPanel;

    private Vector2 m_offset;
    void Awake() {
        m_hinstance = this;
    }

    void Start() {
        m_bTaskUpdate = true;
    }

    // Update is called once per frame
    void Update() {
    }

    private static bool m_bTaskUpdate = false;
    public static int m_iSaveSubID = 0;
    public static int m_iSaveTaskType = 0;
    public static bool m_bHasGuide = false;
    /// <summary>
    /// Consumes the dirty flag whatever the guide state; the jump needs a nonzero sub id, a nonzero
    /// task type and the guide flag, which it resets.
    /// </summary>
    public static void CheckTask() {
        if(m_bTaskUpdate) {
            m_bTaskUpdate = false;

            if(m_iSaveSubID != 0 && m_iSaveTaskType != 0 && m_bHasGuide) {
                m_bHasGuide = false;

                SubTaskItem.FindDestination(m_iSaveTaskType, m_iSaveSubID);
            }
        }
    }

    public void ClearTask() {
        if(m_taskList.Count > 0) {
            foreach(TaskItem item in m_taskList.Values) {
                m_grid.DeleteItem(item.gameObject);
            }

            m_taskList.Clear();
        }
    }

    /// <summary>
    /// ReSort runs once the map holds as many entries as the data, normally after the last item,
    /// since DuplicateTaskLoad clears the map first.
    /// </summary>
    void LoadTasks() {
        if(TASKS.m_taskData.Count > 0) {
            foreach(TaskData item in TASKS.m_taskData.Values) {
                GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/Task/TaskItem", m_taskListObj);
                go.SendMessage("Ready", item);

                TaskItem tItem = go.GetComponent<TaskItem>();
                m_taskList.Add(item.iMainTaskID, tItem);

                if(m_taskList.Count >= TASKS.m_taskData.Count) {
                    m_grid.ReSort();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds all items; LoadTasks waits in the callback until the TaskItem prefab has loaded.
    /// </summary>
    public void DuplicateTaskLoad() {
        ClearTask();

        AssetBundleLoader.LoadPrefab("DynamicPrefabs/Task/TaskItem", (GameObject go) => {
            LoadTasks();
        });
    }

    /// <summary>
    /// Moves the clip center and the panel position by opposite amounts, at most 3 units per call.
    /// With offset.y 7: 4, then 1, then the last 1 is applied and zeroed; the Invoke calls end once
    /// x is near zero too.
    /// </summary>
    void VerticalAdjust() {
        int vInterval = 3;

        if(m_offset.y > vInterval) {
            m_offset.y -= vInterval;

            Vector4 baseRange = m_dragPanel.clipRange;
            baseRange.y -= vInterval;
            m_dragPanel.clipRange = baseRange;

            Vector3 basePos = m_dragPanel.gameObject.transform.localPosition;
            basePos.y += vInterval;
            m_dragPanel.gameObject.transform.localPosition = basePos;
        }
        else if(m_offset.y < -vInterval) {
            m_offset.y += vInterval;

            Vector4 baseRange = m_dragPanel.clipRange;
            baseRange.y += vInterval;
            m_dragPanel.clipRange = baseRange;

            Vector3 basePos = m_dragPanel.gameObject.transform.localPosition;
            basePos.y -= vInterval;
            m_dragPanel.gameObject.transform.localPosition = basePos;
        }
        else {
            Vector4 baseRange = m_dragPanel.clipRange;
            baseRange.y -= m_offset.y;
            m_dragPanel.clipRange = baseRange;

            Vector3 basePos = m_dragPanel.gameObject.transform.localPosition;
            basePos.y += m_offset.y;
            m_dragPanel.gameObject.transform.localPosition = basePos;

            m_offset.y = 0;
            if(m_offset.x < 0.01 && m_offset.x > -0.01) {
                CancelInvoke();
            }
        }
    }

    /// <summary>
    /// Creates and registers TaskData only for an unknown id, then asks the live panel to add its
    /// item.
    /// </summary>
    public static void AddNewTask(int iMainID) {
        TaskData taskInfo = null;
        object bTask;
        if(!TASKS.m_taskData.TryGetValue(iMainID, out bTask)) {
            taskInfo = new TaskData();
            taskInfo.InitTaskByMainID(iMainID);

            TASKS.m_taskData.Add(iMainID, taskInfo);
        }

        taskInfo = (TaskData)bTask;

        if(m_hinstance != null) {
            m_hinstance.AddTaskItem(iMainID);
        }
    }

    public static void UpdateItem(int iMainID) {
        if(m_hinstance != null) {
            TaskItem taskItem = null;
            object bTask;
            if(m_taskList.TryGetValue(iMainID, out bTask)) {
                taskItem = (TaskItem)bTask;
                taskItem.UpdataInfo(iMainID);
            }
        }
    }

    /// <summary>
    /// The item refresh runs even when the id has no data, because UpdateItem checks only the item
    /// map.
    /// </summary>
    public static void UpdataTask(int iMainID, int iSubID, int iDoneTime) {
        TaskData taskData = null;
        object bTask;
        if(TASKS.m_taskData.TryGetValue(iMainID, out bTask)) {
            taskData = (TaskData)bTask;
            taskData.UpdateInfo(iSubID, iDoneTime);
        }

        UpdateItem(iMainID);
    }

    /// <summary>
    /// Returns the removed data, or null when the id was unknown, in which case no item is touched.
    /// </summary>
    public static TaskData DeleteDoneTask(int iMainID) {
        TaskData doneTask = null;
        object bTask;
        if(TASKS.m_taskData.TryGetValue(iMainID, out bTask)) {
            doneTask = (TaskData)bTask;
            TASKS.m_taskData.Remove(iMainID);

            if(m_hinstance != null) {
                m_hinstance.DeleteTaskItem(iMainID);
            }
        }

        return doneTask;
    }

    /// <summary>
    /// Only data present in TASKS and not yet shown gets an item; map entry and dirty flag are set
    /// in the load callback.
    /// </summary>
    void AddTaskItem(int iMainID) {
        TaskData taskDate = null;
        object bTask;
        if(TASKS.m_taskData.TryGetValue(iMainID, out bTask)) {
            taskDate = (TaskData)bTask;

            TaskItem item = null;
            object bItem;
            if(!m_taskList.TryGetValue(iMainID, out bItem)) {
                item = (TaskItem)bItem;
                TaskItem.Create(taskDate, m_grid.indexObj, (GameObject go) => {
                    TaskItem tItem = go.GetComponent<TaskItem>();
                    m_grid.AddItem(go);
                    m_taskList.Add(iMainID, tItem);
                    m_bTaskUpdate = true;
                });
            }
        }
    }

    /// <summary>
    /// The map entry is removed and the flag raised even when no item existed, with only a warning
    /// logged.
    /// </summary>
    void DeleteTaskItem(int iMainID) {
        TaskItem item = null;
        object bItem;
        if(m_taskList.TryGetValue(iMainID, out bItem)) {
            item = (TaskItem)bItem;
            m_grid.DeleteItem(item.gameObject);
        }
        else {
            Debug.LogWarning("You've finished task @" + iMainID + " which is NOT in Progressing");
        }

        m_taskList.Remove(iMainID);

        m_bTaskUpdate = true;
    }

    void OnDestroy() {
        ClearTask();
        m_hinstance = null;
    }

    /// <summary>
    /// Loads the LEFT prefab only when "LEFT/TASKS" is not found, renaming its root "LEFT" to match
    /// the first part of that path.
    /// </summary>
    public static void Create(GameObject parent) {
        GameObject go = GameObject.Find("LEFT/TASKS");
        if(go == null) {
            AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Task/LEFT", null, (GameObject param) => {
                go = param;
                go.name = "LEFT";
            });
        }
    }
}
