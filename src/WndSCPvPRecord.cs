/*
 * Scrollable window listing the player's own fight records. Init lays out the seat contest records
 * and then the final-eight records under the draggable panel. One running vertical offset is
 * passed through FightRecordList, so the second section starts below the first. FightRecordList is
 * public, static and generic over RecordListBase, and it takes the parent, the prefab path and the
 * section title as arguments.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 跨服战我的战报
/// </summary>
public class WndSCPvPRecord : BaseWnd
{
    const float startX = -328;
    const float startY = 126;

	public GameObject buttonExit;
    public UIDraggablePanel draggablePanelRecord;

    public enum RecordType
    {
        MyRace,
        MySupportClan,
    }
    private RecordType recordType;
    private uint iFTID;
    private int iGameServerID;

	void Start ()
	{
        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "ButtonExit");
	}

	void Update ()
	{
	}

    public void Init(List<CMD_G_CSFightRecord> seatRecord, List<CMD_G_CSFightRecord> finalEightRecord)
    {
        float offsetY = 0;
        iGameServerID = TownMain.GameServerID;

        FightRecordList<SCPvPRecordList>(draggablePanelRecord.gameObject, SCPvPRecordList.PREFAB_PATH, seatRecord, "席位争夺", 0, ref offsetY);
        FightRecordList<SCPvPRecordList>(draggablePanelRecord.gameObject, SCPvPRecordList.PREFAB_PATH, finalEightRecord, "晋级赛", 1, ref offsetY);
        
    }

    public static void FightRecordList<T>(GameObject parent, string path, List<CMD_G_CSFightRecord> record, string title, int order, ref float offsetY) where T : RecordListBase
    {
        if (record == null || record.Count <= 0)
            return;

        // Prefab loads finish later, so each callback uses a copy of the offset taken now; a
        // lambda cannot capture the ref parameter.
        float temp = offsetY;

        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/SCPvPRecordTitle", null,
        delegate(GameObject go)
        {
            UILabel label = go.GetComponentInChildren<UILabel>();
            label.text = title;
            go.transform.localPosition = new Vector3(startX, startY + temp);
            label.transform.localScale = new Vector3(25, 25, 1);
        });
        // Spacing: the title takes 49 units, each record takes 47, and 25 are given back at the
        // end. For example, two records starting at 0 leave offsetY at -49 - 94 + 25 = -118.
        offsetY += -49;

        for (int i = 0; i < record.Count; ++i )
        {
            float offset = offsetY;
            RecordListBase.Create<T>(parent, path, record[i],
            delegate(GameObject go)
            {
                go.transform.localPosition = new Vector3(0, startY + offset);
            });
            offsetY += -47;
        }

        offsetY += 25;
    }

    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }

    public static void Create(GameObject parent, List<CMD_G_CSFightRecord> seatRecord, List<CMD_G_CSFightRecord> finalEightRecord)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ServerClanPvP/WndSCPvPRecord", null, 
            delegate(GameObject go)
            {
                go.GetComponent<WndSCPvPRecord>().Init(seatRecord, finalEightRecord);
                go.transform.localPosition = new Vector3(0, 0, -20);
            }
        );
    }
}
