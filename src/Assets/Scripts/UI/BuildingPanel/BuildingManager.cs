/*
 * Keeps one shared, static table of building state, keyed by building ID, and keeps it in step
 * with the game server. InitAllBuilding fills the table from BuildingDefine.m_InitList. Start
 * registers the main/sub message pairs, and HandleNetMsg sends each reply to a private Rec
 * handler. Each handler decodes the bytes into a struct and updates the matching table entry. It
 * then usually writes resource totals back through TownMain.SetMasterInfo and refreshes a
 * MasterWnd panel. The static Send methods serialize request structs and send them without
 * waiting; the static Find/Get helpers search the table for tasks and UI. The table must be filled
 * before the server's building messages arrive, because the handlers never add entries and only
 * log the IDs they can't find.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 所有建筑data的管理mono   
/// 
/// </summary>
public class BuildingManager : GameMsgHandler
{
    //建筑生产种类
    private int m_iApplyProductType;

    /// <summary>
    /// Values are stored as object and cast to BuildingDataInfo wherever they are read, so any
    /// non-BuildingDataInfo value would throw on the cast. Only InitAllBuilding adds entries. Being
    /// static, the table is shared by every instance and by all the static helpers.
    /// </summary>
    public static XMap<int, System.Object> m_buildingDataList = new XMap<int, object>();
    /// <summary>
    /// Returns the same map instance as the public field, not a copy, so changes made through
    /// either one are seen by both.
    /// </summary>
    public static XMap<int, System.Object> buildingDataList
    {
        get
        {
            return m_buildingDataList;
        }
    }



    public static int MAX_CIVILI_GRADE = 3;

    //////////////////////////////////////////////////////////////////////////
    public static BuildingDataInfo GetBuildingData(int iBuildingID)
    {
        // On an ID missing from the table, the value left in data is cast and returned; a null
        // casts to a null BuildingDataInfo without throwing, so callers should check the result.
        object data = null;
        m_buildingDataList.TryGetValue(iBuildingID, out data);
        return (BuildingDataInfo)data;
    }

    //////////////////////////////////////////////////////////////////////////
    private static int m_iMaxWorker = -1;

    //////////////////////////////////////////////////////////////////////////
    void Start()
    {
        // Registration happens in Start, so replies that arrive before this component's first
        // frame are not routed through this handler.
        RegisterNetEvents();
    }

    //////////////////////////////////////////////////////////////////////////
    void OnDestroy()
    {

        // Because the table is static, destroying this component empties it for every static
        // caller too; InitAllBuilding has to run again before the handlers can match any building
        // IDs.
        m_buildingDataList.Clear();
        // Resetting to -1 makes the next upgrade-info or product-info message read the maximum
        // worker count from TownMain again.
        m_iMaxWorker = -1;

        UnregisterNetEventSelf();
    }

    //////////////////////////////////////////////////////////////////////////
    private void RegisterNetEvents()
    {
        // Every pair registered here has a matching case in HandleNetMsg; when adding a message,
        // keep the registration list and the switch in step.
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_BUILDING_INFO);                       //建筑列表信息
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_UPGRADING_BUILDING_INFO);            //升级建筑列表信息
        RegisterNetEvent(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_PRODUCTING_BUILDING_INFO);           //生产中的建筑列表信息

        // These six sub IDs all share the upgrade main ID used by SendUpGradeMsg,
        // SendUpgradeSpeedMsg and SendUpgradeSpeedInfoMsg.
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_FAIL);  //升级建造失败
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_SUC);   //升级告诉服务器开始成功      
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_BUILD_FINISH);      //升级完成
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_FAIL);     //升级加速失败
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_SUC);      //升级加速成功
        RegisterNetEvent(CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_REQUEST);  //升级加速资源询问-是否点击询价级别初级
        
        //-- 城镇建筑提交消息申请
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_FAIL);        //开始生产失败
        // Production, harvest, production speed-up, civic level and cave replies all share this
        // main ID.
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SUC);         //开始生产成功        
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST); //可以收获了
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_FINISH);      //收获生产消息
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_FAIL);   //生产加速失败       
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_SUC);    //生产加速成功
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_REQUEST);  //生产加速资源询问 -- 是否一点就加速资源不足
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_GAIN_FAIL);       //生产获取操作失败 -- 土地不满足
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_CIVILUPGRADE_SUC);                 //城镇等级升级成功
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_SUC);        //圈养开始
        RegisterNetEvent(CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_FINISH);     //圈养完成
    }

    //////////////////////////////////////////////////////////////////////////
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Dispatch runs in two levels: the main ID picks a group and the sub ID picks the handler.
        // Each handler receives the raw byteData and decodes it itself. Any main or sub ID with no
        // case is only logged as an error and otherwise ignored.
        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_ENTER_ENV:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    //初始化建筑数据信息
                    case CMD_GAME.SUB_G_BUILDING_INFO:
                        {
                            RecBuildingInfo(netData.byteData);
                            break;
                        }
                    //初始化建筑升级数据信息
                    case CMD_GAME.SUB_G_UPGRADING_BUILDING_INFO:
                        {
                            RecBuildingUpgradeInfo(netData.byteData);
                            break;
                        }
                    //初始化建筑生产信息
                    case CMD_GAME.SUB_G_PRODUCTING_BUILDING_INFO:
                        {
                            RecBuildingProdutInfo(netData.byteData);
                            break;
                        }
                    default:
                        // The ID is cast to CMD_GAME before logging, so a named value prints its
                        // enum name and an unnamed one prints as a number.
                        Debug.LogError((CMD_GAME)netData.dwSubID);
                        break;
                }

                break;
            // Upgrade replies, most of them answers to the Send requests below that use this main
            // ID.
            case CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY:
                //-- 升级模块
                switch ((CMD_GAME)netData.dwSubID)
                {
                    //升级申请失败
                    case CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_FAIL:
                        {
                            RecUpgradeFail(netData.byteData);
                            break;
                        }
                    //升级申请成功
                    case CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD_SUC:
                        {
                            RecUpgradeSuc(netData.byteData);
                            break;
                        }
                    //升级建筑完成
                    case CMD_GAME.SUB_G_UPGRADE_BUILD_FINISH:
                        {
                            RecUpgradeFinish(netData.byteData);
                            break;
                        }
                    //升级建筑加速失败
                    case CMD_GAME.SUB_G_UPGRADE_SPEED_UP_FAIL:
                        {
                            RecUpgradeSpeedFail(netData.byteData);
                            break;
                        }
                    //升级建筑加速成功
                    case CMD_GAME.SUB_G_UPGRADE_SPEED_UP_SUC:
                        {
                            RecUpgradeSpeedSuc(netData.byteData);
                            break;
                        }
                    //升级建筑加速，询问资源
                    case CMD_GAME.SUB_G_UPGRADE_SPEED_UP_REQUEST:
                        {
                            RecUpgradeSpeedNeed(netData.byteData);
                            break;
                        }
                    default:
                        Debug.LogError((CMD_GAME)netData.dwSubID);
                        break;
                }
                break;
            //====================================================================
            case CMD_GAME.MAIN_G_BUILDING_EVENT_CITY:
                //--  建筑事件（生产）
                switch ((CMD_GAME)netData.dwSubID)
                {
                    //--建筑生产申请失败
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_FAIL:
                        {
                            RecProductFail(netData.byteData);
                            break;
                        }
                    //--建筑生产申请成功
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SUC:
                        {
                            RecProductSuc(netData.byteData);
                            break;
                        }
                    //--建筑生产可以收获
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST:
                        {
                            RecProductCanHarvest(netData.byteData);
                            break;
                        }
                    //--建筑生产收获啦
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_FINISH:
                        {
                            RecProductFinish(netData.byteData);
                            break;
                        }

                    //--建筑孵化产出物
                    case CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_FINISH:
                        {
                            RecCaveProductFinish(netData.byteData);
                            break;
                        }
                    //--建筑生产加速失败
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_FAIL:
                        {
                            RecProductSpeedFail(netData.byteData);
                            break;
                        }
                    //--建筑生产加速成功
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_SUC:
                        {
                            RecProductSpeedSuc(netData.byteData);
                            break;
                        }
                    //--建筑生产加速服务器询问资源
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_REQUEST:
                        {
                            RecProductSpeedNeed(netData.byteData);
                            break;
                        }
                    //--建筑生产获取失败
                    case CMD_GAME.SUB_G_BUILDING_PRODUCT_GAIN_FAIL:
                        {
                            RecProductGainFail(netData.byteData);
                            break;
                        }
                    //--城镇等级升级成功
                    case CMD_GAME.SUB_G_CIVILUPGRADE_SUC:
                        {
                            RecCiviUpgradeSuc(netData.byteData);
                            break;
                        }
                    //--建筑孵化开始
                    case CMD_GAME.SUB_G_BUILDING_CAVE_PRODUCT_SUC:
                        {
                            RecCaveProductSuc(netData.byteData);
                            break;
                        }
                    default:
                        Debug.LogError((CMD_GAME)netData.dwSubID);
                        break;
                }
                break;

            default:
                Debug.LogError((CMD_GAME)netData.dwMainID);
                break;
        }
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 找到符合条件的，正在生产的建筑
    /// </summary>
    /// <param name="iEventID"></param>
    public static BuildingModel GetEventBuilding(int iEventID)
    {
        // Linear scan over all entries that returns the model of the first entry, in the map's
        // iteration order, whose iEventID matches. It skips null entries. The result is null when
        // nothing matches, and also when the matching entry has no model yet.
        foreach (BuildingDataInfo data in m_buildingDataList.Values)
        {
            if (data != null)
            {
                if (data.iEventID == iEventID)
                {
                    return data.buildingModel;
                }
            }
        }

        return null;
    }



    //---------------- 采集生产相关 -------------------
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 发送建筑收获生产的命令
    /// </summary>
    public static void SendHavestMsg(int iBuildingID)
    {
        //建筑生产模块
        Debug.Log("buildingid = " + iBuildingID + " harvest");
        // Each Send method follows the same steps: fill a request struct with the player's game ID
        // and the building ID, serialize it with Converter.Struct2Bytes, and send it with a
        // main/sub pair. Nothing local changes here; any result comes back later through
        // HandleNetMsg.
        CMD_G_RequestHavest request = new CMD_G_RequestHavest();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBuildID = iBuildingID;
        byte[] byteData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_APPLY_FINISH);

    }


    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 发送升级建筑的请求
    /// </summary>
    /// <param name="iBuildingID"></param>
    public static void SendUpGradeMsg(int iBuildingID)
    {
        //建筑生产模块
        Debug.Log("SEND = " + iBuildingID + " upgrade");
        // The success or failure reply comes under MAIN_G_APPLY_UPGRADE_CITY and is handled by
        // RecUpgradeSuc or RecUpgradeFail.
        CMD_G_UpgradeBuild request = new CMD_G_UpgradeBuild();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBuildID = iBuildingID;
        byte[] byteData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_APPLY_UPGRADE_BUILD);
    }


    ////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 发送建筑开始生产的命令
    /// </summary>
    /// <param name="iBuildingID"></param>
    /// <param name="iProductType"></param>
    public static void SendProductMsg(int iBuildingID, int iProductType)
    {
        //建筑生产模块
        Debug.Log("SEND = " + iBuildingID + "product id = " + iProductType);
        // The field names differ from the other requests (iBID, iType instead of iBuildID),
        // following this struct's own layout.
        CMD_G_Product request = new CMD_G_Product();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBID = iBuildingID;
        request.iType = iProductType;
        byte[] byteData = Converter.Struct2Bytes(request);
        // Right after sending, the following line records the product type on the local entry,
        // before the server has answered. The entry for iBuildingID therefore has to exist
        // already, since it is read through the indexer and cast.
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT);
        ((BuildingDataInfo)m_buildingDataList[iBuildingID]).SetProductType(iProductType);
    }


    //////////////////////////////////////////////////////////////////////////
    public static void SendUpgradeSpeedMsg(int iBuildingID)
    {
        //建筑生产模块
        Debug.Log("SEND = " + iBuildingID + "upgrade speed");
        // Same payload as SendUpgradeSpeedInfoMsg; only the sub ID differs. This one asks for the
        // speed-up itself, while the other only asks what it costs.
        CMD_G_UpgradeBuildSpeedUp request = new CMD_G_UpgradeBuildSpeedUp();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBuildID = iBuildingID;
        byte[] byteData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP);
    }

    //////////////////////////////////////////////////////////////////////////
    public static void SendProductSpeedMsg(int iBuildingID)
    {
        //建筑生产模块
        Debug.Log("SEND = " + iBuildingID + "product speed");
        // Production counterpart of SendUpgradeSpeedMsg, sent under the building-event main ID.
        CMD_G_ProductBuildSpeedUp request = new CMD_G_ProductBuildSpeedUp();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBuildID = iBuildingID;
        byte[] byteData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP);
    }





    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 发送询问升级加速所需的资源
    /// </summary>
    public static void SendUpgradeSpeedInfoMsg(int iBuildingID)
    {
        //建筑生产模块
        Debug.Log("SEND = " + iBuildingID + "upgrade speed info");
        // The server answers with SUB_G_UPGRADE_SPEED_UP_REQUEST, which RecUpgradeSpeedNeed turns
        // into a confirm box. Confirming leads to SendUpgradeSpeed and so to the real speed-up
        // request.
        CMD_G_UpgradeBuildSpeedUp request = new CMD_G_UpgradeBuildSpeedUp();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBuildID = iBuildingID;
        byte[] byteData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_APPLY_UPGRADE_CITY, CMD_GAME.SUB_G_UPGRADE_SPEED_UP_REQUEST);
    }

    /// <summary>
    /// RecUpgradeSpeedNeed refers to this method only by the string "SendUpgradeSpeed" together
    /// with this component's gameObject, so renaming it or changing its int parameter silently
    /// breaks the confirm flow.
    /// </summary>
    private void SendUpgradeSpeed(int iBuildingID)
    {
        SendUpgradeSpeedMsg(iBuildingID);
    }

    /// <summary>
    /// Named by the string "SendProductSpeed" in RecProductSpeedNeed; keep the name and the int
    /// parameter unchanged.
    /// </summary>
    private void SendProductSpeed(int iBuildingID)
    {
        SendProductSpeedMsg(iBuildingID);
    }



    /// <summary>
    /// 询问产品加速的资源
    /// 
    /// </summary>
    public static void SendProductSpeedInfoMsg(int iBuildingID)
    {
        //建筑生产模块
        Debug.Log("SEND = " + iBuildingID + "product speed info");
        // Asks only for the production speed-up cost; the answer is shown by RecProductSpeedNeed.
        CMD_G_ProductBuildSpeedUp request = new CMD_G_ProductBuildSpeedUp();
        request.dwUserID = PlayerInfo.m_dwGameID;
        request.iBuildID = iBuildingID;
        byte[] byteData = Converter.Struct2Bytes(request);
        HandleGameNetMessage.SendNetData(byteData, CMD_GAME.MAIN_G_BUILDING_EVENT_CITY, CMD_GAME.SUB_G_BUILDING_PRODUCT_SPEED_UP_REQUEST);
    }

   
    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 询问符合条件的建筑的最大等级
    /// </summary>
    /// <param name="iType"></param>
    /// <returns></returns>
    public static int GetMaxGradeByType(int iType)
    {
        // Starts at 0, so a type with no buildings returns 0. Example: three buildings of type
        // iType at grades 1, 3 and 2 give 3.
        int iMaxGrade = 0;
        
        foreach (BuildingDataInfo v in m_buildingDataList.Values)
        {
            if (v.iBuildingType == iType)
            {
                if (iMaxGrade < v.iBuildingGrade)
                {
                    iMaxGrade = v.iBuildingGrade;
                }
            }
        }

        return iMaxGrade;
    }


    #region 服务器返回
    //////////////////////////////////////////////////////////////////////////
    private void RecBuildingInfo(byte[] bData)
    {
        //建筑数据初始化
        CMD_G_BuildingData[] pInfo = Converter.Bytes2Structs<CMD_G_BuildingData>(bData, 0);

        // The payload is decoded from offset 0 as an array of records, and each record sets the
        // grade of an entry that already exists. Unknown IDs only log a warning and are not added
        // to the table.
        foreach (CMD_G_BuildingData v in pInfo)
        {
            object tempData;
            BuildingDataInfo tempBdInfo;
            if (m_buildingDataList.TryGetValue(v.iID, out tempData))
            {
                tempBdInfo = (BuildingDataInfo)tempData;
                tempBdInfo.SetGrade(v.iGrade, false);
            }
            else
            {
                Debug.LogWarning("no this building id = " + v.iID);
            }
        }

        // The civic grade is set once, after all building grades, using the value already held in
        // TownMain's master info. The flag is false here, as in the per-building SetGrade calls
        // above; the live-update handlers pass true.
        CMD_G_MasterData Masterdata = TownMain.GetMasterInfo();
        BuildingDataInfo.SetCiviliGrade(Masterdata.iCiviliGrade, false);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecBuildingUpgradeInfo(byte[] bData)
    {
        //升级建筑数据信息
        CMD_G_UpgradeBuildingData[] pInfo = Converter.Bytes2Structs<CMD_G_UpgradeBuildingData>(bData, 0);

        BuildingDataInfo buildingData;
        object tempData;
        // Caches the maximum worker count the first time either the upgrade-info or the
        // product-info message arrives. It stays cached until OnDestroy resets it to -1.
        if (m_iMaxWorker == -1)
        {
            CMD_G_MasterData temp = TownMain.GetMasterInfo();
            m_iMaxWorker = temp.iMaxWorker;
        }
        foreach (CMD_G_UpgradeBuildingData v in pInfo)
        {

            // Each record gives an upgrading building its remaining upgrade time through
            // SetUpgradeTime.
            if (m_buildingDataList.TryGetValue(v.iID, out tempData))
            {
                buildingData = (BuildingDataInfo)tempData;
                //添加升级所需时间
                buildingData.SetUpgradeTime(v.iNeedLastingTime);
            }
            else
            {
                Debug.LogError("no this building ID =" + v.iID);
            }
        }        
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecBuildingProdutInfo(byte[] bData)
    {
        //建筑生产信息
        CMD_G_ProductingBuildingData[] pInfo = Converter.Bytes2Structs<CMD_G_ProductingBuildingData>(bData, 0);

        BuildingDataInfo buildingData;
        object tempData;
        if (m_iMaxWorker == -1)
        {
            CMD_G_MasterData temp = TownMain.GetMasterInfo();
            m_iMaxWorker = temp.iMaxWorker;
            Debug.Log("max = " + m_iMaxWorker);
        }
        foreach (CMD_G_ProductingBuildingData v in pInfo)
        {

            // iBID is cast to int to match the table's key type.
            if (m_buildingDataList.TryGetValue((int)v.iBID, out tempData))
            {
                buildingData = (BuildingDataInfo)tempData;
                // The two-argument overload stores both the product type and the remaining time
                // for a building that is mid-production.
                buildingData.SetBuildingProduct(v.iProductType, v.iNeedTime);
            }
            else
            {

                Debug.LogError("no this building ID =" + v.iBID);
            }
        }
    }

    
    //////////////////////////////////////////////////////////////////////////
    private void RecUpgradeFail(byte[] bData)
    {
        //建筑升级失败
        CMD_G_UpgradeBuildingFail temp = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFail>(bData);
        // cbfCode is used as an index into CityResourceInfo.m_upgradeError, so every code the
        // server sends must fall within that array's bounds.
        Toast.Show(CityResourceInfo.m_upgradeError[(int)temp.cbfCode]);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecUpgradeSuc(byte[] bData)
    {
        // The MasterWnd refresh runs only when its static Wnd instance exists, and it runs before
        // the payload is decoded.
        if (null != MasterWnd.Wnd)
        {
            MasterWnd.Wnd.UpdateDisplay(null);
        }
        //建筑升级开始
        CMD_G_UpgradeBuildingSuc temp = Converter.Bytes2Struct<CMD_G_UpgradeBuildingSuc>(bData);
        BuildingDataInfo buildingData;
        object tempdata;
        // Master data is read before the reply overwrites it, so the old worker count is still
        // there for the subtraction below.
        CMD_G_MasterData Masterdata = TownMain.GetMasterInfo();
        //更新工人数据

        int iWorker = Masterdata.iWorker - temp.iWorker;

        // iWorker is the old worker count minus the reply's count. Example: 5 before and 3 in the
        // reply gives 2, which is passed to StartWork. It must be computed before
        // Masterdata.iWorker is overwritten below.
        if (m_buildingDataList.TryGetValue(temp.iBID, out tempdata))
        {
            buildingData = (BuildingDataInfo)tempdata;
            //改变显示信息
            BuildingModel model = buildingData.buildingModel;
            if (model != null)
            {
                // The worker animation starts only when the building has a model; the upgrade time
                // below is stored either way.
                WorkerMain.StartWork(model, Masterdata.iWorker, iWorker, E_WorkerMainState.eCreateBuild, E_GoToWorkType.eNomal);
            }
            buildingData.SetUpgradeTime(temp.iLastingTime);
        }
        else
        {
            Debug.LogError("no this building ID =" + temp.iBID);
        }
        // The server's totals replace the local ones even when the building ID was unknown.
        // SetMasterInfo is called with false, as in every handler in this class.
        Masterdata.dwUserID = temp.dwUserID;
        Masterdata.iDiamond = temp.iDiamod;
        Masterdata.iFood = temp.iFood;
        Masterdata.iGold = temp.iGold;
        Masterdata.iWorker = temp.iWorker;
        Masterdata.iMaxWorker = temp.iMaxWorker;
        TownMain.SetMasterInfo(Masterdata,false);

        //检查喇叭
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(temp.iBID);
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STARTWORK);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecUpgradeFinish(byte[] bData)
    {
        //播放音效  应该等待建筑升级完成之后播放，不知为何只播放一次，临时解决方法（判断当前是否处于城镇场景）
        if (Loading.NextLevelName == "Town")
        {
            // The sound depends on Loading.NextLevelName equalling "Town".
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_BUILDING_UP);
        }

        //升级完成
        CMD_G_UpgradeBuildingFinish temp = Converter.Bytes2Struct<CMD_G_UpgradeBuildingFinish>(bData);

        BuildingDataInfo buildingData;
        object tempData;
        // An unknown ID returns early, skipping the master update and the toast. The return is
        // needed because buildingData is used by the toast at the end.
        if (m_buildingDataList.TryGetValue(temp.iBID, out tempData))
        {
            buildingData = (BuildingDataInfo)tempData;
            // The grade is set with true, unlike the initial load. Workers for this building are
            // then recovered, and ActivitiesNetMsg is given the updated entry.
            buildingData.SetGrade(temp.iGrade, true);
            //回收工人
            WorkerMain.RecoverWorker(temp.iBID);
            ActivitiesNetMsg.SetBuildingActivity(buildingData);
        }
        else
        {
            Debug.LogError("no this building ID =" + temp.iBID);
            return;
        }
        //为公告板提供数据
        ChatMessage.UserTipsBuildingUpgrade(bData);        
        // Worker, max-worker, XP and civic totals come from the reply; iWorker is cast to int from
        // the struct's field type.
        CMD_G_MasterData tempMasterData = TownMain.GetMasterInfo();
        tempMasterData.iMaxWorker = temp.iMaxWorker;
        tempMasterData.iWorker = (int)temp.iWorker;
        tempMasterData.iGradeXp = temp.iXP;
        tempMasterData.iCiviliNum = temp.iCivil;
        TownMain.SetMasterInfo(tempMasterData,false);

        // Refreshes the UpgradeSpeedPanel, where the other upgrade handlers refresh
        // BaseBuildingPanel.
        MasterWnd.UpdateDisplay<UpgradeSpeedPanel>(temp.iBID);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STOPWORK);

        //弹出建筑升级完成
        Toast.BuildingUpgrade(buildingData.strBuildingName, temp.iGrade);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecUpgradeSpeedFail(byte[] bData)
    {
        //升级建筑加速失败
        CMD_G_UpgradeBuildSpeedUpFail temp = Converter.Bytes2Struct<CMD_G_UpgradeBuildSpeedUpFail>(bData);
        // Shows the building ID and the raw fail code joined by a colon; no message table is used
        // here.
        Toast.Show(temp.iBuildID + ":" + temp.ubsf);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecUpgradeSpeedSuc(byte[] bData)
    {
        //升级建筑加速成功
        CMD_G_UpgradeBuildSpeedUpSuc temp = Converter.Bytes2Struct<CMD_G_UpgradeBuildSpeedUpSuc>(bData);
        // Only the diamond total changes on a successful speed-up; other resources are left as
        // they are.
        CMD_G_MasterData masterdata = TownMain.GetMasterInfo();
        masterdata.iDiamond = temp.iDiamod;
        TownMain.SetMasterInfo(masterdata,false);

        MasterWnd.UpdateDisplay<BaseBuildingPanel>(temp.iBuildID);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecUpgradeSpeedNeed(byte[] bData)
    {
        //建筑升级加速不足
        CMD_G_SpeedUpNeedResource data = Converter.Bytes2Struct<CMD_G_SpeedUpNeedResource>(bData);
        // The diamond field is negated for display, so a value of -50 is shown as 50.
        string content = "消耗" + (-data.iDiamod) + "加速";
        // The confirm box carries the building ID and names SendUpgradeSpeed, so confirming sends
        // the real speed-up request for that building.
        MessageBox.Show(MessageBox.MB.CONFIRM, content, gameObject, "SendUpgradeSpeed", data.iBuildID);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecProductFail(byte[] bData)
    {
        //建筑生产申请失败
        CMD_G_ProductFail temp = Converter.Bytes2Struct<CMD_G_ProductFail>(bData);
        // pf is used as an index into CityResourceInfo.m_strProductFail, so the code must fall
        // within that array's bounds.
        Toast.Show(CityResourceInfo.m_strProductFail[(int)temp.pf]);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecProductSuc(byte[] bData)
    {
        //开始生产成功
        CMD_G_ProductSuc temp = Converter.Bytes2Struct<CMD_G_ProductSuc>(bData);
        BuildingDataInfo buildingData;
        object tempData;
        // Read before the update further down, so the old worker count is still available for the
        // difference below.
        CMD_G_MasterData Masterdata = TownMain.GetMasterInfo();

        //推迷工人数
        int iWorker = Masterdata.iWorker - temp.iWorker;

        // As in RecUpgradeSuc, the difference is old minus reply. Example: 6 workers before and 4
        // in the reply gives 2.
        if (m_buildingDataList.TryGetValue(temp.iBID, out tempData))
        {
            buildingData = (BuildingDataInfo)tempData;
            // The one-argument overload is given the instance field m_iApplyProductType.
            buildingData.SetBuildingProduct(m_iApplyProductType);
            if (buildingData.buildingModel != null)
            {
                // The worker state is looked up in WorkerMain.m_buildingProductType by building
                // type and cast to E_WorkerMainState. The call is skipped when the building has no
                // model.
                WorkerMain.StartWork(buildingData.buildingModel, Masterdata.iMaxWorker, iWorker, (E_WorkerMainState)WorkerMain.m_buildingProductType[buildingData.iBuildingType], E_GoToWorkType.eNomal);
            }
        }
        else
        {
            Debug.LogError("no this building id = " + temp.iBID);
        }
        // Worker, stamina, gold and food are taken from the reply; diamonds are not touched.
        Masterdata.iWorker = temp.iWorker;
        Masterdata.iStamina = temp.iStamina;
        Masterdata.iGold = temp.iGold;
        Masterdata.iFood = temp.iFood;
        TownMain.SetMasterInfo(Masterdata,false);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(temp.iBID);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STARTWORK);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecProductCanHarvest(byte[] bData)
    {
        //建筑生产可以收获
        CMD_G_ProductHarvest temp = Converter.Bytes2Struct<CMD_G_ProductHarvest>(bData);

        BuildingDataInfo buildingData;
        object tempData;
        CMD_G_MasterData Masterdata = TownMain.GetMasterInfo();


        // For a known building: mark it harvestable, free its workers, then show the harvest
        // prompt. Unknown IDs are only logged.
        if (m_buildingDataList.TryGetValue(temp.iBuildID, out tempData))
        {
            buildingData = (BuildingDataInfo)tempData;
            buildingData.SetBuildingCanHavest();
            WorkerMain.RecoverWorker(temp.iBuildID);
            //建筑模型图标更改
            //教学提示更改
            GuidePrompt.PromptHarvest(buildingData);
        }
        else
        {
            Debug.LogError("no this building id = " + temp.iBuildID);
        }

        // Only the worker count changes in the master data here.
        Masterdata.iWorker = temp.iWorker;

        TownMain.SetMasterInfo(Masterdata, false);
        // Refreshes the ProductSpeedPanel for this building.
        MasterWnd.UpdateDisplay<ProductSpeedPanel>(temp.iBuildID);

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_STOPWORK);
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 生产收获
    /// </summary>
    /// <param name="bData"></param>
    private void RecProductFinish(byte[] bData)
    {
        //建筑生产收获
        CMD_GProductFinish temp = Converter.Bytes2Struct<CMD_GProductFinish>(bData);

        // The master totals still hold the values from before the harvest, and the award below is
        // taken as a difference against them.
        CMD_G_MasterData tempMasterdata = TownMain.GetMasterInfo();

        // The reply carries new totals, not amounts gained, so the award is new total minus old.
        // Example: food 120 in the reply and 100 locally gives an award of 20. This must happen
        // before the totals are overwritten below.
        AwardItemsInfo tempaward = new AwardItemsInfo();
        tempaward.iFood = temp.iFood - tempMasterdata.iFood;
        tempaward.iGold = temp.iGold - tempMasterdata.iGold;
        tempaward.iXp = temp.iExperience - tempMasterdata.iGradeXp;

        Debug.Log(tempaward.iFood + ":" + tempaward.iGold);

        BuildingDataInfo buildingData;
        object tempData;

        if (m_buildingDataList.TryGetValue((int)temp.iBuildID, out tempData))
        {
            buildingData = (BuildingDataInfo)tempData;
            // The award is passed by ref, so SetBuildingHavestSuc can read or change it.
            buildingData.SetBuildingHavestSuc(ref tempaward);
        }
        else
        {
            Debug.LogError("no this building id = " + temp.iBuildID);
        }

        // The totals are overwritten only after the award has been computed; the order of these
        // two steps matters.
        tempMasterdata.iFood = temp.iFood;
        tempMasterdata.iGold = temp.iGold;
        tempMasterdata.iWorker = temp.iWorker;
        tempMasterdata.iCiviliNum = temp.iCivil;
        tempMasterdata.iGradeXp = temp.iExperience;

        TownMain.SetMasterInfo(tempMasterdata,false);
    }
    /// <summary>
    /// 孵化产出物
    /// </summary>
    /// <param name="bData"></param>
    private void RecCaveProductFinish(byte[] bData)
    {
        CMD_GCaveProductFinish temp = Converter.Bytes2Struct<CMD_GCaveProductFinish>(bData);

        CMD_G_MasterData tempMasterdata = TownMain.GetMasterInfo();

        // Food and gold are differences against the old totals, as in RecProductFinish, while the
        // item ID and count are copied straight from the reply. No XP is computed here.
        AwardItemsInfo tempaward = new AwardItemsInfo();
        tempaward.iFood = temp.iFood - tempMasterdata.iFood;
        tempaward.iGold = temp.iGold - tempMasterdata.iGold;
        tempaward.iProp1 = temp.iGoods;// 物品ID	
        tempaward.iPropNum1 = temp.iCount;// 物品个数

        BuildingDataInfo buildingData;
        object tempData;

        if (m_buildingDataList.TryGetValue((int)temp.iBuildID, out tempData))
        {
            buildingData = (BuildingDataInfo)tempData;
            buildingData.SetBuildingHavestSuc(ref tempaward);
        }
        else
        {
            // An unknown ID only logs a warning here, and the master update below still runs.
            Debug.LogWarning("err building id = " + temp.iBuildID);
        }

        tempMasterdata.iFood = temp.iFood;
        tempMasterdata.iGold = temp.iGold;
        tempMasterdata.iWorker = temp.iWorker;

        TownMain.SetMasterInfo(tempMasterdata,false);

        // Unlike RecProductFinish, this handler also refreshes the BaseBuildingPanel.
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(temp.iBuildID);
    }
    //////////////////////////////////////////////////////////////////////////
    private void RecProductSpeedFail(byte[] bData)
    {
        //建筑生产加速失败
        CMD_G_ProductBuildSpeedUpFail data = Converter.Bytes2Struct<CMD_G_ProductBuildSpeedUpFail>(bData);
        // Shows the building ID and the raw fail code joined by a colon.
        Toast.Show(data.iBuildID + ":" + data.pbsf);
    }

    //////////////////////////////////////////////////////////////////////////
    private void RecProductSpeedSuc(byte[] bData)
    {
        //建筑生产加速成功
        CMD_G_ProductBuildSpeedUpSuc temp = Converter.Bytes2Struct<CMD_G_ProductBuildSpeedUpSuc>(bData);
        // Only diamonds change on a successful production speed-up.
        CMD_G_MasterData masterdata = TownMain.GetMasterInfo();
        masterdata.iDiamond = temp.iDiamod;
        TownMain.SetMasterInfo(masterdata,false);

        MasterWnd.UpdateDisplay<BaseBuildingPanel>(temp.iBuildID);
    }
    //////////////////////////////////////////////////////////////////////////
    private void RecProductSpeedNeed(byte[] bData)
    {
        //建筑生产加速不足
        CMD_G_SpeedUpNeedResource data = Converter.Bytes2Struct<CMD_G_SpeedUpNeedResource>(bData);
        // The diamond field is negated for display, as in RecUpgradeSpeedNeed.
        string content = "消耗" + (-data.iDiamod) + "钻石加速";
        // Confirming calls SendProductSpeed by name with the building ID, which sends the
        // production speed-up request.
        MessageBox.Show(MessageBox.MB.CONFIRM, content, gameObject, "SendProductSpeed", data.iBuildID);
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 生产获取操作失败
    /// </summary>
    /// <param name="bData"></param>
    private void RecProductGainFail(byte[] bData)
    {
        // The same fail struct as RecProductFail is used, but the code is shown as text instead of
        // being looked up in the message table.
        CMD_G_ProductFail temp = Converter.Bytes2Struct<CMD_G_ProductFail>(bData);
        Toast.Show(temp.pf + "\0");
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 城镇等级升级成功
    /// </summary>
    /// <param name="bData"></param>
    private void RecCiviUpgradeSuc(byte[] bData)
    {
        CMD_G_LevelUpgradeSuc suc = Converter.Bytes2Struct<CMD_G_LevelUpgradeSuc>(bData);

        // The civic grade is set statically on BuildingDataInfo with true. The master info then
        // stores the reply's level, and its iXp value as the civic count.
        BuildingDataInfo.SetCiviliGrade(suc.iLevel, true);
        CMD_G_MasterData Mdata = TownMain.GetMasterInfo();
        Mdata.iCiviliNum = suc.iXp;
        Mdata.iCiviliGrade = suc.iLevel;
        TownMain.SetMasterInfo(Mdata, false);
    }

    //////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 圈养开始
    /// </summary>
    /// <param name="bData"></param>
    private void RecCaveProductSuc(byte[] bData)
    {
        // Cave start: the old worker count is kept so the difference below can be computed before
        // the counts are overwritten.
        CMD_G_CaveProductSuc temp = Converter.Bytes2Struct<CMD_G_CaveProductSuc>(bData);
        CMD_G_MasterData Masterdata = TownMain.GetMasterInfo();
        BuildingDataInfo buildingData;
        object tempData;
        //推迷工人数
        int iWorker = Masterdata.iWorker - temp.iWorker;

        if (m_buildingDataList.TryGetValue(temp.iBID, out tempData))
        {
            buildingData = (BuildingDataInfo)tempData;
            // The product type is passed as 0 together with the server's time.
            buildingData.SetBuildingProduct(0, temp.iTime);
            // Workers start in the eTrainPet state; the building's model is passed as it is, with
            // no null check.
            WorkerMain.StartWork(buildingData.buildingModel, Masterdata.iMaxWorker, iWorker, E_WorkerMainState.eTrainPet, E_GoToWorkType.eNomal);
        }
        else
        {
            Debug.LogError("no this building id = " + temp.iBID);
        }
        // Worker, stamina, diamond and gold totals come from the reply; food is not updated.
        Masterdata.iWorker = temp.iWorker;
        Masterdata.iStamina = temp.iStamina;
        Masterdata.iDiamond = temp.iDiamod;
        Masterdata.iGold = temp.iGold;

        TownMain.SetMasterInfo(Masterdata,false);
        MasterWnd.UpdateDisplay<BaseBuildingPanel>(temp.iBID);
    }

    #endregion

	//////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// 获取建筑图标
    /// </summary>
    /// <param name="iBuildingType"></param>
    /// <param name="iIndex"></param>
    public static void GetBuildingAtlas(int iBuildingType,int iIndex,CallBackFun fun)
    {
       // The path is built from the type's skin name and the index. Example: skin "X" with index 2
       // gives "DynamicPrefabs/Building/X/X2".
       string strSkinName =  BuildingDefine.GetTypeDefine(iBuildingType).strSkinName;
        string strAtlasName = "DynamicPrefabs/Building/" + strSkinName + "/" + strSkinName+iIndex;
        // Only the atlas is passed on to fun, and only when fun is not null; the sprite argument
        // is dropped.
        AssetBundleLoader.LoadAtlas(strAtlasName,null, delegate(UIAtlas atlas, UISprite sp)
        {
            if (fun!=null)
	        {
        		fun(atlas);
	        }
        });
    }
    /// <summary>
    /// Groups the grade-0 buildings by their iTaskID into TASKS.m_taskBuldingRelation, then sends
    /// one inquiry per distinct task ID. Example: buildings 7 and 9 at grade 0 with task 12, and
    /// building 4 at grade 0 with task 15, give {12:[7,9], 15:[4]} and two inquiries. The map is
    /// cleared first so repeated calls don't add duplicate building IDs.
    /// </summary>
    public static void InquiryBuildingTask()
    {
        // need clear once
        TASKS.m_taskBuldingRelation.Clear();
        foreach (BuildingDataInfo data in m_buildingDataList.Values)
        {
            if (data.iBuildingGrade == 0)
            {
                List<int> listBuilding;
                object tempData;
                int iTaskID = data.InfoBulding.iTaskID;
                if (TASKS.m_taskBuldingRelation.TryGetValue(iTaskID, out tempData))
                {
                    listBuilding = (List<int>)tempData;
                    listBuilding.Add(data.iBuildingID);
                }
                else
                {
                    listBuilding = new List<int>();
                    listBuilding.Add(data.iBuildingID);
                    TASKS.m_taskBuldingRelation.Add(iTaskID, listBuilding);
                }
            }
        }
        // 首次未发现0级建筑，但建筑列表已完成初始化
        if (TASKS.m_taskBuldingRelation.Count == 0) return;

        // The array is sized to the number of distinct task IDs. Its fields are assigned directly
        // on the elements, which works only because CMD_G_TaskInquiry is a value type whose
        // elements exist as soon as the array is created.
        CMD_G_TaskInquiry[] taskInquiry = new CMD_G_TaskInquiry[TASKS.m_taskBuldingRelation.Count];
        int iTemp = 0;
        foreach (int iTaskID in TASKS.m_taskBuldingRelation.Keys)
        {
            taskInquiry[iTemp].dwUserID = PlayerInfo.m_dwGameID;
            taskInquiry[iTemp].iTaskID = iTaskID;
            ++iTemp;
        }
        TASKS.SendInquiryTask(taskInquiry);
    }
    /// <summary>
    /// 清除建筑数据
    /// </summary>
    public static void ClearAllData()
    {
        // Resets each entry through ClearData but keeps every entry in the table, unlike OnDestroy
        // and InitAllBuilding, which empty it.
        foreach (BuildingDataInfo var in m_buildingDataList.Values)
        {
            var.ClearData();
        }
    }
    /// <summary>
    /// 获取满足任务要求的一个建筑，优先选择没有操作的
    /// </summary>
    public static BuildingDataInfo FindBuilding(int iBID, int iBTID, int iGrade)
    {
        // Passing 0 for iBID or iBTID means any. A building must be at least iGrade. The first
        // match is kept as a fallback, and the first match whose mainState is 0 replaces it and
        // ends the search. Example: buildings A (busy) and B (state 0) both match, so B is
        // returned. The result is null when nothing matches.
        BuildingDataInfo info = null;

        foreach (BuildingDataInfo var in m_buildingDataList.Values)
        {
            if (iBID == 0 || var.iBuildingID == iBID)
            {
                if (iBTID == 0 || var.iBuildingType == iBTID)
                {
                    if (iGrade <= var.iBuildingGrade)
                    {
                        if (info == null)
                        {
                            info = var;
                        }
                        if ((int)var.mainState == 0)
                        {
                            info = var;
                            break;
                        }
                    }
                }
            }
        }
        return info;
    }

    /// <summary>
    /// 查找存在于某个建筑中的任务物品，优先选择空闲的
    /// </summary>
    /// <param name="iBID">限制的建筑ID</param>
    /// <param name="iBTID">限制的建筑类型</param>
    /// <param name="iProductID">具体产品类型</param>
    public static LocalTaskProduct FindBuildingProduct(int iBID, int iBTID, int iProductID)
    {
        // A result with iBID of 0 is treated as nothing found yet and is returned as it is when no
        // building matches. Only buildings with at least one product type (iNum > 0) are
        // considered.
        LocalTaskProduct result = new LocalTaskProduct();
        foreach (BuildingDataInfo var in m_buildingDataList.Values)
        {
            G_BuildTypeProductType tempG = var.InfoAllProductType;
            if (tempG.iNum > 0)
            {
                if (iBID == 0 || iBID == var.iBuildingID)
                {
                    if (iBTID == 0 || iBTID == var.iBuildingType)
                    {
                        // With iProductID 0, the first product of the building is used. Both
                        // branches break, so the search always stops at the first building that
                        // passes the ID and type filters, whether or not it is idle.
                        if (iProductID == 0)
                        {
                            if (result.iBID == 0)
                            {
                                result.iBID = var.iBuildingID;
                                result.iProductID = tempG.iProductList[0];
                            }
                            if ((int)var.mainState == 0)
                            {
                                result.iBID = var.iBuildingID;
                                result.iProductID = tempG.iProductList[0];
                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                        // With a concrete product ID, the building qualifies if any entry in its
                        // product list equals it. The first building that qualifies is the
                        // fallback, and an idle one (mainState 0) replaces it and stops the
                        // search.
                        bool havaFind = false;
                        foreach (int id in tempG.iProductList)
                        {
                            if (id == iProductID)
                            {
                                havaFind = true;
                            }
                        }
                        if (havaFind)
                        {
                            if (result.iBID == 0)
                            {
                                result.iBID = var.iBuildingID;
                                result.iProductID = iProductID;
                            }
                            if ((int)var.mainState == 0)
                            {
                                result.iBID = var.iBuildingID;
                                result.iProductID = iProductID;
                                break;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }
	//////////////////////////////////////////////////////////////////////////
	 ///<summary>
    /// 创建建建筑数据列表，提供界面初始化显示！
    ///</summary>
	public static void InitAllBuilding()
	{   
		// reset
		m_buildingDataList.Clear();

		// The table is emptied and rebuilt with a new BuildingDataInfo for each ID in
		// BuildingDefine.m_InitList. This must run before the server's building-info messages,
		// which only update existing entries.
		BuildingDataInfo temp = null; 
		foreach (int key in BuildingDefine.m_InitList)
		{
            temp = new BuildingDataInfo(key);
			m_buildingDataList.Add(key,temp);
		}
	}
	//////////////////////////////////////////////////////////////////////////
}
