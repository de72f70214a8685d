/*
 * Shows the permanent stat bonuses earned up to the player's highest passed checkpoint. Create
 * loads the panel through TowerBasePanel.Create and then calls Init with TowerAreaData.iMyMaxCPID.
 * Init writes the floor name and gathers the bonuses into a CMD_G_BattleStatusData plus an HP
 * fraction. It then builds one NGUI-coloured line for each positive stat, alternating the lines
 * between the two labels.
 */
using UnityEngine;
public class TowerElemAddPanel : TowerBasePanel
{
    /// <summary>
    /// Number of bonus labels. It also sizes m_lbElemAdd and strTemp, and is the wrap-around for
    /// placing lines.
    /// </summary>
    const int MAX_LABLE_NUM = 2;

    public UILabel[] m_lbElemAdd = new UILabel[MAX_LABLE_NUM];
    public UILabel m_lbMaxFloor;
    public GameObject m_objDrag;

    static AssetBundleLoader.DelegateAdded rt;

    public static void Create(GameObject parent)
    {
        if (TowerAreaData.iMyMaxCPID <= 0)
        {
            Toast.Show("你目前还没有元素加持！", null, "DynamicPrefabs/UIToast/Toast");
        }

        TowerBasePanel.Create("DynamicPrefabs/ElemTower/TowerElemAddPanel", parent,
            (GameObject go) =>
            {
                TowerElemAddPanel tweap = go.GetComponent<TowerElemAddPanel>();
                tweap.Init(TowerAreaData.iMyMaxCPID);
            }
        );
    }

    private void Init(int iCPID)
    {
        G_TowerCheckPoint tcp = new G_TowerCheckPoint();
        ScriptInfo.G_GetTowerCheckPoint(iCPID, ref  tcp);

        m_lbMaxFloor.text = "[ff8b00]已通关至" + Converter.RealTrim(tcp.cName) + "层\n共获得永久属性加成：[-]";

        CMD_G_BattleStatusData bsd = new CMD_G_BattleStatusData();
        float fHP = 0f;
        // Fills bsd and fHP with the bonuses accumulated up to iCPID.
        TowerAreaData.AddBatterData(iCPID, ref bsd, ref fHP);

        // compose string
        string[] strTemp = new string[MAX_LABLE_NUM];
        for (int i = 0; i < MAX_LABLE_NUM; ++i)
        {
            strTemp[i] = string.Empty;
        }

        // Label for the next line. Each stat wraps it with %, so the first three lines present go
        // to labels 0, 1 and 0.
        int iLable = 0;
        // Float stats at or below 0.01 are treated as zero and left out. Int stats must be above 0
        // to appear.
        const float FDIFF = 0.01f;

        // fHP is a fraction shown as a percent. An absolute HP bonus from bsd follows as its own
        // line.
        if (fHP > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("生命 ", fHP);
            iLable++;
        }
        if (bsd.iMaxHP > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("生命 ", bsd.iMaxHP);
            iLable++;
        }
        if (bsd.iMaxMP > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("法力 ", bsd.iMaxMP);
            iLable++;
        }
        if (bsd.iStrenth > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("力量 ", bsd.iStrenth);
            iLable++;
        }
        if (bsd.iAgility > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("敏捷 ", bsd.iAgility);
            iLable++;
        }
        if (bsd.iIntellent > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("智力 ", bsd.iIntellent);
            iLable++;
        }
        if (bsd.iSpirit > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("精神 ", bsd.iSpirit);
            iLable++;
        }
        if (bsd.fHitRate > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("命中 ", bsd.fHitRate);
            iLable++;
        }
        if (bsd.fDodgeRate > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("闪避 ", bsd.fDodgeRate);
            iLable++;
        }
        if (bsd.fCritRate > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("暴击 ", bsd.fCritRate);
            iLable++;
        }
        if (bsd.fResilient > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("韧性 ", bsd.fResilient);
            iLable++;
        }
        if (bsd.fDmgIncPercent > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("伤害 ", bsd.fDmgIncPercent);
            iLable++;
        }        
        if (bsd.fDmgDecPercent > FDIFF)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("免伤 ", bsd.fDmgDecPercent);
            iLable++;
        }
        if (bsd.iAttack > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("攻击 ", bsd.iAttack);
            iLable++;
        }
        if (bsd.iDefence > 0)
        {
            iLable %= MAX_LABLE_NUM;
            strTemp[iLable] += SetTip("防御 ", bsd.iDefence);
            iLable++;
        }

        // A label that received no lines gets an empty string.
        for (int i = 0; i < MAX_LABLE_NUM; ++i)
        {
            m_lbElemAdd[i].text = strTemp[i];
        }

        // NGUI adds a collider sized to the widget so m_objDrag can receive input.
        NGUITools.AddWidgetCollider(m_objDrag);
    }

    string SetTip(string strName, float fNum) 
    {
        // Float stats are fractions, so 0.25 shows as "+25%".
        return strName + "[2dcf22]+" + fNum * 100f + "%\n\n[-]";
    }

    string SetTip(string strName, int iNum)
    {
        return strName + "[2dcf22]+" + iNum + "\n\n[-]";
    }

    void ClickExit()
    {
        Destroy(gameObject);
    }
}
