/*
 * Shows one beat's arrows as sprites in a centered grid, plus a bar that grows over one beat and
 * then fades, a score sprite, and black tinting for missed arrows. InitKeys sets up each beat
 * first. PlayPlanAnim then starts the height tween, and the finish callback hooked in Start plays
 * the alpha fade after it.
 */
using UnityEngine;
using Dance;

namespace Modules.UI
{
    public class UI_Cell_DynamicKeyGroup : MonoBehaviour
    {
        [SerializeField] public UISprite[] arrows;
        [SerializeField] private UISprite scoreRatio;

        [SerializeField] UICenterGrid centerGrid;

        [SerializeField] TweenHeight tHeightPlan;
        [SerializeField] TweenAlpha tAlphaPlan;

        /// <summary>
        /// Filled with the sprite level and the arrow direction byte, so level 1 and direction 3
        /// give "arrow_13".
        /// </summary>
        const string strFormatArrowName = "arrow_{0}{1}";

        void Start()
        {
            tHeightPlan.SetOnFinished(OnTHeightPlanFinish);
        }

        void OnTHeightPlanFinish()
        {
            tAlphaPlan.ResetToBeginning();
            tAlphaPlan.PlayForward();
        }

        /// <summary>
        /// Level 2 sprites are used only when the crazy and death flags are both set. Cells past
        /// the beat's arrow count are hidden, and the grid is repositioned afterwards so only
        /// active arrows are centered. The plan bar and score stay hidden until PlayPlanAnim and
        /// SetScoreRatio.
        /// </summary>
        public void InitKeys(DynamicOneBeatKeys beat, bool isCrazy, bool isDeath)
        {
            int firstLv;
            if (isCrazy && isDeath)
            {
                firstLv = 2;
            }
            else
            {
                firstLv = 1;
            }

            byte arrowDir;

            for (int i = 0, max = arrows.Length; i < max; ++i)
            {
                if (i < beat.arrows.Length)
                {
                    arrowDir = (byte)beat.arrows[i].ArrowDir;
                    arrows[i].spriteName = string.Format(strFormatArrowName, firstLv, arrowDir);
                    arrows[i].cachedGameObject.SetActive(true);
                    arrows[i].color = Color.white;
                }
                else
                {
                    arrows[i].cachedGameObject.SetActive(false);
                }
            }
            centerGrid.Reposition();
            tHeightPlan.gameObject.SetActive(false);
            scoreRatio.cachedGameObject.SetActive(false);
        }
        public void PlayPlanAnim(float oneBeatTime)
        {
            tAlphaPlan.enabled = false; // Note: 此TweenAlpha控制返回自身透明度的值
            // Forcing alpha to 1 with the fade disabled undoes any fade left from an earlier beat
            // before the bar grows again.
            tAlphaPlan.value = 1;
            tHeightPlan.gameObject.SetActive(true);
            tHeightPlan.duration = oneBeatTime;
            tHeightPlan.ResetToBeginning();
            tHeightPlan.PlayForward();
        }
        public void SetScoreRatio(uint ratio)
        {
            scoreRatio.cachedGameObject.SetActive(true);
            // The sprite name is the number with a percent sign, so 80 gives "80%".
            // MakePixelPerfect then sizes the sprite to it.
            scoreRatio.spriteName = ratio.ToString() + "%";
            scoreRatio.MakePixelPerfect();
        }
        /// <summary>
        /// Tints every arrow from beginIndex to the end of the array black, not only the arrow at
        /// beginIndex.
        /// </summary>
        public void MissKeys(int beginIndex)
        {
            for (var i = beginIndex; i < arrows.Length; ++i)
            {
                arrows[i].color = Color.black;
            }
        }
    }
}
