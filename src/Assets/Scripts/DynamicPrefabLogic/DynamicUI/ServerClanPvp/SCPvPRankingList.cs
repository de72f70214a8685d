/*
 * A row in the support ranking. It shows rank, team name and count, with a medal sprite for the
 * top three and a support button that the caller enables or greys out. Create reuses an existing
 * child named after the rank or loads the prefab, then calls Init and the callback. Clicking
 * support while the activity is open closes the ranking window and opens the support window for
 * this row's entry; otherwise it shows a toast.
 */
using UnityEngine;


public class SCPvPRankingList : MonoBehaviour
{
    public UISprite spIcon;
    public ArtDigits artRank;
    public UILabel labelName;
    public UILabel labelNum;

    public GameObject buttonSupport;

    private CMD_G_CSPopTopInfo popTopInfo = default(CMD_G_CSPopTopInfo);

    void Start()
    {
        // The handler is wired in Start, so clicks reach ButtonSupport once the row has started.
        GlobalMethod.RegistObjectMessage(buttonSupport, this.gameObject, "ButtonSupport", UIButtonMessage.Trigger.OnClick, true);
    }

    void Update()
    {

    }
    public void Init(CMD_G_CSPopTopInfo info, int rank, bool bSupport)
    {
        popTopInfo = info;
        artRank.SetValue(rank, ArtDigits.EAlign.Middle);
        labelName.text = info.FightTeamName;
        labelNum.text = info.iNum.ToString();
        if (rank <= 3)
        {
            spIcon.gameObject.SetActive(true);
            // Ranks 1 to 3 map to the sprite names win_1 to win_3.
            spIcon.spriteName = "win_" + rank;
        }
        else
        {
            spIcon.gameObject.SetActive(false);
        }

        if(bSupport)
        {
            buttonSupport.GetComponentInChildren<UISprite>().spriteName = "bt_lv";
        }
        else
        {
            buttonSupport.GetComponentInChildren<UISprite>().spriteName = "bt_hui";
        }
        // Both the collider and the image button are switched with bSupport, so a greyed button
        // does not react to clicks.
        buttonSupport.GetComponentInChildren<BoxCollider>().enabled = bSupport;
        buttonSupport.GetComponentInChildren<UIImageButton>().enabled = bSupport;
    }


    void ButtonSupport(GameObject go)
    {
        if (ServerClanPvPData.ActivitySupportOpen())
        {
            // WndSCPvPSupportRanking.mInstance must be set here, because the ranking window is
            // destroyed before the support window opens.
            Destroy(WndSCPvPSupportRanking.mInstance.gameObject);
            WndSCPVPSupport.Create(Unit.goTemp, popTopInfo);
        }
        else
        {
            Toast.Show("支持活动未开启", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    public static void  Create(GameObject parent, CMD_G_CSPopTopInfo info, int rank, bool bSupport, AssetBundleLoader.DelegateAdded func = null)
    {
        // An existing row is found by a child named after the rank and re-initialised in place
        // instead of loading a new prefab.
        Transform trans = parent.transform.FindChild(rank.ToString());
        if (trans == null)
        {
            AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/SCPvPRankList", null, delegate(GameObject go)
                {
                    go.GetComponent<SCPvPRankingList>().Init(info, rank, bSupport);
                    if (func != null)
                    {
                        func(go);
                    }
                });
        }
        else
        {
            trans.gameObject.GetComponent<SCPvPRankingList>().Init(info, rank, bSupport);
            if (func != null)
            {
                func(trans.gameObject);
            }
        }
    }

}
