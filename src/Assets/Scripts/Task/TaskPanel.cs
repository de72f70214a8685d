// 任务详情窗口: 主任务的名称、描述和各子任务 (Destination/SubTaskItem0…, 点击前往), 任务完成可领取奖励 (ButtonGet), 可速成的任务可花钻石速成 (ButtonFast)
using UnityEngine;
using System.Collections.Generic;

public class TaskPanel : MasterWnd
{
    public const string PATH = "Task/TaskPanel";
    private const string SUBTASK_PATH = "DynamicPrefabs/Task/SubTaskItem";
    private const float SUBTASK_HEIGHT = 60f;

    public UILabel lbName;
    public UILabel lbDesc;
    /// <summary>
    /// 子任务列表的父节点
    /// </summary>
    public GameObject Destination;
    /// <summary>
    /// 领取奖励 (任务完成后显示)
    /// </summary>
    public GameObject ButtonGet;
    /// <summary>
    /// 钻石速成 (可速成且未完成时显示)
    /// </summary>
    public GameObject ButtonFast;

    private TaskData m_taskInfo;
    private List<SubTaskItem> m_listSubTask = new List<SubTaskItem>();

    /// <summary>
    /// Expects a TaskData as param, since the UpdateDisplay call below reads its fields at once.
    /// </summary>
    void Ready(object param)
    {
        m_taskInfo = param as TaskData;

        // Handlers are registered once here; UpdateDisplay only shows or hides the buttons.
        GlobalMethod.RegistObjectMessage(ButtonGet, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(ButtonFast, gameObject, "OnButtonFast", UIButtonMessage.Trigger.OnClick, true);

        UpdateDisplay(null);
    }

    public static void Create(TaskData taskInfo, AssetBundleLoader.DelegateAdded onCreated)
    {
        MasterWnd.Create(PATH, taskInfo, onCreated);
    }

    // 任务进度变化 (TASKS 收到更新或速成成功) 时刷新
    public override void UpdateDisplay(object obj)
    {
        lbName.text = m_taskInfo.strMainTaskName;
        lbDesc.text = m_taskInfo.strMainDescribe;

        bool bDone = m_taskInfo.bIsDone;
        ButtonGet.SetActive(bDone);
        // Fast completion is offered only while the task is unfinished, so the two buttons are
        // never shown together.
        ButtonFast.SetActive(!bDone && m_taskInfo.bCanFastDone);

        SubTaskInfo[] subTasks = m_taskInfo.subTaskList;
        for (int i = 0; i < m_taskInfo.iSubTaskCount; i++)
        {
            SubTaskItem item = null;
            // Rows are reused across refreshes and created only when the count grows; extra rows
            // from a larger earlier count stay as they were.
            if (i < m_listSubTask.Count)
            {
                item = m_listSubTask[i];
            }
            else
            {
                // New rows are named by index, e.g. SubTaskItem0, so they can be found by path.
                GameObject go = AssetBundleLoader.AddChild(SUBTASK_PATH, Destination);
                go.name = "SubTaskItem" + i;
                // Rows stack downward 60 units apart; e.g. row 2 sits at y = -120.
                go.transform.localPosition = new Vector3(0f, -i * SUBTASK_HEIGHT, 0f);
                item = go.GetComponent<SubTaskItem>();
                m_listSubTask.Add(item);
            }
            // subTaskList must hold at least iSubTaskCount entries, because the loop runs on the
            // count and not on the array length.
            item.SetTaskInfo(subTasks[i]);
        }
    }

    void OnButtonGet()
    {
        // Only sends the request; nothing on the panel changes here.
        TASKS.SendRewardTask(m_taskInfo.iMainTaskID);
    }

    void OnButtonFast()
    {
        // Likewise, this only sends a request.
        TASKS.SendFastTask(m_taskInfo.iMainTaskID);
    }
}
