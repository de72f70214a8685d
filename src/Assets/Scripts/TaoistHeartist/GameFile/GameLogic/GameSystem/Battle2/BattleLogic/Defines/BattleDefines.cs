/*
 * Holds battle presentation tuning constants: float waits and display times, and int effect ids
 * and animation frame counts.
 */
using UnityEngine;

public class BattleDefines
{
    //战场开始等待时间
    public const float BATTLE_START_WAIT_TIME = 1.0f;
    //战场开始停留时间
    public const float BATTLE_START_STAGE_TIME = 1.0f;
    //BOSS战开始FX
    public const int FULL_MP_FX_ID = 3004;
    //连击数FX
    public const int COMBO_FX_ID = 4;
    //连击字样停留时间
    public const float COMBO_TEXT_TIME = 2.0f;
    //大招字样进入/离开时间
    public const float SKILL_TEXT_START_TIME = 0.2f;
    /// <summary>
    /// Shares the comment above with SKILL_TEXT_START_TIME: that value is for the text entering,
    /// this one for it leaving.
    /// </summary>
    public const float SKILL_TEXT_END_TIME = 1.0f;
    //默认播放角色动画的帧数
    public const int UNIT_FPS = 11;
    //默认播放特效动画的帧数
    public const int FX_FPS = 11;
    //技能图片放大动画帧数
    public const int SKILL_ICON_FPS = 5;
    //伤害信息停留时间 
    public const float HIT_INFO_TIME = 0.5f;
    //暴击伤害起始大小
    public const float CRITICAL_HIT_INFO_SIZE = 2.0f;
    //暴击伤害缩放时间
    public const float CRITICAL_HIT_INFO_INCREASE_TIME = 2.0f;
    //结果界面播放时间
    public const float RESULT_WND_ANI_TIME = 0.5f;
}
