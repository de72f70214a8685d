/*
 * Fills one clan's side of a battle view from ready info. The first entry supplies the team name,
 * server name and flag letter, and each member slot is filled from the entry at the same index.
 */
using UnityEngine;

public class SCPvPBattleClan : MonoBehaviour
{
    public UILabel labelClanName;
    public UILabel labelClanFlag;
    public SCPvPMemberPower[] memberPower;

    void Start()
    {

    }

    void Update()
    {

    }

    public void UpdateDisplay(UserReadyInfo[] userInfo)
    {
        // A zero server ID in the first entry means no clan, so the display is left as it was.
        if (userInfo[0].iGameServerID == 0)
        {
            return;
        }
        labelClanName.text = userInfo[0].cFightTeamName + ServerClanPvPData.GetServerName(userInfo[0].iGameServerID);
        labelClanFlag.text = GlobalMethod.GetFirstChar(userInfo[0].cFightTeamName);
        // userInfo needs at least memberPower.Length entries; slots with no server or name keep
        // their old display.
        for(int i = 0; i < memberPower.Length; ++i)
        {
            if (userInfo[i].iGameServerID == 0 || string.IsNullOrEmpty(userInfo[i].cUserName))
            {
                continue;
            }
            memberPower[i].UpdateDisplay(userInfo[i].cUserName, userInfo[i].iPersonPowerGrade);
        }
    }
}
