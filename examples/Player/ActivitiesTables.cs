// The Player's scene and prefab tables for resource grab, element tower, world boss and the activities.
using UnityEngine;

public static partial class Program
{
    private static void FillActivities()
    {
        // 活动: 主界面的活动按钮 (MainUI.ClickActivity 在 Start 中没有注册, 由按钮的消息调用) 打开活动列表
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/btnActivity", Message("ClickActivity", "Camera/Anchor/PanelUI"));
        // 主界面上的活动按钮条: 点击时展开各类活动的按钮 (ActivityButton), MainUI 收起主界面时收起它
        EngineLoop.AddScene("Town", ANCHOR + "PanelUI/ActivityButtonList", typeof(ActivityButtonList));
        // 转盘: 奖品格依次闪动 (PrizesTurntable 的格子, 一格一件奖品)
        string[] plaids = new string[LotteryActivitiesPanel.SLOT_SIZE];
        for (int i = 0; i < plaids.Length; i++)
            plaids[i] = "m_turntable/" + i;
        EngineLoop.AddPrefab("LotteryActivitiesPanel", "m_turntable", Elements(typeof(PrizesTurntable), "m_plaids", plaids));
        // 转盘的摇杆: 球 (Rocker/Ball) 上的按钮 BtRocker 被拖动时带着球 (NGUI 的 UIDragObject, 只在竖直方向), 放开时球已过摇杆的中间
        // (BtRocker 的 m_midPosition, 在球的静止处之下 125) 就抽奖; 摇杆的底端在中间之下同样远 (BtRocker 让摇杆以中间翻转)
        EngineLoop.AddPrefab("LotteryActivitiesPanel", "Rocker/Ball/BtRocker", typeof(BtRocker), typeof(UIDragObject));
        EngineLoop.AddPrefab("LotteryActivitiesPanel", "Rocker/Ball/BtRocker", Ref(typeof(UIDragObject), "target", "Rocker/Ball"));
        EngineLoop.AddPrefab("LotteryActivitiesPanel", "Rocker/Ball/BtRocker", Field(typeof(UIDragObject), "scale", new Vector3(0f, 1f, 0f)));
        EngineLoop.AddPrefab("LotteryActivitiesPanel", "Rocker/Foot", Field(typeof(Transform), "localPosition", new Vector3(0f, -250f, 0f)));
        // 龙珠: 集齐七颗后可许的两种愿 (各带其龙珠表的编号, 同 PanelDragonBallInfo 列出的 101, 102)
        EngineLoop.AddPrefab("WndDragonBall", "", Elements(typeof(WndDragonBall), "wishingBallSlots", "Wish1", "Wish2"));
        EngineLoop.AddPrefab("WndDragonBall", "Wish1", Field(typeof(WishingBallSlot), "index", 101));
        EngineLoop.AddPrefab("WndDragonBall", "Wish2", Field(typeof(WishingBallSlot), "index", 102));
        // 资源区的场景: 十个资源点, 各自的产量条与战队名在其子物体中 (SpotItem 按需隐藏它们的父物体)
        for (int i = 0; i < 10; i++)
        {
            EngineLoop.AddPrefab("ResourceScencePanel", "m_spotItemList" + i, Ref(typeof(SpotItem), "m_goldSlider", "m_spotItemList" + i + "/Product/m_goldSlider"));
            EngineLoop.AddPrefab("ResourceScencePanel", "m_spotItemList" + i, Ref(typeof(SpotItem), "m_lbTeamName", "m_spotItemList" + i + "/Team/m_lbTeamName"));
        }
        // 资源点的窗口: 占领时间在生产信息中, 保护时间有自己的父物体 (ResourceSpotPanel 按需隐藏它们的父物体)
        EngineLoop.AddPrefab("ResourceSpotPanel", "", Ref(typeof(ResourceSpotPanel), "m_occupyTime", "Product/m_occupyTime"));
        EngineLoop.AddPrefab("ResourceSpotPanel", "", Ref(typeof(ResourceSpotPanel), "m_protectTime", "Protect/m_protectTime"));
        // 世界 BOSS: 三种激励 (普通, 钻石, 道具) 各自的花费图标
        EngineLoop.AddPrefab("WndWorldBossBattle", "", Elements(typeof(WndWorldBossBattle), "encourageIcon", "btEncourageNormal/Cost", "btEncourageDiamond/Cost", "btEncourageProp/Cost"));
        // 世界 BOSS 的战斗结果: 返回城镇的按钮 (BtBackToDuplicate 对此类战斗回城)
        EngineLoop.AddPrefab("WndBossBattleResult", "btBack", typeof(BtBackToDuplicate));
        // 奖励窗口: 推送的礼物 (补偿) 一页 (MainUI.OnButtonReward 打开 WndRewardPush)
        EngineLoop.AddPrefab("WndRewardPush", "", typeof(RewardPushWnd));
        // 礼物格的底图 (Unit.Enable 按它的精灵名找领取前后的样子)
        EngineLoop.AddPrefab("WndRewardPush", "slotReward/Bg", Field(typeof(UISprite), "mSpriteName", "win_beibaoge"));
    }
}
