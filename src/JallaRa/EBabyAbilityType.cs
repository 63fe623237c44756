/*
 * Declares the baby ability kinds, with Default at 0 and Max at 4, one past the last kind.
 */
using UnityEngine;

namespace JallaRa
{
	#region 蛋球图鉴

	#endregion

	#region 魔法宝宝图鉴

	public enum EBabyAbilityType
	{
		EBabyAbilityType_Default = 0,

		EBabyAbilityType_Language = 1,

		EBabyAbilityType_Motion = 2,

		EBabyAbilityType_DIY = 3,

		EBabyAbilityType_Max = 4,
	}

	#endregion

	#region 幻星图鉴

	#endregion
}
