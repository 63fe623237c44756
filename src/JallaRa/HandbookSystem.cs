/*
 * Declares two handbook state sets with the same three values, 0 to 2; the first is byte-backed
 * and the second is int-backed.
 */
using UnityEngine;
using Cinemachine;

namespace JallaRa
{
	#region 蛋球图鉴

	public enum EHandlbookState : byte
	{
		EHandbookState_Init = 0,

		EHandbookState_Finished = 1,

		EHandbookState_Rewarded = 2,
	}

	#endregion

	#region 魔法宝宝图鉴

	public enum EBabyHandbookState
	{
		EBabyHandbookState_Init = 0,

		EBabyHandbookState_Finished = 1,

		EBabyHandbookState_Rewarded = 2,
	}

	#endregion

	#region 幻星图鉴

	#endregion
}
