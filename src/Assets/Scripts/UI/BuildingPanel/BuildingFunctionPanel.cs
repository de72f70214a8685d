// 建筑功能面板：点击建好的空闲建筑时弹出，按建筑类型的功能表（BuildingDefine.GetTypeDefine().funList）列出功能按钮，点按钮打开对应界面（元素塔、传送门、造物主遗迹直接打开其界面）
using UnityEngine;

public class BuildingFunctionPanel : MasterWnd
{
    const string WIN_PATH = "BuildingPanel/BuildingFunctionPanel";
    const string BT_PATH = "DynamicPrefabs/BuildingPanel/BtFunction";

    public GameObject BtList;       // 功能按钮，按钮名为功能类型 E_BuildingFunctionType 的数值（引导按 BtList/<功能> 点击）
    public UILabel m_lbName;

    int m_iBuildingID;

    public static void Create(int iBuildingID)
    {
        // 元素塔、传送门、造物主遗迹点击即进入其界面 (引导: 点 106Yuanshuzhita 之后即是 TowerMainPanel, 点 107Zaowuzhuyiji 进入幻境)
        switch ((E_BuildingType)BuildingManager.GetBuildingData(iBuildingID).iBuildingType)
        {
            // These three types return before the window is created, so Init and the function list
            // never run for them.
            case E_BuildingType.元素塔:
                TowerMainPanel.Create();
                return;
            case E_BuildingType.传送门:
                ResourceScencePanel.Create();
                return;
            case E_BuildingType.造物主遗迹:
                ClanRelicView.ClickRelic();
                return;
        }
        // CreateNew gets no parameter; the building ID reaches the window through Init in the
        // creation callback.
        CreateNew(WIN_PATH, null, delegate(GameObject go)
        {
            BuildingFunctionPanel wnd = go.GetComponent<BuildingFunctionPanel>();
            wnd.Init(iBuildingID);
        });
    }

    void Init(int iBuildingID)
    {
        m_iBuildingID = iBuildingID;
        BuildingDataInfo bInfo = BuildingManager.GetBuildingData(iBuildingID);
        // E.g. a grade 3 building shows its name followed by " LV3".
        m_lbName.text = bInfo.strBuildingName + " LV" + bInfo.iBuildingGrade;

        // One button is added for each entry of the type's funList; duplicate entries give
        // duplicate buttons.
        foreach (E_BuildingFunctionType eFun in BuildingDefine.GetTypeDefine(bInfo.iBuildingType).funList)
        {
            // Copied into a loop-local so that each callback keeps its own function type.
            E_BuildingFunctionType eType = eFun;
            AssetBundleLoader.AddChild(BtList, BT_PATH, eType, delegate(GameObject go)
            {
                // The name carries the function number, which ClickFunction parses back; renaming
                // the button breaks its click.
                go.name = ((int)eType).ToString();
                // All buttons send to one handler, which tells them apart by name.
                GlobalMethod.RegistObjectMessage(go, gameObject, "ClickFunction", UIButtonMessage.Trigger.OnClick, true);
            });
        }
    }

    void ClickFunction(GameObject go)
    {
        // int.Parse throws if the name is not a number, so only buttons named in Init should call
        // this.
        E_BuildingFunctionType eType = (E_BuildingFunctionType)int.Parse(go.name);
        switch (eType)
        {
            case E_BuildingFunctionType.eUpgrade:           // 引导：BtList/11 之后点 BuildingUpgradePanel/btUpgrade; 驯龙场的是宠物场 (PetFieldPanel: 升级, 孵化, 训练, 喂养, 洗练)
                // The building type is looked up again at click time; for 驯龙场 the upgrade window
                // opens with the pet field prefab instead of the default one.
                if ((E_BuildingType)BuildingManager.GetBuildingData(m_iBuildingID).iBuildingType == E_BuildingType.驯龙场)
                    BuildingUpgradePanel.Create(m_iBuildingID, "BuildingPanel/PetFieldPanel");
                else
                    BuildingUpgradePanel.Create(m_iBuildingID);
                break;
            case E_BuildingFunctionType.eProductFood:       // 引导：BtList/<生产功能> 之后点 ProductList/<生产项>
            case E_BuildingFunctionType.eProductWood:
            case E_BuildingFunctionType.eProductOre:
            case E_BuildingFunctionType.eProductStone:
            case E_BuildingFunctionType.eProductGold:
            case E_BuildingFunctionType.ePetTrain:          // 驯龙场的生产即训练宠物 (工人状态 eTrainPet)
                // All production functions share one panel, which is given only the building ID.
                BuildingProductPanel.Create(m_iBuildingID);
                break;
            case E_BuildingFunctionType.ePetHatch:          // 引导：BtList/<驯龙场的生产功能> 之后点宠物蛋与孵化
                // Opens without the building ID, as do all the cases below except the upgrade and
                // production ones.
                PetHatchPanel.Create();
                break;
            case E_BuildingFunctionType.eCaveSearch:
                PetCavePanel.Create();
                break;
            case E_BuildingFunctionType.eSacrifice:         // 引导：BtList/19 之后点 Sacrifice/<祭祀>/...
                MasterWnd.Create("WndSacrificeMain");
                break;
            case E_BuildingFunctionType.eFight:             // 竞技场: BtPvp (在 NetControl 上) 打开 WndPvp
                // Goes through a message to the network handler object instead of opening a window
                // directly.
                HandleGameNetMessage.HInstance.SendMessage("ClickPvp");
                break;
            case E_BuildingFunctionType.eEntryShop:
                MasterWnd.Create("WndShop");
                break;
            case E_BuildingFunctionType.eTrainSoldier:      // 引导 GuideArmyTrain 直接开窗时开 WndArmyTrain
                MasterWnd.Create("WndArmyTrain");
                break;
            case E_BuildingFunctionType.eItemStrenght:      // 引导：BtList/21、BtList/22 之后在 WndSmithing 里操作
            case E_BuildingFunctionType.eItemWash:
                MasterWnd.Create("WndSmithing");
                break;
            case E_BuildingFunctionType.eItemInherit:       // 引导：BtList/23 之后在 WndInherit 里操作
                MasterWnd.Create("WndInherit");
                break;
            case E_BuildingFunctionType.eSeeCivili:
                CiviliPanel.Create();
                break;
            case E_BuildingFunctionType.eEnchat:
                MasterWnd.Create("WndEnchant");
                break;
            case E_BuildingFunctionType.eWorldBoss:
                WndWorldBossInfo.Create();
                break;
            // A function type with no case here only logs an error; the button does nothing else.
            default:
                Debug.LogError("error function type = " + eType);
                break;
        }
    }
}
