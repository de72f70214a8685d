// 战斗技能表现用的常量: 攻击目标标记(CMD_G_FightingSave.cbTarget)、位移方式、子弹轨迹、特效编号

/// <summary>
/// cbTarget 每一位的含义, 与服务器的 CMD_BATTLE.TargetType 同一套标记位
/// </summary>
public class SkillTarget
{
    public const int Screen = (int)(CMD_BATTLE.TargetType.Heal | CMD_BATTLE.TargetType.Damage); //被技能选中(治疗或攻击), 用于计算出招位移的目标
    public const int Affect = (int)CMD_BATTLE.TargetType.Damage;           //被攻击, 子弹飞向的目标
    public const int Crit = (int)CMD_BATTLE.TargetType.Critical;           //暴击
    public const int MP_Add = (int)CMD_BATTLE.TargetType.SkillAffect1;     //技能效果1 (m_SkillAffect[0])
    public const int MP_Reduce = (int)CMD_BATTLE.TargetType.SkillAffect2;  //技能效果2 (m_SkillAffect[1])
    public const int HP_Reduce = (int)CMD_BATTLE.TargetType.SkillAffect3;  //技能效果3 (m_SkillAffect[2])
    public const int Combo = (int)CMD_BATTLE.TargetType.SkillAffect4;      //技能效果4 (m_SkillAffect[3])
}

/// <summary>
/// G_SkillMain.iMovement: 0 原位出招, 1 默认连招, 2 隐身连招
/// </summary>
public enum SkillMove
{
    Stealth = 2,    //隐身连招
}

/// <summary>
/// G_SkillMain.iBulletOrbit: 子弹资源编号, 0 为没有子弹(与表里其它特效编号一样 0 为无)
/// </summary>
public enum NullOrbit
{
    NoBullet = 0,
}

/// <summary>
/// 战斗里程序直接使用的技能特效(DynamicPrefabs/SkillEffects/sk_编号)
/// </summary>
public class SkillEffect
{
    //编号没有在代码或表里定出, 按顺序从 1 排(0 为无特效)
    public enum EffectName
    {
        Combo = 1,                      //连招
        FullMpLoopEffect,               //满能量循环特效
        HeraldryEffect_Light,           //光纹章
        HeraldryEffect_Dark,            //暗纹章
        HeraldryEffect_LightAndDark,    //光暗纹章
        HeraldryDeadEffect_Light,       //光纹章死亡
        HeraldryDeadEffect_Dark,        //暗纹章死亡
    }
}
