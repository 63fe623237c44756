/*
 * Renders one score-milestone gift cell in the gift list. Show compares the current score with the
 * milestone's point threshold and with the claimed reward IDs, styles the background, score label,
 * round marker and connector lines, then fills a pooled set of reward item cells from the reward
 * string for the player's gender. Clicking the background asks the owning gift window to claim the
 * milestone's reward ID, so Show must run before any click. Hide only deactivates the cell and
 * keeps the pooled reward cells for the next Show.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_Gift:MonoBehaviour
    {
        [SerializeField]
        private UISprite bg;

        [SerializeField]
        private UISprite round;

        [SerializeField]
        private GameObject whiteLine;

        [SerializeField]
        private GameObject yellowLine;

        [SerializeField]
        private UILabel lblScore;

        [SerializeField]
        private GameObject rewardPrefab;

        [SerializeField]
        private UIGrid grid;


        /// <summary>
        /// Owning window, set by each Show call; background clicks are forwarded to it.
        /// </summary>
        private UI_DanceBall_GiftWnd wnd;

        private Item_t_ball_gift configGift;
        private GameObject obj;

        /// <summary>
        /// Caches gameObject on first access so repeated Show and Hide calls reuse the reference.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj) obj = this.gameObject;
                return obj;
            }
        }

        /// <summary>
        /// Pool of reward cells created under grid; it only grows, and cells beyond the current
        /// reward count are left hidden.
        /// </summary>
        private List<UI_Cell_DanceBall_GiftReward> listGiftRewards=new List<UI_Cell_DanceBall_GiftReward>();

        void Awake()
        {
            UIEventListener.Get(this.bg.gameObject).onClick = OnClickBg;
        }

        void OnClickBg(GameObject go)
        {
            wnd.SendMsgGift(configGift.f_RewardID);
        }

        public void Show(bool isFirst, Item_t_ball_gift config, uint curScore, List<uint> gifts, bool isBoy, bool isResetPanel, UI_DanceBall_GiftWnd wnd)
        {
            this.wnd = wnd;
            configGift = config;

            // Reaching the threshold counts as exceeding: with curScore 100 and f_Point 100 the
            // milestone is reached.
            bool isExceed = curScore >= config.f_Point;
            bool isGet = gifts.Contains(config.f_RewardID);
            // The highlighted background marks a milestone that is reached but not yet claimed;
            // claimed or unreached ones use the plain one.
            bg.spriteName = !isGet && isExceed ? "bg_gift2" : "bg_gift1";
            lblScore.text = config.f_Point.ToString();
            lblScore.fontSize = isExceed ? 24 : 20;
            lblScore.color = isExceed ? new Color32(254, 255, 140, 255) : new Color32(255, 255, 255, 255);
            round.spriteName = isExceed ? "round2" : "round1";

            // The first cell gets no connector line; the others show yellow when reached and white
            // otherwise.
            yellowLine.SetActive(!isFirst && isExceed);
            whiteLine.SetActive(!isFirst && !isExceed);

            string reward = isBoy ? config.f_MaleReward : config.f_FemaleReward;

            RefreshReward(reward, isExceed, isGet, isResetPanel);

            cachedGameObject.SetActive(true);
        }

        void RefreshReward(string reward, bool isExceed, bool isGet, bool isResetPanel)
        {
            // Only a reset re-parses the rewards and refills the cells; otherwise just the claimed
            // overlay changes, and the earlier contents and background tint stay as they were.
            if (isResetPanel)
            {
                List<JallaRa.RewardItemElem> list = GameHelper.ParseRewardItems(reward);
                foreach (UI_Cell_DanceBall_GiftReward d in listGiftRewards)
                {
                    d.HideCell();
                }
                // Existing cells are reused by index and new ones are added past the pool size:
                // with 2 pooled cells and 3 rewards, cells 0 and 1 are refilled and one is
                // created.
                int cellCount = listGiftRewards.Count;
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    if (cellCount <= i)
                    {
                        GameObject go = NGUITools.AddChild(this.grid.gameObject, rewardPrefab);
                        go.SetActive(true);
                        var ui = go.GetComponent<UI_Cell_DanceBall_GiftReward>();
                        ui.ShowUI(list[i]);
                        ui.InitInfo(isExceed,isGet);
                        listGiftRewards.Add(ui);
                        continue;
                    }

                    listGiftRewards[i].ShowUI(list[i]);
                    listGiftRewards[i].InitInfo(isExceed, isGet);
                }
                grid.Reposition();
                return;
            }
            for (int i = 0, max = listGiftRewards.Count; i < max; i++)
            {
                listGiftRewards[i].RefreshGet(isGet);
            }
        }
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
