/*
 * Declares byte-backed PVP progress states from 0 to 6 and PVP kinds, each with a Max one past the
 * last.
 */
using UnityEngine;

namespace JallaRa
{
	public enum EPVPState : byte
	{
		EPVPState_Init = 0,

		EPVPState_Invite = 1,

		EPVPState_Matching = 2,

		EPVPState_SelectMusic = 3,

		EPVPState_ToStart = 4,

		EPVPState_Gameing = 5,

		EPVPState_Reward = 6,

		EPVPState_Max = 7,
	}

	public enum EPVPType : byte
	{
		EPVPType_None = 0,

		EPVPType_Single = 1,

		EPVPType_Double = 2,

		EPVPType_Max = 3,
	}
}
