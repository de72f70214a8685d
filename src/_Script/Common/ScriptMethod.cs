/*
 * Declares the game's numeric formulas as static entry points into the native library
 * ScriptModule, reached through P/Invoke. The C# side holds no logic: each call passes its
 * arguments by value and hands back the native result unchanged. Callers pass grades, times, base
 * amounts and coefficients, and use the returned int or float as a cost, reward, rate or stat. The
 * library is loaded on the first call, so a missing library or export surfaces only then, as
 * DllNotFoundException or EntryPointNotFoundException.
 */
using UnityEngine;
using System.Runtime.InteropServices;
public class ScriptMethod
{
	/// <summary>
	/// No EntryPoint is given, so each function is bound by its C# method name, and renaming a
	/// method here breaks the binding.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_M_GetProductValue(int iBuildingGrade, float iGrow, int iBase, float iInterior);	//芋头产量计算
	/// <summary>
	/// Arguments are matched by position and type: int is a 32-bit signed value and float a 32-bit
	/// single, and both must agree with the native declaration.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_M_GetCityEventValue(int iMasterGrade, int iGrow, float iInterior);			//快速完成事件
	/// <summary>
	/// The result comes back as an int, so any handling of fractional amounts happens inside the
	/// native code.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_M_GetSpeedCost(int iTimeS, float iCostC);			//加速消耗的砖石
	[DllImport("ScriptModule")]
	public static extern int G_GetFightingExperience(int iExp, float fCoefficient);			//fighting experience
	[DllImport("ScriptModule")]
	public static extern int G_GetFightingFood(int iFood, float fCoefficient);			//fighting food
	[DllImport("ScriptModule")]
	public static extern int G_GetFightingGold(int iGold, float fCoefficient);			//fighting gold
	/// <summary>
	/// Of the neighbouring formulas, only this one takes two ints before the coefficient.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_GetFightingDiamod(int iCount, int iBase, float fCoefficient);			//fighting diamod
	[DllImport("ScriptModule")]
	public static extern int G_GetRaidsSpeedDiamod(int iSec, float fCoefficient);			//raids
	/// <summary>
	/// No calling convention is set, so the DllImport default applies on every platform the library
	/// is built for.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_GetPVPExperience(int iExp, int iGrade, float fCoefficient);			//PVP experience
	[DllImport("ScriptModule")]
	public static extern int G_GetPVPGold(int iGold, int iGrade, float fCoefficient);			//PVP gold
	[DllImport("ScriptModule")]
	public static extern int G_GetRankingGold(int iGold, int iGrade);			//ranking gold
	[DllImport("ScriptModule")]
	public static extern int G_GetRankingFood(int iFood, int iGrade);			//ranking food
	[DllImport("ScriptModule")]
	public static extern int G_GetItemStrengthenGold(int iGrade, float fCoefficient1, float fCoefficient2);			//equip stren gold
	[DllImport("ScriptModule")]
	public static extern int G_GetItemSell(int iGold, int iGrade, float fCoefficient1, float fCoefficient2);			//price of sellling equip
	[DllImport("ScriptModule")]
	public static extern int G_GetFightingScore(int iRound, int iRoundMax, float fPercentage);			//fighting score 
	[DllImport("ScriptModule")]
	public static extern int G_GetBuildUpgradeMasterXp(int iXp, float fCF);			//upgrade xp
	#region Small Base
	/// <summary>
	/// Swapping two int arguments such as iBase and iGrade still compiles, so the order here must
	/// follow the native signature.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_GetBuildProductGoldFood(int iBase, int iGrade, float fCF, float fProductFactor);			//small base product
	#endregion


	#region pet
	[DllImport("ScriptModule")]
	public static extern int G_GetProductSpeedDiamod(int iTime, float fCF);			//product speed use diamond
	[DllImport("ScriptModule")]
	public static extern int G_GetPetTrainSpeedDiamod(int iTime, float fCF);			//pet train speed use diamond
	[DllImport("ScriptModule")]
	public static extern int G_GetPetFeedFood(int iGrade);			//feed pet food
	[DllImport("ScriptModule")]
	public static extern int G_GetPetFeedXP(int iGrade);			//feed pet xp
	[DllImport("ScriptModule")]
	public static extern int G_GetPetFeedAdvancedXP(int iGrade);			//feed pet advanced xp
	/// <summary>
	/// The float comes before the int here, the reverse of most entries, and calls must keep that
	/// order.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_GetPetHungerRefreshDiamod(float cf,int hunger);			//刷新宠物饥饿度消耗

	[DllImport("ScriptModule")]
	public static extern int G_GetPetPropPropertyAdd(int iBaseGrow,int iQuantify,int iBase,int iGrade, float cf);			//宠物进阶增加的属性值
	[DllImport("ScriptModule")]
	public static extern int G_GetPetPropProperty(int iBaseGrow, int iQuantify, int iBase, int iGrade);				//计算宠物的某项属性值
	/// <summary>
	/// Returns a float, so the native export must return a 32-bit float too, or the value read back
	/// is wrong.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern float GetSkill3Probability(float fProbability1, float fProbability2,int iCostMp1,int iCostMp2);			//计算冰冻概率
	[DllImport("ScriptModule")]
	public static extern float GetSkill4Probability(float fProbability1, float fProbability2,int iCostMp1,int iCostMp2);			//计算沉默概率

	/// <summary>
	/// Takes sixteen arguments, eight ints then eight floats, passed in exactly this order.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int  G_GetFightingPower(int iHp,int iInitMp,int iAttack,int iDefence,int iStrength,int iAgility,int iIntellect,int iSpirit,
			float fHitRate,float fDodgeRate,float fCritRate,float fResilient,float fDmgIncPercent,float fDmgDecPercent,float fHPPersent,float fEquipPercent);	//计算战力


	/// <summary>
	/// The same list as the entry above without fEquipPercent, fifteen arguments, bound to a
	/// separate native export.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int  G_GetFightingFlagPower(int iHp,int iInitMp,int iAttack,int iDefence,int iStrength,int iAgility,int iIntellect,int iSpirit,
			float fHitRate,float fDodgeRate,float fCritRate,float fResilient,float fDmgIncPercent,float fDmgDecPercent,float fHPPersent);	//计算战力
	#endregion

	#region enchant


	/// <summary>
	/// This entry and the two other enchant upgrade costs share one signature, so the compiler
	/// cannot catch a call to the wrong one.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_CalcEnchantUpgradeCostTalent(int iGrade, float fCost1, float fCost2);			
	[DllImport("ScriptModule")]
	public static extern int G_CalcEnchantUpgradeCostGold(int iGrade, float fCost1, float fCost2);			
	[DllImport("ScriptModule")]
	public static extern int G_CalcEquipForgeCostGold(int iGold, float fGoldFactor, int iLevel);			
	[DllImport("ScriptModule")]
	public static extern int G_CalcEnchantUpgradeCostDiamond(int iGrade, float fCost1, float fCost2);			
	/// <summary>
	/// Unlike the other enchant entries, this one returns a float.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern float G_CalcEnchantAttrValue(int iGrade, float fBase, float fAdd);			//进阶属性增加值
	#endregion

	#region 工会动态

    //膜拜版，工会动态有关逻辑
    [DllImport("ScriptModule")]
    public static extern int G_GetWorshipRewardCost(int basis, int BuildGrade, float fcf);//获取当前建筑固定了基础和等级后，获得的请求次数

    /// <summary>
    /// Takes a float, an int and then a float; the two floats cannot be told apart by type at the
    /// call site.
    /// </summary>
    [DllImport("ScriptModule")]
    public static extern int G_GetEventFinishAward(float cf, int Grade, float fCoefficient);			//获取完成的悬赏的奖励
	#endregion

	#region 增加背包容量
    /// <summary>
    /// Both arguments are ints and are passed by position as A, then time.
    /// </summary>
    [DllImport("ScriptModule")]
    public static extern int G_CalcBagExpandCost(int A,int time); 		//获取背包扩充价格
	#endregion

	#region 清除冷却CD的消耗
    /// <summary>
    /// Takes two float coefficients first and the time in seconds last.
    /// </summary>
    [DllImport("ScriptModule")]
    public static extern int G_CalcClearCDCost(float A, float B, int sec);
	#endregion

	#region 装备打造时间计算
    /// <summary>
    /// Its only input is the level; the native side computes the whole result from it.
    /// </summary>
    [DllImport("ScriptModule")]
    public static extern int G_CalcSmithingCooldown(int iLevel); 		
	#endregion

	#region 善花工坊产量计算
	
	/// <summary>
	/// Takes five arguments in a mixed int and float order, which must match the native export
	/// exactly.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_GetSpotProduct(int iBase, int iMasterGrade,float fGradeF, float fTimeF, int iProductTime);				//工坊产善花
	
	#endregion
	
	#region 转盘抽奖
	
	/// <summary>
	/// All three arguments are ints, so their order is easy to mix up at the call site.
	/// </summary>
	[DllImport("ScriptModule")]
	public static extern int G_GetTurntableDraw(int iBase, int iCF, int iDrawTime);				//转盘抽奖消耗善花
	
	#endregion

    #region 小屋仓库计算
	/// <summary>
	/// Takes five arguments ending in a float, laid out like the small base product entry plus
	/// iMaxTime.
	/// </summary>
	[DllImport("ScriptModule")]
    public static extern int G_M_GetHouseStore(int iBase, float fCoefficient, int iMaxTime, int iBuidGrade, float fProductFactor);			//house store
    #endregion

	#region 附魔成功率
    /// <summary>
    /// Returns a float and takes the count of failures as its last argument.
    /// </summary>
    [DllImport("ScriptModule")]
    public static extern float G_CalcEnchantPersent(float fNormalPersent, float fAddPersent, int iFailCount); 		//获取附魔成功率
	#endregion
}
