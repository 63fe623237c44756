/*
 * Shared constants for the aquarium screens: string names that the aquarium UI code uses to look
 * up textures and assets, plus two static tuning values read by other classes.
 */
using UnityEngine;



namespace Modules.UI
{
    public class AquariumDef
    {
        public const string stone = "item_aquarium_fivecolorstone";
        public const string MainBG = "bg_aquarium";
        public const string fishmeat = "item_aquarium_fishmeat";
        public const string shell = "item_aquarium_shell";
        public const string dataBG = "bg_aquarium_data";
        public const string bg_mask = "bg_mask";
        public const string foodIcon = "item_fish_food";

        public const string commonBG = "idol_road_popwnd";
        public const string conmonBG_All = "BG_Common";
        public const string otherAquariumBottomTex = "bg_aquarium_mask";
        public const string fishingResSuccessTex = "fishingsuccess";
        public const string FishingFaildNPC = "FishingFaildNPC";


        /// <summary>
        /// Captured once, when the class is first initialised, as width divided by height;
        /// multiplying by 1f forces float division. For example, 1920x1080 gives about 1.778.
        /// </summary>
        public static float screenRate = Screen.width * 1f / Screen.height;
        public static float fishOutTime = 8f;

    }
}
