/*
 * Shows a result panel with one cell per reward id and reveals the OK button only after every
 * shown cell has reported through CellItemTweenFinish. Show resets both counters and fills the
 * cells in order. OnClickBtnOK hides everything and runs the callback passed to Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_MagicArrayReward : MonoBehaviour
    {
        [SerializeField] private UI_Cell_MagicArrayRewardItem[] rewardItems;
        [SerializeField] private GameObject btnOK;
        [SerializeField] private GameObject btnRoot;
        [SerializeField] private GameObject root;
        [SerializeField] private TweenScale tsCrit;

        private Action closeCallback;
        private ushort currCount;
        private ushort maxCount;
        private void Start()
        {
            UIEventListener.Get(btnOK).onClick = OnClickBtnOK;
        }

        public void Show(List<ushort> listIDs, Action callback)
        {
            tsCrit.gameObject.SetActive(false);
            btnRoot.SetActive(false);
            root.SetActive(true);
            closeCallback = callback;
            currCount = 0;
            maxCount = 0;

            // Ids beyond the number of cells are ignored, so maxCount never exceeds
            // rewardItems.Length. The second argument still reflects the full list size.
            for (int i = 0, max = rewardItems.Length; i < max; i++)
            {
                if (i < listIDs.Count)
                {
                    maxCount++;
                    rewardItems[i].Show(listIDs[i], listIDs.Count > 1, this);
                }
                else
                {
                    rewardItems[i].Hide();
                }
            }
        }

        public void Hide()
        {
            root.SetActive(false);
            for (int i = 0, max = rewardItems.Length; i < max; i++)
            {
                rewardItems[i].Hide();
            }
        }

        private void OnClickBtnOK(GameObject go)
        {
            Hide();
            if (closeCallback != null)
            {
                closeCallback();
            }
        }

        /// <summary>
        /// The button row appears only once the reports equal the number of cells shown, so 3 ids
        /// need 3 calls. The crit tween restarts from its beginning only when more than one reward
        /// was shown.
        /// </summary>
        public void CellItemTweenFinish()
        {
            currCount++;
            if (maxCount == currCount)
            {
                if (maxCount > 1)
                {
                    tsCrit.gameObject.SetActive(true);
                    tsCrit.ResetToBeginning();
                    tsCrit.PlayForward();
                }
                btnRoot.SetActive(true);
            }
        }
    }
}
