/*
 * Treats a mount as an equip item that can be shown or hidden while equipped, and plays the
 * mount's own idle or move clips on request. Changing the ride state or taking the mount off asks
 * the owner to re-evaluate its animation state.
 */
using UnityEngine;

namespace Baby
{
    public class BabyVehicle : BabyEquip
    {
        public bool IsRideOn { get; private set; }   // 是否骑上坐骑

        private DelayEnable[] delayEffectObj;
        private Animation itemAnim;
        public const string anim_move = "move";
        public const string anim_idle = "idle";

        public BabyVehicle(uint _itemID, ClientData.Sex_Type _sexType) : base(_itemID, _sexType)
        {
            CostumeType = NewPlayer.eCostumeType.Vehicle;
            // Starts ridden, so a mount shown by createModel is visible right away.
            IsRideOn = true;
        }
        /// <summary>
        /// Left empty so the optimization switch never hides a mount.
        /// </summary>
        public override void SwitchOptimize()
        {

        }
        public override void PutOff()
        {
            if(IsPutOn)
            {
                // Called while owner is still set, before base.PutOff clears it.
                owner.CheckAndChangeAnimState();
            }
            base.PutOff();
        }
        protected override void createModel()
        {
            base.createModel();
            if(CostumeObj != null)
            {
                itemAnim = CostumeObj.GetComponent<Animation>();
                delayEffectObj = CostumeObj.transform.GetComponentsInChildren<DelayEnable>();
            }
            // Applies the stored ride state to the new instance; if ChangeRideState ran before
            // PutOn, only its flag was stored, and it takes effect here.
            ChangeRideState(IsRideOn);
        }

        public void ChangeRideState(bool _isRideOn)
        {
            IsRideOn = _isRideOn;
            if (IsPutOn)
            {
                CostumeObj.SetActive(IsRideOn);
                owner.CheckAndChangeAnimState();
            }
        }

        public AnimationState PlayIdleAnim()
        {
            if(itemAnim != null && itemAnim[anim_idle] != null)
            {
                // Effects restart and the cross-fade begins only when idle is not already playing;
                // the idle state is returned either way, or null when there is no Animation or no
                // idle clip.
                if(!itemAnim.IsPlaying(anim_idle))
                {
                    for(int i = 0, cnt = delayEffectObj.Length; i < cnt; ++i)
                    {
                        delayEffectObj[i].gameObject.SetActive(false);
                        delayEffectObj[i].gameObject.SetActive(true); // 有一些粒子特效需要重新激活才有作用
                    }
                    itemAnim.CrossFade(anim_idle);
                }
                return itemAnim[anim_idle];
            }
            return null;
        }
        public AnimationState PlayMoveAnim()
        {
            if(itemAnim != null )
            {
                // Without a move clip the mount falls back to idle. Unlike idle, the effects are
                // restarted and the cross-fade is requested on every call.
                if(itemAnim[anim_move] == null)
                {
                    return PlayIdleAnim();
                }
                else
                {
                    for(int i = 0, cnt = delayEffectObj.Length; i < cnt; ++i)
                    {
                        delayEffectObj[i].gameObject.SetActive(false);
                        delayEffectObj[i].gameObject.SetActive(true); // 有一些粒子特效需要重新激活才有作用
                    }
                    itemAnim.CrossFade(anim_move);
                    return itemAnim[anim_move];
                }
            }
            return null;
        }
    }
}
