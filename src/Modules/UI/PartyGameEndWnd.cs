/*
 * Shows a brief game-over panel in the room: the top scorer's name with any gold or gem reward, or
 * a no-winner tip when the top scorer's id resolves to no name. Show loads both textures on first
 * use, fills the labels and schedules Hide two seconds later. The two texture assets are kept
 * across shows and released only in OnDestroy.
 */
using UnityEngine;
using ClientData;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 游戏结束提示(房间界面显示)
    /// </summary>
    public class PartyGameEndWnd : MonoBehaviour
    {
        [SerializeField] private GameObject root;
        [SerializeField] private GameObject noWinnerTips;
        [SerializeField] private UITexture txBG;
        [SerializeField] private UITexture txEnd;

        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblGoldReward;
        [SerializeField] private UILabel lblGemReward;
        [SerializeField] private UIGrid lblGrid;
        /// <summary>
        /// Created once by LoadTexture and reused by later calls to Show; OnDestroy releases them
        /// and sets them back to null.
        /// </summary>
        private MainImageAssetItem bgAsset;
        private MainImageAssetItem endAsset;
        private bool hasWinner;

        public void Show(ClientPartyGame lastGame)
        {
            // Loading is asynchronous, so the textures may appear after the panel is already
            // visible.
            LoadTexture();
            root.SetActive(true);
            // Both reward labels start hidden and are turned back on only for non-zero rewards, so
            // a reward from an earlier game does not stay on screen.
            lblGoldReward.cachedGameObject.SetActive(false);
            lblGemReward.cachedGameObject.SetActive(false);
            string lastMaxScoreName = ClientData.ClientRoom.Singleton.CurrRoomInfo.GetEnteredPlayerName(lastGame.maxScoreID);
            // A null or empty name counts as no winner, and the reward labels then stay hidden.
            hasWinner = !string.IsNullOrEmpty(lastMaxScoreName);
            if (hasWinner)
            {
                noWinnerTips.SetActive(false);
                lblName.cachedGameObject.SetActive(true);
                // A negative value also counts as a reward here, because the check is only for
                // non-zero.
                if (lastGame.rewardGem != 0)
                {
                    lblGemReward.cachedGameObject.SetActive(true);
                    lblGemReward.text =
                        string.Format("{0}{1}", lastGame.rewardGem.ToString(), Localization.Get("钻石"));
                }

                if (lastGame.rewardGold != 0)
                {
                    lblGoldReward.cachedGameObject.SetActive(true);
                    lblGoldReward.text =
                        string.Format("{0}{1}", lastGame.rewardGold.ToString(), Localization.Get("金币"));
                }

                lblName.text = string.Format(Localization.Get("恭喜{0}获得"), lastMaxScoreName);
                // Lays out again after label visibility has changed, so hidden reward labels leave
                // no gap in the grid.
                lblGrid.Reposition();
            }
            else
            {
                noWinnerTips.SetActive(true);
                lblName.cachedGameObject.SetActive(false);
            }

            // Invoke looks the method up by its name string, so renaming Hide would quietly stop
            // the auto-close. Every call to Show schedules another close.
            Invoke("Hide", 2f);
        }

        public void Hide()
        {
            this.root.SetActive(false);
        }

        private void LoadTexture()
        {
            // The null checks mean each asset is created and loaded only once per component
            // lifetime.
            if (bgAsset == null)
            {
                bgAsset = new MainImageAssetItem("PartyRoom", "BG_YachtRoom_LoverMore",
                    true, false);
                bgAsset.Load(() =>
                {
                    txBG.mainTexture = bgAsset.TexObject;
                    txBG.MakePixelPerfect();
                });
            }

            if (endAsset == null)
            {
                endAsset = new MainImageAssetItem("PartyRoom", "PartyGameEnd",
                    true, true);
                endAsset.Load(() =>
                {
                    txEnd.mainTexture = endAsset.TexObject;
                    txEnd.MakePixelPerfect();
                });
            }
        }

        void OnDestroy()
        {
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
            }

            if (endAsset != null)
            {
                endAsset.Destroy();
                endAsset = null;
            }
        }
    }
}
