/*
 * Daily activity window: a slider and label show activity points out of 100, each activity level
 * has a reward row with icons and a claim button, and a list shows the daily quests. InitDisplay
 * waits a frame, then calls InitActive, InitRewards(true), which creates the reward icons once,
 * and PrepareList, which loads the quest prefab before building quest rows. UpdateDisplay
 * refreshes only the part that matches the type of its argument; null re-applies level states and
 * quests without recreating icons. Claim buttons send a reward request for level index + 1 after
 * checking the claimed flag and the reached level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MasterActive : MasterWnd
{
    public UIPanel pnClip;
    public UISlider sliderPower;
    public UILabel lbActive;
    public GameObject[] goLevels;
    public UIImageButton[] btnGets;
    public GameObject[] goMarks;

    /// <summary>
    /// Quest rows keyed by quest id, reused across refreshes.
    /// </summary>
    XMap<int, object> dictQuestEntry = new XMap<int, object>();
    /// <summary>
    /// Pooled reward icons, returned to the pool in OnDestroy.
    /// </summary>
    List<IconEntry> liEntryies = new List<IconEntry>();

    // Use this for initialization
    void Start()
    {
        CheckDailyFunc();

        foreach (var btn in btnGets)
        {
            // Every claim button reports its own object to OnButtonGetReward, which finds its
            // index.
            GlobalMethod.RegistObjectMessage(btn.gameObject, gameObject, "OnButtonGetReward", UIButtonMessage.Trigger.OnClick, true);
        }
    }

    // Update is called once per frame
	void Update ()
    {
    }

    public override void OnButtonExit(GameObject go)
    {
        // Only a non-null go dequeues a popup before closing.
        if (go)
        {
            PopupWnd.Dequeue();
        }

        base.OnButtonExit(go);
    }

    /// <summary>
    /// Button i stands for level i + 1: a claimed flag of 1 gives an already-claimed toast, a lower
    /// level gives a level toast, otherwise i + 1 is sent. E.g. the third button (i = 2) needs
    /// iLevel of at least 3.
    /// </summary>
    void OnButtonGetReward(GameObject go)
    {
        CMD_G_ActiveData data = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
        for (int i = 0; i < btnGets.Length; i++)
        {
            if (go == btnGets[i].gameObject)
            {
                if (data.bReward[i] == 1)
                {
                    Toast.Show("本次奖励已领取", null, "DynamicPrefabs/UIToast/Toast");
                }
                else if (data.iLevel < (i + 1))
                {
                    Toast.Show("活跃度等级不足", null, "DynamicPrefabs/UIToast/Toast");
                }
                else
                {
                    MasterMessage.Send("SendRequestDailyReward", i + 1);
                }
                break;
            }
        }
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;

        InitActive();
        InitRewards(true);
        PrepareList();
    }

    void InitActive()
    {
        CMD_G_ActiveData data = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
        // Activity is scaled by 100, so 45 points give a slider value of 0.45 and the label
        // "45/100".
        sliderPower.sliderValue = ((float)data.iActive) / 100f;
        lbActive.text = data.iActive + "/" + 100;
    }

    /// <summary>
    /// For a reached level: unclaimed gives a green, clickable button on a white row; claimed hides
    /// the button. The mark shows exactly when the button is hidden.
    /// </summary>
    void InitLevel(int iLevel)
    {
        CMD_G_ActiveData data = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
        int index = iLevel - 1;
        if (data.bReward[index] == 0)
        {
            btnGets[index].gameObject.SetActive(true);
            btnGets[index].target.spriteName = "bt_lv";
            btnGets[index].GetComponent<BoxCollider>().enabled = true;
            GlobalMethod.SetGameObjectColor(goLevels[index], Color.white);
        }
        else
        {
            btnGets[index].gameObject.SetActive(false);
        }
        goMarks[index].SetActive(!btnGets[index].gameObject.activeSelf);
    }

    /// <summary>
    /// Icons are created only when bFirst is set; later calls only update button states. Icons sit
    /// left to right, 68 units apart, in the order food, gold, stamina, talent, prestige, then
    /// items 1 to 4, skipping empty ones. With only gold and item 1, gold is at +0 and item 1 at
    /// +68.
    /// </summary>
    void InitRewards(bool bFirst = false)
    {
        GameObject bDesign = AssetBundleLoader.GetPrefab("DynamicPrefabs/UIUnit/IconEntry");
        G_DailyQuestReward dqr = new G_DailyQuestReward();
        CMD_G_ActiveData data = PlayerData.MyData.GetData<CMD_G_ActiveData>(PlayerData.ACTIVE);
        for (int i = 0; i < goLevels.Length; i++)
        {
            if (bFirst)
            {
                if (ScriptInfo.GetDailyQuestRewardData(i + 1, ref dqr))
                {
                    int j = 0;
                    if (dqr.iFood > 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[ i ], bDesign, new G_Resource()
                        {
                            iID = ScriptInfo.VALUE_TYPE_FOOD,
                            iCount = dqr.iFood,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    if (dqr.iGold > 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new G_Resource()
                        {
                            iID = ScriptInfo.VALUE_TYPE_GOLD,
                            iCount = dqr.iGold,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    if (dqr.iStamina > 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new G_Resource()
                        {
                            iID = ScriptInfo.VALUE_TYPE_STAMINA,
                            iCount = dqr.iStamina,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    if (dqr.iTalent > 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new G_Resource()
                        {
                            iID = ScriptInfo.VALUE_TYPE_TALENTNUM,
                            iCount = dqr.iTalent,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    if (dqr.iPrestige > 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new G_Resource()
                        {
                            iID = ScriptInfo.VALUE_TYPE_RANKXP,
                            iCount = dqr.iPrestige,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    // Item rewards are tested by type != 0, resources by amount > 0.
                    if (dqr.iItem1Type != 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new CMD_G_ItemData
                        {
                            iID = dqr.iItem1Type,
                            iCount = dqr.iItem1Value,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    if (dqr.iItem2Type != 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new CMD_G_ItemData
                        {
                            iID = dqr.iItem2Type,
                            iCount = dqr.iItem2Num,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);
                        liEntryies.Add(entry);
                    }
                    if (dqr.iItem3Type != 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new CMD_G_ItemData
                        {
                            iID = dqr.iItem3Type,
                            iCount = dqr.iItem3Num,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                    if (dqr.iItem4Type != 0)
                    {
                        IconEntry entry = IconEntry.CreatePooled(goLevels[i], bDesign, new CMD_G_ItemData
                        {
                            iID = dqr.iItem4Type,
                            iCount = dqr.iItem4Num,
                        });
                        entry.cachedTransform.localPosition += new Vector3(j++ * 68f, 0, 0);

                        liEntryies.Add(entry);
                    }
                }
                else
                {
                    // The loop stops at the first level with no reward record, so on a first call
                    // later levels get neither icons nor button state.
                    break;
                }
            }
            // Levels below iLevel are reached and handled by InitLevel; the rest get a grey,
            // disabled button, a grey row and no mark.
            if (i < data.iLevel)
            {
				InitLevel( i + 1 );
            }
            else
            {
				btnGets[i].gameObject.SetActive( true );
                btnGets[i].target.spriteName = "bt_hui";
                btnGets[i].GetComponent<BoxCollider>().enabled = false;
                GlobalMethod.SetGameObjectColor(goLevels[i], Color.grey);
                goMarks[i].SetActive(false);
            }
        }
    }

    void PrepareList()
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/QuestEntry", delegate(GameObject go) { InitQuestList(); });
    }

    void InitQuestList()
    {
        PlayerData data = PlayerData.MyData;
        // GetDailyQuestList fills this 20-entry buffer and returns how many ids it wrote.
        int[] ids = new int[20];
        int iQuests = ScriptInfo.GetDailyQuestList(ref ids);
        for (int i = 0; i < iQuests; i++)
        {
            CMD_G_DailyQuestData questData = data.GetData<CMD_G_DailyQuestData>(PlayerData.DAILY, ids[i]);
            // A quest with no stored data comes back with id 0 and takes the listed id so it still
            // gets a row.
            if (questData.iQuestID == 0)
            {
                questData.iQuestID = ids[i];
            }
            // Quest id 99 is skipped, but i still advances, so its y slot is left empty.
            if (questData.iQuestID == 99)
            {
                continue;
            }

            QuestEntry entry = null;
            object res = null;
            // A row is created only the first time a quest id appears; later calls reuse it.
            if (!dictQuestEntry.TryGetValue(questData.iQuestID, out res))
            {
                GameObject go = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/QuestEntry", pnClip.gameObject);
                entry = go.GetComponent<QuestEntry>();
                entry.name = questData.iQuestID.ToString();
                dictQuestEntry.Add(questData.iQuestID, entry);
            }
            else
            {
                entry = (QuestEntry)res;
            }

            entry.Init(questData);
            // Rows are spaced 85 units apart by list index, e.g. i = 3 lands at y = -255.
            entry.transform.localPosition = new Vector3(0, -i * 85f);
        }
    }

    public override void UpdateDisplay(object obj)
    {
        if (obj is CMD_G_ActiveData)
        {
            InitActive();
        }
        // An int is a level number, handed to InitLevel, which subtracts 1 to get the index.
        if (obj is int)
        {
            InitLevel((int)obj);
        }
        if (obj is CMD_G_DailyQuestData)
        {
            CMD_G_DailyQuestData data = (CMD_G_DailyQuestData)obj;
            object res = null;
            // Quest updates refresh existing rows only; an unseen quest id creates no row here.
            if (dictQuestEntry.TryGetValue(data.iQuestID, out res))
                (res as QuestEntry).Init(data);
        }
        if (obj == null)
        {
            InitRewards();
            PrepareList();
        }
    }

    protected override void OnDestroy()
    {
        foreach (IconEntry entry in liEntryies)
        {
            entry.DestroyPooled();
        }

        base.OnDestroy();
    }
}
