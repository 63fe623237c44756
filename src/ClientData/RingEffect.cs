/*
 * Pairs one ring effect config row, looked up by effect ID, with its unlocked and in-use flags.
 * RingManager creates these objects and flips the flags. If no row is found, an error is logged
 * and data stays null.
 */
using UnityEngine;

namespace ClientData
{
    /// <summary>
    /// 戒指特效
    /// </summary>
    public class RingEffect
    {
        /// <summary>
        /// 是否解锁
        /// </summary>
        public bool isOpen;
        /// <summary>
        /// 是否正在使用
        /// </summary>
        public bool isUse;
        public Item_t_marry_ring_effect data;

        public RingEffect(uint effectId, bool isOpen, bool isUse = false)
        {
            this.isOpen = isOpen;
            this.isUse = isUse;
            data = Config_t_marry_ring_effect.Singleton.GetConfig(effectId);
            if (data == null)
            {
                Debug.LogError("effectId  " + effectId + "  getError");
            }
        }

        public string ToSting()
        {
            // Reads data fields, so the config row must have been found.
            string str = "effectId:" + data.f_EffectID + "    name:" + data.f_EffectName + "    isOpen:" + isOpen + "    isUse:" + isUse;
            return str;
        }
    }
}
