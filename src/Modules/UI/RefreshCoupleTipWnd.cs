/*
 * Shows a confirmation tip for refreshing a couple quest, with a normal refresh and a refresh to
 * the highest quality. ShowRefreshCoupleQuestBox packs the quest id and the caller's callback into
 * extension data and opens the window. OnShowWnd reads that data back, and ShowInfo looks up the
 * quest's quality and, from it, the two costs that are shown. Each button checks the player's
 * currency against its cost. Only then does it pass the quest id to the callback, with a flag
 * saying which refresh was chosen.
 */
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// Payload carried through UIWndData.ExData. The callback receives the quest id plus true for
    /// the max-quality refresh or false for the normal one.
    /// </summary>
    public class RefreshCoupleTipExtend
    {
        public uint questId;
        public Common.Messenger.Callback<uint, bool> callback;
    }


    public class UI_RefreshCoupleTipWnd : UI_AutoSortDepthWnd
    {
        [SerializeField]
        GameObject closeBtn;
        [SerializeField]
        GameObject refreshBtn;

        [SerializeField]
        UISprite maxQuaSpr;
        [SerializeField]
        UILabel needPtLbl;
        [SerializeField]
        UILabel meedDiaLbl;
        [SerializeField]
        GameObject diaNode;
        [SerializeField]
        UILabel contentLbl;

        private RefreshCoupleTipExtend currExtend = null;
        public Common.Messenger.Callback<uint, bool> callback = null;

        /// <summary>
        /// Cost row for the quest's quality, set by ShowInfo. Both click handlers read their prices
        /// from it.
        /// </summary>
        private Item_t_quest_cp_random currRandomCfg = null;

        /// <summary>
        /// Whether the max-quality button responds. It becomes false once the quest's quality is
        /// already 5 or higher.
        /// </summary>
        private bool validMaxQuaBtn = false;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(closeBtn).onClick = (GameObject obj) => {
                UIManager.HideUIWnd(this.m_UIID);
            };

            UIEventListener.Get(refreshBtn).onClick = OnClickRefreshBtn;
            UIEventListener.Get(maxQuaSpr.cachedGameObject).onClick = OnClickRefreshMaxQuaBtn;
        }


        protected override UIFlag UIFlag { get { return UIFlag.ui_couple_quest_tips; } }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData != null && wndData.ExData != null)
            {
                currExtend = wndData.ExData as RefreshCoupleTipExtend;
                callback = currExtend.callback;
                ShowInfo();
            }
        }

        /// <summary>
        /// 区分对应品质
        /// </summary>
        void ShowInfo()
        {
            validMaxQuaBtn = true;
            if(currExtend != null)
            {
                contentLbl.text = Localization.Get("LoverQuestTips");
                var questCfg = Config_t_quest.Singleton.GetConfig(currExtend.questId);
                if(questCfg != null)
                {
                    // Example: quality 3 keeps the button enabled, while quality 5 disables it,
                    // tints the sprite black and hides the gem cost below.
                    validMaxQuaBtn = questCfg.f_Quality < 5;
                    currRandomCfg = Config_t_quest_cp_random.Singleton.GetConfig(questCfg.f_Quality);
                    if(currRandomCfg != null)
                    {
                        needPtLbl.text = currRandomCfg.f_PointOfRefresh.ToString();

                        meedDiaLbl.text = currRandomCfg.f_GemOfHighestQuality.ToString();
                    } 
                }
            }
            // The black tint marks the button as disabled, and OnClickRefreshMaxQuaBtn tests the
            // same flag before doing anything.
            maxQuaSpr.color = validMaxQuaBtn  ? Color.white : Color.black;
            diaNode.SetActive(validMaxQuaBtn);
        }

        void OnClickRefreshBtn(GameObject go)
        {
            if (currRandomCfg != null)
            {
                // A normal refresh costs f_PointOfRefresh of the Love currency. A shortfall shows
                // a tip and returns before the callback.
                var enough = CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.Love, currRandomCfg.f_PointOfRefresh);

                if (!enough)
                {
                    UIMessageMgr.ShowMessageTips("MallReturn_5");
                    return;
                }
            }

            if (callback != null && currExtend != null)
            {
                callback.Invoke(currExtend.questId, false);
            }
        }

        void OnClickRefreshMaxQuaBtn(GameObject go)
        {
            if (!validMaxQuaBtn)
                return;
            if (currRandomCfg != null) {
                // A max-quality refresh is paid in the k好感度券 currency. When it is short, an
                // OK/Cancel box offers to open ui_vip, and the callback is not invoked.
                bool enough = CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.k好感度券, currRandomCfg.f_GemOfHighestQuality);

                if (!enough)
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("All_GemNotEnough"), () => {
                        UIManager.ShowUISync(UIFlag.ui_vip, null);
                    });
                    return;
                }
            }

            if (callback != null && currExtend != null)
            {
                callback.Invoke(currExtend.questId, true);
            }
        }

        public static void ShowRefreshCoupleQuestBox(uint questId, Common.Messenger.Callback<uint, bool> callback)
        {
            var extData = new RefreshCoupleTipExtend();
            extData.questId = questId;
            extData.callback = callback;
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_couple_quest_tips, UIFlag.none, false, extData);
        }
    }

}
