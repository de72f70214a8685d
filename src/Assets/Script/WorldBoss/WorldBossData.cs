/*
 * Holds the client-side world boss state that the boss windows share through
 * PlayerData.GlobalData. That state covers activity flags, the encourage count, join states, the
 * current boss info and four countdown timers. TimeCount stores a duration together with the
 * Time.time at which it was set and derives the remaining seconds from these two values, so it
 * needs no per-frame updates.
 */
using UnityEngine;
using System;

/// <summary>
/// 计时器
/// </summary>
public class TimeCount
{
    public float sysTime;
    public long remaingTime;

    /// <summary>
    /// True once the stored duration has passed since sysTime.
    /// </summary>
    public bool IsTimeUp()
    {
        if (remaingTime + sysTime - Time.time > 0) return false;
        return true;
    }

    /// <summary>
    /// 设置计时时间
    /// </summary>
    /// <param name="time"></param>
    public void SetRemaingTime(long time)
    {
        remaingTime = time;
        sysTime = Time.time;
    }

    /// <summary>
    /// True whenever a positive duration is stored, however much time has passed since it was set.
    /// </summary>
    public bool IsCount()
    {
        if (remaingTime > 0)
            return true;
        return false;
    }
    /// <summary>
    /// 获取剩余时间
    /// </summary>
    /// <returns></returns>
    public float GetRemaingTime()
    {
        // For example, 60 set at Time.time 100 leaves 30 at time 130 and is clamped to 0 from time
        // 160 on.
        float time = remaingTime + sysTime - Time.time;
        if (time < 0f)
            time = 0;
        return time;
    }
}

public class WorldBossData 
{
    public bool isActivityOpen = false;
    public int iActivityID = 0;
    public int bossHPmax = 0;
    public int bossGrade = 0;          //预热活动进入提示
    public int iEncourageCount = 0;     //激励次数
    public bool bPopupRewardWnd = false;
    public bool bBosInfoInit = false;
    public bool bJoniInit = false;      //入场初始化
    public bool bReOpenBattleInterface = false;
    public bool bBuffer = false;        //是否buffer
    public bool bActivityExit = false;  //活动是否推出（有过报名）
    public TimeCount sustainedTime = new TimeCount();
    public TimeCount startTime = new TimeCount();
    public WorldBossActivityState activityStae = WorldBossActivityState.Waiting;
    public TimeCount encourageTime = new TimeCount();
    public TimeCount reviveTime = new TimeCount();
    public CMD_G_WorldBossCurrInfo curBossInfo = new CMD_G_WorldBossCurrInfo();
    public bool bRewardGet = true;
    public CMD_G_WorldBossActiveReward reward = new CMD_G_WorldBossActiveReward();
    public CMD_G_BuffData buffData = new CMD_G_BuffData();
    public XMap<int,ValueType> joinStateMap = new XMap<int, ValueType>();

    /// <summary>
    /// Replaces the cooldown and revive timers with new zeroed ones, so IsCount returns false for
    /// both.
    /// </summary>
    public void ActivityClose()
    {
        isActivityOpen = false;
        iEncourageCount = 0;
        encourageTime = new TimeCount();
        reviveTime = new TimeCount();
    }

    public bool IsBossDead()
    {
        return curBossInfo.iHP <= 0 ? true : false;
    }

    public bool IsJoin(int iActID)
    {

        // Stored values are boxed bools, and an id that was never recorded counts as not joined.
        if (joinStateMap.ContainsKey(iActID))
            return (bool)joinStateMap[iActID];
        return false;
    }

    /// <summary>
    /// The courage value for the current encourage count, read from the effect config.
    /// </summary>
    public int iCourage
    {
        get
        {
            G_BossActEffect boss = new G_BossActEffect();
            WorldBossStruct.GetBossActEffect(iEncourageCount, ref boss);
            return boss.iCourage;
        }
    }
}
