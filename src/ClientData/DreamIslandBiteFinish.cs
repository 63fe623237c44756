/*
 * A plain data holder for a role id, a bite flag and a count.
 */
namespace ClientData
{
	public class DreamIslandBiteFinish
	{
		public uint roleID;
		public bool isBit;
		public int count;
	}
}
