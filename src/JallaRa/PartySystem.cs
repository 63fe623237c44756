/*
 * Declares party list filters, team states and dance team states, plus byte-backed party access
 * kinds.
 */
using UnityEngine;

namespace JallaRa
{
	#region 派对

	public enum EDancePartyType
	{
		EDancePartyType_Friend = 0,

		EDancePartyType_Idle = 1,

		EDancePartyType_All = 2,
	}

	public enum EDancePartyTeamState
	{
		EDancePartyTeamState_None = 0,

		EDancePartyTeamState_Ready = 1,

		EDancePartyTeamState_Enter = 2,

		/// <summary>
		/// In these sets All takes the highest value, 3 here and 5 for dance team states, rather
		/// than 0.
		/// </summary>
		EDancePartyTeamState_All = 3,
	}

	public enum EDancePartyDanceTeamState
	{
		EDancePartyDanceTeamState_None = 0,

		EDancePartyDanceTeamState_NoSelect = 1,

		EDancePartyDanceTeamState_Selected = 2,

		EDancePartyDanceTeamState_Dance = 3,

		EDancePartyDanceTeamState_End = 4,

		EDancePartyDanceTeamState_All = 5,
	}

	#endregion

	#region bd
	public enum EPartyAccessType : byte
	{
		EPartyAccessType_None = 0,

		EPartyAccessType_Friend = 1,

		EPartyAccessType_Group = 2,

		EPartyAccessType_Max = 3,
	}
	#endregion
}
