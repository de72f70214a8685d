/*
 * Shows one seat of a final-eight bracket. UpdateDisplay stores the seat data and match state,
 * then sets the icon, labels, support button, support marker and crown. The stored data and state
 * are later read by ButtonSupport, which opens the support window, and by OnClick, which shows the
 * team tip. Empty seats turn their collider off, so they cannot be clicked.
 */
using UnityEngine;

public class FinalEightSlot : MonoBehaviour {

    public UILabel labelName;
    public UILabel labelFlag;
    public UISprite spIcon;
    public GameObject buttonSupport;
    public GameObject goSupport;
    public GameObject goWin;
    public GameObject goMy;

    public int seatID;

    ServerClanPvPState status;

    /// <summary>
    /// The values also index spriteName, so their order must match that array: Normal is 0, Empty
    /// is 1 and Fail is 2.
    /// </summary>
    enum SeatFightState : int
    {
        Normal,
        Empty,
        Fail,
    }
    SeatFightState seatFightState;

    FinalEight seatData = new FinalEight();

    string[] spriteName = new string[]{
        "om_txdyduiqi_2",
        "om_txdyduiqi_3",
        "om_txdyduiqi_2_off",
    };

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void UpdateDisplay(FinalEight data, ServerClanPvPState state)
    {
        seatData = data;
        status = state;

        // A seat is empty when either the server ID or the team ID is zero. It then gets the Empty
        // sprite in white, no support button and no collider, and the method returns early.
        if (data.iGameServerID == 0 || data.FightTeamInfo.dwFTID == 0)
        {
            //没标示，空
            seatFightState = SeatFightState.Empty;

            spIcon.spriteName = spriteName[1];
            spIcon.MakePixelPerfect();
            spIcon.color = Color.white;

            buttonSupport.SetActive(false);
            GetComponent<BoxCollider>().enabled = false;

            return;
        }
        else
        {
            seatFightState = SeatFightState.Normal;
            GetComponent<BoxCollider>().enabled = true;
            // Only the last digit of iWiner matters here: 21 % 10 == 1 gives Fail, a digit of 2 is
            // checked below for the crown, and zero stays Normal.
            if (data.iWiner != 0 && data.iWiner % 10 == 1)
            {
                seatFightState = SeatFightState.Fail;
            }
        }

        // goMy is only switched on, and only when both the server ID and the team ID match the
        // local player's own team.
        if (data.iGameServerID == TownMain.GameServerID)
        {
            if (data.FightTeamInfo.dwFTID == ServerClanPvPData.GetFightTeamBase().dwFTID)
            {
                goMy.SetActive(true);
            } 
        }

        // The enum value picks the sprite, so a Fail seat uses spriteName[2].
        spIcon.spriteName = spriteName[(int)seatFightState];
        spIcon.MakePixelPerfect();

        // The name label is the team name followed by the server name, and the flag label shows
        // the first character of the team name.
        labelName.text = seatData.FightTeamInfo.cFightTeamName + ServerClanPvPData.GetServerName(seatData.iGameServerID);
        labelFlag.text = GlobalMethod.GetFirstChar(seatData.FightTeamInfo.cFightTeamName);

        // Hidden in the Last and Close states, or when SupportStatus(true, iPos) refuses this
        // position. Otherwise a click is routed to ButtonSupport by its method name.
        if (state == ServerClanPvPState.Last || state == ServerClanPvPState.Close ||  !ServerClanPvPData.myData.SupportStatus(true, data.iPos))
        {
            buttonSupport.SetActive(false);
        }
        else
        {
            buttonSupport.SetActive(true);
            GlobalMethod.RegistObjectMessage(buttonSupport, gameObject, "ButtonSupport", UIButtonMessage.Trigger.OnClick, true);
        }

        //支持按钮换成字样
        goSupport.SetActive(false);
        // The support marker is shown instead when the player already supports this seat, outside
        // the Last and Close states.
        if (state != ServerClanPvPState.Close && state != ServerClanPvPState.Last && ServerClanPvPData.myData.IsMySupport(data))
        {
            goSupport.SetActive(true);
        }

        ///////////////////头冠显示///////////////////
        goWin.SetActive(false);
        // The crown needs one of the Last, Close or Final_One states and an iWiner whose last
        // digit is 2, such as 12.
        if (state == ServerClanPvPState.Last || state == ServerClanPvPState.Close || state == ServerClanPvPState.Final_One)
        {
            if (data.iWiner % 10 == 2)
            {
                goWin.SetActive(true);
            }
        }
    }

    void ButtonSupport(GameObject go)
    {
        CMD_G_CSPopTopInfo st = new CMD_G_CSPopTopInfo();
        st.dwFTID = seatData.FightTeamInfo.dwFTID;
        st.FightTeamName = seatData.FightTeamInfo.cFightTeamName;
        st.iGameServerID = seatData.iGameServerID;

        WndSCPVPSupport.Create(Unit.goTemp, st);
    }

    void OnClick()
    {
        // Uses the status and seatData stored by the last UpdateDisplay call, so clicks before
        // that call see whatever the defaults hold.
        if (status == ServerClanPvPState.Last) return;
        
        //如果没人，不弹
        if(seatData.iGameServerID == 0 || seatData.FightTeamInfo.dwFTID == 0)
        {
            return;
        }

        ClanTip.Show(Unit.goTemp, ref seatData.FightTeamInfo, false);
    }
}
