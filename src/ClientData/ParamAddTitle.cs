/*
 * Pairs a title type with a title ID that defaults to 0.
 */
using UnityEngine;
using JallaRa;

namespace ClientData
{
    public class ParamAddTitle
    {
        public eTitleType titleType;
        public uint titleId = 0;
    }
}
