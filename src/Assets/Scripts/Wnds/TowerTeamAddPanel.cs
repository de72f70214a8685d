/*
 * Create looks up the team members who passed a checkpoint. When there are none, it shows a toast
 * and opens nothing. Otherwise it opens the panel, whose Init lists up to three names and chains
 * three table lookups (checkpoint, team reward for the capped member count, then attribute reward)
 * to fill up to four bonus lines. A lookup returning 0 logs an error and leaves the bonus label
 * unset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TowerTeamAddPanel : TowerBasePanel
{
    public UILabel m_lbName;
    public UILabel m_lbAdd;
    protected const int MAX_ADD_NUM = 3;

    public static void Create( int iCPID, GameObject parent)
    {
        List<CMD_G_FightTeamMember> member = TowerAreaData.GetTeamPass(iCPID);

        if (member.Count <= 0)
        {
            Toast.Show("您的战队没有人通关该层！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        string path = "DynamicPrefabs/ElemTower/TowerTeamAddPanel";

        TowerBasePanel.Create(path, parent, delegate( GameObject go)
        {
            TowerTeamAddPanel wnd = go.GetComponent<TowerTeamAddPanel>();
            wnd.Init(member,iCPID);
        });
    }

    void Init(List<CMD_G_FightTeamMember> member,int iCPID)
    {
        m_lbName.text ="[FFC104]";
        int num = 0;

        // The loop stops after MAX_ADD_NUM names, so five members list only the first three.
        for (int i = 0; i < member.Count;++i )
        {
            m_lbName.text += Converter.RealTrim(member[i].cNickName) + "\n\n";
            num += 1;

            if (num >= MAX_ADD_NUM)
            {
                break;
            }
        }

        // The count is capped to be the team-reward key: 5 members give 3, and 2 members give 2.
        num = member.Count;

        if (num > MAX_ADD_NUM)
        {
            num = MAX_ADD_NUM;
        }

        G_TowerCheckPoint cpst = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref cpst) == 0)
        {
            Debug.LogError("error id = " + iCPID);
            return;
        }

        G_TowerTeamReward rts = new G_TowerTeamReward();

        if (ScriptInfo.G_GetTowerTeamReward(cpst.iTeamRewardID, num, ref rts) == 0)
        {
            Debug.LogError("error id = " + cpst.iTeamRewardID + ":" + num);
            return;
        }

        G_AttributesReward att = new G_AttributesReward();

        if (ScriptInfo.G_GetAttributesReward(rts.iAttributesID, ref att) == 0)
        {
            Debug.LogError("error id = " + rts.iAttributesID);
            return;
        }

        m_lbAdd.text = string.Empty;
        if (att.iResType1 != 0)
        {
            m_lbAdd.text += SetAddLb(att.iResType1, att.fResNum1);
        }
        if (att.iResType2 != 0)
        {
            m_lbAdd.text += SetAddLb(att.iResType2, att.fResNum2);
        }
        if (att.iResType3 != 0)
        {
            m_lbAdd.text += SetAddLb(att.iResType3, att.fResNum3);
        }
        if (att.iResType4 != 0)
        {
            m_lbAdd.text += SetAddLb(att.iResType4, att.fResNum4);
        }
    }

    /// <summary>
    /// Values below 1 are shown as a truncated percent, so 0.155 gives "15%". Values of 1 or more
    /// are shown as a truncated integer, so 12.7 gives "12". iType indexes m_AttributesName
    /// directly.
    /// </summary>
    string SetAddLb(int iType, float fNum)
    {
        string txt = TowerDefineEx.m_AttributesName[iType] + "[2dcf22]+";

        if (fNum < 1.0f)
        {
            txt += (int)(fNum * 100) + "%";
        }
        else
        {
            txt += (int)fNum;
        }

        txt += "[-]\n\n";
        return txt;
    }
}
