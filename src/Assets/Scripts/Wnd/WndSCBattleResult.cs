/*
 * Builds the popup shown after a cross-server clan battle. Create turns away records whose two
 * server IDs are both zero, sets the popup flag in ServerClanPvPData and opens the window through
 * PopupWnd, which passes the record on to Init. Init finds which side of the record holds the
 * player's team, works out the win flag and the stage from iWiner, and picks one of three message
 * templates. On a loss, RewardInit loads an item slot prefab and lays out the reward items for
 * that stage. Both buttons close the window.
 */
using UnityEngine;

/// <summary>
/// 跨服战战斗结果
/// 
/// MessageMaster.LateUpdateNet 对此有弹窗控制
/// </summary>
public class WndSCBattleResult : PopupWnd
{
    public GameObject buttonExit;
    public GameObject buttonOK;
    public UILabel labelInfo;
    public GameObject goRewardItems;
    //战斗中的赛程
    private ServerClanPvPState scState;

    /// <summary>
    /// Templates by index: 0 is advanced, 1 is lost and 2 is champion. {0} receives the opponent's
    /// team name followed by its server name.
    /// </summary>
    string[] txt = new string[]{	"成功晋级：您的战队战胜了{0}，成功晋级到下个级别的比赛，将可能获得更多的奖励。", 
									"比赛失败：您的战队与{0}战队战斗失利，不幸被淘汰，冠军决出后，将可以领取奖励。",
									"王者之誉：您的战队战胜了{0}，成为了本届跨服战的冠军！"};

    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ButtonExit");
        GlobalMethod.RegistObjectMessage(buttonOK, gameObject, "ButtonExit");
    }

    void Update()
    {
    }

    protected override void Init(object param)
    {
        CMD_G_CSFightRecord record = (CMD_G_CSFightRecord)param;
        CMD_G_FightTeamBase baseData = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
        //自己的席位
        int myPos = ServerClanPvPData.myData.GetPos(baseData.dwFTID, TownMain.GameServerID);
        bool isWin = false;//true：自己胜利
        string name = string.Empty; //对手名
        int gameServerID = 0; //对手serverid

        // A position of 0 means the team holds no final-eight seat, so nothing is shown.
        if (myPos == 0)
        {
            Debug.LogError("not final eight clan");
            return;
        }

        if (myPos == record.iLeftPos)
        {
            name = record.cRightFightTeamName;
            gameServerID = record.iRightGameServerID;
            // iWiner packs two values: the tens part is the stage, and a units digit of 2 marks a
            // left-side win. Any other units digit counts as a right-side win. For example, 32
            // means stage 3, won by the left side.
            isWin = record.iWiner % 10 == 2;
        }
        else if (myPos == record.iRightPos)
        {
            name = record.cLeftFightTeamName;
            gameServerID = record.iLeftGameServerID;
            isWin = record.iWiner % 10 == 2 ? false : true;
        }
        else
        {
            Debug.LogError("is not my record");
            return;
        }

        scState = (ServerClanPvPState)(record.iWiner / 10 );

        int index = 0;
        if (!isWin)
            index = 1;
        else
            index = scState == ServerClanPvPState.Final_One ? 2 : 0;

        labelInfo.text = string.Format(txt[index], name + (gameServerID > 0 ? ServerClanPvPData.GetServerName(gameServerID) : string.Empty));

        if (!isWin)
            RewardInit(1);
    }

    void RewardInit(int win)
    {
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIUnit/ItemSlot",
        delegate(GameObject go)
            {
                G_CSFinalEightReward rewardInfo = new G_CSFinalEightReward();
                SCPvPStruct.GetCSFinalEightReward((int)scState, win, ref rewardInfo);

                G_CostRewardGroup reward = new G_CostRewardGroup();
                if (FightTeamStructs.G_GetCostRewardGroup(rewardInfo.iRewardID, ref reward) == 0)
                {
                    Debug.LogError("无此道具组：id = " + rewardInfo.iRewardID);
                    return;
                }
        
                // Only the first two items of the reward group are shown, 100 units apart on x.
                // The loop variable is copied into index so that each callback keeps its own
                // position.
                for(int i = 0; i < 2; ++i)
                {
                    int index = i;
                    WndItemSlot.Create(goRewardItems, 0, reward.item[i].iID, reward.item[i].iNum,
                    delegate(MSlot slot)
                    {
                        slot.transform.localPosition = new Vector3(100 * index , 0);
                    });
                }
            });
    }

    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }

    public static void Create(CMD_G_CSFightRecord record)
    {
        if(record.iLeftGameServerID == 0 && record.iRightGameServerID == 0)
        {
            Debug.LogError("空战报");
            return;
        }

        ServerClanPvPData.myData.bPopupBattleInfo = true;
        PopupWnd.Create("DynamicPrefabs/ServerClanPvP/WndSCBattleResult", record, false);
    }
}
