/*
 * A support-record row showing the left clan, the right clan or a placeholder, and a verb saying
 * whether the left side beat the right or lost to it.
 */
using UnityEngine;

public class SCPvPSupportRecordList : RecordListBase
{
    public UILabel labelLeftClan;
    public UILabel labelRightClan;
    public UILabel labelWin;
    private string[] info = new string[] { "战胜了", "负于了"};

    public static string PREFAB_PATH = "DynamicPrefabs/ServerClanPvP/SCPvPSupportRecordList";

    void Start()
    {

    }

    void Update()
    {

    }

    public override void Init(CMD_G_CSFightRecord record)
    {
        base.Init(record);
        Debug.LogError(record.cLeftFightTeamName);
        labelLeftClan.text = record.cLeftFightTeamName + ServerClanPvPData.GetServerName(record.iLeftGameServerID);
        if (!string.IsNullOrEmpty(record.cRightFightTeamName))
        {
            labelRightClan.text = record.cRightFightTeamName + ServerClanPvPData.GetServerName(record.iRightGameServerID);
        }
        else
        {
            labelRightClan.text = "空席位";
        }
        // A last iWiner digit of 2 reads as a win; every other value, including 0, reads as a
        // loss.
        labelWin.text = record.iWiner % 10 == 2 ? info[0] : info[1];
    }
}
