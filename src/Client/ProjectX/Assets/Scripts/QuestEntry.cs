/*
 * A daily quest row in a draggable list. Init stores the progress record and fills a zero target
 * from the quest config's completion count. It clamps current progress to the target and logs an
 * error when it exceeds it. It then renders name, description, progress and activity reward, white
 * when complete and grey otherwise. The pressed unit is static and shared by every entry.
 */
using UnityEngine;

public class QuestEntry : Unit
{
    public const float width = 215;
    public const float height = 85;

    private static Unit mPressed = null;

    private CMD_G_DailyQuestData mData;

    public UISprite spIcon;
    public UILabel lbQuest;

    public static Unit goPressed
    {
        get { return QuestEntry.mPressed; }
        protected set { QuestEntry.mPressed = value; }
    }

    public override Unit GetPressed
    {
        get { return goPressed; }
        protected set { goPressed = value; }
    }

    public CMD_G_DailyQuestData Quest { get {return mData;} }

    #region MonoBehavior

    void Start()
    {
        // Registers the row with the parent's UIDraggablePanel, so dragging the row scrolls the
        // list.
        this.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = (transform.parent.GetComponent<UIDraggablePanel>());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick() { Toggle(true); }
    #endregion

    public G_DailyQuest Base
    {
        get 
        {
            G_DailyQuest quest = new G_DailyQuest();
            ScriptInfo.GetDailyQuestData(mData.iQuestID, ref quest);
            return quest; 
        }
    }

    public void Init(CMD_G_DailyQuestData data)
    {
        mData = data;

        G_DailyQuest itQuest = Base;

        // For example, iFinish 0 with iCompleteTimes 5 and iCurrent 7 becomes 5/5 and is logged.
        if (mData.iFinish == 0)
        {
            mData.iFinish = itQuest.iCompleteTimes;
        }
        if (mData.iCurrent > mData.iFinish) { Debug.LogError("Quest Data exception [" + mData.iQuestID + "]" + mData.iCurrent + "/" + mData.iFinish); mData.iCurrent  = mData.iFinish; }
        lbQuest.color = mData.iCurrent == mData.iFinish ? Color.white : Color.grey;
        lbQuest.text = Converter.RealTrim(ref itQuest.szSubQuestName) + "\n" + Converter.RealTrim(ref itQuest.szSubQuestDesc) + "\n" 
            + mData.iCurrent + "/" + mData.iFinish + "(活跃度+" + itQuest.iActiveReward + ")";
        spIcon.spriteName = "mi_" + itQuest.iIconID;
    }
}
