/*
 * Builds client requests for the lord's city, daily and market actions and sends them to the game
 * server. Most Send methods fill a command struct with PlayerInfo.m_dwGameID and turn it into
 * bytes with Converter.Struct2Bytes; SendEquipSkill uses StructTool.Struct2Ptr instead. The bytes
 * go to HandleGameNetMessage.SendNetData with a main and sub command: MAIN_G_MASTER_EVENT_CITY for
 * most, MAIN_G_DAILY_EVENT for sign-in and daily rewards, and MAIN_G_MARKET_EVENT_CITY for market
 * and stamina requests. Several methods read the current selection from static UI state such as
 * Talent, MasterSkill, MasterSmithing, MasterForge and MasterEmbed, or from children of
 * MasterWnd.Wnd, so that selection must be in place before the call. Some check a condition
 * locally and show a toast or message box instead of sending, and the only static field written
 * here is AnimationChest.
 */
using UnityEngine;
using System.Text;
using System;

public class MasterEventSender : MonoBehaviour
{
    //*************************   动画   ************************//
    public static int AnimationChest = 0;

    //*************************   开始方法:MonoBehaviour   ************************//
    void Start()
    {
    }

    #region Update更新回调
    void Update()
    {
    }
    #endregion

    #region 本地领主   升级矿洞等级
    /// <summary>
    /// Sends only the user id; SendUpgradeGrade builds the same CMD_G_LevelUpgrade and differs only
    /// in the sub command, SUB_G_RANK_UPGRADE here versus SUB_G_MASTER_UPGRADE there.
    /// </summary>
    void SendUpgradeRank()
    {
        CMD_G_LevelUpgrade stUpgrade = new CMD_G_LevelUpgrade();
        stUpgrade.dwUserID = PlayerInfo.m_dwGameID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_LevelUpgrade>(stUpgrade);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RANK_UPGRADE);
        Debug.Log("Send Req: Upgrade Rank");
    }
    #endregion

    #region 本地领主   升级领主等级
    void SendUpgradeGrade()
    {
        CMD_G_LevelUpgrade stUpgrade = new CMD_G_LevelUpgrade();
        stUpgrade.dwUserID = PlayerInfo.m_dwGameID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_LevelUpgrade>(stUpgrade);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_UPGRADE);
        Debug.Log("Send Req: Upgrade Grade");
    }
    #endregion

    #region 本地领主   升级天赋
    void SendLearnTalent()
    {
        CMD_G_LearnTalent stUpgrade = new CMD_G_LearnTalent();
        stUpgrade.dwUserID = PlayerInfo.m_dwGameID;
        // The talent id is whatever Talent.SelectedID holds at call time; nothing here checks that
        // a talent is selected.
        stUpgrade.iTalentID = Talent.SelectedID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_LearnTalent>(stUpgrade);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_LEARN_TALENT);
        Debug.Log("Send Req: Learn Talent " + stUpgrade.iTalentID);
    }
    #endregion

    #region 本地领主   升级技能
    void SendLearnSkill()
    {
        CMD_G_LearnSkill stSkill = new CMD_G_LearnSkill();
        stSkill.dwUserID = PlayerInfo.m_dwGameID;
        // MasterSkill.SkillSeleted must be set before this runs; SendResetSkill is the variant
        // that shows a toast on an empty selection.
        stSkill.iSkillID = MasterSkill.SkillSeleted.Data.iID;
        // The skill-soul field is set to 1 on every request; no caller value reaches it.
        stSkill.iSkillSoul = 1;
        byte[] datas = Converter.Struct2Bytes<CMD_G_LearnSkill>(stSkill);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_LEARN_SKILL);
        Debug.Log("Send Req: Learn Skill " + stSkill.iSkillID);
    }
    #endregion

    #region 本地领主   洗技能
    void SendResetSkill()
    {
        // With no selected skill, only a toast is shown and nothing is sent.
        if (MasterSkill.SkillSeleted != null)
        {
            CMD_G_ResetSkill stSkill = new CMD_G_ResetSkill();
            stSkill.dwUserID = PlayerInfo.m_dwGameID;
            stSkill.iSkillID = MasterSkill.SkillSeleted.Data.iID;
            byte[] datas = Converter.Struct2Bytes<CMD_G_ResetSkill>(stSkill);
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RESET_SKILL);
            Debug.Log("Send Req: Reset Skill " + stSkill.iSkillID);
        }
        else
        {
            Toast.Show("请选择一个技能", null, "DynamicPrefabs/UIToast/Toast");
        }
    }
    #endregion

    #region 本地领主   使用道具
    /// <summary>
    /// Looks up the item's base data by iID and checks its required level against the lord's grade
    /// before anything is sent.
    /// </summary>
    void SendUseItem(CMD_G_ItemData itData)
    {
        G_ItemBase gItem = Item.GetBase(itData.iID);
        // Strict comparison: an item with iLevel 10 is refused at grade 9 with a toast naming 10,
        // and accepted at grade 10 or above.
        if (gItem.iLevel > TownMain.MasterInfo.iGrade)
        {
            Toast.Show("需要领主等级达到" + gItem.iLevel, null, "DynamicPrefabs/UIToast/Toast");
            return;
        }
        // Only items whose base iTID is 6 set AnimationChest to 1, and this happens before the
        // request is sent; nothing in this class sets it back to 0.
        if (gItem.iTID == 6)
            AnimationChest = 1;

        // The request identifies the item by its slot index and count; iID serves only the level
        // check and the log line.
        CMD_G_UseItem stUseItem = new CMD_G_UseItem();
        stUseItem.dwUserID = PlayerInfo.m_dwGameID;
        stUseItem.iCount = itData.iCount;
        stUseItem.iIndex = itData.iIndex;
        byte[] datas = Converter.Struct2Bytes<CMD_G_UseItem>(stUseItem);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_USE_ITEM);
        Debug.Log("Send Req: Use Item " + itData.iID);
    }
    #endregion

    #region 本地领主   移动道具
    /// <summary>
    /// The source slot comes from drag state held in Unit and the target from the drop slot's name;
    /// a null target or a drop onto the source slot sends nothing.
    /// </summary>
    void SendMoveItem(BagSlot slotTar)
    {
        CMD_G_MoveItem stMoveItem = new CMD_G_MoveItem();
        stMoveItem.dwUserID = PlayerInfo.m_dwGameID;
        //slotSrc--->slotTar
        Item temp = Unit.goTemp.GetComponentInChildren<Item>();
        if (temp != null)
            //源为装备栏
            stMoveItem.iSlotFrom = temp.Data.iIndex;
        else if (Unit.goPressed)
            //源为背包栏
            stMoveItem.iSlotFrom = int.Parse(Unit.goPressed.name);
        if (slotTar != null)
        {
            // Slot objects must be named by their number, since int.Parse throws FormatException
            // on any other name. Example: dragging from "3" to "7" sends 3 <-> 7, while dropping
            // "3" back on "3" sends nothing.
            stMoveItem.iSlotTo = int.Parse(slotTar.name);
            if (stMoveItem.iSlotTo != stMoveItem.iSlotFrom)
            {
                byte[] datas = Converter.Struct2Bytes<CMD_G_MoveItem>(stMoveItem);
                HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MOVE_ITEM);
                Debug.Log("Send Req: Move Item: " + stMoveItem.iSlotFrom + " <-> " + stMoveItem.iSlotTo);
            }
        }
    }
    #endregion

    #region 本地领主   出售道具
    void SendSellItem(CMD_G_ItemData item)
    {
        CMD_G_SellItem stItem = new CMD_G_SellItem();
        stItem.dwUserID = PlayerInfo.m_dwGameID;
        // Sells the item's whole stack count from the given slot.
        stItem.iSlot = item.iIndex;
        stItem.iCount = item.iCount;
        byte[] datas = Converter.Struct2Bytes<CMD_G_SellItem>(stItem);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_SELL_ITEM);
        Debug.Log("Send Req: Sell Item: slot = " + stItem.iSlot + " cnt = " + stItem.iCount);
    }
    #endregion

    #region 本地领主   整理背包
    void SendSortItem()
    {
        CMD_G_SortBag stsortbag = new CMD_G_SortBag();
        stsortbag.dwUserID = PlayerInfo.m_dwGameID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_SortBag>(stsortbag);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_SORT_BAG);
        Debug.Log("Send Req: Sort Bag");
    }
    #endregion

    #region 本地领主   锻造装备
    void SendSmithingEquip()
    {
        // Requires MasterSmithing.ItemSelected to be set; the equip's level must stay strictly
        // below the lord's grade.
        CMD_G_MasterData mData = PlayerData.MyData.GetData<CMD_G_MasterData>();
        CMD_G_EquipData item = Item.GetEquipData(MasterSmithing.ItemSelected.Data.key);
        // Example: an equip of level 5 is sent at grade 6, but at grade 5 the toast asks for grade
        // 6, which is iLevel + 1, the lowest grade that passes this test.
        if ((item.iLevel) < (int)mData.iGrade)
        {
            CMD_G_SmithingEquip stItem = new CMD_G_SmithingEquip();
            stItem.dwUserID = PlayerInfo.m_dwGameID;
            stItem.index = MasterSmithing.ItemSelected.Data.iIndex;
            byte[] datas = Converter.Struct2Bytes<CMD_G_SmithingEquip>(stItem);
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_SMITHING_EQUIP);
            Debug.Log("Send Req: Smithing");
        }
        else
        {           
            Toast.Show("需要领主达到" + (item.iLevel + 1) + "级", null, "DynamicPrefabs/UIToast/Toast");
        }
    }
    #endregion

    #region 本地领主   锻造 稀世奇效
    /// <summary>
    /// The caller supplies the complete struct, user id included; this method only serializes and
    /// sends it.
    /// </summary>
    void SendForgeEquip(CMD_G_ForgeEquip stForge)
    {
        byte[] datas = Converter.Struct2Bytes<CMD_G_ForgeEquip>(stForge);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP);
        Debug.Log("Send Req: Forge[" + stForge.iForgeType + "]");
    }
    #endregion

    #region 本地领主   锻造顺便
    /// <summary>
    /// Public, unlike the other senders. The clicked button's name picks the choice: btnKeep sends
    /// EFEC_CANCLE, btnReplace sends EFEC_REPLACE, and any other name or a null go sends
    /// EFEC_DELETE. No log line is written.
    /// </summary>
    public void SendForgeEquipConfirm(GameObject go)
    {
        CMD_G_ForgeEquipConfirm stEquip = new CMD_G_ForgeEquipConfirm();
        stEquip.dwUserID = PlayerInfo.m_dwGameID;
        stEquip.index = MasterForge.ItemSelected.Data.iIndex;
        if (go != null && go.name == "btnKeep")
            stEquip.confirmFlag = ENUM_ForgeEquipConfirm.EFEC_CANCLE;
        else if (go != null && go.name == "btnReplace")
            stEquip.confirmFlag = ENUM_ForgeEquipConfirm.EFEC_REPLACE;
        else
            stEquip.confirmFlag = ENUM_ForgeEquipConfirm.EFEC_DELETE;
        byte[] datas = Converter.Struct2Bytes<CMD_G_ForgeEquipConfirm>(stEquip);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_FORGE_EQUIP_CONFIRM);
    }
    #endregion

    #region 本地领主   镶嵌穿孔
    void SendPunchEquip()
    {
        CMD_G_PunchEquip stEquip = new CMD_G_PunchEquip();
        stEquip.dwUserID = PlayerInfo.m_dwGameID;
        stEquip.index = MasterEmbed.ItemSelected.Data.iIndex;
        byte[] datas = Converter.Struct2Bytes<CMD_G_PunchEquip>(stEquip);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_PUNCH_EQUIP);
        Debug.Log("Send Req: Punch");
    }
    #endregion

    #region 本地领主   镶嵌宝石
    /// <summary>
    /// Compares the six gem slots shown under MasterWnd.Wnd with the stored equip record and sends
    /// one embed request per changed slot, so one call may send anywhere from zero to six requests.
    /// </summary>
    void SendEmbedEquip()
    {
        CMD_G_EmbedEquip stEquip = new CMD_G_EmbedEquip();
        CMD_G_EquipData xEquip = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, MasterEmbed.ItemSelected.Data.key);
        // A record whose key does not match the selected item is treated as a blank one with six
        // empty gem slots and two forge entries, so every gem now shown counts as new.
        if (xEquip.key != MasterEmbed.ItemSelected.Data.key)
        {
            xEquip.key = MasterEmbed.ItemSelected.Data.key;
            xEquip.Gem = new int[6];
            xEquip.Forge = new CMD_G_Forge[2];
        }
        stEquip.dwUserID = PlayerInfo.m_dwGameID;
        stEquip.index = MasterEmbed.ItemSelected.Data.iIndex;
        // stEquip is reused across the loop; iGemID and iSlot are overwritten before each send,
        // while the user id and equip index stay fixed.
        for (int i = 0; i < 6; i++)
        {
            // Each slot is found by the child path GOGemSlots/Slot 0 through Slot 5, so the window
            // must contain all six.
            Item temp = MasterWnd.Wnd.transform.FindChild("GOGemSlots/Slot " + i).GetComponentInChildren<Item>();

            if (temp != null)//装备
            {
                if (temp.Data.iID != xEquip.Gem[i])
                {
                    stEquip.iGemID = temp.Data.iID;
                    stEquip.iSlot = i;
                }
                else
                {
                    continue;
                }
            }
            else//没装备
            {
                // An empty slot whose stored gem is non-zero sends gem id 0 for that slot.
                // Example: stored {101, 0, ...} with slot 0 now empty and gem 205 placed in slot 1
                // sends two requests, 0->0 and 205->1.
                if (xEquip.Gem[i] != 0)
                {
                    stEquip.iGemID = 0;
                    stEquip.iSlot = i;
                }
                else
                {
                    continue;
                }
            }
            byte[] datas = Converter.Struct2Bytes<CMD_G_EmbedEquip>(stEquip);
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_EMBED_EQUIP);
            Debug.Log("Send Req: Embed " + stEquip.iGemID + "->" + stEquip.iSlot + " on " + stEquip.index);
        }
    }
    #endregion

    #region 本地领主   镶嵌单个宝石
    /// <summary>
    /// Sends a single embed for the given gem onto the selected equip; the item data's iIndex goes
    /// into the slot field iSlot.
    /// </summary>
    void SendEmbedGem(CMD_G_ItemData itData)
    {
        CMD_G_EmbedEquip stEquip = new CMD_G_EmbedEquip();
        stEquip.dwUserID = PlayerInfo.m_dwGameID;
        stEquip.index = MasterEmbed.ItemSelected.Data.iIndex;

        stEquip.iGemID = itData.iID;
        stEquip.iSlot = itData.iIndex;
        byte[] datas = Converter.Struct2Bytes<CMD_G_EmbedEquip>(stEquip);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_EMBED_EQUIP);
        Debug.Log("Send Req: Embed " + stEquip.iGemID + "->" + stEquip.iSlot + " on " + stEquip.index);
    }
    #endregion

    #region 本地领主   继承装备
    void SendInheritEquip()
    {
        // Both inherit slots of the MasterInherit component must hold an Item; the request carries
        // the two items' iIndex values, source first.
        Item sSrc = MasterWnd.Wnd.GetComponent<MasterInherit>().slotSrc.GetComponentInChildren<Item>();
        Item sDst = MasterWnd.Wnd.GetComponent<MasterInherit>().slotDst.GetComponentInChildren<Item>();
        if (sSrc != null && sDst != null)
        {
            CMD_G_InheritEquip stEquip = new CMD_G_InheritEquip();
            stEquip.dwUserID = PlayerInfo.m_dwGameID;
            stEquip.idxSrc = sSrc.Data.iIndex;
            stEquip.idxDst = sDst.Data.iIndex;
            byte[] datas = Converter.Struct2Bytes<CMD_G_InheritEquip>(stEquip);
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_INHERIT_EQUIP);
            Debug.Log("Send Req: Inherit " + stEquip.idxSrc + "->" + stEquip.idxDst);
        }
        else
        {
            Toast.Show("请拖放装备到两个继承槽内", null, "DynamicPrefabs/UIToast/Toast");
        }
    }
    #endregion

    #region 本地领主   装备背包扩充 
    void SendIncBagSlot()
    {
        CMD_G_IncBagSlot stBag = new CMD_G_IncBagSlot();
        stBag.dwUserID = PlayerInfo.m_dwGameID;
        // Always asks for 5 more slots; the log shows that increment against
        // TownMain.MasterInfo.iBagSlot as it stands before any reply.
        stBag.iCount = 5;
        byte[] datas = Converter.Struct2Bytes<CMD_G_IncBagSlot>(stBag);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_INC_BAGSLOT);
        Debug.Log("Send Req: Inc Bag " + stBag.iCount + "/" + TownMain.MasterInfo.iBagSlot);
    }
    #endregion

    #region 本地领主   升级英雄
    void SendArmyUplevel()
    {
        CMD_G_ArmyUpGrade stArmy = new CMD_G_ArmyUpGrade();
        stArmy.dwUserID = PlayerInfo.m_dwGameID;
        // The army id comes from ArmyWnd.CurrentArmy on the open window, which must be set;
        // SendArmyUpgrade reads it the same way and differs only in struct and sub command.
        stArmy.iArmyTypeID = MasterWnd.Wnd.GetComponent<ArmyWnd>().CurrentArmy.Data.iArmyID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_ArmyUpGrade>(stArmy);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_ARMY_UP_GRADE);
        Debug.Log("Send Req: Army level up " + stArmy.iArmyTypeID);
    }
    #endregion

    #region 本地领主   升阶英雄等
    void SendArmyUpgrade()
    {
        CMD_G_ArmyAdvanced stArmy = new CMD_G_ArmyAdvanced();
        stArmy.dwUserID = PlayerInfo.m_dwGameID;
        stArmy.iArmyTypeID = MasterWnd.Wnd.GetComponent<ArmyWnd>().CurrentArmy.Data.iArmyID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_ArmyAdvanced>(stArmy);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_ARMY_ADVANCED);
        Debug.Log("Send Req: Army upgrade " + stArmy.iArmyTypeID);
    }
    #endregion

    #region 本地领主   请求布阵数据
    void SendRequestArray()
    {
        CMD_G_OpenBattleArray stArray = new CMD_G_OpenBattleArray();
        stArray.dwUserID = PlayerInfo.m_dwGameID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_OpenBattleArray>(stArray);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_OPEN_BATTLE_ARRAY);
        Debug.Log("Send Req: Array");
    }
    #endregion

    #region 本地领主   发送布阵数据
    /// <summary>
    /// The caller's array is assigned to iPosition as is; ref makes the signature take the caller's
    /// variable, but nothing here reassigns it.
    /// </summary>
    void SendArrayInfo(ref int[] array)
    {
        CMD_G_BattleArrayInfo stArray = new CMD_G_BattleArrayInfo();
        stArray.dwUserID = PlayerInfo.m_dwGameID;
        stArray.iPosition = array;
        byte[] datas = Converter.Struct2Bytes<CMD_G_BattleArrayInfo>(stArray);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_BATTLE_ARRAY_INFO);
        string s = string.Empty;
        // The log joins the values as "(n)", so {1, 0, 3} prints (1)(0)(3).
        foreach (int n in stArray.iPosition)
        {
            s += ("(" + n + ")");
        }
        Debug.Log("Send Req: Array info :" + s);
    }
    #endregion

    #region 本地领主   装备战斗技能
    void SendEquipSkill(int[] skills)
    {
        CMD_G_EquipSkill stSkill = new CMD_G_EquipSkill();
        stSkill.dwUserID = PlayerInfo.m_dwGameID;
        stSkill.iSkillID = skills;
        // The only sender that serializes with StructTool.Struct2Ptr rather than
        // Converter.Struct2Bytes.
        byte[] datas = StructTool.Struct2Ptr(stSkill);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_EQUIP_SKILL);
        string s = string.Empty;
        foreach (int n in stSkill.iSkillID)
        {
            s += ("(" + n + ")");
        }
        Debug.Log("Send Req: Equip Skill :" + s);
    }
    #endregion

    #region 本地领主   请求签到奖励
    void SendRequestSignInReward(int diamond)
    {
        CMD_G_SignReward s = new CMD_G_SignReward();
        s.dwUserID = PlayerInfo.m_dwGameID;
        // The signed-day value is the iCurrent of the stored CMD_G_DailyLogin under
        // PlayerData.SIGNIN; the diamond amount comes from the caller unchanged.
        s.iSigned = PlayerData.MyData.GetData<CMD_G_DailyLogin>(PlayerData.SIGNIN).iCurrent;
        s.iDiamond = diamond;
        byte[] datas = Converter.Struct2Bytes<CMD_G_SignReward>(s);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_SIGN_REWARD);
        Debug.Log("Send Req: SignIn Reward " + s.iSigned + " with " + s.iDiamond + " Diamonds");
    }
    #endregion

    #region 本地领主   请求每日惊喜奖励
    void SendRequestDailyReward(int iLevel)
    {
        CMD_G_ActiveReward s = new CMD_G_ActiveReward();
        s.dwUserID = PlayerInfo.m_dwGameID;
        s.iLevel = iLevel;
        byte[] datas = Converter.Struct2Bytes<CMD_G_ActiveReward>(s);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_DAILY_EVENT, CMD_GAME.SUB_G_DAILY_REWARD);
        Debug.Log("Send Req: Daily Reward " + s.iLevel);
    }
    #endregion

    #region 本地领主   请求排行榜进贡
    void SendReqRankSalary()
    {
        CMD_G_RankSalaryReq req = new CMD_G_RankSalaryReq();
        req.dwUserID = PlayerInfo.m_dwGameID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_RankSalaryReq>(req);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_RANK_REQ_SALARY);
        Debug.Log("Send Req: Rank Salary");
    }
    #endregion

    #region 本地领主   请求冷却时间清零
    void SendClearCD(int type)
    {
        CMD_G_ClearCD req = new CMD_G_ClearCD();
        req.dwUserID = PlayerInfo.m_dwGameID;
        req.iType = type;
        // Type 0 is rejected with a warning and nothing is sent; any other value, negative
        // included, is sent as is.
        if(type!=0)
        {
            byte[] datas = Converter.Struct2Bytes<CMD_G_ClearCD>(req);
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_CLEAR_CD);
        }
        else
        {
            //log warning
            Debug.LogWarning("Send ClearCD: Wrong Type!");
        }
    }
    #endregion

    #region 本地领主   请求充值
    /// <summary>
    /// Picks one of three charge routes. The extended route runs when the SDK singleton orders by
    /// SDK or the build is the Unicom app; otherwise a VGControl singleton uses
    /// SUB_G_MASTER_CHARGE_VG, and anything else sends the plain request to SUB_G_MASTER_CHARGE.
    /// Because the SDK test comes first, a VGControl that orders by SDK takes the extended route.
    /// </summary>
    void SendChargeRequest(int iPID)
    {
        CMD_G_Charge c = new CMD_G_Charge();
        c.cImei = GetPhoneInfo.GetIMEI();
        c.cImsi = GetPhoneInfo.GetIMSI();
        c.dwUserID = PlayerInfo.m_dwGameID;
        c.iPID = iPID;
        byte[] datas = Converter.Struct2Bytes<CMD_G_Charge>(c);

        if ((SdkControl.singleton != null && SdkControl.singleton.orderType == SdkControl.OrderType.BySDK) || VersionDefine.m_SDKApp == ENUM_SDKAPP.Unicom)
        {
            CMD_G_ChargeEx ex = new CMD_G_ChargeEx();
            ex.dwUserID = c.dwUserID;
            ex.cImei = c.cImei;
            ex.cImsi = c.cImsi;
            ex.iPID = c.iPID;
            ex.sdkName = VersionDefine.sdkName;

            string outOfQueue;
            G_ChargeData charge;
            // Only whether the GetPayParams resource string is non-empty matters; when it is
            // empty, no Java call is made and the extended request goes out with no trailing
            // payload.
            string par = ResData.getString("GetPayParams", string.Empty);
            outOfQueue = string.Empty;
            if (!string.IsNullOrEmpty(par))
            {
                charge = new G_ChargeData();
                // If charge data for iPID cannot be loaded (a result other than 1), an error box
                // is shown and the method returns before anything is sent or logged.
                if (ScriptInfo.G_GetChargeData(iPID, ref charge) != 1)
                {
                    MessageBox.Show(MessageBox.MB.ERR, "配置文件错误!");
                    return;
                }
                // Calls GetPayParams on the current Unity Android activity with charge.iRMB; the
                // returned string becomes the payload appended after the struct, and the using
                // blocks release the Java references.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jobj = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        LiteJson ext = new LiteJson();
                        ext["uid"] = PlayerInfo.m_dwGameID;
                        string strExt = ext.ToString();
                        outOfQueue = jobj.Call<string>("GetPayParams", new object[] { charge.iRMB });
                    }
                }
            }

            byte[] data = Converter.Struct2Bytes<CMD_G_ChargeEx>(ex);
            byte[] extensible = null;
            // The character count only tests for emptiness; it is then replaced by the UTF-8 byte
            // count, which can be larger, since two CJK characters take 6 bytes.
            int extLen = string.IsNullOrEmpty(outOfQueue) ? 0 : outOfQueue.Length;
            if (extLen > 0)
            {
                extensible = Encoding.UTF8.GetBytes(outOfQueue);
                extLen = extensible.Length;
            }
            // The message is the struct bytes followed directly by the payload bytes. Example: if
            // the struct serializes to 100 bytes and the payload is "ab", the result is 102 bytes
            // with the payload starting at offset 100.
            byte[] dataTotal = new byte[data.Length + extLen];
            Array.Copy(data, dataTotal, data.Length);
            if (extLen > 0 && extensible != null)
            {
                Array.Copy(extensible, 0, dataTotal, data.Length, extensible.Length);
            }
            
            HandleGameNetMessage.SendNetData(dataTotal, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_CHARGE_EX);
        }
        else if(SdkControl.singleton is VGControl)
        {
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_CHARGE_VG);
        }
        else//服务器充值 
        {
            HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_CHARGE);
        }
        Debug.Log("Send Charge: " + iPID);
    }
    #endregion

    #region 聚宝盆
    /// <summary>
    /// As with SendForgeEquip, the caller fills the whole struct, user id included.
    /// </summary>
    void SendActiveEnchant(CMD_G_Enchant req)
    {
        byte[] datas = Converter.Struct2Bytes<CMD_G_Enchant>(req);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_ENCHANT);
    }

    void SendEnchantReward(int iIndex)
    {
        CMD_G_EnchantReward req = new CMD_G_EnchantReward();
        req.dwUserID = PlayerInfo.m_dwGameID;
        // A negative index wraps on the uint cast, so -1 becomes 4294967295.
        req.iIndex = (uint)iIndex;
        byte[] datas = Converter.Struct2Bytes<CMD_G_EnchantReward>(req);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_ENCHANT_REWARD);
    }
    #endregion

    #region 黑市 刷新请求
    void SendRefreshMarket()
    {
        uint userID = PlayerInfo.m_dwGameID;
        // The payload is the bare uint user id with no wrapping struct.
        byte[] datas = Converter.Struct2Bytes<uint>(userID);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_REFRESH_REQUEST);
        Debug.Log("Send Req: Balck Market Refresh");
    }
    #endregion

    #region 黑市 购买道具请求
    void SendBuyGoods(BuyDialog.ST_BuyInfo buyInfo)
    {
        CMD_G_MarketShoppingInfo goods = new CMD_G_MarketShoppingInfo();
        goods.dwUserID = PlayerInfo.m_dwGameID;
        // Goods id, count and market type are copied from the buy dialog's info without checks.
        goods.iGoodsID = buyInfo.iID;
        goods.iNum = buyInfo.iCount;
        goods.iMarketType = buyInfo.iMarketType;
        byte[] datas = Converter.Struct2Bytes<CMD_G_MarketShoppingInfo>(goods);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_SHOPPING);
        Debug.Log("Send Req: Buy " + goods.iGoodsID + " of " + goods.iNum);
    }
    #endregion

    #region 购买体力
    void SendBuyStamina(int iDiamod)
    {
        CMD_G_MasterData mData = TownMain.MasterInfo;
        // iDiamod is added to the current diamonds, so a purchase cost is passed as a negative
        // number. Example: -50 with 30 diamonds gives -20, so the lack-of-diamond box shows and
        // nothing is sent; with 60 diamonds it gives 10 and the request goes out. A positive value
        // always passes.
        if (iDiamod + mData.iDiamond < 0)
        {
            MessageBox.ShosLackDiamond("钻石不足");
            return;
        }
        CMD_G_BuyStatmina s = new CMD_G_BuyStatmina();
        s.dwUserID = PlayerInfo.m_dwGameID;
        s.iDiamod = iDiamod;
        byte[] datas = Converter.Struct2Bytes<CMD_G_BuyStatmina>(s);
        HandleGameNetMessage.SendNetData(datas, CMD_GAME.MAIN_G_MARKET_EVENT_CITY, CMD_GAME.SUB_G_MARKET_BUY_STATMINA);
    }
    #endregion
}
