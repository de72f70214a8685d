/*
 * Lists up to three supported-clan fight records, one per stage index. Each record is turned so
 * the supported clan appears on the left when it took part. Init reads the first three entries of
 * supportRecord and skips empty ones. It reorients each remaining record through
 * ChangeRecordToSupport, using the clan stored for that stage in ServerClanPvPData. It then hands
 * the record to the shared record-list builder.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndSCPvPSupportRecord : BaseWnd
{
    public GameObject buttonExit;
    public UIDraggablePanel draggablePanelRecord;

    ServerClanPvPData SCPvPData=null;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ButtonExit");
    }
    void Update()
    {

    }
    public void Init(List<CMD_G_CSFightRecord> supportRecord, ServerClanPvPData scPvPData)
    {
        SCPvPData = scPvPData;
        float posY = 0;
        // Indexes 0 to 2 directly, so supportRecord needs at least three entries; the index also
        // picks the stage title and the supported clan.
        for (int i = 0; i < 3; i++)
        {
            // An entry counts as empty when it has no index string and both server IDs are 0.
            if (string.IsNullOrEmpty(supportRecord[i].index) && 
                supportRecord[i].iLeftGameServerID==0 && 
                supportRecord[i].iRightGameServerID==0)
            {
                continue;
            }
            CMD_G_CSFightRecord record = supportRecord[i];
            ChangeRecordToSupport(ref record,i);
            List<CMD_G_CSFightRecord> recordL = new List<CMD_G_CSFightRecord>();
            recordL.Add(record);
            // posY is passed by reference across iterations, so the builder can carry the vertical
            // layout from one record to the next.
            WndSCPvPRecord.FightRecordList<SCPvPSupportRecordList>(draggablePanelRecord.gameObject, SCPvPSupportRecordList.PREFAB_PATH, recordL, GSTR.dictSCProgressTxt[(ServerClanPvPState)i], i, ref posY);
        }
    }

    /// <summary>
    /// Matches the stage's supported clan by both game server ID and team name; if the clan is on
    /// neither side, the record is replaced by a freshly constructed one.
    /// </summary>
    void ChangeRecordToSupport(ref CMD_G_CSFightRecord record,int order)
    {
        CMD_G_CSFightRecord recordN = new CMD_G_CSFightRecord();

        uint clanID = SCPvPData.supportClanID[order];
        int clanGSID = SCPvPData.supportClanGSID[order];
        string clanName = SCPvPData.GetClanName(clanID, clanGSID);
        Debug.LogError(order + ".." + clanName + "," + clanGSID + "==" + record.cLeftFightTeamName + "==" + record.cRightFightTeamName);

        if (record.iLeftGameServerID == clanGSID && record.cLeftFightTeamName == clanName)
        {
            recordN = record;
			Debug.LogError("left=====");
        }
        else if (record.iRightGameServerID == clanGSID && record.cRightFightTeamName == clanName)
        {
            recordN.cLeftFightTeamName = record.cRightFightTeamName;
            recordN.iLeftGameServerID = record.iRightGameServerID;
            recordN.cRightFightTeamName = record.cLeftFightTeamName;
            recordN.iRightGameServerID = record.iLeftGameServerID;
            recordN.index = record.index;
            recordN.iLeftPos = record.iLeftPos;
            recordN.iRightPos = record.iRightPos;
            // Keeps the tens and higher digits and flips the last digit: 12 becomes 11, and any
            // other last digit becomes 2, so 21 becomes 22 and 10 becomes 12.
            recordN.iWiner = record.iWiner / 10 * 10 + (record.iWiner % 10 == 2 ? 1 : 2);
			Debug.LogError("right======");
        }

        record = recordN;
    }

    #region 按钮
    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }

    #endregion

	public static void Create(GameObject parent, List<CMD_G_CSFightRecord> supportRecord, ServerClanPvPData scPvPData)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCPvPSupportRecord", null, delegate(GameObject go)
        {
            go.GetComponent<WndSCPvPSupportRecord>().Init(supportRecord, scPvPData);
            go.transform.localPosition = new Vector3(0, 0, -20);
        });
    }
}
