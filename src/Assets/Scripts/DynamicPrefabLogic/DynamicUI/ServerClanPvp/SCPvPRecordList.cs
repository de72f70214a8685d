/*
 * A fight-record row showing both clans with their server names, or a placeholder for an empty
 * side, and marking the winner with a suffix label.
 */
using UnityEngine;



public class SCPvPRecordList : RecordListBase
{
    public UILabel labelLeftClan;
    public UILabel labelRightClan;
    public UILabel labelLeftWin;
    public UILabel labelRightWin;

    private string sWin = "(胜)";

    /// <summary>
    /// The path passed to RecordListBase.Create to load this row.
    /// </summary>
    public static string PREFAB_PATH = "DynamicPrefabs/ServerClanPvP/SCPvPRecordList";
    

    void Start()
    {

    }

    void Update()
    {

    }

    public override void Init(CMD_G_CSFightRecord record)
    {
        // The base Init stores the record and wires the look-up button before the labels are
        // filled.
        base.Init(record);

        this.fightRecord = record;
        if (!string.IsNullOrEmpty(record.cLeftFightTeamName))
        {
            labelLeftClan.text = record.cLeftFightTeamName + ServerClanPvPData.GetServerName(record.iLeftGameServerID);
        }
        else
        {
            labelLeftClan.text = "空席位";
        }
        if (!string.IsNullOrEmpty(record.cRightFightTeamName))
        {
            labelRightClan.text = record.cRightFightTeamName + ServerClanPvPData.GetServerName(record.iRightGameServerID);
        }
        else
        {
            labelRightClan.text = "空席位";
        }

        // Only the last digit of iWiner decides the winner: 2 marks the left clan and 1 the right,
        // so 12 counts as a left win. Any other digit clears both labels and logs an error.
        switch(record.iWiner % 10)
        {
            case 2:
                labelLeftWin.text = sWin;
                labelRightWin.text = string.Empty;
                break;
            case 1:
                labelRightWin.text = sWin;
                labelLeftWin.text = string.Empty;
                break;
            default:
                {
                    labelLeftWin.text = string.Empty;
                    labelRightWin.text = string.Empty;
                    Debug.LogError("is no winer?????");
                }
                break;
        }


    }
}
