/*
 * Holds the client-side state of one town building: its grade, a main state that each Set method
 * moves through (upgrading, upgraded, producing, ready to harvest, harvested, event, event done or
 * timed out), and countdowns for upgrade and production measured against
 * Time.realtimeSinceStartup. Table records from ScriptInfo (building, type, upgrade, product, pet
 * cave) are loaded lazily into cached fields and reused until their key no longer matches. State
 * changes end in UpdateBuilding, which pushes the new state to the attached BuildingModel when one
 * is set. The civilisation grade is static and shared by all buildings, and changing it re-skins
 * every model in BuildingManager.buildingDataList.
 */
using UnityEngine;

/// <summary>
/// 建筑数据基类.
/// </summary>
public class BuildingDataInfo
{
    /// <summary>
    /// The ID passed to the constructor keys all building lookups; ClearData keeps it while
    /// resetting the rest.
    /// </summary>
    protected int m_iBuildingID = 0;
    /* 建筑ID  */
    protected int m_iBuildingGrade = 0;
    /*  当前等级  */
    protected int m_iProductType = 0;
    /*  生产类型ID  */

    protected int m_iUpgradeTimeLeft = 0;
    /*  升级剩余时间,秒  */
    protected float m_fUpgradeTimeSave = 0;
    /*  升级剩余时间,开始处量  */

    protected int m_iProductTimeLeft = 0;
    /*  生产剩余时间,秒  */
    protected float m_fProductTimeSave = 0;
    /*  生产剩余时间,开始处量  */

    protected int m_iEventID = 0;
    /*  当前事件ID  */
    protected int m_iEventIndex = 0;
    /*  当前事件序号  */
    protected int m_iSavedIndex = 0;
    /*  事件保存序号  */
    protected string m_strEventIcon = string.Empty;
    /* 当前事件icon名称 */
    protected static int m_iCiviliGrade = 0;
    /* 文明度等级 */

    protected int m_iTaskState = -1;

    /// <summary>
    /// Set to true by SetCiviliGrade when an upgrade is reported; nothing in this class sets it
    /// back to false.
    /// </summary>
    public static bool m_bCivilUpgrade = false;
    public int activityEffect = 0;

    //-->脚本数据区------------------------
    protected G_Building m_scBuilding;
    /* 建筑数据 */
    protected G_BuildingProductInfo m_scProductInfo;
    /* 生产数据 */
    protected G_BuildingType m_scBuildingType;
    /* 建筑类型数据 */
    protected G_BuildingUpgrade m_scUpgrade;
    /* 升级信息 */
    protected G_PetCave m_scPetCaveProduct;
    //<--脚本数据区------------------------


    protected AwardItemsInfo m_awardInfo;
    /*  事件、生产 奖励  */

    //建筑的主要状态
    protected BuildingMainState m_eMainState = BuildingMainState.eFree;

    /// <summary>
    /// May stay null; UpdateBuilding, SetBuldingFree, TaskComplete and SetFinishTaskID all check
    /// for null first, so state can change before a model is attached.
    /// </summary>
    protected BuildingModel m_buildingModel;
    public BuildingModel buildingModel
    {
        get { return m_buildingModel; }
        set { m_buildingModel = value; }
    }

    /// <summary>
    /// 建筑初始化构造.
    /// </summary>
    /// <param name="iBuildingID">建筑id</param>
    public BuildingDataInfo(int iBuildingID)
    {
        m_iBuildingID = iBuildingID;
        m_iBuildingGrade = 0;
        m_iProductType = 0;
        m_iUpgradeTimeLeft = 0;
        m_fUpgradeTimeSave = 0;
        m_iProductTimeLeft = 0;
        m_fProductTimeSave = 0;
        m_iEventID = 0;
        m_iEventIndex = 0;
        m_iSavedIndex = 0;
        m_strEventIcon = string.Empty;
        m_eMainState = BuildingMainState.eFree;
        // The task state starts at -1, which BeUnlockedVip treats like 0: a grade-0 building stays
        // locked until a task ID is stored.
        m_iTaskState = -1;
    }
    /// <summary>
    /// 设置等级.
    /// </summary>
    /// <param name="iGrade"> </param>
    public void SetGrade(int iGrade, bool bUpgrade)
    {
        m_iBuildingGrade = iGrade;
        // Replacing the cached product record makes the next InfoProduct read reload it, so food
        // and gold are rescaled by the new grade, unless the product type equals the fresh
        // record's ID.
        m_scProductInfo = new G_BuildingProductInfo();
        if (bUpgrade)
        {
            m_eMainState = BuildingMainState.eUpGraded;
        }
        else
        {
            m_eMainState = BuildingMainState.eFree;
        }

        UpdateBuilding();
    }

    /// <summary>
    /// 文明度等级设置.
    /// </summary>
    /// <param name="iGrade"></param>
    /// <param name="bUpgrade"></param>
    public static void SetCiviliGrade(int iGrade, bool bUpgrade)
    {
        // The grade is stored in the static field even when bUpgrade is false, so iCiviliGrade and
        // the skin lookups change for every building.
        m_iCiviliGrade = iGrade;
        if (bUpgrade)
        {
            // Only an actual upgrade flags m_bCivilUpgrade and forwards the grade to CityMain.
            m_bCivilUpgrade = bUpgrade;
            CityMain.SetCivilGrade(iGrade);
        }

        // Runs on every call, so each attached model reloads its atlas for the new civil grade.
        UpdateAllBuildingSkin();
    }

    /// <summary>
    /// 清除建筑数据.
    /// </summary>
    public void ClearData()
    {
        // Resets everything the constructor sets except the building ID; cached ScriptInfo
        // records, the award and the model are kept.
        m_iBuildingGrade = 0;
        m_iProductType = 0;
        m_iUpgradeTimeLeft = 0;
        m_fUpgradeTimeSave = 0;
        m_iProductTimeLeft = 0;
        m_fProductTimeSave = 0;
        m_iEventID = 0;
        m_iEventIndex = 0;
        m_iSavedIndex = 0;
        m_strEventIcon = string.Empty;
        m_eMainState = BuildingMainState.eFree;
        m_iTaskState = -1;
    }

    /// <summary>
    /// 设置升级时间.
    /// </summary>
    public void SetUpgradeTime(int iTime)
    {
        // The countdown is a snapshot of the given remaining seconds plus the real time they
        // arrived; iUpGradeTimeLeft subtracts the elapsed time from it.
        m_eMainState = BuildingMainState.eUpGrading;
        m_iUpgradeTimeLeft = iTime;
        m_fUpgradeTimeSave = Time.realtimeSinceStartup;
        UpdateBuilding();
    }

    /// <summary>
    /// 设置生产时间.
    /// </summary>
    public void SetProductTime(int iTime)
    {
        // Same snapshot scheme as SetUpgradeTime, read back through iProductTimeLeft.
        m_eMainState = BuildingMainState.eProducting;
        m_iProductTimeLeft = iTime;
        m_fProductTimeSave = Time.realtimeSinceStartup;
        UpdateBuilding();
    }

    /// <summary>
    /// 剩余升级时间.
    /// </summary>
    /// <returns>时间(秒)。</returns>
    public int iUpGradeTimeLeft
    {
        get
        {
            // Elapsed real seconds are truncated before subtracting. Example: 300 s set at
            // realtime 100.0 and read at 160.7 gives 300 - 60 = 240; after 300 s the result clamps
            // to 0.
            int time = m_iUpgradeTimeLeft - (int)(Time.realtimeSinceStartup - m_fUpgradeTimeSave);
            return (time > 0) ? time : 0;
        }
    }

    /// <summary>
    /// 生产剩余时间.
    /// </summary>
    /// <returns>时间（秒）。</returns>
    public int iProductTimeLeft
    {
        get
        {
            // Same arithmetic as iUpGradeTimeLeft; the result is never negative.
            int time = m_iProductTimeLeft - (int)(Time.realtimeSinceStartup - m_fProductTimeSave);
            return (time > 0) ? time : 0;
        }
    }

    /// <summary>
    /// 生产类型id.
    /// </summary>
    /// <returns>生产类型id</returns>
    public int iProductType
    {
        get { return m_iProductType; }
    }

    /// <summary>
    /// 设置生产类型id.
    /// </summary>
    /// <param name="iProductType"></param>
    /// <returns></returns>
    public void SetProductType(int iProductType)
    {
        // Only stores the ID; the InfoProduct cache notices the change on its next read because
        // its ID no longer matches.
        m_iProductType = iProductType;
    }

    //初始化时生产设置.
    public void SetBuildingProduct(int iProductType)
    {
        // Used when no remaining time is given: a product type of 0 keeps the current type, and
        // the countdown restarts from the product's full time.
        m_eMainState = BuildingMainState.eProducting;

        if (0 != iProductType)
        {
            m_iProductType = iProductType;
        }

        // Reading InfoProduct after the type change reloads its cache for the new type, so the
        // full time belongs to the product just set.
        m_iProductTimeLeft = InfoProduct.iTime;
        m_fProductTimeSave = Time.realtimeSinceStartup;
        UpdateBuilding();
    }

    //开始生产.
    public void SetBuildingProduct(int iProductType, int iTime)
    {
        // A product type of 0 keeps the current type; the supplied iTime becomes the countdown
        // start.
        m_eMainState = BuildingMainState.eProducting;


        if (0 != iProductType)
        {
            m_iProductType = iProductType;
        }

        m_iProductTimeLeft = iTime;
        m_fProductTimeSave = Time.realtimeSinceStartup;
        UpdateBuilding();
    }

    /// <summary>
    /// 收获.
    /// </summary>
    public void SetBuildingCanHavest()
    {
        // Clearing both countdown fields makes iProductTimeLeft read 0 from now on.
        m_eMainState = BuildingMainState.eHavest;
        m_iProductTimeLeft = 0;
        m_fProductTimeSave = 0;

        // Building type 104 takes its harvest icon from the produced item via
        // BuildingDefine.m_ItemToProduct; other types use their type's fixed harvest icon.
        if (104 == iBuildingType)
        {
            G_BuildingProductInfo info = new G_BuildingProductInfo();
            ScriptInfo.GetProductInfo(m_iProductType, ref info);
            string icon;
            // If the item is missing, the error is logged and TryGetValue leaves icon as null,
            // which then becomes the event icon.
            if (!BuildingDefine.m_ItemToProduct.TryGetValue(info.iItemID, out icon))
            {
                Debug.LogError("error id = " + info.iItemID);
            }
            m_strEventIcon = icon;
        }
        else
        {
            m_strEventIcon = BuildingDefine.GetTypeDefine(iBuildingType).strHarvestIcon;
        }
        UpdateBuilding();
    }

    /// <summary>
    /// 生产收取.
    /// </summary>
    public void SetBuildingHavestSuc(ref AwardItemsInfo productAward)
    {
        // The award is kept so awardInfo can return it while the state is eHavested.
        m_eMainState = BuildingMainState.eHavested;
        m_awardInfo = productAward;
        UpdateBuilding();
    }

    /// <summary>
    /// 触发事件.
    /// </summary>
    /// <param name="iEventID"> 事件ID</param>
    /// <param name="iEventIndex"> 事件序号</param>
    public void SetBuildingEvent(int iEventID, int iEventIndex)
    {
        m_eMainState = BuildingMainState.eEvent;
        m_iEventID = iEventID;
        m_iEventIndex = iEventIndex;

        G_Event info = new G_Event();
        ScriptInfo.GetEvent(iEventID, ref info);
        // The icon name comes from the event record's UTF-8 bytes, trimmed by Converter.RealTrim
        // and prefixed with "icon_".
        m_strEventIcon = System.Text.Encoding.UTF8.GetString(info.cIcon);
        Converter.RealTrim(ref m_strEventIcon);
        m_strEventIcon = "icon_" + m_strEventIcon;
        UpdateBuilding();
        // The guide prompt is notified only after the model shows the event state.
        GuidePrompt.PromptBuldingEvent(this);
    }

    /// <summary>
    /// 触发事件完成.
    /// </summary>
    /// <param name="eventAward"></param>
    public void SetEventComplete(ref AwardItemsInfo eventAward)
    {
        m_eMainState = BuildingMainState.eEvented;
        m_iEventID = 0;
        // The finished event's index is copied to m_iSavedIndex before m_iEventIndex is cleared,
        // so iEventSavedIndex still reports it.
        m_iSavedIndex = m_iEventIndex;
        m_iEventIndex = 0;
        m_awardInfo = eventAward;
        UpdateBuilding();
    }

    /// <summary>
    /// 触发事件超时.
    /// </summary>
    /// <param name="iEventID"></param>
    public void SetBuildingEventTimeOut(int iEventID)
    {
        // Unlike completion, the event index is neither saved nor cleared here, and the
        // building-event guide prompt is refreshed for this building ID.
        m_eMainState = BuildingMainState.eEventTimeOut;
        m_iEventID = 0;
        UpdateBuilding();
        GuidePrompt.RefreshPrompt("建筑事件", m_iBuildingID);
    }

    /// <summary>
    /// 获得建筑主状态
    /// </summary>
    public BuildingMainState mainState
    {
        get { return m_eMainState; }
    }

    /// <summary>
    /// 事件id.
    /// </summary>
    /// <returns></returns>
    public int iEventID
    {
        get { return m_iEventID; }
    }

    /// <summary>
    /// 获取建筑事件或建筑升级后得奖励.
    /// </summary>
    public AwardItemsInfo awardInfo
    {
        get
        {
            // For building ID 10 or a finished event the stored award is returned as given;
            // otherwise the first prop slot of m_awardInfo is overwritten with the current
            // product's item ID and count before returning.
            if (10 == m_iBuildingID || BuildingMainState.eEvented == m_eMainState)
            {
            }
            else
            {
                G_BuildingProductInfo ginfo = InfoProduct;
                m_awardInfo.iProp1 = ginfo.iItemID;
                m_awardInfo.iPropNum1 = ginfo.iItemNum;
            }
            return m_awardInfo;
        }
    }

    /// <summary>
    /// 获取建筑类型.
    /// </summary>
    public int iBuildingType
    {
        get
        {
            // An iID of 0 marks the building record as not yet loaded; unlike InfoBulding, this
            // getter does not reload when the cached ID differs from m_iBuildingID.
            if (0 == m_scBuilding.iID)
            {
                ScriptInfo.GetBuildingData(m_iBuildingID, ref m_scBuilding);
            }
            return m_scBuilding.iBT;
        }
    }

    /// <summary>
    /// 触发事件的序号.
    /// </summary>
    public int iEventIndex
    {
        get
        {
            return m_iEventIndex;
        }
    }

    /// <summary>
    /// 事件保存序号.
    /// </summary>
    public int iEventSavedIndex
    {
        get
        {
            return m_iSavedIndex;
        }
    }

    /// <summary>
    /// 是否存在produce.
    /// </summary>
    public bool bHasProductType
    {
        get
        {
            // Builds the full product list on each read just to test its count.
            if (0 < InfoAllProductType.iNum)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 查询解锁状态(与区域相关).
    /// </summary>
    /// <param name="iRegionID">区域id.</param>
    /// <returns></returns>
    public bool GetRegionOpened(ref int iRegionID)
    {
        // 根据建筑id获得区域id.
        ScriptInfo.GetRegionIDByBuildID(m_iBuildingID, ref iRegionID);
        // 全局查询解锁区域hashtable中是否存在该区域id.
        if (MapLock.m_LockInfo.ContainsKey(iRegionID))
        {
            // A region ID still present in MapLock.m_LockInfo means locked, so presence returns
            // false; the region ID is written out either way.
            return false;
        }

        return true;
    }


    public bool GetRegionOpened()
    {
        // Discards the region ID written by the ref overload.
        int iRegionID = 0;
        return GetRegionOpened(ref iRegionID);
    }

    /// <summary>
    /// 建筑信息.
    /// </summary>
    public G_Building InfoBulding
    {
        get
        {
            // Reloads both when nothing is cached and when the cached record belongs to another
            // building ID.
            if (0 == m_scBuilding.iID || m_scBuilding.iID != m_iBuildingID)
            {
                ScriptInfo.GetBuildingData(m_iBuildingID, ref m_scBuilding);
            }
            return m_scBuilding;
        }
    }

    /// <summary>
    /// 获取建筑类型信息.
    /// </summary>
    public G_BuildingType InfoBuildingType
    {
        get
        {
            // Loaded once via InfoBulding.iBT; strBuildingDes, strBuildingName and bMaxGrade fill
            // the same cache through iBuildingType, and whichever runs first decides the record.
            if (0 == m_scBuildingType.iID)
            {
                ScriptInfo.GetBuildingTypeData(InfoBulding.iBT, ref m_scBuildingType);
            }
            return m_scBuildingType;
        }
    }

    /// <summary>
    /// 升级信息.
    /// </summary>
    public G_BuildingUpgrade InfoBuildingUpgrade
    {
        // The cache holds the record for the next grade (current + 1), so it reloads after each
        // grade change; at grade 3 it serves the grade-4 upgrade data.
        get
        {
            // 缓存里保存的是正确的升级信息.
            if (m_iBuildingGrade + 1 == m_scUpgrade.iGrade)
                return m_scUpgrade;

            // 更新缓存.
            ScriptInfo.GetBuildingUpgradeData(InfoBulding.iBT, m_iBuildingGrade + 1, ref m_scUpgrade);
            return m_scUpgrade;
        }
    }

    /// <summary>
    /// 生产信息.
    /// </summary>
    public G_BuildingProductInfo InfoProduct
    {
        // Cached per product type; food and gold are scaled by the building grade and
        // TownMain.DomesticRat at load time, so a later grade or rate change only shows after
        // SetGrade replaces the cache or the product type changes.
        get
        {
            // 缓存中保存的是正确的生产类别数据.
            if (m_scProductInfo.iID == m_iProductType)
                return m_scProductInfo;

            // 更新缓存.
            float fDomesticRat = TownMain.DomesticRat;
            // The raw record is loaded first, then its food and gold are overwritten in place with
            // the scaled values from G_GetBuildProductGoldFood.
            ScriptInfo.GetProductInfo(m_iProductType, ref m_scProductInfo);
            m_scProductInfo.iFood = ScriptMethod.G_GetBuildProductGoldFood(m_scProductInfo.iFood, iBuildingGrade, m_scProductInfo.fFoodCF, fDomesticRat);
            m_scProductInfo.iGold = ScriptMethod.G_GetBuildProductGoldFood(m_scProductInfo.iGold, iBuildingGrade, m_scProductInfo.fGoldCF, fDomesticRat);

            // return.
            return m_scProductInfo;
        }
    }

    /// <summary>
    /// 建筑描述.
    /// </summary>
    public string strBuildingDes
    {
        get
        {
            // The type record is loaded only if nothing is cached yet; its byte description is
            // decoded as UTF-8 and trimmed.
            if (0 == m_scBuildingType.iID)
            {
                ScriptInfo.GetBuildingTypeData(iBuildingType, ref m_scBuildingType);
            }
            return Converter.RealTrim(System.Text.Encoding.UTF8.GetString(m_scBuildingType.strDescr));
        }
    }

    /// <summary>
    /// 建筑名称.
    /// </summary>
    public string strBuildingName
    {
        get
        {
            if (0 == m_scBuildingType.iID)
            {
                ScriptInfo.GetBuildingTypeData(iBuildingType, ref m_scBuildingType);
            }
            return Converter.RealTrim(System.Text.Encoding.UTF8.GetString(m_scBuildingType.strName));
        }
    }

    /// <summary>
    /// 当前等级.
    /// </summary>
    public int iBuildingGrade
    {
        get { return m_iBuildingGrade; }
    }

    /// <summary>
    /// 文明度等级.
    /// </summary>
    public static int iCiviliGrade
    {
        get { return m_iCiviliGrade; }
    }

    public G_PetCave InfoProductCave
    {
        // A cached ID of 0 never counts as a hit, so product type 0 reloads on every read. The
        // record is chosen by product type and the master's grade at load time, and its four food
        // and gold yields are replaced by G_M_GetProductValue results using the building grade and
        // domestic rate.
        get
        {
            // 缓存中保存的是正确的生产类别数据.
            if (m_scPetCaveProduct.iID == m_iProductType && m_scPetCaveProduct.iID != 0)
                return m_scPetCaveProduct;

            // 更新缓存.
            float fDomesticRat = TownMain.DomesticRat;
            CMD_G_MasterData masterData = TownMain.GetMasterInfo();
            ScriptInfo.GetPetCave(m_iProductType, masterData.iGrade, ref m_scPetCaveProduct);

            m_scPetCaveProduct.iGetFood1 = ScriptMethod.G_M_GetProductValue(m_iBuildingGrade, m_scPetCaveProduct.iGetFood1, m_scPetCaveProduct.iGetFood1, fDomesticRat);
            m_scPetCaveProduct.iGetFood2 = ScriptMethod.G_M_GetProductValue(m_iBuildingGrade, m_scPetCaveProduct.iGetFood2, m_scPetCaveProduct.iGetFood2, fDomesticRat);
            m_scPetCaveProduct.iGetGold1 = ScriptMethod.G_M_GetProductValue(m_iBuildingGrade, m_scPetCaveProduct.iGetGold1, m_scPetCaveProduct.iGetGold1, fDomesticRat);
            m_scPetCaveProduct.iGetGold2 = ScriptMethod.G_M_GetProductValue(m_iBuildingGrade, m_scPetCaveProduct.iGetGold2, m_scPetCaveProduct.iGetGold2, fDomesticRat);

            // return.
            return m_scPetCaveProduct;
        }
    }

    /// <summary>
    /// 查询开放状态.
    /// </summary>
    /// <param name="iMasterGrade"></param>
    /// <param name="iCivilGrade"></param>
    /// <returns>true解锁，false未解锁。</returns>
    public bool GetOpenState(ref int iMasterGrade, ref int iCivilGrade)
    {
        // Both conditions are checked so both out values can be filled: each holds the required
        // grade when the master falls short and 0 otherwise. Example: a building needing master
        // grade 20 and civil grade 3, with master data at 15 and 3, gives iMasterGrade 20,
        // iCivilGrade 0 and false.
        G_Building scBuilding = InfoBulding;
        CMD_G_MasterData scMasterData = TownMain.GetMasterInfo();
        bool bOpen = true;

        iMasterGrade = 0;
        iCivilGrade = 0;

        if (scBuilding.iMasterGrade > scMasterData.iGrade)
        {
            iMasterGrade = scBuilding.iMasterGrade;
            bOpen = false;
        }
        // Civil grade is compared against the master data here, not the static m_iCiviliGrade used
        // by BeUnlockedVip.
        if (scBuilding.iCivilGrade > scMasterData.iCiviliGrade)
        {
            iCivilGrade = scBuilding.iCivilGrade;
            bOpen = false;
        }
        return bOpen;
    }

    /// <summary>
    /// 查询开放状态.
    /// </summary>
    /// <returns>true解锁，false未解锁。</returns>
    public bool GetOpenState()
    {
        int iMasterGrade = 0;
        int iCivilGrade = 0;
        return GetOpenState(ref iMasterGrade, ref iCivilGrade);
    }

    /// <summary>
    /// 生产/采集速度加成系数.
    /// </summary>
    public virtual float fProductSpeedFactor
    {
        get
        {
            // The building type is read from m_scBuilding without loading it, so the result
            // depends on an earlier InfoBulding or iBuildingType access having filled that cache.
            G_ValueRange stData = new G_ValueRange();
            switch ((E_BuildingType)m_scBuilding.iBT)
            {
                case E_BuildingType.农田:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VAULE_TYPE_FARMSPEEDUP, ref stData);
                    }
                    break;
                case E_BuildingType.伐木场:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_FORESTSPEEDUP, ref stData);
                    }
                    break;
                case E_BuildingType.采矿场:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_IRONSPPEDUP, ref stData);
                    }
                    break;
                case E_BuildingType.采石场:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_STONESPEEDUP, ref stData);
                    }
                    break;
                case E_BuildingType.淘金场:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VAULE_TYPE_PANNINGSPEEDUP, ref stData);
                    }
                    break;
                case E_BuildingType.洞穴:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_CAVESPPEDUP, ref stData);
                    }
                    break;
                case E_BuildingType.民居:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_RESIDENTIALPRODUCT, ref stData);
                    }
                    break;
                case E_BuildingType.驯龙场:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_TAMEDRAGONSPEEDUP, ref stData);
                    }
                    break;

                case E_BuildingType.资源场:
                    {
                        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_RESFIELDSPEEDUP, ref stData);
                    }
                    break;
                // Types without a speed-up entry are logged and fall through to return the fMinVal
                // of the unfilled G_ValueRange.
                default:
                    Debug.LogError((E_BuildingType)m_scBuilding.iBT);
                    break;
            }
            // Only the range's minimum is used as the factor.
            return stData.fMinVal;
        }
    }
    public float fUpgradeSpeedFactor
    {
        get
        {
            // One build speed-up value applies to all building types.
            G_ValueRange stData = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VAULE_TYPE_BUILDSPEEDUP, ref stData);
            return stData.fMinVal;
        }
    }

    /// <summary>
    /// 生产加速消耗钻石.
    /// </summary>
    public int iProductSpeedDiamond
    {
        // Recomputed on every read from the live remaining time, so the cost follows the countdown
        // as production proceeds.
        get { return ScriptMethod.G_M_GetSpeedCost(iProductTimeLeft, fProductSpeedFactor); }
    }

    /// <summary>
    /// 升级加速消耗钻石.
    /// </summary>
    public int iUpgradeSpeedDiamond
    {
        get { return ScriptMethod.G_M_GetSpeedCost(iUpGradeTimeLeft, fUpgradeSpeedFactor); }
    }

    /// <summary>
    /// 建筑事件的图片字符串.
    /// </summary>
    public string strEventIcon
    {
        get
        {
            // An unbuilt (grade 0), idle and unlocked building shows a fixed sprite instead of any
            // stored event icon.
            if (0 == m_iBuildingGrade && BuildingMainState.eFree == m_eMainState && BeUnlocked())
            {
                return "bt_kexinjian";
            }
            return m_strEventIcon;
        }
    }

    /// <summary>
    /// 生产数据清空.
    /// </summary>
    public void HarvestComplete()
    {
        // Only the product type is cleared; the main state and cached product record stay until
        // another Set call or until the cache reloads on the type mismatch.
        m_iProductType = 0;
    }


    /// <summary>
    /// 获取建筑id.
    /// </summary>
    public int iBuildingID
    {
        get { return m_iBuildingID; }
    }

    /// <summary>
    /// 根据类型获取建筑需要的员工数.
    /// </summary>
    public int iProductWorkerCount
    {
        get
        {
            // Type 5 takes the worker cost from the pet cave record; all other types take it from
            // the product record.
            if (InfoBulding.iBT == 5)
            {
                return InfoProductCave.iCostWorker;
            }
            return InfoProduct.iWorkerCount;
        }
    }

    /// <summary>
    /// 根据生产id,获取当前建筑的生产数.
    /// </summary>
    public void GetProductInfoByID(int iProductID, ref G_BuildingProductInfo productInfo)
    {
        // Fills a caller-supplied record for any product ID without touching the InfoProduct
        // cache, scaled with the same grade and rate formula.
        float fDomesticRat = TownMain.DomesticRat; // 国内生产率.
        ScriptInfo.GetProductInfo(iProductID, ref productInfo);
        productInfo.iFood = ScriptMethod.G_GetBuildProductGoldFood(productInfo.iFood, m_iBuildingGrade, productInfo.fFoodCF, fDomesticRat);
        productInfo.iGold = ScriptMethod.G_GetBuildProductGoldFood(productInfo.iGold, m_iBuildingGrade, productInfo.fGoldCF, fDomesticRat);
    }

    public void GetProductInfoByID(int ProductID, ref G_PetCave caveProductInfo)
    {
        // Unlike the other overload, the cave record is returned unscaled.
        CMD_G_MasterData masterData = TownMain.GetMasterInfo();
        ScriptInfo.GetPetCave(ProductID, masterData.iGrade, ref caveProductInfo);
    }

    /// <summary>
    /// 获取改建筑能生产的物品类型列表.
    /// </summary>
    public G_BuildTypeProductType InfoAllProductType
    {
        get
        {
            // Type 5 lists pet cave entries, copying their count and ID array into the
            // product-list shape; other types use the per-type product list.
            G_BuildTypeProductType scProductList = new G_BuildTypeProductType();
            if (iBuildingType == 5)
            {
                G_PetInfoList stInfo = new G_PetInfoList();
                ScriptInfo.GetPetCaveList(ref stInfo);
                scProductList.iNum = stInfo.iCount;
                scProductList.iProductList = stInfo.iList;
            }
            else
            {
                ScriptInfo.GetProductTypeByBuildType(iBuildingType, ref scProductList);
            }
            return scProductList;
        }
    }

    /// <summary>
    /// 获取建筑最高等级是否到.
    /// </summary>
    public bool bMaxGrade
    {
        get
        {
            // Returns false while the grade is below the type's maximum and true at or above it.
            if (0 == m_scBuildingType.iID)
            {
                ScriptInfo.GetBuildingTypeData(iBuildingType, ref m_scBuildingType);
            }
            if (m_scBuildingType.iMaxGrade > m_iBuildingGrade)
            {
                return false;
            }
            return true;
        }
    }

    #region 显示相关方面.
    /// <summary>
    /// 建筑状态与(建筑是否被选中)模型更新.
    /// </summary>
    public void UpdateBuilding()
    {
        // Only the state sprite is pushed here; atlas refreshes go through UpdateAllBuildingSkin
        // and SetFinishTaskID.
        if (null != m_buildingModel)
        {
            m_buildingModel.SetStateSprite(m_eMainState);
        }
    }

    /// <summary>
    /// 所有建筑皮肤与模型图集的更新.
    /// </summary>
    public static void UpdateAllBuildingSkin()
    {
        // Reaches every building through BuildingManager.buildingDataList; entries without a model
        // are skipped.
        foreach (BuildingDataInfo buildInfo in BuildingManager.buildingDataList.Values)
        {
            if (buildInfo.buildingModel != null)
            {
                buildInfo.buildingModel.UpdateAtlas();
            }
        }
    }

    public void SetBuldingFree()
    {
        // Changes only the state; countdowns, event and product data are left as they are.
        m_eMainState = BuildingMainState.eFree;
        if (null != m_buildingModel)
        {
            m_buildingModel.SetStateSprite(m_eMainState); ;
        }
    }

    #endregion

    /// <summary>
    /// 获取当前建筑消耗工人数量.
    /// </summary>
    public int GetCostWorker()
    {
        int iReturnValue = 0;

        // Only upgrading and producing buildings occupy workers, and any other state returns 0.
        // Upgrading uses the next-grade record's worker count; producing uses the pet cave cost
        // for building ID 10 and the product record otherwise.
        if (m_eMainState == BuildingMainState.eUpGrading)
        {
            iReturnValue = InfoBuildingUpgrade.iWorker;
        }
        else if (m_eMainState == BuildingMainState.eProducting)
        {
            if (m_iBuildingID == 10)
            {
                iReturnValue = InfoProductCave.iCostWorker;
            }
            else
            {
                iReturnValue = InfoProduct.iWorkerCount;
            }
        }

        return iReturnValue;
    }

    /// <summary>
    /// 通过建筑ID获得建筑类型.
    /// </summary>
    /// <param name="iBuildingID"></param>
    /// <returns></returns>
    public static int GetBuildingType(int iBuildingID)
    {
        // Static lookup that bypasses any instance cache.
        G_Building stBuild = new G_Building();
        ScriptInfo.GetBuildingData(iBuildingID, ref stBuild);
        return stBuild.iBT;
    }

    /// <summary>
    /// 建筑是否已解锁
    /// </summary>
    /// <returns></returns>
    public bool CanBeUsed()
    {
        // True only if master and civil grades are met, the grade is at or above the type maximum
        // per bMaxGrade, the VIP check passes and the building is idle.
        return GetOpenState() && bMaxGrade && VIPMain.CheckBuildingOpenOr(m_iBuildingID) && m_eMainState == BuildingMainState.eFree;
    }

    public bool BeUnlockedVip()
    {
        G_Building stBuilding = InfoBulding;
        CMD_G_MasterData stMasdata = TownMain.GetMasterInfo();

        bool bOpen = true;

        // Checks run in order and the first failure returns false: region, static civil grade,
        // master grade, task state for unbuilt buildings, then an extra clan check for type 107.
        bOpen = GetRegionOpened();
        if (!bOpen)
        {
            return false;
        }

        if (stBuilding.iCivilGrade > m_iCiviliGrade)
        {
            return false;
        }
        if (stBuilding.iMasterGrade > stMasdata.iGrade)
        {
            return false;
        }
        // A task state of 0 or -1 locks only a grade-0 building; once the building has a grade,
        // the task state no longer matters here.
        if (m_iTaskState == 0 || m_iTaskState == -1)
        {
            if (0 == m_iBuildingGrade)
            {
                return false;
            }
        }

        if (stBuilding.iBT == 107)
        {
            G_FunctionOpen funInfo = new G_FunctionOpen();
            // Type 107 also needs the master grade to reach the open grade of function 10, clan
            // data to exist, and entry 2 of ClanData.MyData to have a grade at least the boss open
            // grade.
            ScriptInfo.GetFunctionOpenByType(10, ref funInfo);          

            int ClanOpenLev = FightTeamStructs.GetBossOpenGrade();
            if (stMasdata.iGrade < funInfo.iOpenGrade || ClanData.MyData == null || ((CMD_G_FightTeamBase)ClanData.MyData[2]).iGrade < ClanOpenLev)
            {
                return false;
            }
        }

        return true;
    }

    public bool BeUnlocked()
    {
        // Adds the VIP building check on top of BeUnlockedVip, which is still evaluated first even
        // when the VIP check fails.
        bool flag = BeUnlockedVip();
        if (!VIPMain.CheckBuildingOpenOr(m_iBuildingID))
            flag = false;
        return flag;
    }

    /// <summary>
    /// 根据建筑类型获得建筑各个等级对应的皮肤.
    /// </summary>
    public static void GetBuildingAtalas(int iType, CallBackFun fun, int iIndex = -1)
    {
        // With no index, the skin comes from the civil grade: the largest key of
        // m_CiviliAndBuildingSkin that is above 1 and not above the current civil grade, else 1.
        // Example: keys 1, 5 and 10 with civil grade 7 select 5, and the path suffix is that key's
        // value plus 2.
        if (iIndex == -1)
        {
            int iCiviliGrade = 1;

            foreach (int civil in BuildingDefine.m_CiviliAndBuildingSkin.Keys)
            {
                if (civil <= BuildingDataInfo.iCiviliGrade && civil > iCiviliGrade)
                {
                    iCiviliGrade = civil;
                }
            }
            string strName = BuildingDefine.GetTypeDefine(iType).strSkinName;
            // Key 1 must exist in m_CiviliAndBuildingSkin when no larger key qualifies, or the
            // dictionary indexer throws KeyNotFoundException.
            string strPath = "DynamicPrefabs/Building/" + strName + "/" + strName + (BuildingDefine.m_CiviliAndBuildingSkin[iCiviliGrade] + 2);
            // The atlas arrives through the loader's callback; a null fun is skipped.
            AssetBundleLoader.LoadAtlas(strPath, null, delegate (UIAtlas atlas, UISprite sp)
            {
                if (fun != null)
                {
                    fun(atlas);
                }
            });
        }
        else
        {
            string strName = BuildingDefine.GetTypeDefine(iType).strSkinName;
            // An explicit index is appended as it is, without adding 2.
            string strPath = "DynamicPrefabs/Building/" + strName + "/" + strName + iIndex;
            AssetBundleLoader.LoadAtlas(strPath, null, delegate (UIAtlas atlas, UISprite sp)
            {
                if (fun != null)
                {
                    fun(atlas);
                }
            });
        }
    }

    /// <summary>
    /// 获得建筑对应的atalas.
    /// </summary>
    /// <param name="fun"></param>
    public void GetBuildingAtlas(CallBackFun fun, int iIndex = -1)
    {
        // Resolving the type first loads the building record if none is cached.
        GetBuildingAtalas(iBuildingType, fun, iIndex);
    }

    /// <summary>
    /// 获取建筑入口对应的atlas.
    /// </summary>
    /// <returns></returns>
    public void GetSpaceAtlas(CallBackFun fun)
    {
        // Uses a fixed atlas path, independent of building type and civil grade.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Building/Space/Space", null, delegate (UIAtlas atlas, UISprite sp)
        {
            if (fun != null)
            {
                fun(atlas);
            }
        });
    }

    private int GetCampProductXp()
    {
        // Combines three value ranges (the storage maximum, the residential rate's minimum and the
        // residential base's minimum truncated to int) and lets G_M_GetHouseStore scale them by
        // grade and domestic rate.
        G_ValueRange unitData = new G_ValueRange();
        ScriptInfo.GetValueRange(ScriptInfo.VAULE_TYPE_HOUSESTORE, ref unitData);
        int iMaxCave = (int)unitData.fMaxVal; // 最大能存储的经验值.

        G_ValueRange houseData = new G_ValueRange(); // 每点民居给的经验.
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_RESIDENTIALPRODUCT, ref houseData);
        float fMinCave = houseData.fMinVal;

        G_ValueRange riseData = new G_ValueRange(); // 每个民居增加的上限值.
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_RESIDENTIALBASE, ref riseData);
        int iRise = (int)riseData.fMinVal;

        return ScriptMethod.G_M_GetHouseStore(iMaxCave, fMinCave, iRise, iBuildingGrade, TownMain.DomesticRat);
    }

    /// <summary>
    /// 获取当前建筑能生产的数量.
    /// </summary>
    public int GetProductCount()
    {
        int num = 0;
        // Only the listed types produce a count; any other type, including 洞穴 and 资源场, returns 0.
        // 驯龙场 reports gold just as 淘金场 does.
        switch ((E_BuildingType)iBuildingType)
        {
            case E_BuildingType.民居:
                num = GetCampProductXp();
                break;
            case E_BuildingType.农田:
                num = InfoProduct.iFood;
                break;
            case E_BuildingType.淘金场:
                num = InfoProduct.iGold;
                break;
            case E_BuildingType.采矿场:
            case E_BuildingType.采石场:
            case E_BuildingType.伐木场:
                num = InfoProduct.iItemNum;
                break;
            case E_BuildingType.驯龙场:
                num = InfoProduct.iGold;
                break;
            default:
                break;
        }
        return num;
    }

    /// <summary>
    /// 获得当前建筑能生产的总时间.
    /// </summary>
    public int GetTotalProductTime()
    {
        int iTime = 0;

        // Type 5 uses the pet cave's cost time and other types the product record's full time, not
        // the remaining countdown.
        if (iBuildingType == 5)
        {
            iTime = InfoProductCave.iCostTime;
        }
        else
        {
            iTime = InfoProduct.iTime;
        }

        return iTime;
    }

    /// <summary>
    /// 获得建筑背景图
    /// </summary>
    /// <param name="fun"></param>
    public static void GetBackgroundAtlas(CallBackFun fun)
    {
        // Same civil-grade key selection as GetBuildingAtalas, but the background path uses the
        // mapped value without adding 2.
        int iCiviliGrade = 1;

        foreach (int civil in BuildingDefine.m_CiviliAndBuildingSkin.Keys)
        {
            if (civil <= BuildingDataInfo.iCiviliGrade && civil > iCiviliGrade)
            {
                iCiviliGrade = civil;
            }
        }
        string strPath = "DynamicPrefabs/TownBackground/" + "bg_zhuchangjing" + BuildingDefine.m_CiviliAndBuildingSkin[iCiviliGrade];
        AssetBundleLoader.LoadAtlas(strPath, null, delegate (UIAtlas atlas, UISprite sp)
        {
            if (fun != null)
            {
                fun(atlas);
            }
        });
    }

    /// <summary>
    /// 获取当前建筑在当前等级能存储的最大值.(主要是经验)
    /// </summary>
    public int GetProductMax()
    {
        // Returns the residential storage computation regardless of building type.
        return GetCampProductXp();
    }

    /// <summary>
    /// 获取建筑下一个可以增加工人的等级.
    /// </summary>
    /// <param name="iGrade"></param>
    /// <param name="iAdd"></param>
    /// <returns></returns>
    public bool GetWorkerAdd(ref int iGrade, ref int iAdd)
    {
        // Scans grades upward from the current one until the worker count differs from the current
        // grade's or the effect lookup stops returning 1. Example: current grade 3 with 2, 2 and 3
        // workers at grades 3, 4 and 5 yields iGrade 5, iAdd 1 and true.
        bool bAdd = false;
        G_BuildingUpgrdeEffect curEffect = new G_BuildingUpgrdeEffect();
        G_BuildingUpgrdeEffect nextEffect = new G_BuildingUpgrdeEffect();

        iGrade = m_iBuildingGrade;
        iAdd = 0;

        int b = ScriptInfo.G_GetBuildingUpgradeEffectData(iBuildingType, iGrade, ref curEffect);
        // If the current grade has no effect data, the out values stay at the current grade and 0.
        if (1 == b)
        {
            // 第一次获取,为了实现获取下一个添加工人的建筑等级.
            while (0 == iAdd && 1 == b)
            {
                iGrade++;

                // 获取下一等级信息.
                b = ScriptInfo.G_GetBuildingUpgradeEffectData(iBuildingType, iGrade, ref nextEffect);
                // The comparison is always against the current grade, not the previous step, so a
                // drop in workers ends the loop with a negative iAdd and false.
                iAdd = nextEffect.iWorkers - curEffect.iWorkers;

                if (0 < iAdd)
                {
                    bAdd = true;
                }
            }
        }
        else
        {
            bAdd = false;
        }
        return bAdd;
    }

    /// <summary>
    /// 获取建筑下一个可以生产物品的等级.
    /// </summary>
    /// <param name="iGrade">等级</param>
    /// <returns></returns>
    public bool GetProductOpenGrade(ref int iGrade)
    {
        bool bOpened = false;
        G_BuildTypeProductType stProductType = InfoAllProductType;
        G_BuildingProduct stProductData = new G_BuildingProduct();
        // Returns the first product in list order whose required building grade exceeds the
        // current grade, which is not necessarily the lowest such grade.
        for (int i = 0; i < stProductType.iNum; ++i)
        {
            ScriptInfo.GetProductTypeByProductID(stProductType.iProductList[i], ref stProductData);
            if (stProductData.iBuildGrade > m_iBuildingGrade)
            {
                iGrade = stProductData.iBuildGrade;
                bOpened = true;
                break;
            }
        }
        return bOpened;
    }

    /// <summary>
    /// 任务完成时的回调.
    /// </summary>
    /// <param name="iTaskID"></param>
    public void TaskComplete(int iTaskID)
    {
        // Stores the task ID even if the building stays locked; the model is switched to buildable
        // only when BeUnlocked now passes.
        m_iTaskState = iTaskID;
        if (BeUnlocked() && null != m_buildingModel)
        {
            m_buildingModel.SetCanBuild();
        }
    }

    /// <summary>
    /// 得到当前建筑完成解锁的任务ID.
    /// </summary>
    /// <returns></returns>
    public int GetFinishTaskID()
    {
        return m_iTaskState;
    }

    /// <summary>
    /// 设置当前建筑解锁任务ID.
    /// </summary>
    /// <param name="iTaskID"></param>
    public void SetFinishTaskID(int iTaskID)
    {
        // Unlike TaskComplete, this refreshes the model's atlas without an unlock check.
        m_iTaskState = iTaskID;
        if (null != m_buildingModel)
        {
            m_buildingModel.UpdateAtlas();
        }
    }

    /// <summary>
    /// 获取当前建筑解锁的任务名称.
    /// </summary>
    /// <returns></returns>
    public string GetRelationTaskName()
    {
        // The building record is loaded only when none is cached; its task ID selects the task
        // whose UTF-8 name is decoded and trimmed.
        if (0 == m_scBuilding.iID)
        {
            ScriptInfo.GetBuildingData(m_iBuildingID, ref m_scBuilding);
        }
        G_TaskRelation stTaskData = new G_TaskRelation();
        ScriptInfo.GetTaskInfo(m_scBuilding.iTaskID, ref stTaskData);
        return Converter.RealTrim(System.Text.Encoding.UTF8.GetString(stTaskData.cTaskName));
    }

    /// <summary>
    /// 条件检查.
    /// </summary>

    public bool CheckOpen()
    {
        int iRegionID = 0;
        // Checks run in order and the first failure returns false: region, master and civil grade,
        // a finished task, then VIP. The grade branches all return false; their split only
        // separates the reasons.
        if (!GetRegionOpened(ref iRegionID))
        {
            // 区域
            return false;
        }

        int iBuildingOpenGrade = 0;
        int iCivilGrade = 0;
        if (!GetOpenState(ref iBuildingOpenGrade, ref iCivilGrade))
        {
            // 城主等级
            if (0 != iBuildingOpenGrade)
            {
                return false;
            }

            // 文明度
            if (0 != iCivilGrade)
            {
                return false;
            }
            return false;
        }

        // Only a task state of exactly 0 fails here; the initial -1 passes.
        if (0 == GetFinishTaskID())
        {
            // 任务
            return false;
        }

        int iFormOpenLevel = 0;
        if (!VIPMain.CheckBuildingOpenOr(iBuildingID, ref iFormOpenLevel))
        {
            // VIP
            return false;
        }

        return true;
    }
}
