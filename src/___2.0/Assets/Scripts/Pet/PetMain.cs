/*
 * Keeps the client's pet cache in step with the game server. Incoming pet messages are decoded
 * into structs, and their values update the shared static pet map, the master resource totals held
 * by TownMain and the pet model's placement. After every handled message the pet window is
 * redrawn. The static Send methods build request structs and send them. SendPetTrain and
 * SendNewName also store a value (m_iProductType, m_strNewName) that the matching reply handler
 * reads later, so each reply depends on the request sent before it. Static helpers scan the pet
 * map or the script tables to find the fighting, training or hatching pet, owned stones and name
 * cards, and limits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;

public class PetMain : GameMsgHandler 
{
    private const int m_iBornGrade = 1;
    /// <summary>
    /// Passed to PetBaseInfo.Born as the birth time when a hatch reply arrives; nothing in this
    /// class assigns it.
    /// </summary>
    static int m_iBornTime = 0;
    //产品类型
    static int m_iProductType = 0;

    //的蛋
    static XMap<int , object > m_EggData = new XMap<int , object >();
    //的宠物数据，缓存数据
    static XMap<int, object> m_PetData = new XMap<int , object >();
    //窗口
    public static GameObject m_curWindow = null;
    //新宠物名称
    public static string m_strNewName = string.Empty;
    //宠物升级资源
    public AudioClip m_audioPetUpgrade = null;

    /// <summary>
    /// Backing field for iPetFeildMapID. Zero means unset, and the getter then substitutes 11.
    /// </summary>
    int m_iPetFeildMapID;

    /// <summary>
    /// Registers for network events before any pet message can be handled. It then arms the
    /// one-shot flag so the first Update places the fighting pet's model.
    /// </summary>
    void Start()
    {
        RegisterNetMsg();
        m_bNeedUpdate = true;
    }

    /// <summary>
    /// One-shot request to place the fight pet model. It is set in Start and cleared by Update.
    /// </summary>
    bool m_bNeedUpdate;

    void Update()
    {
        if (m_bNeedUpdate)
        {
            // The flag is cleared before acting, so the placement runs once even when no pet is
            // fighting yet.
            m_bNeedUpdate = false;
            PetBaseInfo pbiPet = GetFightPet();

            if (pbiPet != null)
            {
                PetModel.ChangeFightPet(iPetFeildMapID, pbiPet.iPetID);
            }
        }
    }

    //得到所有的测试的宠物
    void GetTextPet()
    {
        // Builds one fixed pet record (index 1, pet ID 1, grade 2, 100 XP, not fighting, status 0)
        // and caches it under index 1, the same way RecPetInfo caches server pets.
        PetBaseInfo pbi = new PetBaseInfo();
        CMD_G_PetInfo p = new CMD_G_PetInfo();
        p.iFight = 0;
        p.iGrade = 2;
        p.iIndex = 1; 
        p.iLastTime = 0;
        p.cName = "测试宠物鲁胡狗";
        p.iPetID = 1;
        p.iStatus = 0;
        p.iXp = 100;
        pbi.Born(p);
        m_PetData.Add(p.iIndex, pbi);
    }
    void RegisterNetMsg()
    {
        // Every pet event uses the pet main ID. SUB_G_PET_RENBORN_DATA and
        // SUB_G_PET_REBORN_REPLACE_SUC are registered here but have no case in HandleNetMsg, so
        // for them only the window refresh runs.
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_BORN_OVER);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_BORN_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_OVER);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_NEW_NAME);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FIGHT);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RENBORN_DATA);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RELEASE);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_REBORN_REPLACE_SUC);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_SEEPD_DAIMOD);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_DATA_ERROR);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_DB_DATA_ERROR);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_HUNGER_DEGREE);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_GROW_FINISH);
        RegisterNetEvent(CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FEED_REFRESH);

        // The full pet list comes under the enter-environment main ID, not the pet main ID.
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PET_INFO);
    
    }
    /// <summary>
    /// Dispatches on the main ID first and then on the sub-ID, and each case decodes its own struct
    /// from byteData. Unmatched IDs fall through without action.
    /// </summary>
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_PET_INFO:
                        RecPetInfo(netData.byteData);
                        break;
                }

                break;
            case CMD_GAME.MAIN_G_PET_EVENT_CITY:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_PET_BORN_SUC:
                        RecPetBornSuc(netData.byteData);
                        
                        break;
                    case CMD_GAME.SUB_G_PET_BORN_OVER:
                        RecPetBornOver(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_FIGHT:
                        RecPetFight(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_TRAIN_SUC:
                        RecPetTrainSuc(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_TRAIN_OVER:
                        RecPetTrainOver(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_NEW_NAME:
                        RecPetRename(netData.byteData);
                        break;

                    case CMD_GAME.SUB_G_PET_RELEASE:
                        RecPetFree(netData.byteData);
                        break;

                    case CMD_GAME.SUB_G_PET_TRAIN_SEEPD_DAIMOD:
                        RecPetTrainSpeedDaimod(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_DATA_ERROR:
                        Toast.Show("服务器宠物脚本数据错误");
                        break;
                    case CMD_GAME.SUB_G_PET_DB_DATA_ERROR:
                        Toast.Show("服务器数据库错误");
                        break;
                    case CMD_GAME.SUB_G_PET_HUNGER_DEGREE:
                        RecPetFeedSuc(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_GROW_FINISH:
                        RecPetWashSuc(netData.byteData);
                        break;
                    case CMD_GAME.SUB_G_PET_FEED_REFRESH :
                        RecPetFullDegressUpdate(netData.byteData);
                        break;
                }
                break;
        }
        // Runs after every message, including unmatched ones and the two error toasts, so the pet
        // window always redraws from the updated cache.
        MasterWnd.UpdateDisplay<WndPet>(null);
    }
    //宠物蛋孵化成功
    void RecPetBornSuc(byte[] bData)
    {
        // A successful hatch carries the player's new gold and diamond totals. They are written
        // into the master data and passed back through SetMasterInfo before the pet is cached.
        CMD_G_PetBornSuc se = Converter.Bytes2Struct<CMD_G_PetBornSuc>(bData);
        CMD_G_MasterData pid = TownMain.GetMasterInfo();
        pid.iGold = se.iGold;
        pid.iDiamond = se.iDiamod;
        TownMain.SetMasterInfo(pid);
        PetBaseInfo pbiNew = new PetBaseInfo();
        // The reply struct is passed by ref together with m_iBornTime to fill the new pet record.
        pbiNew.Born(ref se, m_iBornTime);
        Debug.Log("pet count :" + m_PetData.Count);
        // Pets are keyed by the server's slot index. All later handlers look pets up by this same
        // index.
        m_PetData.Add(se.iIndex, pbiNew);
        Debug.Log(se.iIndex);
    }
    //宠物孵化完成
    void RecPetBornOver(byte[] bData)
    {
        // Hatching finished. A known pet returns to idle with a zero timer and a chat tip naming
        // it, while an unknown index only logs a warning.
        CMD_G_PetBornOver ri = Converter.Bytes2Struct<CMD_G_PetBornOver>(bData);
        if (m_PetData.ContainsKey(ri.iIndex) == true)
        {
            ((PetBaseInfo)m_PetData[ri.iIndex]).SetBaseState((int)PET_EVENT_TYPE.PET_STATUS_IDLE, 0); 
            ChatMessage.UserTipsPetReceive(((PetBaseInfo)m_PetData[ri.iIndex]).strName);
        }
        else
        {
            Debug.LogWarning(ri.iIndex);
        }
    }
    //宠物培训成功
    void RecPetTrainSuc(byte[] bData)
    {
        // Training started. The duration comes from the pet field script row for m_iProductType,
        // which SendPetTrain stored when the request went out. If two train requests are sent
        // before a reply, the later training ID is used.
        CMD_G_PetTrainSuc sc = Converter.Bytes2Struct<CMD_G_PetTrainSuc>(bData);

        CMD_G_MasterData pi = TownMain.GetMasterInfo();

        if (m_PetData.ContainsKey(sc.iIndex) == true)
        {
            G_PetField Petf = new G_PetField();
            ScriptInfo.GetPetField(m_iProductType, ref Petf);
        	((PetBaseInfo)m_PetData[sc.iIndex]).SetBaseState((int)PET_EVENT_TYPE.PET_STATUS_TRAIN, Petf.iTime);
        
        
        }
        else
        {
            Debug.LogWarning("err index = " + sc.iIndex);
        }
        // Worker and food totals are applied even when the pet index was not found.
        pi.iWorker = sc.iWorker;
        pi.iFood = sc.iFood;
        TownMain.SetMasterInfo(pi);
    }

    //宠物培训完成
    void RecPetTrainOver(byte[] bData)
    {
        // Training ended. The reply carries new gold, civilisation count and grade, diamonds and
        // workers, and these overwrite the master data before the pet itself is updated.
        CMD_G_PetTrainOver to = Converter.Bytes2Struct<CMD_G_PetTrainOver>(bData);
        CMD_G_MasterData xp = TownMain.GetMasterInfo();
        xp.iGold = to.iGold;
        xp.iCiviliNum = to.iCivil;
        xp.iDiamond = to.iDiamod;
        xp.iWorker = to.iWorker;
        xp.iCiviliGrade = to.iCivilGrade;
        TownMain.SetMasterInfo(xp);
        PetBaseInfo pbiTest = (PetBaseInfo)m_PetData[to.iIndex];
        //升级提示
        if (pbiTest.iGrade < to.iGrade)
        {
            if (m_audioPetUpgrade != null)
            {
                AudioMain.PlaySoundAudio(m_audioPetUpgrade, 0.0f);
            }
            
            ChatMessage.UserTipsPetUpgrade(pbiTest.strName, to.iGrade);
        }
        pbiTest.SetGradeXp(to.iGrade, to.iXp);
        // State 0 with a zero timer; the pet leaves training.
        pbiTest.SetBaseState(0, 0);

        // The worker is returned and the pet model is sent home once training ends.
        WorkerMain.RecoverWorker(11);

        PetModel.GoHome();
    }
    void RecPetRename(byte[] bData)
    {
        // The reply carries only the index. The name applied is whatever SendNewName last stored
        // in m_strNewName.
        CMD_G_PetRename rn = Converter.Bytes2Struct<CMD_G_PetRename>(bData);
        ((PetBaseInfo)m_PetData[rn.iIndex]).SetName(m_strNewName);
    }
    //改变
    void RecPetFight(byte[] bData)
    {
        // iIndex1 is set to fighting and iIndex2 to not fighting, and either may be absent from
        // the cache. The model then follows iIndex1. Example: if only iIndex2 is known, that pet
        // stands down and the model goes home.
        CMD_G_PetFight pi = Converter.Bytes2Struct<CMD_G_PetFight>(bData);
        if (m_PetData.ContainsKey(pi.iIndex1) == true)
        {
            ((PetBaseInfo)m_PetData[pi.iIndex1]).SetFightState((int)PET_EVENT_TYPE.PET_FIGHT_ON);
        }
        if (m_PetData.ContainsKey(pi.iIndex2) == true)
        {
            ((PetBaseInfo)m_PetData[pi.iIndex2]).SetFightState((int)PET_EVENT_TYPE.PET_FIGHT_OFF);
        }

        if (m_PetData.ContainsKey(pi.iIndex1) == true)
        {
            // This call passes map ID 10, while Update and RecPetInfo pass iPetFeildMapID.
            PetModel.ChangeFightPet(10, ((PetBaseInfo)m_PetData[pi.iIndex1]).iPetID);
        }
        else
        {
            PetModel.GoHome();

        }

    }
    void RecPetInfo(byte[] bData)
    {
        // The server list replaces the cache wholesale. Clearing first means pets missing from the
        // new list disappear locally.
        m_PetData.Clear();
        // Decodes an array of pet structs starting at byte offset 0.
        CMD_G_PetInfo[] p = Converter.Bytes2Structs<CMD_G_PetInfo>(bData, 0);
        foreach (CMD_G_PetInfo pet in p)
        {
            PetBaseInfo pbi = new PetBaseInfo();
            pbi.Born(pet);
            m_PetData.Add(pet.iIndex, pbi);
        }

        // After the rebuild, the model of the pet marked as fighting is placed on the pet field
        // map.
        PetBaseInfo pbiPet = GetFightPet();
        if (pbiPet != null)
        {
            PetModel.ChangeFightPet(iPetFeildMapID, pbiPet.iPetID);
        }
    }

    int iPetFeildMapID
    {
        get
        {
            // Lazy default: an unset (zero) field becomes 11 on first read and stays cached.
            if (m_iPetFeildMapID == 0)
            {
                m_iPetFeildMapID = 11;
            }
            return m_iPetFeildMapID;
        }
    }

    void RecPetFree(byte[] bData)
    {
        // Release confirmed. The gold total is updated, the pet is dropped from the cache and the
        // model is sent home.
        CMD_G_PetRelease re = Converter.Bytes2Struct<CMD_G_PetRelease>(bData);
        CMD_G_MasterData mdInfo = TownMain.GetMasterInfo();
        mdInfo.iGold = re.iGold;
        TownMain.SetMasterInfo(mdInfo);
        m_PetData.Remove(re.iIndex);
        PetModel.GoHome();

        Toast.Show("宠物发生成功！");
    }

    //消耗钻石
    void RecPetTrainSpeedDaimod(byte[] bData)
    {
        // The server reports how many diamonds a training speed-up costs.
        CMD_G_PetTrainSpeedDiamod d = Converter.Bytes2Struct<CMD_G_PetTrainSpeedDiamod>(bData);
        // Opens a confirm box, passing this object, the method name SendPetTrainSpeed and the pet
        // index. The speed-up request goes out from SendPetTrainSpeed, not from here.
        MessageBox.Show(MessageBox.MB.CONFIRM, "消耗钻石:" + d.iNeedDiamod, base.gameObject, "SendPetTrainSpeed", d.iIndex);
    }

    //宠物洗炼成功
    void RecPetWashSuc(byte[] bData)
    {
        // Aptitude wash finished. A known pet gets the new aptitude value, and an unknown index
        // logs an error and returns.
        CMD_G_PetGrowOver ov = Converter.Bytes2Struct<CMD_G_PetGrowOver>(bData);
        PetBaseInfo pbi = null;
        object ob = null;
        
        if (m_PetData.TryGetValue(ov.iIndex , out  ob ) == true)
        {
             pbi = (PetBaseInfo)ob;
             pbi.SetAptitude(ov.iQualify);
        }
        else
        {
            Debug.LogError("error pet id = ");
            return;
        }


    }

    //宠物喂养成功
    void RecPetFeedSuc(byte[] bData)
    {
        // Feeding finished. The pet's fullness, grade and XP are replaced. Diamond and food totals
        // are applied whether or not the pet was found.
        CMD_G_PetHungerOver ov = Converter.Bytes2Struct<CMD_G_PetHungerOver>(bData);
        PetBaseInfo pbiPet = null;
        object objPet = null;
        if (m_PetData.TryGetValue(ov.iIndex, out objPet) == true)
        {
            pbiPet = (PetBaseInfo)objPet;
            pbiPet.SetPetFullDegress(ov.iHunger);
            pbiPet.SetGradeXp(ov.iGrade, ov.iXp);
        }
        else
        {
            Debug.LogError("error pet index = ");
        }

        CMD_G_MasterData mdTest = TownMain.GetMasterInfo();
        mdTest.iDiamond = ov.iDiamod;
        mdTest.iFood = ov.iFood;
        TownMain.SetMasterInfo(mdTest);


    }
    //更新宠物饱食度
    void RecPetFullDegressUpdate(byte[] bData)
    {
        // Periodic fullness refresh. A known pet gets the new hunger value, and the diamond total
        // is applied either way.
        CMD_G_PetHungerRefresh id = Converter.Bytes2Struct<CMD_G_PetHungerRefresh>(bData);
        PetBaseInfo pbi = null;
        object ob = null;

        if (m_PetData.TryGetValue(id.iIndex, out  ob) == true)
        {
            pbi = (PetBaseInfo)ob;
            pbi.SetPetFullDegressUpdate(id.iHunger);
        }
        else
        {
            Debug.LogError("error pet id = ");
        }
        CMD_G_MasterData md = TownMain.GetMasterInfo();
        md.iDiamond = id.iDiamod;
        TownMain.SetMasterInfo(md);
    }
    //发送宠物培训速度
    void SendPetTrainSpeed(int iPetIndex)
    {
        // Named as the callback target in RecPetTrainSpeedDaimod's confirm box; it forwards the
        // pet index unchanged.
        SendPetSpeedTrain(iPetIndex);
    }
    //得到蛋
    public static XMap<int, object> GetEggData()
    {
        // Rebuilds the egg list from the player's items on every call. The returned map is the
        // shared static instance, so a later call clears it under any earlier caller.
        m_EggData.Clear();
        G_ItemBase Base;
        XMap<long, System.ValueType> Tpm = PlayerData.MyData.GetDict(PlayerData.ITEM);
        foreach (CMD_G_ItemData tp in Tpm.Values)
        {
            Base = new G_ItemBase();
            // Each item's script base row gives its type, and only egg-type items are kept.
            ScriptInfo.GetItemBase(tp.iID, ref Base);

            if (Base.iTID == ScriptInfo.ITEM_TYPE_EGG)
            {
                // Stacks of the same egg item ID are merged into one entry. Example: stacks of
                // counts 2 and 3 for one ID become a single entry with count 5.
                if (m_EggData.ContainsKey(tp.iID) == true)
                {
                    // CMD_G_ItemData comes out of a System.ValueType dictionary, so it is a value
                    // type. The cast gives a copy, which is why the summed copy is removed and
                    // added again.
                    CMD_G_ItemData p = (CMD_G_ItemData)m_EggData[tp.iID];
                    m_EggData.Remove(tp.iID);
                    p.iCount += tp.iCount;
                    m_EggData.Add(tp.iID, p);
                }
                else
                {
                    m_EggData.Add(tp.iID, tp);
                }

            }
        }

        return m_EggData;
    }

    public static XMap<int, object> petData
    {
        get
        {
            // Returns the live shared cache, so changes made by callers affect every handler
            // above.
            return m_PetData;
        }
    }

    public static void CreateWindow(string strPrafName)
    {
        // Any previous window is destroyed first, so at most one window is tracked.
        if (m_curWindow)
        {
            Destroy(m_curWindow);
            m_curWindow = null;
        }
        // The prefab is added under the PanelUI object. m_curWindow is set only when the loader
        // calls back with the new object and stays null until then.
        AssetBundleLoader.AddChild(GameObject.Find("PanelUI"), strPrafName, null,
         delegate(GameObject go) 
         {
             m_curWindow = go;
         }
         );
    }

    static public bool GetStoneNomal(ref int iStoneID)
    {

        G_ValueRange vr = new G_ValueRange();
        // The script value range for normal stones stores the stone item ID in fMinVal, and an
        // iIndex of 0 means no row was found.
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_STONE_NORMAL, ref vr);

        Debug.Log(vr.iIndex + ":" + vr.fMinVal);
        if (vr.iIndex != 0)
        {
            // iStoneID is set whenever the row exists, even if the method then returns false
            // because the player holds none. Without a row it is left unchanged.
            iStoneID = (int)vr.fMinVal;
            List<CMD_G_ItemData> lst = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(iStoneID, lst);
            Debug.Log(lst.Count);
            if (lst.Count != 0)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    //得到高级洗髓石
    static public bool GetStoneAdvance(ref int iStoneID)
    {

        G_ValueRange vr = new G_ValueRange();
        // Same lookup as GetStoneNomal but for the advanced stone's value range. iStoneID again
        // stays unchanged when no row exists.
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_STONE_ADVANCE, ref vr);
        if (vr.iIndex != 0)
        {
            iStoneID = (int)vr.fMinVal;
            List<CMD_G_ItemData> lst = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(iStoneID, lst);
            if (lst.Count != 0)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    //是否有改名卡
    static public bool GetNameCard(ref int iCardID)
    {
        G_ValueRange vr = new G_ValueRange();
        // Like the stone lookups, but iCardID is reset to 0 when the script row is missing.
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_NAME_CARD, ref vr);
        if (vr.iIndex != 0)
        {
            iCardID = (int)vr.fMinVal;
            List<CMD_G_ItemData> lst = new List<CMD_G_ItemData>();
            MasterItem.SearchItemData(iCardID, lst);
            if (lst.Count != 0)
            {
                return true;
            }
            return false;
        }
        iCardID = 0;
        return false;
    }

    //得到战斗宠物
    static public PetBaseInfo GetFightPet()
    {
        PetBaseInfo pbi = null;
        // Returns the first pet found that is set to fighting, or null when none is. If several
        // were flagged, the map's value order decides which one is returned.
        foreach (PetBaseInfo p in m_PetData.Values)
        {
            if (p.iFightState == (int)PET_EVENT_TYPE.PET_FIGHT_ON)
            {
                pbi = p;
                break;
            }
        }

        return pbi;
    }
    //培训以及移出需要判断宠物状态，当正在培训
    static public PetBaseInfo GetTrainPet()
    {
        PetBaseInfo pbi = null;
        // First pet whose base state is training, or null. Callers use a non-null result to block
        // other actions.
        foreach (PetBaseInfo p in m_PetData.Values)
        {
            if (p.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_TRAIN)
            {
                pbi = p;
                break;
            }
        }

        return pbi;
    }
    //资质改进等需要判断宠物状态，当宠物正在孵化
    static public PetBaseInfo GetBorningPet()
    {

        PetBaseInfo pbi = null;
        // First pet whose base state is incubation, or null.
        foreach (PetBaseInfo p in m_PetData.Values)
        {
            if (p.iBaseState == (int)PET_EVENT_TYPE.PET_STATUS_INCUBATION)
            {
                pbi = p;
                break;
            }
        }

        return pbi;
    }




    //得到宠物最大数量
    static public int iMaxPetNum
    {
        get
        {
            G_ValueRange vRange = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_COUNT_NOMAL,  ref vRange);
            // The limit is the range's fMaxVal truncated toward zero. Example: 5.9 gives 5.
            return (int)vRange.fMaxVal;

        }

    }
    //宠物孵化
    static public void SendPetHatch(int iEggID, int iHatchType)
    {
        // Sends a hatch request with the player's game ID. The cache changes only when the
        // SUB_G_PET_BORN_SUC reply arrives.
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_BORN_REQUEST + "|egg = " + iEggID + "|type =" + iHatchType);

        CMD_G_PetBornRequest pre = new CMD_G_PetBornRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iEggID = iEggID;
        pre.iType = iHatchType;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetBornRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_BORN_REQUEST);
    }
    //宠物培训
    static public void SendPetTrain(int iPetIndex, int iTrainID)
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_TRAIN_REQUEST + "|iTrainID = " + iTrainID);

        CMD_G_PetTrainRequest pre = new CMD_G_PetTrainRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;
        pre.iTrainType = iTrainID;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetTrainRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_REQUEST);

        // Stored after sending so that RecPetTrainSuc can look up the training duration for this
        // training ID.
        m_iProductType = iTrainID;

    }
    //宠物培训加速
    static public void SendPetSpeedTrain(int iPetIndex)
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_TRAIN_SEEPD + "|iPetIndex = " + iPetIndex);

        // Uses the shared CMD_G_PetRequest layout. Several requests below differ from this one
        // only in sub-ID.
        CMD_G_PetRequest pre = new CMD_G_PetRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_TRAIN_SEEPD);
    }

    //宠物资质改进
    static public void SendPetChangeQ(int iPetIndex)
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_REBORN_REPLACE + "|iPetIndex = " + iPetIndex);

        // Sent under SUB_G_PET_REBORN_REPLACE.
        CMD_G_PetRequest pre = new CMD_G_PetRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_REBORN_REPLACE);
    }

    //宠物改名
    static public void SendNewName(int iPetIndex, string strNewName)
    {
        // Stored before sending, because the rename reply carries no name and RecPetRename reads
        // it from here.
        m_strNewName = strNewName;
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_RENAME_REQUEST + "|strNewName = " + strNewName);

        CMD_G_PetRenameRequest pre = new CMD_G_PetRenameRequest();
        pre.iName = strNewName;
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRenameRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RENAME_REQUEST);
    }
    //宠物出战
    static public void SendPetFight(int iPetIndex)
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_FIGHT_REQUEST + "|iPetIndex = " + iPetIndex);

        // Request to set this pet as fighting. The switch is applied locally only when
        // SUB_G_PET_FIGHT arrives.
        CMD_G_PetRequest pre = new CMD_G_PetRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FIGHT_REQUEST);
    }

    //宠物结束出战
    static public void SendPetEndFight(int iPetIndex)
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_FIGHT_CANCEL + "|iPetIndex = " + iPetIndex);

        // Request to stop this pet fighting, sent under its own cancel sub-ID.
        CMD_G_PetRequest pre = new CMD_G_PetRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FIGHT_CANCEL);
    }
    //宠物发生
    static public void SendPetNewBorn(int iPetIndex , int iPropID )
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_REBORN_REQUEST + "|iPetIndex = " + iPetIndex);
        CMD_G_PetReborn pre = new CMD_G_PetReborn();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;
        // The prop ID travels in the request's stone ID field.
        pre.iStoneID = iPropID;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetReborn>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_REBORN_REQUEST);
    }
    //宠物放生
    static public void SendPetFree( int iPetIndex)
    {
        Debug.Log("Send " + CMD_GAME.SUB_G_PET_RELEASE_REQUEST + "|iPetIndex = " + iPetIndex);
        // Request to release this pet. RecPetFree removes it from the cache when the server
        // confirms.
        CMD_G_PetRequest pre = new CMD_G_PetRequest();
        pre.dwUserID = PlayerInfo.m_dwGameID;
        pre.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(pre);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_RELEASE_REQUEST);
    }

    //宠物喂养
    static public void SendPetFeed(int iPetIndex,int iWashType )
    {
        CMD_G_PetHungerRequest ge = new CMD_G_PetHungerRequest();

        ge.dwUserID = PlayerInfo.m_dwGameID;
        ge.iIndex = iPetIndex;
        // The feed type parameter is sent as the request's type field.
        ge.iType = iWashType;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetHungerRequest>(ge);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FEED_REQUEST);

    }
    //宠物资质洗炼
    static public void SendPetWash(int iPetIndex )
    {
        // Sent as a grow request. Its reply, SUB_G_PET_GROW_FINISH, is handled by RecPetWashSuc.
        CMD_G_PetRequest ge = new CMD_G_PetRequest();

        ge.dwUserID = PlayerInfo.m_dwGameID;
        ge.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(ge);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_GROW_REQUEST);


    }



    //更新宠物饱食度
    static public void SendPetFeedRefresh(int iPetIndex)
    {

        // The request uses the same sub-ID, SUB_G_PET_FEED_REFRESH, that the server's refresh
        // reply arrives under.
        CMD_G_PetRequest ge = new CMD_G_PetRequest();

        ge.dwUserID = PlayerInfo.m_dwGameID;
        ge.iIndex = iPetIndex;

        byte[] sendData = Converter.Struct2Bytes<CMD_G_PetRequest>(ge);
        HandleGameNetMessage.SendNetData(sendData, CMD_GAME.MAIN_G_PET_EVENT_CITY, CMD_GAME.SUB_G_PET_FEED_REFRESH);
    }

    //客户端宠物清空
    static public void ClearPetData()
    {
        // Empties only the local cache, and no request is sent. The next SUB_G_PET_INFO message
        // refills it.
        m_PetData.Clear();
        return;
    }
    void OnDestroy()
    {
        // Removes this handler's network registrations when the component is destroyed.
        UnregisterNetEventSelf();
    }

    static public int GetMaxGrade(int iPetType)
    {
        // Highest grade among cached pets of the given type. Returns 0 when none of that type
        // exists.
        int maxGrade = 0;
        foreach (PetBaseInfo pbi in m_PetData.Values)
        {
            if (pbi.GetPetType() == iPetType)
            {
                if (pbi.iGrade > maxGrade)
                {
                    maxGrade = pbi.iGrade;
                }
            }
        }
        return maxGrade;
    }

}
