/*
 * Fills the main worship window. Each SacrificeInfo in the list at position i shows the stored
 * status for worship type i + 1. Types with no data yet are drawn as unavailable and covered by a
 * block that shows the required level.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndSacrificeMain : MasterWnd
{
    public List<SacrificeInfo> sacrificeInfoList;
    public List<GameObject> blockList;
    XMap<int, object> sacrificeData { get { return SacrificeData.m_SacrificeData; } }

    // Use this for initialization
    void Awake()
    {
    }
    void Start()
    {
        for (int i = 0; i < sacrificeInfoList.Count; i++)
        {
            if (SacrificeData.m_SacrificeData.ContainsKey(i + 1))
            {
                // List position i maps to worship type i + 1, so sacrificeInfoList[0] is type 1.
                sacrificeInfoList[i].SacrificeInit((CMD_G_WorshipStatusUpdate)sacrificeData[i + 1]);
            }
            else
            {
                //第一个的数据应该不可能没接受到...
                if (i == 0) continue;

                sacrificeInfoList[i].UnableInit((SacrificeType)(i + 1));
                // blockList has no entry for type 1, so it is offset by one: for i = 2 (type 3),
                // blockList[1] is used.
                blockList[i-1].SetActive(true);

                G_WorshipType type = new G_WorshipType();
                ScriptInfo.GetWorshipType(i + 1, ref type);
                blockList[i - 1].GetComponentInChildren<UILabel>().text = "需要领主等级：" + type.iLevel;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
