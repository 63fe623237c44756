using UnityEngine;

namespace Common
{
	/// <summary>
	/// Layers of the Unity project that the game puts objects on by code (see TagName for the
	/// tags).
	/// </summary>
	public class GameLayer
	{
		public static int NPC = LayerMask.NameToLayer("NPC");
	}
}
