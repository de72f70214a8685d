// The Player's scene and prefab tables for the town's buildings: the Town scene's buildings and city objects, the building windows.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillTown()
    {
        // 城镇地图 (CityMap.Awake 建地图, 建筑与工人按其节点定位) 与工人 (WorkerMain: 按登录数据派出工人) 是城镇场景的组件
        EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City", typeof(CityMap), typeof(WorkerMain));
        // 城镇的建筑: BuildingList/<建筑ID><皮肤名> (引导按此点击, 如 1Tuteng, 8Binying, 13Jinjichang), 皮肤名见 BuildingDefine;
        // 城镇地图上有节点的建筑 (CityMap.m_nodeDatas) 才在城中
        Building("1Tuteng", E_BuildingID.图腾);
        Building("2Minju", E_BuildingID.民居1);
        Building("6Nongtian", E_BuildingID.农田);
        Building("7Taojinchang", E_BuildingID.淘金场);
        Building("8Binying", E_BuildingID.兵营);
        Building("10Dongxue", E_BuildingID.洞穴);
        Building("11Xunlongchang", E_BuildingID.驯龙场);
        Building("12Tiejiangpu", E_BuildingID.铁匠铺);
        Building("13Jinjichang", E_BuildingID.竞技场);
        Building("14Jishi", E_BuildingID.集市);
        Building("15Minju", E_BuildingID.民居2);
        Building("16Nongtian", E_BuildingID.农田2);
        Building("17Taojinchang", E_BuildingID.淘金场2);
        Building("18Minju", E_BuildingID.民居3);
        Building("19Nongtian", E_BuildingID.农田3);
        Building("20Taojinchang", E_BuildingID.淘金场3);
        Building("21Minju", E_BuildingID.民居4);
        Building("22Nongtian", E_BuildingID.农田4);
        Building("104Ziyuanchang", E_BuildingID.资源场);
        Building("105Chuansongmen", E_BuildingID.传送门);
        Building("106Yuanshuzhita", E_BuildingID.元素塔);
        Building("107Zaowuzhuyiji", E_BuildingID.造物主遗迹);
        Building("108Fumoshendian", E_BuildingID.附魔神殿);
        // 工人的预制件 (Worker.CreateWorker 载入 WorkerModel, 按 Worker 取用)
        EngineLoop.AddPrefab("WorkerModel", "", typeof(Worker));
        // 兵营的训练 (BuildingFunctionPanel 的 eTrainSoldier 打开 WndArmyTrain): ArmyTrainWnd
        EngineLoop.AddPrefab("WndArmyTrain", "", typeof(ArmyTrainWnd));
        // 集市的商店 (BuildingFunctionPanel 的 eEntryShop 打开 WndShop): 城中商店 MasterShop, 同 WndMall 之于 MasterMall; 预制件设其类型为普通商店
        EngineLoop.AddPrefab("WndShop", "", typeof(MasterShop));
        EngineLoop.AddPrefab("WndShop", "", Field(typeof(ShopWnd), "Type", ShopWnd.ShopType.Normal));
        // 升级界面的花费在一个父物体下 (无下一级时 BuildingUpgradePanel 隐藏按钮与花费的父物体), 驯龙场的升级界面宠物场的也是
        foreach (string panel in new string[] { "BuildingUpgradePanel", "PetFieldPanel" })
            EngineLoop.AddPrefab(panel, "", Under(typeof(BuildingUpgradePanel), "m_cost", "Cost"));
    }

    // 一座建筑: 带 BuildingModel, 其 m_iBuildingID 由场景设定
    private static void Building(string name, E_BuildingID id)
    {
        string path = ANCHOR + "PanelGame/City/BuildingList/" + name;
        EngineLoop.AddScene("Town", path, typeof(BuildingModel));
        EngineLoop.AddScene("Town", path, Field(typeof(BuildingModel), "m_iBuildingID", id));
    }

    // 数组字段的各元素在同一个父物体下
    private static Action<GameObject> Under(Type type, string field, string parent)
    {
        return go =>
        {
            foreach (Component c in (Array)type.GetField(field).GetValue(go.GetComponent(type)))
                c.transform.parent = Node(go, parent).transform;
        };
    }
}
