/*
 * Moves a heart sprite from a start point to an end point along a quadratic Bezier curve whose
 * control point is pushed to a random side of the line. The sprite fades during the second half,
 * then hides and passes itself to the finish callback. Play sets up the curve and timing, and
 * Update advances it each frame until the normalized time passes 1.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 爱心动画
    /// </summary>
    public class UI_Cell_LoveAnim : MonoBehaviour
    {
        public Transform CachedTransform
        {
            get
            {
                if (mTrans == null)
                {
                    mTrans = transform;
                }
                return mTrans;
            }
        }

        public GameObject CachedGameObject
        {
            get
            {
                if (mGo == null)
                {
                    mGo = gameObject;
                }
                return mGo;
            }
        }

        public UISprite CachedUISp
        {
            get
            {
                if (mSp == null)
                {
                    mSp = GetComponent<UISprite>();
                }
                return mSp;
            }
        }

        [Range(0.1f, 5f)]
        public float moveTimeSeed = 3f;

        private Transform mTrans;
        private GameObject mGo;
        private UISprite mSp;

        public bool IsPlay { get; private set; }

        Vector3 bPos;
        Vector3 ePos;
        Vector3 cPos;
        Vector3 a0Pos;
        float moveTime;
        float distance;
        float dtTime;
        float val;

        System.Action<UI_Cell_LoveAnim> onFinishAnim;

        /// <summary>
        /// 播放爱心星星动画
        /// </summary>
        /// <param name="b">开始位置</param>
        /// <param name="e">结束位置</param>
        /// <param name="onFinish"></param>
        public void Play(Vector3 b, Vector3 e, Action<UI_Cell_LoveAnim> onFinish)
        {
            onFinishAnim = onFinish;
            bPos = b; ePos = e;
            // The curve's midpoint is placed at a random spot 40–60% of the way along the line.
            // The control point is then offset at right angles: bPos - cPos is rotated 90° about Z
            // and scaled to 20–50% of the distance, with a random sign.
            cPos = Vector3.Lerp(b, e, UnityEngine.Random.Range(0.4f, 0.6f));
            distance = Vector3.Distance(bPos, ePos);
            float a = UnityEngine.Random.Range(0.2f, 0.5f) * distance * (UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1);
            a0Pos = cPos + Quaternion.Euler(0, 0, 90) * ((bPos - cPos).normalized * a);
            // Duration grows with distance, so the speed stays the same: a 6-unit path with
            // moveTimeSeed 3 takes 2 seconds.
            moveTime = distance / moveTimeSeed;
            dtTime = 0;
            IsPlay = true;
            CachedTransform.position = bPos;
            CachedGameObject.SetActive(true);
            CachedUISp.alpha = 1;
        }

        void Update()
        {
            if (IsPlay)
            {
                val = dtTime / moveTime;
                // The object hides and the callback fires in the first frame where val exceeds 1;
                // the rest of Update still runs in that frame.
                if (val > 1)
                {
                    IsPlay = false;
                    CachedGameObject.SetActive(false);
                    if (onFinishAnim != null)
                        onFinishAnim(this);
                }
                // Each rendered frame adds Time.fixedDeltaTime, so the real-time length of the
                // flight changes with frame rate.
                dtTime += Time.fixedDeltaTime;
                CachedTransform.position = Bezier(val, bPos, ePos, a0Pos);
                // Alpha stays at 1 until val reaches 0.5, then falls in a straight line: val 0.75
                // gives 0.75, and val 1 gives 0.5.
                CachedUISp.alpha = Mathf.Clamp01(1f - (val - 0.5f));
            }
        }

        /// <summary>
        /// Expanded form of (1-t)²·v0 + 2t(1-t)·a0 + t²·v1 with a0 as the control point. t=0 gives
        /// v0 and t=1 gives v1.
        /// </summary>
        Vector3 Bezier(float t, Vector3 v0, Vector3 v1, Vector3 a0)
        {
            Vector3 p = new Vector3(
                t * t * (v1.x - (2f * a0.x) + v0.x) + v0.x + 2f * t * (a0.x - v0.x),
                t * t * (v1.y - (2f * a0.y) + v0.y) + v0.y + 2f * t * (a0.y - v0.y),
                t * t * (v1.z - (2f * a0.z) + v0.z) + v0.z + 2f * t * (a0.z - v0.z));
            return p;
        }
    }
}
