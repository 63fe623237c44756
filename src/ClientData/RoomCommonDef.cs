/*
 * Room size limits, player-label colour formats with matching effect colours, and a test for
 * flight movement. The format strings wrap the name as {0} inside a colour tag, and each comes
 * with an effect colour for that state.
 */
using Network;
using UnityEngine;

namespace ClientData
{
	public class RoomCommonDef
	{
		public const int MAX_ROOM_PLAYER = 4;
		public const int MAX_ROOM_AUDIENCE = 4;
		public const int MAX_MARRYROOM_PLAYER = 12;
		public const int MAX_PARTYROOM_PLAYER = 14;
		/// <summary>
		/// Audience positions in a wedding room start at index 4.
		/// </summary>
		public const int MARRYROOM_AUDIENCE_BEGINPOS = 4;

		public static string LblFormatOwner = "[fff600]{0}[-]";		//房主的颜色
		public static Color LblEffectOwne = Color.black;
		
		public static string LblColorFormatReady = "[00ff48]{0}[-]";				//准备的颜色
		public static Color  LblEffectReady = new Color(0, 0.34117648f, 0.05490196f);

		public static string LblColorFormatBusy = "[d9fffb]{0}[-]";					//游戏中观察
		public static Color LblEffectBusy = new Color(0.0f, 0.5176471f, 1.0f);
		
		public static string LblColorFormatUnReady = "[ff4141]{0}[-]";				//未准备
		public static Color LblEffectUnReady = new Color(0.22745098f, 0.0f, 0.0f);
		
		public static string LblColorFormatAudience = "[48a7ff]{0}[-]";				//围观的颜色
		public static Color LblEffectAudience = new Color(0.0f, 0.22745098f, 0.57254905f);

		public static bool IsFlightMoveType(RoomRoleMoveType moveType)
		{
			// True only for the three flight move types; every other move type counts as ground
			// movement.
			if(moveType == RoomRoleMoveType.DriveFlight || moveType == RoomRoleMoveType.Flight || moveType == RoomRoleMoveType.SpriteFlight)
			{
				return true;
			}
			
			return false;
		}
	}
}
