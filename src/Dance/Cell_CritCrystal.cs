/*
 * Places a crit crystal straight at its target and bobs it up and down around that point, instead
 * of flying it in from a start position. Flyback switches the bobbing tween off before the base
 * class flies the crystal away, so the tween does not keep moving it.
 */
using UnityEngine;

namespace Dance
{
    public class Cell_CritCrystal : Cell_CritBall
    {
        TweenPosition tp_root;

        /// <summary>
        /// 出现
        /// </summary>
        /// <param name="bPos">出发位置</param>
        /// <param name="ePos">目的位置</param>
        public override void Appear(AnimationCurve curve, Vector3 bPos, Vector3 ePos)
        {
            beginPos = bPos;
            endPos = ePos;
            TrailingEffect.SetActive(false);
            moveType = BallMoveType.Stop;

            //通过复用对象上下移动
            float offset = Random.Range(0.1f, 0.2f);
            // Starting below the target and tweening to the same height above it makes the crystal
            // swing around ePos. For example, an offset of 0.15 moves it between y-0.15 and
            // y+0.15, and each one-way move takes 2 to 3 seconds.
            transform.position = new Vector3(ePos.x, ePos.y - offset, ePos.z);
            tp_root = TweenPosition.Begin(gameObject, Random.Range(2f, 3f), new Vector3(ePos.x,ePos.y+offset,ePos.z), true);
            tp_root.style = UITweener.Style.PingPong;
        }

        /// <summary>
        /// 飞回吃手或蜂蜜
        /// </summary>
        /// <param name="endTrans"></param>
        public override void Flyback(Transform endTrans,System.Action onFinished)
        {
            tp_root.enabled = false;
            base.Flyback(endTrans, onFinished);
        }
    }
}
