using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Direction tells the tween whether it should play forward (from beginning to end) or in reverse.
    /// Using 'Toggle' implies that the tween's current state will decide the direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// The sign gives the play direction; Toggle is zero because the tween's current state
        /// decides it.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Whether offscreen widgets/panels will be disabled, or their values reset to beginning.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Signs mirror Direction: -1 disables after a reverse play, 1 after a forward play.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }


    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
    }
}

internal enum ValidateError
{
    /// <summary>
    /// ValidateLost is zero, so a default-initialised value reads as lost, not finished.
    /// </summary>
    ValidateLost = 0,
    ValidateFinish = 1
};

/// <summary>
/// 工人信息结构体（供HomeCityData使用）
/// </summary>
public struct WorkerInfo
{
    public E_WorkerMainState mainState;
    public E_WorkerSubState subState;

    /// <summary>
    /// 事件 ID
    /// </summary>
    public int iEventID;

    public int iAwardID;

    /// <summary>
    /// 当前执行的事件列表 ID
    /// </summary>
    public int iEventIndex;

    public BuildingModel building;

    public E_WorkerType eWorkerType;

    public string strEventIcon;

    /// <summary>
    /// 本地临时ID
    /// </summary>
    public int iLocalID;

    /// <summary>
    /// 旧的状态，工人从此状态进入下一个状态
    /// </summary>
    public E_WorkerMainState oldMainState;
}

/// <summary>
/// 工人任务的结构体
/// </summary>
public struct WorkerTaskNode
{
    //建筑的ID
    public int iBuildingID;
    //前往派遣的地点
    public E_GoToWorkType eType;
    //工人派遣后的状态
    public E_WorkerMainState eState;
}

/// <summary>
/// 世界BOSS活动状态
/// </summary>
public enum WorldBossActivityState
{
    /// <summary>
    /// Open is the zero value, so an unassigned state reads as Open.
    /// </summary>
    Open,
    /// <summary>
    /// 倒计时还没到真正开启的时间
    /// </summary>
    Waiting,
    Close
}

/// <summary>
/// 世界BOSS宝箱状态
/// </summary>
public enum WorldBossRewardType
{
    //排行榜宝箱
    Ranking = 1,
    //击杀世界Boss
    LastStraw = 3,
    //参与世界Boss宝箱
    Join = 2
}
