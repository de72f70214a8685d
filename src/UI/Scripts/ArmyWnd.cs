// 军队窗口的基类：记住当前选中的部队（ArmySlot 被点时经 ShowItemTip 传入），升级、进阶请求以之为准
using UnityEngine;

public class ArmyWnd : MasterWnd
{
    protected Army mArmy = null;
    public Army CurrentArmy
    {
        get { return mArmy; }
    }

    public override void ShowItemTip(object obj)
    {
        // Anything that is not an Army, including null, leaves the current selection unchanged.
        Army army = obj as Army;
        if (army != null)
        {
            mArmy = army;
        }
    }
}
