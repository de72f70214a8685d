/*
 * Main screen of the seat contest stage. InitDisplay runs as a coroutine started by UpdateDisplay;
 * it shows the update button only to qualified players and sets each of the eight seat slots from
 * seatFightInfo.iPos. Update rewrites the cooldown label every frame. The buttons open the record,
 * activity info and participating clan windows, or request user data.
 */
using UnityEngine;
using System.Collections;



/// <summary>
/// 席位争夺战
/// </summary>
public class WndSCPvPSeat : MasterWnd
{
    public UILabel labelCoolTime;
    
    /// <summary>
    /// 8个席位
    /// </summary>
    public SeatSlot[] SeatSlots;

    public GameObject buttonUpdateUser;
    public GameObject buttonMyRace;
    public GameObject buttonActivityInfo;
    public GameObject buttonRaceClan;

	void Start ()
	{
        GlobalMethod.RegistObjectMessage(buttonUpdateUser, gameObject, "ButtonUpdateUser");
        GlobalMethod.RegistObjectMessage(buttonMyRace, gameObject, "ButtonMyRace");
        GlobalMethod.RegistObjectMessage(buttonActivityInfo, gameObject, "ButtonActivityInfo");
        GlobalMethod.RegistObjectMessage(buttonRaceClan, gameObject, "ButtonRaceClan");

        Unit.CreateSubPanel(gameObject);
	}

    void Update()
    {
        CoolTimeUpdate();
    }

    protected override System.Collections.IEnumerator InitDisplay()
    {
        buttonUpdateUser.SetActive(ServerClanPvPData.myData.GetQualification());

        for (int i = 0; i < 8; ++i)
        {
            SeatSlots[i].UpdateDisplay((SeatState)ServerClanPvPData.myData.seatFightInfo.iPos[i]);
        }

        // Yields once to match the coroutine that InitDisplay overrides; all display work is done
        // before this point.
        yield return 1;
    }

    public override void UpdateDisplay(object obj)
    {
        StartCoroutine(InitDisplay());
    }

    void CoolTimeUpdate()
    {
        labelCoolTime.text = string.Empty;
        if (ServerClanPvPData.myData.seatFightInfo.coolTime.GetRemaingTime() > 0)
        {
            float seconds = ServerClanPvPData.myData.seatFightInfo.coolTime.GetRemaingTime();
            // Shows minutes and seconds within the hour and drops the hours, so 3725 seconds
            // displays as 02:05.
            string timeText = string.Format("{0:00}:{1:00}", (int)seconds % 3600 / 60, (int)seconds % 3600 % 60);
            labelCoolTime.text = "冷却时间：" + timeText; 
        }
    }

    void ButtonUpdateUser(GameObject go)
    {
        ServerClanPvPMessage.SendUpdateUserData();
    }

    void ButtonMyRace(GameObject go)
    {
        // Passes null for the final-eight records, which FightRecordList skips, so only the seat
        // section appears.
        WndSCPvPRecord.Create(gameObject, ServerClanPvPData.myData.seatRecord, null);
    }

    void ButtonActivityInfo(GameObject go)
    {
        //弹出具体信息窗
        WndSCActivityInfo.Create(Unit.goTemp);
    }

    /// <summary>
    /// 参战战队：用的时候再获取，实时性
    /// </summary>
    void ButtonRaceClan(GameObject go)
    {
        // Uses the cached clan data when there is any. Otherwise it only sends SendSeatBeforApply
        // and opens nothing at this point.
        if( ServerClanPvPData.myData.seatFightInfo.clanData.Count > 0 )
            WndSCClanInfo.Create(Unit.goTemp, ServerClanPvPData.myData.seatFightInfo.clanData);
        else
            ServerClanPvPMessage.SendSeatBeforApply();
    }

    public static void Create()
    {
        MasterWnd.Create("ServerClanPvP/WndSCPvPSeat", null, 
        delegate(GameObject go)
        {

        }
        );
    }
    
}
