/*
 * One clickable seat in the seat fight. UpdateDisplay picks the seat sprite by state and shows the
 * player's own team name and flag letter only on a seat they hold. OnClick checks, in order, that
 * the seat phase has started, that the cooldown has run out and that the team holds no seat yet.
 * It then sends a challenge for seatID only when the player is the boss of a team.
 */
using UnityEngine;

public class SeatSlot : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelFlag;
    public UISprite spIcon;

    public int seatID;
    public SeatState seatState = SeatState.Empty;
    private string[] spriteName = new string[] { "om_txdyduiqi_3", "om_txdyduiqi_2", "om_txdyduiqi_1" };

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateDisplay(SeatState state)
    {
        bool bShow = false;
        switch(state)
        {
            case SeatState.Empty:
            case SeatState.Occupy:
                bShow = false;
                break;
            case SeatState.MyOccupy:
                bShow = true;
                break;
        }

        labelName.gameObject.SetActive(bShow);
        labelFlag.gameObject.SetActive(bShow);

        // The enum's numeric value indexes spriteName, so every state passed here must map to 0, 1
        // or 2.
        spIcon.spriteName = spriteName[(int)state];
        // The sprite is resized to its native pixel size after each change, since the three
        // sprites may differ in size.
        spIcon.MakePixelPerfect();

        if (bShow)
        {
            // The name and flag letter come from the player's own team data, not from this seat.
            CMD_G_FightTeamBase fightTeamBase = ServerClanPvPData.GetFightTeamBase();

            labelName.text = fightTeamBase.cFightTeamName;
            labelFlag.text = GlobalMethod.GetFirstChar(fightTeamBase.cFightTeamName);
        }
    }

    void OnClick()
    {
        if (ServerClanPvPData.myData.GetState() == ServerClanPvPState.Seat_Fight_Before)
        {
            Toast.Show("还没开始席位争夺", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        if (ServerClanPvPData.myData.seatFightInfo.coolTime.GetRemaingTime() > 0)
        {
            Toast.Show("冷却中，请稍后！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        if (ServerClanPvPData.myData.IsSeatExis())
        {
            Toast.Show("已有席位，不可以再去抢夺!", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        //发送席位挑战
        CMD_G_FightTeamBase fightTeamBase = ServerClanPvPData.GetFightTeamBase();
        // A zero team ID means the player has no team; otherwise the player must be that team's
        // boss.
        if (fightTeamBase.dwFTID != 0 && fightTeamBase.dwBossUID == PlayerInfo.m_dwGameID)
        {
            ServerClanPvPMessage.SendSeatFighting(seatID);
        }
        else
        {
            Toast.Show("你不是队长", null, "DynamicPrefabs/UIToast/Toast");
        }
    }
}
