/*
 * Models one main task from the script tables. InitTaskByMainID loads the main row, counts its
 * non-zero sub task IDs, and fills two parallel arrays: the script rows, and progress records
 * holding ID, type and total. UpdateInfo later writes server progress into the matching record,
 * and bIsDone and isNew derive status by comparing done against total. The remaining properties
 * read the name, icon, description, cost and reward from the stored main row. Static helpers look
 * up sub task rows and split encoded integers by decimal digit groups.
 */
using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Task info
/// </summary>
public class TaskData
{
    private int m_iMainTaskID;
    private int m_iSubTaskCount;
    private G_TaskRelation m_scTaskRelation = new G_TaskRelation();
    /// <summary>
    /// This flag is only read and written through isBeCheck.
    /// </summary>
    private bool m_bCheck;


    /// <summary>
    /// The two arrays share indices, and both stay null if the main row lookup fails.
    /// </summary>
    private SubTaskInfo[] m_subTaskList;
    private G_TaskSubTask[] m_scTaskSubTask;

    /// <summary>
    /// Sub task IDs 1 to 4 are assigned to indices in order, up to the count of non-zero IDs. The
    /// non-zero IDs are therefore expected to come first. For example, IDs (5, 0, 7, 0) give a
    /// count of 2 and fill indices 0 and 1 with 5 and 0.
    /// </summary>
    public void InitTaskByMainID(int iMainID)
    {
        m_iMainTaskID = iMainID;

        if (ScriptInfo.GetTaskInfo(iMainID, ref m_scTaskRelation) == 0)
        {
            Debug.LogError("error mian id = " + m_iMainTaskID);
            return;
        }

        m_iSubTaskCount = GetSubTaskCount(ref m_scTaskRelation);

        m_scTaskSubTask = new G_TaskSubTask[m_iSubTaskCount];
        m_subTaskList = new SubTaskInfo[m_iSubTaskCount];

        int i = 0;

        if (i < m_iSubTaskCount)
        {
            InitSubTask(m_scTaskRelation.iSubTaskID1, i);
            i++;
        }

        if (i < m_iSubTaskCount)
        {
            InitSubTask(m_scTaskRelation.iSubTaskID2, i);
            i++;
        }

         if (i < m_iSubTaskCount)
        {
            InitSubTask(m_scTaskRelation.iSubTaskID3, i);
            i++;
        }

         if (i < m_iSubTaskCount)
        {
            InitSubTask(m_scTaskRelation.iSubTaskID4, i);
            i++;
        }
    }


    /// <summary>
    /// If the sub task lookup returns 0, the error is logged and that record keeps its default
    /// values. Type 9000 takes its total from TaskStructs; every other type takes iTime from the
    /// sub task row.
    /// </summary>
    private void InitSubTask(int iSubID, int iIndex)
    {
        if (ScriptInfo.GetSubTaskInfo(iSubID, ref m_scTaskSubTask[iIndex]) == 0)
        {
            Debug.LogError("script errror !");
            return;
        }
        
        m_subTaskList[iIndex].iSubID = iSubID;
        m_subTaskList[iIndex].iType = m_scTaskSubTask[iIndex].iTaskType;

        if (m_scTaskSubTask[iIndex].iTaskType == 9000)
        {
            G_TaskSystem taskSystem = TaskStructs.GetTaskSystem(iSubID);
            m_subTaskList[iIndex].iTotalTime = taskSystem.iTime;
        }
        else
        {
            m_subTaskList[iIndex].iTotalTime = GetSubTaskToTotalTime(m_subTaskList[iIndex].iSubID,
                                                                      m_subTaskList[iIndex].iType);
        }
    }

    /// <summary>
    /// Counts how many of the four sub task IDs are non-zero.
    /// </summary>
    public static int GetSubTaskCount(ref G_TaskRelation taskRelation)
    {
        int count = 0;
        if (taskRelation.iSubTaskID1 != 0)
        {
            count++;
        }

        if (taskRelation.iSubTaskID2 != 0)
        {
            count++;
        }

         if (taskRelation.iSubTaskID3 != 0)
        {
            count++;
        }

         if (taskRelation.iSubTaskID4 != 0)
        {
            count++;
        }

        return count;
    }

    /// <summary>
    /// Returns the sub task row's iTime; iType does not affect the result.
    /// </summary>
    public static int GetSubTaskToTotalTime(int iSubID, int iType)
    {
        G_TaskSubTask scSubTask = new G_TaskSubTask();

        ScriptInfo.GetSubTaskInfo(iSubID, ref scSubTask);

        return scSubTask.iTime;
    }

    /// <summary>
    /// TASKS treats a returned 0 as a failed lookup.
    /// </summary>
    public static int GetMainIDBySubID(int iSubID)
    {
        G_TaskSubTask scSubTask = new G_TaskSubTask();
        ScriptInfo.GetSubTaskInfo(iSubID, ref scSubTask);
        return scSubTask.iTaskID;
    }

    /// <summary>
    /// Searches linearly for the sub ID. If the loop finishes without a break, i equals Length and
    /// the miss is logged.
    /// </summary>
    public void UpdateInfo(int iSubID, int iDoneTime)
    {
        int i = 0;
        if (m_subTaskList == null)
        {
            return;
        }

        for (i = 0; i < m_subTaskList.Length; i++)
        {
            if (iSubID == (int)m_subTaskList[i].iSubID)
            {
                m_subTaskList[i].iDoneTime = iDoneTime;
                if (m_subTaskList[i].iType == 2000)
                {
                    G_TaskDuplicate scTaskDup = new G_TaskDuplicate();
                    ScriptInfo.GetDuplicateTaskInfo(iSubID, ref scTaskDup);

                    int iWordIndex = 0;
                    int iSubsection = 0;
                    int iAdvance = 0;
                    // For example, a check code of 203005 decodes to an advance of 2, a word of 3
                    // and a sub of 5. After the decrement the sub becomes 4, which selects
                    // "EnemyMap/4".
                    DecodeDuplicate(scTaskDup.iCheckP, ref iAdvance, ref iWordIndex, ref iSubsection);

                    iWordIndex = iWordIndex - 1;
                    iSubsection = iSubsection - 1;
                    
                    GameObject gameObject = GameObject.Find("EnemyMap/" + iSubsection);

                    if (gameObject != null)
                    {
                        // The enemy is marked with true while this sub task is unfinished and with
                        // false once done reaches total.
                        if (m_subTaskList[i].iDoneTime < m_subTaskList[i].iTotalTime)
                        {
                            gameObject.GetComponent<Enemy>().TaskStateUpdate(true);
                        }
                        else
                        {
                            gameObject.GetComponent<Enemy>().TaskStateUpdate(false);
                        }
                    }
                }

                break;
            }
        }

        if (i >= m_subTaskList.Length)
        {
            Debug.LogError("no this sub id = " + iSubID);
        }
    }

    /// <summary>
    /// Sets each record's done value to its total, so bIsDone becomes true and isNew becomes false
    /// unless a total is 0.
    /// </summary>
    public void DoneAllSubTask()
    {
        for (int i = 0; i < m_subTaskList.Length; i++)
        {
            m_subTaskList[i].iDoneTime = m_subTaskList[i].iTotalTime;
        }
    }

    /// <summary>
    /// Returns false before initialization. Otherwise it is true only when every record has done at
    /// least its total, so an empty array gives true.
    /// </summary>
    public bool bIsDone
    {
        get
        {
            bool bIsEnd = true;

            if (m_subTaskList == null)
            {
                return false;
            }

            foreach (var item in m_subTaskList)
            {
                if (item.iDoneTime < item.iTotalTime)
                {
                    bIsEnd = false;
                }
            }
            return bIsEnd;
        }
    }

    public int iMainTaskID
    {
        get { return m_iMainTaskID; }
    }

    public int iSubTaskCount
    {
        get { return m_iSubTaskCount; }
    }

    public string strMainTaskName
    {
        get
        {
            // The fixed byte buffer is decoded as UTF-8, and trailing NUL padding is trimmed.
            return System.Text.Encoding.UTF8.GetString(m_scTaskRelation.cTaskName).TrimEnd('\0');
        }
    }

    public string strMainTaskIcon
    {
        get
        {
            return Converter.RealTrim(System.Text.Encoding.UTF8.GetString(m_scTaskRelation.cPicture));
        }
    }

    public string strMainDescribe
    {
        get
        {
            return System.Text.Encoding.UTF8.GetString(m_scTaskRelation.cTaskDesc).TrimEnd('\0');
        }
    }

    /// <summary>
    /// Any non-zero iFastComplete allows fast completion.
    /// </summary>
    public bool bCanFastDone
    {
        get
        {
            if (m_scTaskRelation.iFastComplete == 0)
            {
                return false;
            }
            return true;
        }
    }

    public int iCostDiamond
    {
        get { return m_scTaskRelation.iDiamod; }
    }

    public SubTaskInfo[] subTaskList
    {
        get { return m_subTaskList; }
    }

    /// <summary>
    /// The reward row is looked up afresh on every read.
    /// </summary>
    public G_TaskReward taskReward
    {
        get
        {
            G_TaskReward taskReward = new G_TaskReward();
            ScriptInfo.GetRewardTaskInfo(m_iMainTaskID, ref taskReward);
            return taskReward;
        }
    }

    /// <summary>
    /// Returns true when no sub task has progress above 0. It returns false before initialization
    /// and true for an empty array.
    /// </summary>
    public bool isNew
    {
        get 
        {
            if(this.subTaskList == null)
                return false;

            foreach (var subTask in subTaskList)
            {
                if (subTask.iDoneTime > 0)
                    return false;
            }
            return true;
        }
    }

    public bool isBeCheck
    {
        get { return m_bCheck; }
        set { m_bCheck = value; }
    }

    /// <summary>
    /// Splits the code by decimal digits: the value above 100000, then the thousands digits below
    /// that, then the last three digits. For example, 203005 gives 2, 3 and 5.
    /// </summary>
    public static void DecodeDuplicate(int iCode, ref int iAdvance, ref int iWord, ref int iSub)
    {
        iAdvance = iCode / 100000;
        iWord = (iCode % 100000) / 1000;
        iSub = (iCode % 1000);
    }

    /// <summary>
    /// Codes below 100000 return false and leave the outputs untouched. The thousands digits are
    /// ignored. For example, 312045 gives an advance of 3 and a sub ID of 45.
    /// </summary>
    public static bool DecodeTeamDuplicate(int iCode, ref int iAdvance, ref int iSubID)
    {
        if (iCode < 100000)
        {
            return false;
        }

        iAdvance = iCode / 100000;
        iSubID = (iCode % 1000);

        return true;
    }
}
