/*
 * Declares the byte-backed rank kinds, the rank detail scopes and a guess bet result set.
 */
using UnityEngine;

namespace JallaRa
{
	#region 榜单数据

	public enum ERankType : byte
	{
		None = 0,

		ERankDataType_Gem = 1,

		ERankDataType_Exp = 2,

		ERankDataType_Popularity = 3,

		ERankDataType_Wealth = 4,

		ERankDataType_BigHorn = 5,

		ERankDataType_VIP = 6,

		ERankDataType_Lover = 7,

		ERankDataType_Home = 8,

		ERankDataType_Master = 9,

		ERankType_Clothagnificence = 10,

		ERankType_Collection = 11,

		ERankDataType_DancePartySingleRole = 12,

		ERankDataType_DancePartySingleMusic = 13,

		ERankDataType_LuckyFirework = 14,	//幸运福袋
    ERankDataType_GuessBetGem = 15,//竞猜活动		
    /// <summary>
    /// Max is 16, but RANK_DIA, PK and HoldTime follow at 17 to 19, so a loop bounded by Max leaves
    /// them out.
    /// </summary>
    ERankDataType_Max = 16,
    RANK_DIA = 17,
    ERankDataType_PK = 18,
    ERankDataType_HoldTime = 19,
	}

	public enum ERankDetailType
	{
		ERankDetailType_CurrentWeek = 0,

		ERankDetailType_Global = 1,

		ERankDetailType_Max = 2,
	}

	/// <summary>
	/// Values start at 1, so a zero-initialized result matches no member.
	/// </summary>
	internal enum EGuessBetResult
	{
		EGuessBetResult_TuanZi = 1,

		EGuessBetResult_Draw = 2,

		EGuessBetResult_SongZi = 3,

		EGuessBetResult_Max = 4,
	}

	#endregion

	#region 交友婚姻数据
	#endregion
}
