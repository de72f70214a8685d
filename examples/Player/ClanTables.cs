// The Player's scene and prefab tables for arena, leaderboards, clan and the cross-server clan fight.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Program
{
    private static void FillClan()
    {
        // 排行榜的页签: LBTabButton 按名字 BtLevel 认出初始页, 点击时让所在窗口 (m_Window) 换到它的页 (m_Tab)
        foreach (WndLeaderboard.EActiveLeaderboard tab in Enum.GetValues(typeof(WndLeaderboard.EActiveLeaderboard)))
        {
            EngineLoop.AddPrefab("WndLeaderboard", "Bt" + tab, typeof(LBTabButton));
            EngineLoop.AddPrefab("WndLeaderboard", "Bt" + tab, Field(typeof(LBTabButton), "m_Tab", tab));
            EngineLoop.AddPrefab("WndLeaderboard", "Bt" + tab, Link(typeof(LBTabButton), "m_Window", "", typeof(WndLeaderboard)));
        }
        // 查看玩家: 六个装备格, 格名是装备位 (11~16, 同 MasterItem.slotEquip), ViewPlayerBaseInfo 按格名放装备
        EngineLoop.AddPrefab("WndMasterInfo", "ViewBase", Elements(typeof(ViewPlayerBaseInfo), "mSlotEquip", "ViewBase/11", "ViewBase/12", "ViewBase/13", "ViewBase/14", "ViewBase/15", "ViewBase/16"));
    }

    // 组件的字段指向预制件中另一物体 (targetPath, 空为根) 上的组件; 预制件设了它, 就没有为它补的空白子物体
    private static Action<GameObject> Link(Type type, string field, string targetPath, Type target)
    {
        return go =>
        {
            FieldInfo f = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Component blank = f.GetValue(go.GetComponent(type)) as Component;
            f.SetValue(go.GetComponent(type), Node(go, targetPath).GetComponent(target));
            if (blank != null && blank.name == field)
                UnityEngine.Object.DestroyImmediate(blank.gameObject);
        };
    }
}
