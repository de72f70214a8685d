/*
 * Compact marker for one checkpoint slot on the tower map. Create and Ready pass the checkpoint
 * and slot ID through Param as the detail row does. UpdateDis hides everything for checkpoints
 * beyond TowerAreaData.iMyCurCPID, picks a boss or normal base sprite, and for an occupied slot
 * shows the name, grade, avatar and own-slot flag, plus a hand icon for a friend's slot that can
 * still be helped.
 */
using UnityEngine;
using System;

public class TowerSlotItem : MonoBehaviour
{
    public UILabel m_lbNameGrade;
    public GameObject m_objHand;
    public UISprite m_spHead;
    public GameObject m_objFlag;
    public GameObject m_objInfo;
    public GameObject m_objBg;
    public UISprite m_spBg;

    protected int m_iSlotID;
    protected TowerCheckpointData m_cpData;

    public struct Param
    {
        public TowerCheckpointData cpData;
        public int iSlotID;
    }

    public static void Create( GameObject parent, TowerCheckpointData cpData, int iSlotID, AssetBundleLoader.DelegateAdded onFinish)
    {
        string path = "DynamicPrefabs/ElemTower/TowerSlotItem";
        Param param = new Param();
        param.cpData = cpData;
        param.iSlotID = iSlotID;
        AssetBundleLoader.AddChild(parent, path, param, onFinish);
    }

    void Ready(object param)
    {
        Param p = (Param)param;

        // The name is the slot parity: slot 5 gives "1" and slot 4 gives "0", so several items can
        // share a name.
        name = (p.iSlotID % 2).ToString();
        Init(p.cpData, p.iSlotID);
    }

    public void Init( TowerCheckpointData cpData, int iSlotID)
    {
        m_cpData = cpData;
        m_iSlotID = iSlotID;
        UpdateDis();
    }

    private void UpdateDis()
    {
        ElemTowerSlotInfo slotInfo = m_cpData.GetSlotInfo(m_iSlotID);

        // A checkpoint above the player's current one returns early, before the owner is checked.
        if (m_cpData.iCPID > TowerAreaData.iMyCurCPID)
        {
            m_objBg.SetActive(false);
            m_objInfo.SetActive(false);
            return;
        }

        m_objBg.SetActive(true);

        if (m_cpData.bBoss)
        {
            m_spBg.spriteName = "win_dizuo2";
        }
        else
        {
            m_spBg.spriteName = "win_dizuo1";
        }

        if( slotInfo.userInfo.dwUser == 0)
        {
            if (m_objInfo.activeSelf)
            {
                m_objInfo.SetActive(false);
            }
            return;
        }

        if (!m_objInfo.activeSelf)
        {
            m_objInfo.SetActive(true);
        }

        if (slotInfo.userInfo.dwUser == PlayerInfo.m_dwGameID)
        {
            m_lbNameGrade.text = "[2dcf22]" + Converter.RealTrim(slotInfo.userInfo.cNickName) + "[-]";
        }
        else
        {
            m_lbNameGrade.text = Converter.RealTrim(slotInfo.userInfo.cNickName);
        }
        m_lbNameGrade.text += " [ff8b00]lv" + slotInfo.userInfo.iGrade + "[-]";

        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + slotInfo.userInfo.iOccupation, m_spHead, delegate(UIAtlas atlas, UISprite sp)
        {
            sp.MakePixelPerfect();
        });

        m_objFlag.SetActive(slotInfo.userInfo.dwUser == PlayerInfo.m_dwGameID);
       
        ElemTowerUserInfo user = new ElemTowerUserInfo();
        bool isFirend = m_cpData.IsFriendSlot(m_iSlotID,ref user);

        // The hand shows only when IsFriendSlot fills user and returns true, and neither this slot
        // nor that friend's user ID has already been helped.
        if (isFirend && !m_cpData.IsAlreadyHelpd(m_iSlotID) && !TowerAreaData.IsAlreadyHelped(user.dwUser))
        {
            m_objHand.SetActive(true);
        }
        else
        {
            m_objHand.SetActive(false);
        }
    }
}
