/*
 * Lists up to three players who passed a checkpoint and lets the player view one of their fights.
 * Create gets the checkpoint's fight examples and shows a toast instead if there are none. Init
 * puts each name into the slot given by its 1-based iTime, wires its button, and hides buttons
 * beyond the example count. ClickName turns the clicked button back into its 1-based position for
 * TowerAreaData.LookFightApply.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerFastPassPanel : TowerBasePanel
{
    public UILabel[] m_lbName = new UILabel[3];
    public GameObject[] m_btName = new GameObject[3];
    private int m_iCPID;

    public static void Create(int iCPID, GameObject parent)
    {
        TowerCheckpointData tcpd = TowerAreaData.GetCheckpointByID(iCPID);
        if (tcpd == null)
        {
            Debug.LogError("error id = " + iCPID);
            return;
        }

        List<CMD_G_TowerFightExample> tfe = tcpd.GetFightExp();
        if (tfe.Count <= 0)
        {
            Toast.Show("暂时没有人通过此关！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        TowerBasePanel.Create("DynamicPrefabs/ElemTower/TowerFastPassPanel", parent,
            (GameObject go) =>
            {
                TowerFastPassPanel tfpp = go.GetComponent<TowerFastPassPanel>();
                tfpp.Init(iCPID, tfe);
            }
        );
    }

    private void Init(int iCPID, List<CMD_G_TowerFightExample> tfe)
    {
        m_iCPID = iCPID;
        for (int i = 0; i < tfe.Count; ++i)
        {
            CMD_G_TowerFightExample exp = tfe[i];
            // iTime must lie in 1..Count. The first entry outside that range is logged and stops
            // the filling, so with 2 examples an iTime of 3 ends the loop.
            if (exp.iTime <= 0 || exp.iTime > tfe.Count)
            {
                Debug.LogError("error time = " + exp.iTime);
                break;
            }

            m_lbName[exp.iTime - 1].text = Converter.RealTrim(exp.cNickName);

            GlobalMethod.RegistObjectMessage(m_btName[exp.iTime - 1], gameObject, "ClickName", UIButtonMessage.Trigger.OnClick, true);
        }

        for (int i = tfe.Count; i < 3; ++i)
        {
            m_btName[i].SetActive(false);
        }
    }

    private void ClickName(GameObject param)
    {
        int iTime = 0;
        // Counts the buttons before the clicked one, so the second button gives iTime 1 and then 2
        // is sent.
        foreach (GameObject btObj in m_btName)
        {
            if (btObj == param)
            {
                break;
            }
            iTime++;
        }

        TowerAreaData.LookFightApply(m_iCPID, iTime + 1);
    }
}
