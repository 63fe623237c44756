/*
 * Tag strings compared against GameObject tags. They are static fields rather than constants, so
 * they can be reassigned at runtime, and each must match a tag defined in the project. SelfSpirit
 * holds the text SelfSprite.
 */
using UnityEngine;

namespace Common
{
	public class TagName
	{
        public static string SelfSpirit = "SelfSprite";
        public static string SelfBaby = "SelfBaby";
        public static string XiaoLu = "xiaolu";
        public static string Cat = "Cat";
        public static string ChairName = "Chair";
		public static string NPC = "NPC";
		public static string Firework = "Firework";
		public static string Obstacles = "Obstacles";
		public static string GALSAVANBtn = "GALSAVANBtn";

        public static string HomeLand = "HomeLand";
        public static string HomeSpirit = "HomeSpirit";
        public static string HomePet = "HomePet";
        public static string Model = "Model";
        public static string Shark = "Shark";
	}
}
