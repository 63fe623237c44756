/*
 * Shows a popup listing the reward items for one handbook activity, with a claim button whose look
 * and clickability depend on the reward state. Create packs the items, state, activity id and
 * addition flag into a RewardStruct and opens the window through UIManager. OnShowWnd unpacks that
 * struct, keeps the id and flag, adds one GoodsItemCtrl child per item under the table and styles
 * the button. Clicking the button sends either the additional or the normal claim request for the
 * kept id, then closes through the same animated hide as the close button.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI {
    class UI_IllRewardPrevious : UI_AutoSortDepthWnd {
        [SerializeField]
        private BackAndForthWindow m_animWindow;

        [SerializeField]
        private GameObject m_btnClose;

        [SerializeField]
        private UITable m_table;

        [SerializeField]
        private UIScrollView scrollView;
        [SerializeField]
        private GameObject BtnGet;
        [SerializeField]
        private UILabel Text;



        /// <summary>
        /// Copied from the struct in OnShowWnd and read later by OnGetClick, so the claim request
        /// targets the activity this window was opened for.
        /// </summary>
        uint activityId;
        bool isAdditionReward;
        public static void Create(ClientData.ClientItemData[] items, IllRewardState state, uint id, bool additionalReward = false) {
            RewardStruct reward = new RewardStruct();
            reward.items = items;
            reward.state = state;
            reward.activityId = id;
            reward.IsAdditionReward = additionalReward;
            UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illrewardprevious, UIFlag.none, false, reward, UIFlag.none);
        }

        /// <summary>
        /// Travels as the window's ExData. OnShowWnd casts ExData straight back to this type, so
        /// the window must be opened through Create or with this same struct.
        /// </summary>
        struct RewardStruct {
            public uint activityId { get; set; }

            public ClientData.ClientItemData[] items {
                get; set;
            }
            public IllRewardState state {
                get; set;
            }

            public bool IsAdditionReward {
                get; set;
            }
        }

        protected override UIFlag UIFlag {
            get {
                return UIFlag.ui_illrewardprevious;
            }
        }

        public override void InitWndOnStart() {
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            UIEventListener.Get(BtnGet).onClick = OnGetClick;
        }
        void OnGetClick(GameObject go) {
            if (isAdditionReward)
                CSingleton<ClientData.ClientItem>.Singleton.GetHandbookAdditional(activityId);
            else
                CSingleton<ClientData.ClientItem>.Singleton.GetHandBookActivityReward(activityId);
            // Closes right after issuing the claim call, using the animated path rather than
            // closing at once.
            OnClickClose(null);
        }
        void OnClickClose(GameObject go) {
            m_animWindow.Hide();
            // Close is hooked to the animation window's OnHide callback instead of being called
            // directly.
            m_animWindow.OnHide = Close;
        }

        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);
            var BtnSprite = BtnGet.GetComponent<UISprite>();
            var bc = BtnGet.GetComponent<BoxCollider>();
            // The table is hidden here and re-shown by AnimFinish through Invoke 0.3 seconds
            // later, so the items appear after that delay.
            m_table.gameObject.SetActive(false);
            Invoke("AnimFinish", 0.3f);

            RewardStruct item = (RewardStruct)wndData.ExData;
            var items = item.items;
            activityId = item.activityId;
            isAdditionReward = item.IsAdditionReward;

            // Each reward item gets a GoodsItemCtrl shown at the minimum scale and bound to
            // scrollView, so dragging an item drags the list. Reposition then lays the children
            // out in the table.
            for (int i = 0; i < items.Length; i++) {
                var obj = NGUITools.AddChild(m_table.gameObject, GoodsItemCtrl.prefab);
                var goods = obj.GetComponent<GoodsItemCtrl>();

                goods.Show(items[i]);
                goods.SetScale(GoodsItemCtrl.minScale);
                goods.AddScrollView(scrollView);
            }
            m_table.Reposition();

            // CanGet enables the collider and uses the active sprite with black text. HasGet and
            // NotFinish both disable the collider and use the greyed sprite with white text,
            // differing only in the label key. A state outside these three leaves the button as it
            // was.
            if (item.state == IllRewardState.CanGet) {
                Text.text = Localization.Get("领取");
                BtnSprite.spriteName = "btn_1";
                bc.enabled = true;
                Text.color = Color.black;
            }
            else if (item.state == IllRewardState.HasGet) {
                Text.text = Localization.Get("已领取");
                BtnSprite.spriteName = "btn_1_un";
                Text.color = Color.white;
                bc.enabled = false;
            }
            else if (item.state == IllRewardState.NotFinish) {
                Text.text = Localization.Get("领取");
                BtnSprite.spriteName = "btn_1_un";
                Text.color = Color.white;
                bc.enabled = false;
            }
        }

        void AnimFinish() {
            m_table.gameObject.SetActive(true);
        }

    }

}
