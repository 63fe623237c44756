/*
 * Animates a crit ball in two phases driven from FixedUpdate. Appear launches it on a ballistic
 * drop toward an end point; once it reaches that height it switches to a short curve-driven bounce
 * and stops. Flyback sends it along a randomised five-point Bezier path to a target transform,
 * then hides it and invokes the supplied callback. moveType, dTime and the path points are shared
 * between the entry points and FixedUpdate, and each entry point resets dTime.
 */
using System;
using UnityEngine;

namespace Dance
{
    public class Cell_CritBall : MonoBehaviour
    {
        public GameObject TrailingEffect;
        public AnimationCurve animCurve;//动画曲线
        protected Vector3 beginPos;//开始位置
        protected Vector3 endPos;//结束位置

        public float time = .5f;//持续时间
        public float g = -10.0f;//重力加速度
        public float ballRadius = 0.09f;//小球半径
        public float bounceVal = 0.2f;//小球反弹后的高度
        public float bounceSpeed = 2f;	//小球反弹的速度
        public float minR = 2f;//移动范围最小半径
        public float maxR = 6f;//移动范围最大半径

        private Vector3 speed;//速度
        private Vector3 Gravity;//重力方向
        protected BallMoveType moveType = BallMoveType.Stop;//运动状态

        private float dTime = 0;//过去的时间
        private float factor = 0;//插值块

        private Vector3 endBouncePos;//反弹后达到的位置

        public Transform EndTrans;//终点位置
        public enum BallMoveType
        {
            Stop = 0,
            Drop = 1,
            Rebound = 2,
            Flyback = 3,
        }

        public void ResetData()
        {
            moveType = BallMoveType.Stop;
            dTime = 0;
            factor = 0;
        }

        //传入动画曲线类型和开始，结束位置
        public virtual void Appear(AnimationCurve curve, Vector3 bPos, Vector3 ePos)
        {
            TrailingEffect.SetActive(false);
            animCurve = curve;
            moveType = BallMoveType.Drop;
            beginPos = bPos;
            // Raises the landing point by the radius so the ball's centre stops one radius above
            // the given surface point.
            ePos.y += ballRadius;
            endPos = ePos;
            dTime = 0;

            transform.position = beginPos;

            //初速度 = 位移差（结束 - 开始）/ 时间
            speed = new Vector3((endPos.x - beginPos.x) / time, (endPos.y - beginPos.y) / time - 0.5f * g * time, (endPos.z - beginPos.z) / time);
            // Gravity is rebuilt every Drop step from elapsed time, so it starts at zero here.
            Gravity = Vector3.zero;
        }

        private Action onFlybackFinish;

        public virtual void Flyback(Transform endTrans, Action onFinished)
        {
            onFlybackFinish = onFinished;

            TrailingEffect.SetActive(true);
            moveType = BallMoveType.Flyback;

            // Five control points: start, first side point, centre, second side point and target.
            CtrlPos = new Vector3[5];
            dTime = 0;

            beginPoint = transform.position;
            EndTrans = endTrans;
            // Each flyback takes a random 1.2 to 2 seconds.
            MoveTime = UnityEngine.Random.Range(1.2f, 2f);

            leftPoint = EndTrans.position;
            // The side points sit 3 to 5 units either side of the target in x and 0.7 below to 3
            // above it in y.
            leftPoint.x += 4 + UnityEngine.Random.Range(-1f, 1f);
            leftPoint.y += UnityEngine.Random.Range(-0.7f, 3f);

            rightPoint = EndTrans.position;
            rightPoint.x -= 4 + UnityEngine.Random.Range(-1f, 1f);
            rightPoint.y += UnityEngine.Random.Range(-0.7f, 3f);

            centerPoint = EndTrans.position;

            float val = 4 + UnityEngine.Random.Range(-1f, 1f);
            // Uses beginPos from Appear, not the current position, so the centre point lands on
            // the far side of the target in z from where the ball was launched.
            if (beginPos.z > EndTrans.position.z)
            {
                val *= -1;
            }
            centerPoint.z += val;

            // After the swap the first side point lies on the target's far side in x from the
            // launch point, so the path crosses over.
            if (beginPos.x > EndTrans.position.x)
            {
                Vector3 temp = leftPoint;
                leftPoint = rightPoint;
                rightPoint = temp;
            }
        }

        Vector3[] CtrlPos;
        Vector3 beginPoint;
        Vector3 centerPoint;
        Vector3 leftPoint;
        Vector3 rightPoint;

        public float MoveTime;



        /// <summary>
        /// de Casteljau evaluation: each pass lerps neighbouring points in place and drops one,
        /// until one point is left. The control points are refilled every call because the passes
        /// overwrite them, and reading EndTrans.position each step follows a moving target. Lerp
        /// clamps t = dTime/MoveTime at 1, so overshoot stays on the target.
        /// </summary>
        void Bezier()
        {
            int num = CtrlPos.Length;
            CtrlPos[0] = beginPoint;
            CtrlPos[1] = leftPoint;
            CtrlPos[2] = centerPoint;
            CtrlPos[3] = rightPoint;
            CtrlPos[4] = EndTrans.position;

            dTime += Time.fixedDeltaTime;
            while (num > 1)
            {
                for (int i = 0; i < num - 1; i++)
                    CtrlPos[i] = Vector3.Lerp(CtrlPos[i], CtrlPos[i + 1], dTime / MoveTime);

                --num;
            }

            // num is 1 after the loop, so this is CtrlPos[0], the evaluated point.
            transform.position = CtrlPos[num - 1];
        }
        void FixedUpdate()
        {
            //控制小球的运行周期
            if (moveType == BallMoveType.Drop)
            {
                // The drop ends on the first step at or below the target height; endPos is
                // replaced by the actual position so the bounce starts where the ball really is.
                if (transform.position.y <= endPos.y)
                {
                    //反弹
                    moveType = BallMoveType.Rebound;
                    dTime = 0;
                    endPos = transform.position;
                    // Bounce height is bounceVal plus a random -0.1 to 0.4, i.e. 0.1 to 0.6 at the
                    // default 0.2.
                    endBouncePos = endPos + new Vector3(0, bounceVal + UnityEngine.Random.Range(-0.1f, 0.4f), 0);
                }
                else
                {
                    Gravity.y = g * (dTime += Time.fixedDeltaTime);
                    transform.Translate(speed * Time.fixedDeltaTime);
                    transform.Translate(Gravity * Time.fixedDeltaTime);
                }
            }
            else if (moveType == BallMoveType.Rebound)
            {
                //控制小球反弹效果
                dTime += Time.fixedDeltaTime;

                // Lerp clamps at 1, so factor reaches exactly 1 after 1/bounceSpeed seconds (0.5 s
                // at the default 2), which lets the equality test below end the bounce.
                factor = Mathf.Lerp(0, 1, dTime * bounceSpeed);
                Vector3 pos = Vector3.Lerp(endPos, endBouncePos, animCurve.Evaluate(factor));
                transform.position = pos;
                //值为1时则小球停止
                if (factor == 1)
                {
                    moveType = BallMoveType.Stop;
                }
            }
            else if (moveType == BallMoveType.Flyback)
            {
                Bezier();
                // The path is already at the target when the ratio hits 1; this ends the flight on
                // the next step past it.
                if (dTime / MoveTime > 1)
                {
                    moveType = BallMoveType.Stop;
                    // The ball is deactivated before the callback runs.
                    gameObject.SetActive(false);

                    if (onFlybackFinish != null)
                        onFlybackFinish();
                }
            }
        }
    }
}
