/*
 * Shows a ranking list of fight teams, with one row object per rank built from a prefab and reused
 * on later refreshes. Create loads the window prefab, or refreshes the open window in place when
 * the static instance is set. Rows are cached in goRankMap by rank starting at 1. Rows past the
 * current entry count are hidden rather than destroyed. Five seconds after Start, the window sends
 * one popular-rank request.
 */
using UnityEngine;

public class WndSCPvPSupportRanking : BaseWnd
{
	public static WndSCPvPSupportRanking mInstance;
    public GameObject buttonExit;
    public GameObject goRankList;
    /// <summary>
    /// Row objects keyed by displayed rank starting at 1; entries are added only inside the
    /// row-creation callback.
    /// </summary>
    XMap<int, GameObject> goRankMap = new XMap<int, GameObject>();

    void Start()
    {
        // Set here and cleared in OnDestroy, so while this window exists Create refreshes it
        // instead of opening a second one.
        mInstance = this;
        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ButtonExit");
        Invoke("SendUpdate",5f);
    }
    void Update()
    {

    }

    public void UpdateDisplay(CMD_G_CSPopTopInfo[] info)
    {
        if (info==null)
        {
            return;
        }
        Debug.LogError(info.Length);
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/ServerClanPvP/SCPvPRankList", delegate(GameObject go)
        {
            // Counts only entries with a nonzero dwFTID, so skipped entries leave no gap in the
            // displayed ranks.
            int rank = 0;
            for (int i = 0; i < info.Length; i++)
            {
                if (info[i].dwFTID == 0)
                {
                    continue;
                }
                rank++;
                // Copied on each iteration so the row callback captures this row's rank and not
                // the shared counter.
                int rankOrder = rank;
                int index = ServerClanPvPData.GetPos(ServerClanPvPData.myData, info[i].dwFTID, info[i].iGameServerID);
                if (!goRankMap.ContainsKey(rank))
                {
                    SCPvPRankingList.Create(goRankList, info[i],rankOrder,ServerClanPvPData.myData.SupportStatus(true,index), delegate(GameObject rankList)
                    {
                        rankList.name = rankOrder.ToString();
                        // Rows stack 53 units apart starting at y = 77: rank 1 sits at 77 and rank
                        // 3 at 77 - 106 = -29.
                        rankList.transform.localPosition = new Vector3(0, 77 - 53 * (rankOrder - 1));
                        goRankMap.Add(rankOrder, rankList);
                    });
                }
                else
                {
                    goRankMap[rankOrder].SetActive(true);
                    goRankMap[rankOrder].name = rankOrder.ToString();
                    goRankMap[rankOrder].GetComponent<SCPvPRankingList>().Init(info[i],rankOrder, ServerClanPvPData.myData.SupportStatus(true,index));
                }
            }
            // Hides cached rows past the last filled rank; with 5 cached rows and 3 filled ranks,
            // rows 4 and 5 are deactivated.
            for (int i = rank + 1; i <= goRankMap.Count; i++)
            {
                if (goRankMap.ContainsKey(i))
                {
                    goRankMap[i].SetActive(false);
                }
            }
        });
    }
    #region 按钮
    void ButtonExit()
    {
        Destroy(gameObject);
    }
    #endregion

    void OnDestroy()
    {
        mInstance = null;
    }
    void SendUpdate()
    {
        ServerClanPvPMessage.SendPopularRank(false,0);
    }

	public static void Create(GameObject parent, CMD_G_CSPopTopInfo[] info, AssetBundleLoader.DelegateAdded func = null)
    {
		if (null == mInstance)
		{
	        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCPvPSupportRanking", null, delegate(GameObject go)
	        {
	            go.GetComponent<WndSCPvPSupportRanking>().UpdateDisplay(info);
	            go.transform.localPosition = new Vector3(0, 0, 30);
	            if (func != null)
	            {
	                func(go);
	            }

	        });
		}
		else
		{
            mInstance.UpdateDisplay(info);
            if (func != null)
            {
                func(mInstance.gameObject);
            }
		}
    }
}
