/*
 * Maps a mall currency type to the sprite name used for its icon, and keeps two shared star sprite
 * names. Gem, gold and point currencies use sprites under "new/" and active points use a top-level
 * sprite. The courtyard currency and any other value return an empty string.
 */
using System;
using Common;
using Modules.UI;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;

using JallaRa;
using JallaRa.Network.Utility;
using Object = UnityEngine.Object;


namespace ClientData
{
    public class CommonClass
    {

        public static string YellowStarName_Big = "staryellow_b";
        public static string BlueStarName_Big = "starblue_b";


        public static string GetCurrencySpriteName(MallCurrencyType type)
        {
            string name = "";
            switch (type)
            {
                case MallCurrencyType.MallCurrencyType_Gem:
                    name = "new/gem";
                    break;

                case MallCurrencyType.MallCurrencyType_Gold:
                    name = "new/gold";
                    break;
                case MallCurrencyType.MallCurrencyType_Pt:
                    name = "new/pt";
                    break;

                case MallCurrencyType.MallCurrencyType_ActivePoint:
                    name = "activepoint";
                    break;
                // Leaves the empty default in place, the same result as an unlisted value.
                case MallCurrencyType.MallCurrencyTYpe_Courtyard:
                    break;
                default:
                    break;
            }
            return name;
        }

    }

}
