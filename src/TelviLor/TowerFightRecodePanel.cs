/*
 * Lists tower fight records as rows of LabelButton. InitEx compares the record count with the
 * existing rows and loads one row prefab for each missing row. When the last load arrives, each
 * row gets its text from MakeRecodeStr and a click target of OnCheckRecode with its record, and
 * SortChildren lays the rows out. Clicking a row prepares battle data for the record's checkpoint
 * and requests that fight record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TowerFightRecodePanel : MasterWnd2
{
    public GameObject m_grid;
    List<LabelButton> m_btList = new List<LabelButton>();

    public static void Create(GameObject parent)
    {
        MasterWnd2.Create("ElemTower/TowerFightRecodePanel", parent, 1, EventBlocker.EventBlockType.Cancel);
    }

    void Ready(object param)
    {
        transform.localPosition = new Vector3(0, 0, -10);
        InitEx();
    }

    void InitEx()
    {
        List<CMD_G_ElementEvent> recodes = TowerAreaData.GetFightRecode();
        // A positive diff is the number of rows still to load.
        int diff = recodes.Count - m_btList.Count;

        if (diff < 0)
        {
            m_btList.RemoveRange(recodes.Count - 1, -diff);
        }
        else
        {
            const string prefabs = "DynamicPrefabs/ElemTower/LabelButton";
            for (int i = 0; i < diff; ++i)
            {
                LabelButton.Create(m_grid, prefabs,
                    (GameObject go) =>
                    {
                        LabelButton lb = go.GetComponent<LabelButton>();
                        // Rows are named by arrival order: 0, 1, 2 and so on.
                        go.name = m_btList.Count.ToString();
                        m_btList.Add(lb);
                        // Rows are filled only after all have loaded, so that row j pairs with
                        // recodes[j].
                        if (m_btList.Count >= recodes.Count)
                        {
                            List<Transform> childList = new List<Transform>();
                            for(int j = 0; j < m_btList.Count; ++j)
                            {
                                m_btList[j].Init(MakeRecodeStr(recodes[j]), gameObject, "OnCheckRecode", recodes[j]);
                                // Rows for I_OCCUPY_SUC records hide their button, so they cannot
                                // be clicked.
                                m_btList[j].m_bt.SetActive(recodes[j].iEventType != (int)ENUM_TowerRecodeType.I_OCCUPY_SUC);
                                childList.Add(m_btList[j].transform);
                            }
                            SortChildren.Sort(childList, 100, 73, 10, 1, SortChildren.Side.Left, false);
                        }
                    }
                );
            }
        }
    }

    string MakeRecodeStr(CMD_G_ElementEvent ee)
    {
        string strTemp = string.Empty;

        string strName = "[A55300]" + Converter.RealTrim(ee.cOName) + "[-]";
		
		G_TowerCheckPoint tcp = new G_TowerCheckPoint();
		// An unknown checkpoint ID gives an empty string, leaving that row blank.
		if(ScriptInfo.G_GetTowerCheckPoint(ee.iFoor, ref tcp) == 0)
		{
			Debug.LogError("error cpid = " + ee.iFoor);
			return strTemp;
		}

		// Event types not listed below also give an empty string.
		switch ((ENUM_TowerRecodeType)ee.iEventType) 
		{
			case ENUM_TowerRecodeType.I_OCCUPY_O_SUC:
				strTemp += "[633100]您打败了[-] [A55300]" + strName + " [-]抢夺[2dcf22]成功[-][633100]。";
				break;
			case ENUM_TowerRecodeType.I_OCCUPY_O_FAIL:
				strTemp += "[633100]您提高战力后再去打吧，太水了。";
				break;
			case ENUM_TowerRecodeType.O_OCCUPY_I_SUC:
				strTemp += strName + "[633100] 打败了你，还抢了你的东西，可怜。(" + Converter.RealTrim(tcp.cName) + ")";
				break;
			case ENUM_TowerRecodeType.O_OCCUPY_I_FAIL:
				strTemp += "[633100]您[-][2dcf22]成功[-][633100]阻击了" + strName + "[633100]的抢夺。";
				break;
			case ENUM_TowerRecodeType.I_OCCUPY_SUC:
				strTemp += "[633100]您[-][2dcf22]成功[-][633100]占领了" + Converter.RealTrim(tcp.cName) + "。";
				break;
			default:
				break;
		}

        return strTemp;
    }


    void OnCheckRecode(CMD_G_ElementEvent ee)
    {
		// Battle data for the record's checkpoint is prepared before the record is requested by
		// its fight ID.
		TowerNetMsg.PrepareBatter(ee.iFoor);
        TowerNetMsg.SendTowerLookRecode(ee.iFightingID);
    }
}
