/*
 * Shows the reward window for one task. Create opens the "Task/TaskAwardPanel" master window with
 * a TaskData, and Ready passes that parameter to SetPanelInfo. SetPanelInfo fills the title and
 * description, places resource rewards into the PropItem slots and item rewards into the ItemSlot
 * slots, and hides any slot left unused. The get button only closes the window.
 */
using UnityEngine;
public class TaskAwardPanel : MasterWnd
{
    public UILabel m_lbHead;
    public UILabel m_lbDesc;
    public GameObject m_btGet;

    /// <summary>
    /// The array lengths cap how many rewards can show. The fill code checks Length rather than
    /// fixed counts.
    /// </summary>
    public PropItem        [] m_item = new PropItem[3];
    public ItemSlot        [] m_BagItem = new ItemSlot[2]; 

    TaskData m_taskInfo;
	void Start () 
    {
	}

    /// <summary>
    /// The parameter is converted with as, so anything other than a TaskData arrives as null.
    /// </summary>
    void Ready(object param)
    {
        SetPanelInfo(param as TaskData);
    }

    public static void Create(TaskData taskInfo)
    {
        MasterWnd.Create("Task/TaskAwardPanel", taskInfo, null);
    }

    void Update()
    {

    }

    void SetPanelInfo(TaskData taskInfo)
    {
        // The click handler is registered each time the panel is filled.
        GlobalMethod.RegistObjectMessage(m_btGet, gameObject, "ClickGet", UIButtonMessage.Trigger.OnClick, true);

        m_taskInfo = taskInfo;

        // The title is the task name, a fixed marker and the main task ID.
        m_lbHead.text = m_taskInfo.strMainTaskName + "（主）" + taskInfo.iMainTaskID;
        m_lbDesc.text = taskInfo.strMainDescribe;

        G_TaskReward taskReawrd = taskInfo.taskReward;

        // A slot is used up only when its setter returns true; otherwise the next resource tries
        // the same slot. For example, if SetGoldInfo returns false and SetCiviliInfo returns true,
        // slot 0 shows civili and nItem becomes 1. Once all slots are filled, the remaining
        // resources in this fixed order are skipped.
        int nItem = 0;
        if (nItem < m_item.Length && m_item[nItem].SetGoldInfo(taskReawrd.iGold))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetCiviliInfo(taskReawrd.iCiviliNum))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetDiamondInfo(taskReawrd.iDiamod))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetXp(taskReawrd.iXp))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetPotential(taskReawrd.iPotential))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetFoodInfo(taskReawrd.iFood))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetSoul(taskReawrd.iSoul))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetPrestige(taskReawrd.iPrestige))
            nItem++;

        if (nItem < m_item.Length && m_item[nItem].SetStamina(taskReawrd.iStamina))
            nItem++;

        // Slots after the last filled one are hidden.
        for (int i = nItem; i < m_item.Length; i++)
            m_item[i].gameObject.SetActive(false);

        // set reward bag items
        int nBag = 0;
        // The master's occupation filters out item rewards of other classes.
        CMD_G_MasterData MasterData = TownMain.MasterInfo;
        G_ItemBase item;
        // One struct is reused and refilled by ref for each of the four item lookups.
        item = new G_ItemBase();
        // An item needs a positive ID, a positive count and a free slot, and its class must be 0
        // or match the occupation. Four candidates compete for two slots, so the first two that
        // pass fill them.
        if (taskReawrd.iItemID1 > 0 
            && taskReawrd.iNum1 > 0 
            && nBag < m_BagItem.Length)
        {
            ScriptInfo.GetItemBase(taskReawrd.iItemID1, ref item);
            if (item.iClass == 0 || item.iClass == MasterData.iOccupation)
            {
                CMD_G_ItemData data = new CMD_G_ItemData();
                data.iID = item.iID;
                data.iCount = taskReawrd.iNum1;
                m_BagItem[nBag++].AddObj(data, null);
            }
        }

        if (taskReawrd.iItemID2 > 0
            && taskReawrd.iNum2 > 0
            && nBag < m_BagItem.Length)
        {
            ScriptInfo.GetItemBase(taskReawrd.iItemID2, ref item);
            if (item.iClass == 0 || item.iClass == MasterData.iOccupation)
            {
                CMD_G_ItemData data = new CMD_G_ItemData();
                data.iID = item.iID;
                data.iCount = taskReawrd.iNum2;
                m_BagItem[nBag++].AddObj(data, null);
            }
        }

        if (taskReawrd.iItemID3 > 0
            && taskReawrd.iNum3 > 0
            && nBag < m_BagItem.Length)
        {
            ScriptInfo.GetItemBase(taskReawrd.iItemID3, ref item);
            if (item.iClass == 0 || item.iClass == MasterData.iOccupation)
            {
                CMD_G_ItemData data = new CMD_G_ItemData();
                data.iID = item.iID;
                data.iCount = taskReawrd.iNum3;
                m_BagItem[nBag++].AddObj(data, null);
            }
        }

        if (taskReawrd.iItemID4 > 0
            && taskReawrd.iNum4 > 0
            && nBag < m_BagItem.Length)
        {
            ScriptInfo.GetItemBase(taskReawrd.iItemID4, ref item);
            if (item.iClass == 0 || item.iClass == MasterData.iOccupation)
            {
                CMD_G_ItemData data = new CMD_G_ItemData();
                data.iID = item.iID;
                data.iCount = taskReawrd.iNum4;
                m_BagItem[nBag++].AddObj(data, null);
            }
        }

        // hide other empty bag items
        for (int i = nBag; i < m_BagItem.Length; i++)
            m_BagItem[i].gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Closing is the only action; no request is sent from here.
    /// </summary>
    void ClickGet()
    {
        OnClose();
    }
}
