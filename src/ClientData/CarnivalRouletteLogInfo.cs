/*
 * Holds one carnival roulette log entry, made of a timestamp and its text.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class CarnivalRouletteLogInfo
    {
        public System.DateTime Time;
        public string Content;
    }
}
