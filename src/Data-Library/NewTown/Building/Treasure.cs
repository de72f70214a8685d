/*
 * Places up to four treasure chests at fixed town positions and runs each chest's event from click
 * to reward. A static slot table pairs each position with its chest and event ID. CreateTreasure
 * fills a free slot once the prefab has loaded, and GetTreasureAward, EventTimeOut and CrearObject
 * empty slots again. Clicking a chest either requests the award at once or opens a two-choice box
 * whose buttons send the request. Event indices cached in m_treasureData let UpdateTreasure
 * rebuild the chests, and ClearTreasureData drops both the cache and every live chest.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class Treasure : MonoBehaviour
{
    /// <summary>
    /// Sets the size of the slot table and of m_mapID; the m_mapID initializer must list exactly
    /// this many positions or it will not compile.
    /// </summary>
    const int m_iTreasureTotal = 4;

    // 描述事件ID
    int m_iEventID = 0;

    // 事件保存索引
    int m_iIndex = 0;

    /// <summary>
    /// Slot i holds the chest shown at m_mapID[i] together with its event ID; the clearing code
    /// resets a slot to a null chest and event ID 0.
    /// </summary>
    private static TreasurePosition[] m_treasurePositionList = new TreasurePosition[m_iTreasureTotal];

    // 宝箱坐标
    static Vector3[] m_mapID = new Vector3[m_iTreasureTotal]
    {
        new Vector3(379.2266f, 215.9567f, 0),    // 重生之门后面
        new Vector3(379.2265f, 316.0342f, 0),    // 剑塔左边
        new Vector3(316.0342f, 310.767f, 0),    // 魔石右边
        new Vector3(153.1004f, 338.4415f, 0),    // 圣物武器右边
    };

    // 箱子
    public UISprite m_sprite;

    // 缓存的宝箱
    static List<int> m_treasureData = new List<int>();

    void Start()
    {
    }

    void Update()
    {
    }

    void OnClick()
    {
        G_Event stEvent = new G_Event();
        ScriptInfo.GetEvent(m_iEventID, ref stEvent);

        // Event text comes from fixed byte buffers, so trailing NUL padding is trimmed before the
        // empty check.
        string strDialog   = Encoding.UTF8.GetString(stEvent.cDialog).TrimEnd('\0');
        string strChoice1  = Encoding.UTF8.GetString(stEvent.cChoice1).TrimEnd('\0');
        string strChoice2  = Encoding.UTF8.GetString(stEvent.cChoice2).TrimEnd('\0');

        // An event without dialog asks the server for award choice 0 directly; otherwise the
        // choice box calls MysteriousSelect1 or MysteriousSelect2 on this object by name.
        if ((strDialog == string.Empty || strDialog == null))
        {
            EventNetMsg.SendApplyEventAward(m_iIndex, 0, (int)ENUM_EventType.EVENT_TREASURE);
        }
        else
        {
            SelectBox.CreateEventQ("隐士", strDialog, strChoice1, strChoice2, gameObject, "MysteriousSelect1", gameObject, "MysteriousSelect2");
        }
        GuidePrompt.RefreshPrompt("宝箱事件", this);
    }

    public static void CreateTreasure(int iEventID, int iIndex)
    {
        if (Loading.NextLevelName != "Town")
        {
            return;
        }

        // A result of -1 means every slot is taken or a chest for this event is already shown, so
        // no duplicate is spawned.
        int iPositionID = GetPositionID(iEventID);
        if (iPositionID == -1)
        {
            return;
        }

        AssetBundleLoader.AddChild(GameObject.Find("City/CityEvent"), "DynamicPrefabs/Worker/Treasure", null, (g_object) =>
        {
            Transform NewTransform = g_object.transform;
            NewTransform.localScale = Vector3.one;
            NewTransform.localPosition = m_mapID[iPositionID];
            g_object.name = "Treasure";

            Treasure NewContent = g_object.GetComponent<Treasure>();
            m_treasurePositionList[iPositionID].treasure = NewContent;
            m_treasurePositionList[iPositionID].iEventID = iEventID;
            NewContent.Init(iEventID, iIndex, iPositionID);
        });
    }

    public static void GetTreasureAward(int iEventID, int choice)
    {
        // The slot is found by event ID and emptied after the reward is spawned, so a second reply
        // for the same event finds no slot and logs an error.
        int iTreasureID = GetAwardTreasureID(iEventID);
        if (iTreasureID != -1)
        {
            // 奖励
            m_treasurePositionList[iTreasureID].treasure.CreateAward(iEventID, choice);

            m_treasurePositionList[iTreasureID].iEventID = 0;
            m_treasurePositionList[iTreasureID].treasure = null;
        }
        else
        {
            Debug.LogError("err");
        }
    }

    private static int GetAwardTreasureID(int iEventID)
    {
        for (int i = 0; i < m_treasurePositionList.Length; i++)
        {
            if (m_treasurePositionList[i].iEventID == iEventID)
            {
                return i;
            }
        }
        return -1;
    }

    private static int GetPositionID(int iEventID)
    {
        // Returns the last empty slot, unless an occupied slot already shows this event, in which
        // case it returns -1. Example: slots 0 and 2 hold events 5 and 9; for event 7 the loop
        // ends with iClearTreasureID 3, and for event 9 it returns -1. With all four slots full
        // the result is also -1.
        int iClearTreasureID = -1;
        int iSameTreasureID = -1;
        for (int i = 0; i < m_treasurePositionList.Length; i++)
        {
            if (m_treasurePositionList[i].treasure == null)
            {
                iClearTreasureID = i;
            }
            else if (m_treasurePositionList[i].treasure.m_iEventID == iEventID)
            {
                iSameTreasureID = i;
            }
        }

        if (iSameTreasureID == -1)
        {
            return iClearTreasureID;
        }

        return -1;
    }

    private void Init(int iEventID, int iIndex, int positionID)
    {
        // m_iEventID selects the event text and icon, and m_iIndex is sent as the event index in
        // award requests.
        m_iEventID = iEventID;
        m_iIndex = iIndex;

        G_Event stEvent = new G_Event();
        ScriptInfo.GetEvent(iEventID, ref stEvent);

        m_sprite.spriteName = "icon_" + Encoding.UTF8.GetString(stEvent.cIcon).TrimEnd('\0');
        
        // 显示提示红点
        GuidePrompt.PromptChestEvent(this);
    }

    /// <summary>
    /// 宝箱事件点击
    /// </summary>
    void ClickMysteriousTreasure()
    {
        G_Event data = new G_Event();
        ScriptInfo.GetEvent(this.m_iEventID, ref data);
        string sDialog = Encoding.UTF8.GetString(data.cDialog);
        string sChoice1 = Encoding.UTF8.GetString(data.cChoice1);
        string sChoice2 = Encoding.UTF8.GetString(data.cChoice2);
        SelectBox.CreateEventQ("隐士", sDialog, sChoice1, sChoice2, this.gameObject, "MysteriousSelect1", this.gameObject, "MysteriousSelect2");
    }

    /// <summary>
    /// 奖励A
    /// </summary>
    void MysteriousSelect1()
    {
        EventNetMsg.SendApplyEventAward(m_iIndex, 0, (int)ENUM_EventType.EVENT_TREASURE);
    }

    /// <summary>
    /// 奖励B
    /// </summary>
    void MysteriousSelect2()
    {
        EventNetMsg.SendApplyEventAward(m_iIndex, 1, (int)ENUM_EventType.EVENT_TREASURE);
    }

    /// <summary>
    /// 生成奖励
    /// </summary>
    /// <param name="iEventID"></param>
    void CreateAward(int iEventID, int choice)
    {
        G_EventAward stAward = new G_EventAward();
        ScriptInfo.GetEventAward(iEventID, choice, ref stAward);

        AwardItemsInfo awardItemsInfo = new AwardItemsInfo();
        awardItemsInfo.iCivi = stAward.iCivi;
        // Food, gold and experience arrive as floats and are truncated, so 12.9 gold yields 12.
        awardItemsInfo.iFood = (int)stAward.fFood;
        awardItemsInfo.iGold = (int)stAward.fGold;
        awardItemsInfo.iProp1 = stAward.iProp1;
        awardItemsInfo.iPropNum1 = stAward.iPropNum1;
        awardItemsInfo.iProp2 = stAward.iProp2;
        awardItemsInfo.iPropNum2 = stAward.iPropNum2;
        awardItemsInfo.iXp = (int)stAward.fXp;

        AwardItem.CreateManyAwardItems(transform.localPosition, awardItemsInfo);

        // Shows the opened chest at its sprite's native size, disables the collider so it cannot
        // be clicked again, and destroys it three seconds later through LateDestroy.
        this.m_sprite.spriteName = "baoxiang_2";
        this.m_sprite.MakePixelPerfect();
        this.Invoke("LateDestroy", 3f);
        this.collider.enabled = false;
    }

    /// <summary>
    /// 销毁
    /// </summary>
    void LateDestroy()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// 事件超时
    /// </summary>
    public static void EventTimeOut(int iEventID)
    {
        // Only the first slot with this event ID is handled; the method returns after it even when
        // that slot has no chest.
        for (int i = 0; i < m_treasurePositionList.Length; i++)
        {
            if (m_treasurePositionList[i].iEventID == iEventID)
            {
                if (m_treasurePositionList[i].treasure != null)
                {
                    m_treasurePositionList[i].treasure.BreakeEvent();
                    m_treasurePositionList[i].iEventID = 0;
                    m_treasurePositionList[i].treasure = null;                    
                }
                return;
            }
        }
    }

    private void BreakeEvent()
    {
        // 刷新引导提示
        GuidePrompt.RefreshPrompt("宝箱事件", this);
        // 销毁
        GameObject.Destroy(this.gameObject);
    }

    public static Treasure GetEventTreasure(int iEventID)
    {        
        int iTreasureID = GetAwardTreasureID(iEventID);
        if (iTreasureID == -1)
        {
            return null;
        }
        return m_treasurePositionList[iTreasureID].treasure;
    }

    public static void AddEventIndex(int iEventIndex)
    {
        // The list holds each event index once; adding an index already present, or removing one
        // that is absent, changes nothing.
        if (!m_treasureData.Contains(iEventIndex))
        {
            m_treasureData.Add(iEventIndex);
        }
    }

    public static void RemoveEventIndex(int iEventIndex)
    {
        if(m_treasureData.Contains(iEventIndex))
        {
            m_treasureData.Remove(iEventIndex);
        }
    }

    public static void UpdateTreasure()
    {
        // Entries stay in the list after their chest is created. Calling this again therefore
        // skips the chests still shown, through GetPositionID's same-event check, and tries the
        // rest again.
        foreach (int iEvent in m_treasureData)
        {
            G_NormalEventProbability data = new G_NormalEventProbability();
            ScriptInfo.GetTreasueEvent(iEvent, ref data);
            Treasure.CreateTreasure(data.iEventID, iEvent);
        }
    }

    public static void ClearTreasureData()
    {
        m_treasureData.Clear();
        CrearObject();
    }

    public static void CrearObject()
    {
        // Each live chest is destroyed through BreakeEvent, which also refreshes the guide prompt,
        // and then its slot is reset.
        for (int i = 0; i < m_treasurePositionList.Length; i++)
        {
            if (m_treasurePositionList[i].treasure != null)
            {
                m_treasurePositionList[i].treasure.BreakeEvent();
                m_treasurePositionList[i].treasure = null;
                m_treasurePositionList[i].iEventID = 0;
            }
        }
    }
}
