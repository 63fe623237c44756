/*
 * Pairs a role id with a player index.
 */
using JallaRa;
using Object = UnityEngine.Object;

namespace ClientData
{
	public class PosStateInfo
	{
		public uint roleId;
		public byte playerIndex;
	}

}
