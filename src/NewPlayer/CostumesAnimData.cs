/*
 * Plain data record linking a costume id to a cloth subtype, a movement speed and an entry-effect
 * name.
 */
using System;

namespace NewPlayer
{
    public class CostumesAnimData
    {
        public UInt32 CostumeID;
        public ClientData.ItemCloth_3rdType ItemType;
        public float MoveSpeed;
        public string EnterEffectName;
    }
}
