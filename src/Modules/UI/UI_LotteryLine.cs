/*
 * Animates one reel of two stacked tiles. Rolling arms the roll, and each Update slides both tiles
 * down. Whenever the upper tile reaches the lower tile's rest height, both snap back, the images
 * shift down one slot and the speed drops one step. Start caches the rest positions that Reset and
 * Update use, so it must run first.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_LotteryLine : MonoBehaviour
    {
        public UI_Cell_LotteryTile tileUp;
        public UI_Cell_LotteryTile tileDown;
        public static string[] ItemImageName = { "sp_star", "sp_moon", "sp_sun" };
        private Vector3 originPosUp;
        private Vector3 originPosDown;
        private float rollSpeed;
        private int rollingCount = 0;
        private int rollingCountTarget = 0;
        private float rollCount;
        private const float maxRollSpeed = 4f;
        private const float minRollSpeed = 0.8f;
        private bool isRolling;
        private int tileCount;

        private int LotteryItemTypeCount;

        void Start()
        {
            rollCount = 3;
            originPosUp = tileUp.cachedTransform.localPosition;
            originPosDown = tileDown.cachedTransform.localPosition;
            LotteryItemTypeCount = ItemImageName.Length;
        }

        public void Reset()
        {
            tileUp.cachedTransform.localPosition = originPosUp;
            tileDown.cachedTransform.localPosition = originPosDown;
            tileUp.spItem.spriteName = ItemImageName[0];
            tileDown.spItem.spriteName = ItemImageName[1];
        }

        void Update()
        {
            if (isRolling)
            {
                tileUp.cachedTransform.Translate(Vector3.down * Time.deltaTime * rollSpeed);
                tileDown.cachedTransform.Translate(Vector3.down * Time.deltaTime * rollSpeed);

                if (tileUp.cachedTransform.localPosition.y <= originPosDown.y)
                {
                    tileDown.cachedTransform.localPosition = new Vector3(tileDown.cachedTransform.localPosition.x,
                        originPosDown.y, tileDown.cachedTransform.localPosition.z);
                    tileUp.transform.localPosition = new Vector3(tileUp.cachedTransform.localPosition.x,
                        originPosUp.y, tileUp.cachedTransform.localPosition.z);

                    rollingCount++;
                    tileDown.spItem.spriteName = tileUp.spItem.spriteName;
                    // Picks the next image in the cycle; the lower tile takes over the image the
                    // upper one showed.
                    tileUp.spItem.spriteName = ItemImageName[(rollingCount + 1) % LotteryItemTypeCount];

                    // Each step takes an equal share of the speed range, so after the final step
                    // the speed lands on minRollSpeed. For example, stopType 1, count 2 and three
                    // images give a target of 7 steps, each cutting 3.2/7, or about 0.457.
                    rollSpeed -= (maxRollSpeed - minRollSpeed) / (rollingCountTarget + LotteryItemTypeCount * rollCount);
                }

                // Equality works because rollingCount rises by at most one per frame. After Reset
                // and at least two steps, the lower tile ends on ItemImageName[target % image
                // count], which equals stopType % image count; a target of 7 leaves index 1.
                if (rollingCount == rollingCountTarget + LotteryItemTypeCount * rollCount)
                {
                    isRolling = false;
                    if (onRollingFinish != null)
                    {
                        onRollingFinish();
                    }
                }
            }
        }

        /// <summary>
        /// stopType sets the final image and count adds whole cycles through all images before it;
        /// for example (2, 1) with three images rolls 5 steps.
        /// </summary>
        public void Rolling(int stopType, int count)
        {
            rollingCount = 0;
            rollSpeed = maxRollSpeed;
            rollingCountTarget = stopType;
            rollCount = count;
            isRolling = true;
        }

        public System.Action onRollingFinish;
    }
}
