/*
 * Pairs one marriage ring config row, looked up by index ID, with its unlocked and worn flags and
 * the top star count of its level. If no row is found, an error is logged and data stays null.
 * ToSting reads data, so it needs a found row.
 */
using UnityEngine;

namespace ClientData
{
    public class Ring
    {
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool isOpen;
        /// <summary>
        /// 是否正在佩戴
        /// </summary>
        public bool isUse;
        public Item_t_marry_ring data;
        /// <summary>
        /// Highest f_RingStar among the config rows of this ring's level. RingManager fills it in,
        /// and it is 0 until then.
        /// </summary>
        public uint maxStar;

        public Ring(ushort ringId, bool isOpen, bool isUse = false)
        {
            this.isOpen = isOpen;
            this.isUse = isUse;
            data = Config_t_marry_ring.Singleton.GetConfig(ringId);
            if (data == null)
            {
                Debug.LogError("ringId  " + ringId + "  getError");
            }
        }

        public string ToSting()
        {
            string str = "ringId:" + data.f_IndexID + "    level:" + data.f_RingID + "    star:" + data.f_RingStar + "    isOpen:" + isOpen + "    isUse:" + isUse + "    maxStar:" + maxStar;
            return str;
        }
    }
}
