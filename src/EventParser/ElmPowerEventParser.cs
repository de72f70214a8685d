/*
 * Keeps the local player's element data in step with server replies under the element-power main
 * command. Each sub-message in listSubMessages has a private handler of the same name. A handler
 * decodes nm.byteData into a struct with Converter and writes the result into PlayerData.MyData
 * tables (FLAG, ELMATTR, ELM, BASE). It then refreshes ElmWndPower through
 * MasterWnd.UpdateDisplay, or shows error text looked up by the failure enum. Two handlers reuse
 * other parsing paths: equip success runs the ELM_CHANGE handler, and ELMPOWER_INFO runs
 * MasterMessage.Parse under the enter-environment command.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElmPowerEventParser : EventParser
{
    public override CMD_GAME MainMessage
    {
        get { return CMD_GAME.MAIN_G_ELEMENT_POWER; }
    }

    /// <summary>
    /// A new list is built on every read, so callers can change the result without affecting later
    /// reads.
    /// </summary>
    public override List<CMD_GAME> listSubMessages
    {
        get
        {
            List<CMD_GAME> list = new List<CMD_GAME>();
            list.Add(CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE_SUC);
            list.Add(CMD_GAME.SUB_G_BATTLE_FLAG_UPGRADE_FAIL);
            list.Add(CMD_GAME.SUB_G_EAT_ELM_SUC);
            list.Add(CMD_GAME.SUB_G_EAT_ELM_FAIL);
            list.Add(CMD_GAME.SUB_G_EQUIP_ELM_SUC);
            list.Add(CMD_GAME.SUB_G_EQUIP_ELM_FAIL);
            list.Add(CMD_GAME.SUB_G_ELM_ATTR);
            list.Add(CMD_GAME.SUB_G_ELMPOWER_INFO);
            list.Add(CMD_GAME.SUB_G_ELM_CHANGE);

            list.Add(CMD_GAME.SUB_G_USE_ITEM_SUC);

            list.Add(CMD_GAME.SUB_G_INC_ELMSLOT_SUC);
            list.Add(CMD_GAME.SUB_G_INC_ELMSLOT_FAIL);

            return list;
        }
    }

    /// <summary>
    /// The update is applied only when the reported user is the local player; otherwise only an
    /// error is logged. The flag is stored under its type before the army scan, so the window and
    /// the toast both show the new level.
    /// </summary>
    private void SUB_G_BATTLE_FLAG_UPGRADE_SUC(CMD_Net_Mes nm)
    {
        CMD_G_BattleFlagUpgradeSuc st = Converter.Bytes2Struct<CMD_G_BattleFlagUpgradeSuc>(nm.byteData);
        if (st.dwUserID == PlayerData.MyData.UserID)
        {
            CMD_G_BattleFlag flag = new CMD_G_BattleFlag()
            {
                iType = st.iType,
                iLevel = st.iFlagLevel,
            };

            PlayerData.MyData[PlayerData.FLAG, flag.iType] = flag;
            MasterWnd.UpdateDisplay<ElmWndPower>(flag);

            XMap<long, System.ValueType> dict = PlayerData.MyData.GetDict(PlayerData.ARMY);

            // The loop stops at the first army whose unit maps to this flag type; if no army
            // matches, the level still changes but no toast appears.
            foreach (CMD_G_ArmyInfo ai in dict.Values)
            {
                if (ElmWndPower.UnitID2FlagID(ai.iArmyID) == flag.iType)
                {
                    string strName = null;
                    // The player's own occupation unit is named with the master name, not the name
                    // from the army table.
                    if (ai.iArmyID == TownMain.GetMasterInfo().iOccupation)
                    {
                        strName = TownMain.MasterName;
                    }
                    else
                    {
                        G_Army arm = new G_Army();
                        ScriptInfo.GetArmyBase(ai.iArmyID, ref arm);
                        strName = Converter.Bytes2String(arm.cArmyName);
                    }

                    Toast.Show(string.Format("[00FF00]{0}[-]的战旗等级提升到{1}级", strName, flag.iLevel));
                    break;
                }
            }
        }
        else
        {
            Debug.LogError("User ID Error!!");
        }
    }

    private void SUB_G_BATTLE_FLAG_UPGRADE_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_BattleFlagUpgradeFail st = Converter.Bytes2Struct<CMD_G_BattleFlagUpgradeFail>(nm.byteData);
        Toast.Error<int>(GSTR.dictErrorInfo, (int)st.enFail);
    }

    private void SUB_G_EAT_ELM_SUC(CMD_Net_Mes nm)
    {
        CMD_G_EatElmSuc st = Converter.Bytes2Struct<CMD_G_EatElmSuc>(nm.byteData);
        // Replies for other users are ignored silently here.
        if (st.dwUserID == PlayerData.MyData.UserID)
        {
            // The table holds System.ValueType entries, so elm is a copy; the edits below take
            // effect only because it is written back on the following lines.
            CMD_G_ElmAttr elm = PlayerData.MyData.GetData<CMD_G_ElmAttr>(PlayerData.ELMATTR, (long)st.key);
            // The old level and exp must be read before they are overwritten, because the result
            // dialog shows the change from these values.
            int beforeLevel = elm.iLevel;
            int beforeExp = elm.iExp;
            elm.iLevel = st.iLevel;
            elm.iExp = st.iExp;
            PlayerData.MyData[PlayerData.ELMATTR, (long)elm.key] = elm;
            MasterWnd.UpdateDisplay<ElmWndPower>(elm);

            DlgElmEatResult.Create(Unit.goTemp, st.key, beforeLevel, beforeExp, st.nCrit, st.enRet);
        }
    }

    private void SUB_G_EAT_ELM_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_EatElmFail st = Converter.Bytes2Struct<CMD_G_EatElmFail>(nm.byteData);

        Toast.Show(GSTR.dictErrorInfo[(int)st.enFail]);

        // After a failure the window is redrawn from the unchanged ELM table, so the UI shows the
        // state that was stored before the request.
        MasterWnd.UpdateDisplay<ElmWndPower>((XMap<long, System.ValueType>)PlayerData.MyData.GetDict(PlayerData.ELM));
    }

    private void SUB_G_EQUIP_ELM_SUC(CMD_Net_Mes nm)
    {
        // The equip reply carries the same item-array payload as ELM_CHANGE.
        SUB_G_ELM_CHANGE(nm);
    }

    private void SUB_G_EQUIP_ELM_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_EquipElmFail st = Converter.Bytes2Struct<CMD_G_EquipElmFail>(nm.byteData);

        Toast.Show(GSTR.dictErrorInfo[(int)st.enFail]);

        MasterWnd.UpdateDisplay<ElmWndPower>((XMap<long, System.ValueType>)PlayerData.MyData.GetDict(PlayerData.ELM));
    }

    private void SUB_G_ELM_ATTR(CMD_Net_Mes nm)
    {
        CMD_G_GetElmAttr st = Converter.Bytes2Struct<CMD_G_GetElmAttr>(nm.byteData);

        if (st.dwUserID == PlayerData.MyData.UserID)
        {
            // A new attribute entry starts at level 1 with exp left at its default. Any earlier
            // entry under the same key is replaced.
            CMD_G_ElmAttr elm = new CMD_G_ElmAttr()
            {
                key = st.key,
                iLevel = 1,
                attrs = st.attrs,
            };

            PlayerData.MyData[PlayerData.ELMATTR, (long)elm.key] = elm;
            MasterWnd.UpdateDisplay<ElmWndPower>(elm);
        }
    }

    private void SUB_G_ELMPOWER_INFO(CMD_Net_Mes nm)
    {
        // Decoding is done by the enter-environment parser for the same sub code, which fills the
        // ELM table before the redraw below.
        MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ELMPOWER_INFO, nm);
        MasterWnd.UpdateDisplay<ElmWndPower>((XMap<long, System.ValueType>)PlayerData.MyData.GetDict(PlayerData.ELM));
    }

    private void SUB_G_ELM_CHANGE(CMD_Net_Mes nm)
    {
        // The payload is an array of item records read from offset 0. A record with ID 0 or count
        // 0 clears its slot: for example {iIndex 5, iID 0} sets slot 5 to null, and {iIndex 5, iID
        // 7, iCount 2} stores that item in slot 5.
        CMD_G_ItemData[] arr = Converter.Bytes2Structs<CMD_G_ItemData>(nm.byteData, 0);

        foreach (CMD_G_ItemData item in arr)
        {
            if (item.iID == 0 || item.iCount == 0)
            {
                PlayerData.MyData[PlayerData.ELM, item.iIndex] = null;
            }
            else
            {
                PlayerData.MyData[PlayerData.ELM, item.iIndex] = item;
            }
        }

        // The window receives only the changed records, not the whole table.
        MasterWnd.UpdateDisplay<ElmWndPower>(arr);
    }

    private void SUB_G_USE_ITEM_SUC(CMD_Net_Mes nm)
    {
        CMD_G_UseItemSuc st = Converter.Bytes2Struct<CMD_G_UseItemSuc>(nm.byteData);

        CMD_G_ItemData item = new CMD_G_ItemData()
        {
            key = st.key,
            iIndex = st.iIndex,
            iID = st.iItemID,
            iCount = st.iCount,
        };

        // The count is taken before and after the slot is written, and the difference is reported.
        // For example, 3 before and 5 after gives a tip of 2. Moving the write outside the two
        // reads would give a delta of 0.
        int beforeCount = ElmWndPower.GetElmCount(item.iID);

        PlayerData.MyData[PlayerData.ELM, item.iIndex] = item;

        int afterCount = ElmWndPower.GetElmCount(item.iID);

        MasterWnd.UpdateDisplay<ElmWndPower>(item);
        ChatMessage.UserTipsItemReceive(item.iID, afterCount - beforeCount);
    }

    private void SUB_G_INC_ELMSLOT_SUC(CMD_Net_Mes nm)
    {
        CMD_G_IncBagSlotSuc st = Converter.Bytes2Struct<CMD_G_IncBagSlotSuc>(nm.byteData);

        // Only the slot count and the diamonds change; the other master fields are kept and then
        // published through SetMasterInfo.
        CMD_G_MasterData mas = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
        mas.iElmSlot = st.nSlot;
        mas.iDiamond = st.iDiamond;
        TownMain.SetMasterInfo(mas, false);

        MasterWnd.UpdateDisplay<ElmWndPower>(null);
    }

    private void SUB_G_INC_ELMSLOT_FAIL(CMD_Net_Mes nm)
    {
        CMD_G_IncBagSlotFail st = Converter.Bytes2Struct<CMD_G_IncBagSlotFail>(nm.byteData);
        // The failure text is chosen by the enum value used as an index into ErrTxtIncBagSlot.
        MessageBox.Show(MessageBox.MB.OK, GSTR.ErrTxtIncBagSlot[(int)st.enFail]);
    }
}
