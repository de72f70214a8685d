/*
 * A popup listing the player's enchant bonus totals for one body part and the progress toward that
 * body's next enchant reward. Create loads the prefab with the body ID, Ready receives it and
 * calls Init, and the exit button or background collider closes the popup through ClickExit. Init
 * walks reward IDs from 1 until a lookup fails, adding the attributes of rewards already claimed.
 * For the first unclaimed reward of this body, it lists each required enchant slot's current grade
 * against the target grade.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class MasterEnchantAddtion : BaseWnd
{
    public GameObject m_btExit;
    public UILabel[] m_lbAdds;
    public UILabel m_lbDesc;

    // Use this for initialization
    void Start()
    {
        GlobalMethod.RegistObjectMessage(this.m_btExit, this.gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
        this.OnOpen();//播放默认UI动画
    }
    // Update is called once per frame
    void Update()
    {
    }

    void Ready(object param)
    {
        // param must be the boxed int body ID passed by Create.
        int iBodyID = (int)param;
        this.transform.localPosition = Vector3.back * 5f;
        this.name = "MasterEnchantAddion";
        MasterWnd.InitCollider(this.gameObject, "ClickExit", true);
        this.Init(iBodyID);
    }

    public static void Create(GameObject parent, int iBodyID)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIUnit/MasterEnchantAddtion", iBodyID, null);
    }

    void Init(int iBodyID)
    {
        foreach (var lb in m_lbAdds)
        {
            lb.text = string.Empty;
        }

        // Color tag per enchant slot n, from 1 to 3.
        List<string> Coloreds = new List<string>()
        {
            "[FFFF00]",
            "[FF0000]",
            "[0068E9]",
        };

        // stAttrs starts from the player's current fighting-power totals, and claimed rewards add
        // onto it below.
        XMap<int, float> stAttrs = MasterData.ResetFightingPower();
        StringBuilder szBuilder = new StringBuilder();
        StringBuilder szActived = new StringBuilder();
        int nActiveCount = 0;
    
        #region 附魔进度奖励
        int idx = 1;
        for (;;)
        {
            G_EnchantReward reward = new G_EnchantReward();
            if (!EnchantStructs.GetEnchantReward(idx, ref reward)) break;
            // Only type-1 rewards for this body count; claimed ones are numbered 1, 2, 3 through
            // nActiveCount and joined with '，'.
            if (reward.iRewardType == 1 && reward.iBID == iBodyID)
            {
                if (PlayerData.MyData.hasData(PlayerData.ENCHANTRWD, reward.iIndex))
                {
                    MasterData.CalcAttrRewardBattleStatus(stAttrs, reward.iRewardID);
                    szActived.AppendFormat("{0}，", ++nActiveCount);
                }
                else
                {
                    // The first unclaimed reward is described and then ends the loop, so later
                    // rewards are neither counted nor shown.
                    if (szActived.Length > 0)
                    {
                        szBuilder.AppendFormat("已激活第{0}阶奖励\n", szActived.ToString().TrimEnd('，'));
                    }
                    else
                    {
                        szBuilder.Append("未激活任何奖励\n");
                    }
                    szBuilder.Append("下一个神秘奖励需要：\n");
                    for (int i = 0; i < reward.cEnchantGroup.Length; ++i)
                    {
                        if (reward.cEnchantGroup[i] > 0)
                        {
                            // Indices run in groups of three, giving body m and slot n; i = 4
                            // gives m 2 and n 2.
                            int m = i / 3 + 1;
                            int n = i % 3 + 1;
                            CMD_G_EnchantData ed = PlayerData.MyData.GetData<CMD_G_EnchantData>(PlayerData.ENCHANT, GlobalMethod.CombineInt32(m, n));
                            // With no stored record the slot counts as unenchanted, and grade -1
                            // makes its progress show as 0.
                            if (ed.iBID == 0)
                            {
                                ed.iBID = m;
                                ed.iIDX = n;
                                ed.iGrade = -1;
                            }
                            szBuilder.AppendFormat("{3}{0}: {1}/{2}[-] ",
                                GWord.liEnchantIdx[n - 1], ed.iGrade + 1, reward.cEnchantGroup[i], Coloreds[n - 1]);
                        }
                    }
                    break;
                }
            }
            ++idx;
        }
        #endregion
        //奖励激活也算附魔加成效果
        m_lbDesc.text = szBuilder.ToString().TrimEnd(' ');
        szBuilder = new StringBuilder();
        // Non-zero attributes fill the labels in map order until m_lbAdds runs out; any left over
        // are dropped.
        int k = 0;
        foreach (KeyValuePair<int, float> pair in stAttrs)
        {
            if (pair.Value != 0f && k < m_lbAdds.Length)
            {
                m_lbAdds[k++].text = EquipmentTip.AttrInfoFormat(pair.Key, pair.Value ,0, 0f, false);
            }
        }
    }

    void ClickExit()
    {
        this.OnClose();
    }
}
