/*
 * Shows a drop cell that stays hidden behind an "unknown" label until a progress value reaches its
 * threshold. It then reveals a star sprite, plays its tweens, and shows the item count once the
 * first tween finishes. Init must run before ShowDrop, since Init collects the tweeners that
 * ShowDrop plays.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DropStar : MonoBehaviour
    {
        public UISprite spStar;
        public UILabel lblCount;
        public UILabel lblUnknown;

        public float TargetValue;
        private bool isShowDrop;
        private UITweener[] tweeners;

        static string[] starName = new string[] { "staryellow_b", "starblue_b" };

        public void Init(float plan, uint id, uint count)
        {
            TargetValue = plan;
            isShowDrop = false;
            tweeners = spStar.GetComponents<UITweener>();
            spStar.cachedGameObject.SetActive(false);
            lblCount.cachedGameObject.SetActive(false);
            lblUnknown.cachedGameObject.SetActive(true);
            for (int i = 0; i < tweeners.Length; i++)
                tweeners[i].enabled = false;
            // Only the gold-star consume item uses the yellow sprite; any other id gets the blue
            // one.
            if (id == Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldStar))
                spStar.spriteName = starName[0];
            else
                spStar.spriteName = starName[1];
            lblCount.text = string.Format("x{0}", count.ToString());
        }

        public bool ShowDrop(float curValue)
        {
            // The flag makes the reveal happen only once per Init. With TargetValue 0.5, a call
            // with 0.6 returns true and all later calls return false.
            if (!isShowDrop && curValue >= TargetValue)
            {
                isShowDrop = true;
                spStar.cachedGameObject.SetActive(true);
                lblUnknown.cachedGameObject.SetActive(false);
                for (int i = 0; i < tweeners.Length; i++)
                {
                    tweeners[i].ResetToBeginning();
                    tweeners[i].PlayForward();
                    // Only the first tweener gets the finish callback, so the count label appears
                    // when that tween ends.
                    if (i == 0)
                        tweeners[i].SetOnFinished(OnShowStarFinished);
                }
                return true;
            }
            return false;
        }

        void OnShowStarFinished()
        {
            lblCount.cachedGameObject.SetActive(true);
        }
    }
}
