/*
 * Fills one world-boss ranking row with a player's rank, name and damage, and can add the reward
 * item configured for that rank. Create reuses a child of the parent named after the rank or adds
 * the row prefab asynchronously, then calls Init and the caller's callback. Init sets the labels
 * at once but builds the reward icon only after the item-slot prefab load completes, so the icon
 * arrives later.
 */
using UnityEngine;

public class WorldBossRankingList : MonoBehaviour 
{
    public UILabel labelRanking;
    public ArtDigits artRanking;
    public UILabel labelName;
    public UILabel labelHurtValue;
    public UILabel labelHurtPercent;

    public GameObject goReward;
    GameObject rewardItem;

    int activityID
    {
        get { return ((WorldBossData)PlayerData.GlobalData[27]).iActivityID; }
    }

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    public void Init(CMD_G_WorldBossUserInfo userInfo, bool bReward = true)
    {
        // Ranks 1 to 3 take the first three colours by rank - 1 and all higher ranks the fourth:
        // rank 2 gives D501AB, rank 7 gives FFFFAB.
        string[] color = new string[] { "DD5402", "D501AB", "0068E9", "FFFFAB" };

        string colorStr = string.Empty;
        if (userInfo.iRanking <= 3) 
        {
            colorStr = "[" + color[userInfo.iRanking - 1] + "]";
        }
        else
        {
            colorStr = "[" + color[3] + "]";
        }
        
        artRanking.SetValue(userInfo.iRanking, ArtDigits.EAlign.Middle);
        labelName.text = colorStr + ChatInput.BytesToString(userInfo.cNickName);
        labelHurtValue.text = colorStr + BossRankingInfo.HurtTxt(userInfo.iHurtValue);
        // fHurtPercent is a fraction: 0.1234 shows as 12.34%.
        labelHurtPercent.text = colorStr + (userInfo.fHurtPercent*100).ToString("0.00") + "%";


        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ItemSlot",
        (GameObject go) =>
        {
            G_BossReward reward = new G_BossReward();
            // No icon when no reward is configured for this rank, signalled by a result of zero or
            // less.
            if (WorldBossStruct.GetBossReward(1, userInfo.iRanking,
                ref reward) <= 0) 
            {
                return;
            }
            if (bReward)
            {
                if (transform.FindChild(userInfo.iRanking.ToString()) != null)
                {
                    return;
                }

                // Destroys the icon from an earlier Init so reinitialising a reused row does not
                // stack icons.
                if (rewardItem != null)
                {
                    Destroy(rewardItem);
                }

                WndItemSlot.Create(goReward, 0, reward.iPropID, -1,
                goIcon =>
                {
                    rewardItem = goIcon.gameObject;
                    GameObject goPanel = GameObject.Find("Panel - Tips");
                    // The tips panel falls back to Unit.goTemp when none is found.
                    goIcon.GetComponent<WndItemSlot>().goPanel = goPanel == null ? Unit.goTemp : goPanel;
                });
            }
        });
    }


    public static void Create(GameObject parent, CMD_G_WorldBossUserInfo userInfo, AssetBundleLoader.DelegateAdded func = null,
                                bool bReward = true)
    {

        // Reuse depends on finding a child named with the rank; otherwise a new row is loaded and
        // initialised in the load callback.
        Transform t = parent.transform.FindChild(userInfo.iRanking.ToString());
        if (t != null)
        {
            t.GetComponent<WorldBossRankingList>().Init(userInfo, bReward);
            if (func != null)
            {
                func(t.gameObject);
            }
        }
        else
        {
            AssetBundleLoader.AddChild(parent, "DynamicPrefabs/WorldBoss/WorldBossRankingList", 
            null, 
            (GameObject go) =>
            {
                go.GetComponent<WorldBossRankingList>().Init(userInfo, bReward);
                if (func != null)
                {
                    func(go);
                }
            });
        }
    }

    public static void LoadPrefab(AssetBundleLoader.DelegateAdded func)
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/WorldBoss/WorldBossRankingList", func);
    }
}
