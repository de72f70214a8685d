/*
 * Main screen of the final-eight elimination stage. Create opens it through MasterWnd and hands
 * the ServerClanPvPData to InitInterface, which UpdateDisplay also calls on each refresh; the data
 * is kept in SCPvPData for the button handlers. InitInterface refreshes the eight team slots, the
 * seven bracket lines and the seven record-view buttons. It greys out buttons the current state
 * does not allow and shows the champion and progress text. On its first Update the window may also
 * pop up the result of the team's latest match.
 */
using UnityEngine;




/// <summary>
/// 晋级赛战场
/// </summary>
public class WndSCPvPFinalEight : MasterWnd
{
    public GameObject buttonUpdateUser;
    public GameObject buttonMyRace;
    public GameObject buttonActivityInfo;
    public GameObject buttonPopularRanking;
    public GameObject buttonSupportSchedule;

    public GameObject buttonBattleReady;


    string[] lookSpriteName = new string[] { "bt_chakan_01", "bt_chakan_02" };

    public FinalEightSlot[] finalEightSlots;

    /// <summary>
    /// 战报查看: 不可查看按钮
    /// </summary>
    public GameObject[] btRecordLookList;

    /// <summary>
    /// 淘汰赛赛程线
    /// </summary>
    public SCPvPLine[] pvpLines;

    public UILabel labelWin;
    public UILabel labelProgress;

    public ServerClanPvPData SCPvPData = null;

	void Start ()
	{
        GlobalMethod.RegistObjectMessage(buttonUpdateUser, gameObject, "ButtonUpdateUser");
        GlobalMethod.RegistObjectMessage(buttonMyRace, gameObject, "ButtonMyRace");
        GlobalMethod.RegistObjectMessage(buttonActivityInfo, gameObject, "ButtonActivityInfo");
        GlobalMethod.RegistObjectMessage(buttonPopularRanking, gameObject, "ButtonPopularRanking");
        GlobalMethod.RegistObjectMessage(buttonSupportSchedule, gameObject, "ButtonSupportSchedule");

        GlobalMethod.RegistObjectMessage(buttonBattleReady, gameObject, "ButtonBattleReady");

        Unit.CreateSubPanel(gameObject);
	}

    /// <summary>
    /// Makes the result-popup check in Update run only on the first frame.
    /// </summary>
    private bool bCheck = false;
    void Update()
    {
        if (!bCheck)
        {
            bCheck = true;

            if (!SCPvPData.bLastActivity && !SCPvPData.bPopupBattleInfo && SCPvPData.myFinalEightRecord.Count > 0)
            {
                CMD_G_CSFightRecord record = SCPvPData.myFinalEightRecord[SCPvPData.myFinalEightRecord.Count - 1];
                // The latest record pops up only when its stage, the tens part of iWiner, is one
                // below the current state. For example, state 4 matches iWiner values 30 to 39.
                if (record.iWiner / 10 == (int)SCPvPData.GetState() - 1)
                {
                    WndSCBattleResult.Create(record);
                    SCPvPData.bPopupBattleInfo = true;
                }
            }
        }
    }

    protected void InitInterface( ServerClanPvPData data )
    {
        if( data == null )
            return;

        SCPvPData = data;

        buttonUpdateUser.SetActive(SCPvPData.GetQualification());

        buttonBattleReady.SetActive(SCPvPData.GetQualification());

        //清理晋级赛队伍
        //先清理，赛程中被淘汰队伍不显示，赛程信息不对则出错
        for (int i = 0; i < 8; ++i)
        {
            // finalEightInfo is read from index 1 to 8, so index 0 is never shown. After the last
            // activity, every slot is drawn with the Last state.
            finalEightSlots[i].UpdateDisplay(SCPvPData.finalEightInfo[i + 1], SCPvPData.bLastActivity ? ServerClanPvPState.Last : SCPvPData.GetState());
        }

		int count = SCPvPData.GetFinalEightRecordNum();
        System.Collections.Generic.List<int> fightState = SCPvPData.GetFinalEightFightState();
        System.Collections.Generic.List<ServerClanPvPData.PosWin> posWinList = SCPvPData.posWinList;

        for (int i = 0; i < 7; ++i )
        {
            // Lines beyond the fight states that are available are drawn inactive with state 0.
            if (i < fightState.Count)
                pvpLines[i].UpdateDisplay(fightState[i], true);
            else
				pvpLines[i].UpdateDisplay(0, false);
        }

        for (int i = 0; i < 7; ++i)
        {
            UISprite look = btRecordLookList[i].GetComponentInChildren<UISprite>();
            BoxCollider lookBox = btRecordLookList[i].GetComponent<BoxCollider>();
            RecordLook res = SCPvPData.GetRecordLookState(i + 1);

            // Buttons 0 to 5 switch between the two look sprites. Button 6 keeps its sprite in
            // every case, and when its record is not viewable its collider is left as it was.
            switch(res)
            {
                case RecordLook.NO:
                case RecordLook.NOButBattle:
                    if (i != 6)
                    {
                        lookBox.enabled = false;
                        look.spriteName = lookSpriteName[1];
                    }
                    break;
                case RecordLook.YES:
                    // The handler reads the team ID from the button's GameObject name, so each
                    // button must be named with the key used in finalEightRecordIndexs.
                    GlobalMethod.RegistObjectMessage(btRecordLookList[i], gameObject, "ButtonRecordLook");
                    lookBox.enabled = true;
                    if (i != 6)
                        look.spriteName = lookSpriteName[0];
                    break;
            }
        }

        if( SCPvPData.bLastActivity || SCPvPData.IsInFinalEight() )
        {
            // Greyed buttons get the bt_hui sprite and lose their collider. InitInterface never
            // turns them back on, so a later refresh cannot re-enable them.
            buttonSupportSchedule.GetComponentInChildren<UISprite>().spriteName = "bt_hui";
            buttonSupportSchedule.GetComponent<BoxCollider>().enabled = false;
        }

        if( !SCPvPData.IsInFinalEight() )
        {
            buttonMyRace.GetComponentInChildren<UISprite>().spriteName = "bt_hui";
            buttonMyRace.GetComponent<BoxCollider>().enabled = false;
        }

        if(SCPvPData.bLastActivity)
        {
            buttonActivityInfo.GetComponentInChildren<UISprite>().spriteName = "bt_hui";
            buttonActivityInfo.GetComponent<BoxCollider>().enabled = false;

            buttonPopularRanking.GetComponentInChildren<UISprite>().spriteName = "bt_hui";
            buttonPopularRanking.GetComponent<BoxCollider>().enabled = false;
        }

        labelWin.text = string.Empty;
        //冠军胜出
        if (SCPvPData.bLastActivity || SCPvPData.GetState() == ServerClanPvPState.Close || SCPvPData.GetState() == ServerClanPvPState.Final_One)
        {
            FinalEight finalEight = SCPvPData.GetChampionClan();
            labelWin.text = finalEight.FightTeamInfo.cFightTeamName + ServerClanPvPData.GetServerName(finalEight.iGameServerID);
        }

        labelProgress.text = string.Empty;
        // Progress text is shown only for states that have an entry in GSTR.dictSCProgressTxt, and
        // never after the last activity. Otherwise the label stays empty.
        if(!SCPvPData.bLastActivity && GSTR.dictSCProgressTxt.ContainsKey(SCPvPData.GetState()))
        {
            labelProgress.text = GSTR.dictSCProgressTxt[SCPvPData.GetState()];
        }

    }

    public override void UpdateDisplay(object obj)
    {
        InitInterface((ServerClanPvPData)obj);
    }

    void ButtonUpdateUser(GameObject go)
    {
        ServerClanPvPMessage.SendUpdateUserData();
    }

    void ButtonMyRace(GameObject go)
    {
        WndSCPvPRecord.Create(gameObject, SCPvPData.seatRecord, SCPvPData.myFinalEightRecord);
    }

    void ButtonActivityInfo(GameObject go)
    {
        //弹出具体信息窗
        WndSCActivityInfo.Create(gameObject);
    }

    float buttonDownTime = 0;
    void ButtonPopularRanking(GameObject go)
    {
        // Limits ranking requests to one every two seconds, measured with Time.time.
        if(Time.time - buttonDownTime > 2)
        {
            buttonDownTime = Time.time;
            ServerClanPvPMessage.SendPopularRank(false, 0);
        }
    }

    void ButtonSupportSchedule(GameObject go)
    {
        WndSCPvPSupportRecord.Create(gameObject, SCPvPData.GetSupportClanRecordList(), SCPvPData);
    }

    void ButtonRecordLook(GameObject go)
    {
        int fightTeamID = 0;
        // A name that does not parse leaves fightTeamID at 0, and an unknown ID leaves index null.
        // The empty check below turns either case into a toast.
        int.TryParse(go.name, out fightTeamID);
        string index = string.Empty;
        SCPvPData.finalEightRecordIndexs.TryGetValue(fightTeamID, out index);

        Debug.LogError("索引： " + index + ",.." + fightTeamID);

        if (string.IsNullOrEmpty(index))
        {
            Toast.Show("该战报不存在", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        ServerClanPvPMessage.SendFightRecord(index);
    }

    void ButtonBattleReady()
    {
        // 战斗预备界面应该接收到，然后弹出
        ServerClanPvPMessage.SendSeatFightReady();
    }

    public static void Create(ServerClanPvPData data)
    {
        MasterWnd.Create("ServerClanPvP/WndSCPvPFinalEight", null, 
        delegate(GameObject go)
        {
            go.GetComponent<WndSCPvPFinalEight>().InitInterface(data);
        }
        );
    }
}
