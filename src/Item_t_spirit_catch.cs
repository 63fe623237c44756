using System;
using UnityEngine;
using Common;

/// <summary>
/// Catch-battle rows; most tuning values are strings that the caller parses.
/// </summary>
[Serializable]
public class Item_t_spirit_catch
{
	///<summary>
	///id
	///</summary>
	public uint f_CatchID;

	///<summary>
	///1星评价随机起始星级
	///</summary>
	public string f_RandomStarWeight;

	///<summary>
	///1星评价完美占比
	///</summary>
	public string f_1StarPerfectProportion;

	///<summary>
	///1星评价评级分数区间
	///</summary>
	public string f_1StarScoreProportion;

	///<summary>
	///1星评价条连接数判断
	///</summary>
	public string f_1StarComboProportion;

	///<summary>
	///挑战转盘满调所需的伤害
	///</summary>
	public string f_TurntableWeight;

	///<summary>
	///御灵血量	int 整型
	///</summary>
	public uint f_DekaronHP;

	///<summary>
	///基础动画伤害
	///</summary>
	public string f_BasicsDamage;

	///<summary>
	///特定动画伤害
	///</summary>
	public string f_DetermineDamage;

	///<summary>
	///达成连续动画伤害系数后伤害
	///</summary>
	public string f_ContinuityPerfectDamage;

	///<summary>
	///暴击伤害加成
	///</summary>
	public uint f_CritCoefficient;

	///<summary>
	///暴击几率
	///</summary>
	public uint f_CritProbability;

	///<summary>
	///基础动画伤害系数
	///</summary>
	public uint f_BasicsDefense;

	///<summary>
	///特定动画伤害系数
	///</summary>
	public string f_DetermineDefense;

	///<summary>
	///基础动画伤害系数 连续动画伤害系数前后加
	///</summary>
	public string f_ContinuityPerfectDefense;

	///<summary>
	///基础动画恢复生命
	///</summary>
	public string f_BasicsRecovery;

	///<summary>
	///特定动画恢复生命回复生命
	///</summary>
	public string f_DetermineRecovery;

	///<summary>
	///达成连续动画恢复生命
	///</summary>
	public string f_ContinuityPerfectRecovery;

	///<summary>
	///特定动画数组   用分号或者空格分开
	///</summary>
	public string f_WitchDetermine;

	///<summary>
	///技能动画时常增加
	///</summary>
	public string f_SkillWitch;

	///<summary>
	///评级动画暂停时长
	///</summary>
	public string f_RankingWitch;

	///<summary>
	///匀速移动平均速度
	///</summary>
	public uint f_AverageVelocity;

	///<summary>
	///变速移动速度值
	///</summary>
	public string f_VariableSpeedValue;

	///<summary>
	///变速移动移动时间
	///</summary>
	public string f_VariableSpeedTime;

	///<summary>
	///变速几个关键点
	///</summary>
	public string f_VariableSpeedPoint;

	///<summary>
	///幻补充时常
	///</summary>
	public string f_CatchWitch;
}
