/*
 * Shows one footprint exchange offer for a chapter: owned and required footprint counts, the cost
 * and reward items, and an exchange button. Clicking sends a reward request only when enough
 * footprints are owned. The reply arrives as the "Str_GetIdolChapterSucess" broadcast, which every
 * shown item receives, so each item filters by chapter and required count before refreshing. The
 * listener is added in ShowItem and removed in HideItem, which OnDestroy also calls.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class ExchargeItem : MonoBehaviour
    {
        #pragma warning disable 649
        [SerializeField]
        private UILabel Tip = default;

        [SerializeField]
        private UILabel CanChargeOrNotLabel = default;

        [SerializeField]
        private UISprite ChargeSprite = default;

        [SerializeField]
        private UI_Idol_GoodItemBase From = default;
        [SerializeField]
        private UI_Idol_GoodItemBase To = default;
#pragma warning restore 649
        private MainImageAssetItem FromAsset = null;
        private MainImageAssetItem ToAsset = null;

        private uint chapterID;
        private uint haveFootCount, needFootCount;

        public void ShowItem(uint haveFootCount, uint needFootCount, GameHelper.RewardItem cost, GameHelper.RewardItem excharge, uint chapterID)
        {
            this.chapterID = chapterID;
            this.haveFootCount = haveFootCount;
            this.needFootCount = needFootCount;
            // The count is black when enough footprints are owned and red otherwise, using NGUI
            // colour markup. For example, 5 owned of 8 needed gives "[ff0000]5/8[-]".
            string color = haveFootCount >= needFootCount ? "000000" : "ff0000";
            Tip.text = $"[{color}]{haveFootCount}/{needFootCount}[-]";
            var fromItem = Config_t_item.Singleton.GetConfig(cost.ItemID);
            var toItem = Config_t_item.Singleton.GetConfig(excharge.ItemID);
           
            From.ShowItem(cost.ItemID, cost.ItemCount, cost.HoldTime, showCount: true);
            To.ShowItem(excharge.ItemID, excharge.ItemCount, excharge.HoldTime, showCount: true);
            
            
            UIEventListener.Get(ChargeSprite.gameObject).onClick = OnChargeClick;
            RefreshUI();
            gameObject.SetActive(true);
            Messenger < uint, uint,System.Collections.Generic.List<RewardItemElem>>.AddListener("Str_GetIdolChapterSucess", GetIdolChapterRewardSuccessHandler);
        }

        private void GetIdolChapterRewardSuccessHandler(uint chapterID, uint needFootCount,System.Collections.Generic.List<RewardItemElem> reward)
        {
            // Matching both the chapter and the required count picks out the one offer that was
            // exchanged among all listening items.
            if (this.chapterID == chapterID && this.needFootCount == needFootCount)
            {
                RefreshUI();
                Messenger.Broadcast("OnRefreshIdolCoin");
                if(reward != null && reward.Count > 0)
                    UI_ItemRewardWnd.Create(reward, UIFlag.none);

            }
        }


        public void RefreshUI()
        {
            // An offer counts as exchanged when the daily reward map lists this required count
            // under the chapter ID, and then the button is hidden. If IdolRoadInfo is null, the
            // label and button keep their previous state.
            if (ClientIdol.Singleton.IdolRoadInfo != null)
            {
                var m_mapReward = ClientIdol.Singleton.IdolRoadInfo.m_daily.m_mapReard;
                if (m_mapReward.ContainsKey(chapterID) && m_mapReward[chapterID].Contains(needFootCount))
                {
                    CanChargeOrNotLabel.text = Localization.Get("已兑换");
                    ChargeSprite.gameObject.SetActive(false);
                }
                else
                {
                    CanChargeOrNotLabel.text = Localization.Get("兑换");
                    ChargeSprite.gameObject.SetActive(true);
                }
            }
        }

        private void OnChargeClick(GameObject go)
        {
            // Compares the counts stored by the last ShowItem call, so they reflect the values at
            // the time the item was shown.
            if (haveFootCount < needFootCount)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("足迹不足"));
            }
            else
            {
                ClientIdol.Singleton.SendMsgIdolRoadReward(chapterID, needFootCount);
            }

        }

        public void HideItem()
        {
            gameObject.SetActive(false);
            Messenger< uint, uint,System.Collections.Generic.List<RewardItemElem>>.RemoveListener("Str_GetIdolChapterSucess", GetIdolChapterRewardSuccessHandler);
        }

        void OnDestroy()
        {
            HideItem();
        }
    }
}
