// The Player's scene and prefab tables for the shop, battle and dungeons: mall, black market, dungeon map, sweep, team dungeon, the town's fight events and region locks.
using UnityEngine;

public static partial class Program
{
    private static void FillShop()
    {
        // 主界面的商城按钮: OnButtonPrefabWindow 按名字 "Button - Mall" 打开 WndMall
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnMall", Name("Button - Mall"));
        // The message goes to the PanelUI object by its full path from the scene root, not to the
        // button.
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnMall", Message("OnButtonPrefabWindow", "Camera/Anchor/PanelUI"));
        // 商城 (WndMall 带 MasterMall): 分页的单选框 (MasterMall.OnActivate 按名字分类), 普通商品页先选中
        EngineLoop.AddPrefab("WndMall", "", typeof(MasterMall));
        // The order of the tabs fixes the order of ckTab; ckNormal comes first.
        RadioGroup("WndMall", typeof(MasterMall), "ckTab", "ckNormal", "ckLimited", "ckSpecial");
        // 城中 NPC 的父物体 (NPCRole.Born 找 "City/TownItem"): 黑市商人 ProfiteerModel 在此
        EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/TownItem");
        // 黑市 (WndBlack 带 BlackShop)
        EngineLoop.AddPrefab("WndBlack", "", typeof(BlackShop));
        // 商品格的预制件带普通的 MSlot: 放进窗口后 CreatePooled 才换上 ShopSlot (ShopSlot.Awake 要读父物体)
        EngineLoop.AddPrefab("ShopSlot", "", typeof(MSlot));
        // 购买按钮是图片按钮 (ShopSlot 按 GetComponentInChildren 找它, AddObj 用其图的图集与换肤)
        EngineLoop.AddPrefab("ShopSlot", "btnBuy", typeof(UIImageButton));
        // 主界面的副本按钮带 BtEntryDuplicate (点击打开副本地图)
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnDungeon", typeof(BtEntryDuplicate));
        // 副本地图 (PanelScenario 带 DuplicateScenario), 世界地图 (PanelWorldMap 带 DuplicateWorldMap)
        EngineLoop.AddPrefab("PanelScenario", "", typeof(DuplicateScenario));
        // 副本地图的背景层 (DuplicateScenario 按 "PanelScenario/Panel - BG" 查找, 敌人地图 EnemyMap 放在其下)
        EngineLoop.AddPrefab("PanelScenario", "Panel - BG");
        EngineLoop.AddPrefab("PanelWorldMap", "", typeof(DuplicateWorldMap));
        // 世界地图上的十个世界 (DuplicateWorldMap 按 "WorldScene/" + ID 查找, 点击以名字为世界 ID)
        for (int i = 0; i < 10; i++) EngineLoop.AddPrefab("PanelWorldMap", "WorldScene/" + i);
        // 关卡情报窗口的难度选择: 普通与精英两个按钮 (ChangeDifficulty 按按钮名选择), 其图与选中框, 刷新的是窗口本身
        EngineLoop.AddPrefab("WndEnemyInfo", "Difficulty", typeof(ChangeDifficulty));
        // In sprite and selectFrame, index 0 is Normal and index 1 is Hard; both lists keep that
        // order.
        EngineLoop.AddPrefab("WndEnemyInfo", "Difficulty", Elements(typeof(ChangeDifficulty), "sprite", "Difficulty/Normal/Sprite", "Difficulty/Hard/Sprite"));
        EngineLoop.AddPrefab("WndEnemyInfo", "Difficulty", Elements(typeof(ChangeDifficulty), "selectFrame", "Difficulty/Normal/Frame", "Difficulty/Hard/Frame"));
        // The empty path points at the WndEnemyInfo root, so the window refreshes itself.
        EngineLoop.AddPrefab("WndEnemyInfo", "Difficulty", Ref(typeof(ChangeDifficulty), "enemyInfo", ""));
        EngineLoop.AddPrefab("WndEnemyInfo", "", Ref(typeof(WndEnemyInfo), "difficultyHard", "Difficulty/Hard"));
        // 掉落的种类: 四个格子 (DropType 用第 2 个起的两个显示掉落物品的种类)
        EngineLoop.AddPrefab("WndEnemyInfo", "DropItem/DropType", Elements(typeof(DropType), "mGoItemType", "DropItem/DropType/0", "DropItem/DropType/1", "DropItem/DropType/2", "DropItem/DropType/3"));
        // 扫荡窗口: 次数的输入框带其文字, 奖励列表是 "Left - Tips/Frame" (DuplicateMessage 按此路径更新)
        EngineLoop.AddPrefab("WndTrusteeship", "mInputNum", Ref(typeof(UIInput), "label", "mInputNum/Label"));
        EngineLoop.AddPrefab("WndTrusteeship", "Left - Tips/Frame", typeof(RewardList));
        // This is the same node that is given RewardList above.
        EngineLoop.AddPrefab("WndTrusteeship", "", Ref(typeof(WndTrusteeship), "mRewardList", "Left - Tips/Frame"));
        // 主界面的组队副本按钮带 btTeamDuplicate (点击打开组队副本)
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnTeamDuplicate", typeof(btTeamDuplicate));
        // 创建房间选场景的窗口 PanelTeamMap 带 WndTeamMap (TeamDuplicateMessage 按此类找它), 场景列表在 SceneList 下
        EngineLoop.AddPrefab("PanelTeamMap", "", typeof(WndTeamMap));
        EngineLoop.AddPrefab("PanelTeamMap", "", Ref(typeof(WndTeamMap), "mGoSceneList", "SceneList"));
        // 一个组队场景 (SceneList 带 TeamSceneList): 普通与精英两个难度按钮, 名字是难度 (ButtonDifficulty 读名字)
        EngineLoop.AddPrefab("SceneList", "", typeof(TeamSceneList));
        // The index equals the button name: 0 is normal and 1 is elite.
        EngineLoop.AddPrefab("SceneList", "", Elements(typeof(TeamSceneList), "mButtonDifficulty", "Difficulty/0", "Difficulty/1"));
        // 组队房间: 掉落种类的四个格子, 三个队员格 (TeamUserSlot)
        EngineLoop.AddPrefab("WndTeamRoom", "mRoomInfo/mDropList", Elements(typeof(DropType), "mGoItemType", "mRoomInfo/mDropList/0", "mRoomInfo/mDropList/1", "mRoomInfo/mDropList/2", "mRoomInfo/mDropList/3"));
        // Seats 0 to 2 follow the order User0, User1, User2.
        EngineLoop.AddPrefab("WndTeamRoom", "", Elements(typeof(WndTeamRoom), "mUserInfoList", "User0", "User1", "User2"));
        // 城中的战斗事件: 三个格子带 BattleEventUnit (BattleEventManager 按 "BattleEventManager/Slot1".."Slot3" 查找)
        for (int i = 1; i <= 3; i++)
            EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/BattleEventManager/Slot" + i, typeof(BattleEventUnit));
        // 城镇的区域锁: MapLock 与三块锁住的区域 (LockItem 带区域 ID); 解锁的选择框 BuyRegion 带 SelectBox
        EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/MapLock", typeof(MapLock));
        for (int i = 1; i <= 3; i++)
            EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/MapLock/Lock" + i, typeof(LockItem));
        for (int i = 1; i <= 3; i++)
            EngineLoop.AddScene("Town", ANCHOR + "PanelGame/City/MapLock/Lock" + i, Field(typeof(LockItem), "m_iLockID", i));
        EngineLoop.AddPrefab("BuyRegion", "", typeof(SelectBox));
    }
}
