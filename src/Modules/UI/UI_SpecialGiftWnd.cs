/*
 * Shows the packs of the current special-gift activity as a grid of cells. Each cell has its
 * rewards, a purchase limit, a price and a shared countdown. InitWndOnAwake wires the close
 * button, loads the background and creates the two lists. OnShowWnd then builds or refreshes the
 * cells through Reset, ResetGift and ResetRewards, and starts a 0.3-second timer that rewrites
 * every countdown label. Buying goes through ClientActivity; the finished-purchase message
 * rebuilds the cells and opens the reward window. OnHideWnd destroys the loaded textures, drops
 * both lists and stops the timer.
 */
using System; using GameHelper = JallaRa.GameHelper;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SpecialGiftWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private Transform m_transRoot;
        [SerializeField] private GameObject m_btnClose;
        [SerializeField] private UITexture m_textureBg;
        [SerializeField] private GameObject m_objGift;
        [SerializeField] private GameObject m_objGift1;
        [SerializeField] private UIGrid m_grid;
        [SerializeField] private BackAndForthWindow m_anim;

        /// <summary>
        /// Holds every texture asset loaded for this window, both the background and each reward
        /// icon, so that OnHideWnd can destroy them all.
        /// </summary>
        private List<MainImageAssetItem> m_imageAssets;
        /// <summary>
        /// Holds the countdown label of each gift cell; RefreshLeftTime writes the same text into
        /// all of them.
        /// </summary>
        private List<UILabel> m_timeLabels;
        
        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_special_gift; }
        }

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_special_gift);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
            
            m_imageAssets = new List<MainImageAssetItem>();
            var bgAsset = new MainImageAssetItem("Activity/Bg/", "bg_special_gift", false, false);
            m_imageAssets.Add(bgAsset);
            bgAsset.Load(() =>
            {
                m_textureBg.mainTexture = bgAsset.TexObject;
            });
            
            m_timeLabels = new List<UILabel>();
            
            m_transRoot.localPosition = new Vector3(0, 720f);
            
            // Adds SafeArea components to the top-left and top-right anchors of the shared
            // currency bar. The right anchor also gets the currency background path as an extra
            // entry.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        public override void RegisterMessage()
        {
            // The purchase-finished message carries a recharge ID. The refresh-time message closes
            // the window once the activity is no longer open. RemoveMessage must remove these same
            // pairs.
            Messenger<uint>.AddListener(ClientData.ClientActivity.Activity_OnBuySpecialGiftFinished, OnFinishedBuyGift);
            Messenger.AddListener("Str_RefreshSpecialGiftTime", RefreshSpecialGiftActive);
        }

        public override void RemoveMessage()
        {
            Messenger<uint>.RemoveListener(ClientData.ClientActivity.Activity_OnBuySpecialGiftFinished, OnFinishedBuyGift);
            Messenger.RemoveListener("Str_RefreshSpecialGiftTime", RefreshSpecialGiftActive);
        }
        

        /// <summary>
        /// Returns to the previous window, then unloads every asset of the Activity package and any
        /// unused resources. RefreshSpecialGiftActive also calls this as a close path, which is why
        /// go may be null.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            Hide();
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.Activity);
            Resources.UnloadUnusedAssets();
        }

        private void Hide()
        {
            // Shows PreUIID again while hiding this window's UIID.
            UIManager.ShowUISync(PreUIID, UIFlag.none, true, null, UIID);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_anim.Show();
            Reset();
            // The IsInvoking check keeps repeated shows from stacking a second timer on top of the
            // first.
            if (!IsInvoking("RefreshLeftTime"))
            {
                InvokeRepeating("RefreshLeftTime", 0, 0.3f);
            }
        }

        /// <summary>
        /// Asks ClientActivity whether the activity is still running and for the formatted
        /// remaining time. Writes that time, or the localized no-time text, into every tracked
        /// label and returns the in-time flag. The repeating timer ignores the result, while
        /// ResetGift uses it to decide whether buying is allowed.
        /// </summary>
        private bool RefreshLeftTime()
        {
            const string format = "[00ff78]{0:D2}:{1:D2}:{2:D2}[-]";
            (bool inTime, bool noEnded) = CSingleton<ClientActivity>.Singleton.SpecialGiftNotEnded(Localization.Get(format),out var _, out var showTime);
            for (int i = 0; i < m_timeLabels.Count; i++)
            {
                m_timeLabels[i].text = inTime ? showTime : Localization.Get("剩余时间无");
            }
            return inTime;
        }

        private void Reset()
        {
            // Only rows whose f_ActivityID equals the current special-gift activity become cells.
            // Cells are reused by name, so calling Reset again only refreshes them.
            var datas = Config_t_activity_recharge_shopping1.Singleton.Array;
            for (int i = 0; i < datas.Length; i++)
            {
                if (CSingleton<ClientActivity>.Singleton.SpecialGiftActivityID == datas[i].f_ActivityID)
                {
                    var c = datas[i];
                    ResetGift(c);
                }
            }
            m_grid.Reposition();
        }

        /// <summary>
        /// Picks the sprite by the row's f_ID, capped at three: f_ID 2 gives "gift2" and f_ID 7
        /// gives "gift3".
        /// </summary>
        private static string GetGiftBgName(Item_t_activity_recharge_shopping1 config)
        {
            const uint BGCount = 3;
            var index = config.f_ID;
            if (index > BGCount)
            {
                index = BGCount;
            }
                
            return "gift" + index;
        }

        /// <summary>
        /// Finds or builds the cell named after f_ID. Fills its title, background, rewards,
        /// remaining-purchase count, price and buy or disabled state.
        /// </summary>
        private void ResetGift(Item_t_activity_recharge_shopping1 config)
        {
            List<GameHelper.RewardItem> items = GameHelper.ParseRewards(
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? config.f_RewardM : config.f_RewardF);
            
            var index = config.f_ID.ToString();
            var trans = m_grid.transform.Find(index);
            // A new cell uses m_objGift1 when there are more than four rewards and m_objGift
            // otherwise; for example, five rewards pick m_objGift1. An existing cell keeps
            // whichever template it was first built from.
            if (!trans)
            {
                if (items.Count > 4)
                {
                    trans = NGUITools.AddChild(m_grid.gameObject, m_objGift1).transform;
                }
                else
                {
                    trans = NGUITools.AddChild(m_grid.gameObject, m_objGift).transform;
                }
                // The name is the lookup key for later refreshes. OnClickBuyGift also parses it
                // back from the button's parent.
                trans.name = index;
            }
            trans.gameObject.SetActive(true);
            //                             Background
            var bg = trans.Find("Background").GetComponent<UISprite>();
            //                             title
            var title = trans.Find("_@Title").GetComponent<UILabel>();
            var left = trans.Find("_@LeftCount").GetComponent<UILabel>();
            var timeLabel = trans.Find("_@LeftTime").GetComponent<UILabel>();
            //                             BtnBuy
            var btnBuy = trans.Find("BtnBuy").gameObject;
            var grid = trans.Find("Scroll/Items").GetComponent<UIGrid>();
            var goForbidden = trans.Find("CannotBuy").gameObject;
            var reward = trans.Find("Item").gameObject;
            
            bg.spriteName = GetGiftBgName(config);
            title.text = config.f_Title;
            
            ResetRewards(config, reward, grid);
            
            // A limit of zero means unlimited: the count label is hidden, and only the time
            // decides whether the pack can be bought.
            var haveLimit = config.f_PurchaseTimes > 0;
            var bCanBuy = true;
            left.gameObject.SetActive(haveLimit);
            if (haveLimit)
            {
                var count = CSingleton<ClientActivity>.Singleton.GetSpecialGiftChargeCount(config.f_ID);
                // Remaining purchases are the limit minus the count bought. With a limit of 3 and
                // 1 bought, the label reads 2/3; at 0 or below, the pack can't be bought.
                var x = (int)(config.f_PurchaseTimes - count);
                left.text = string.Format(Localization.Get("[00ff78]{0}/{1}[-]"), x, config.f_PurchaseTimes);
                bCanBuy = x > 0;
            }

            // Cells are reused across refreshes, so each label is added only once to avoid
            // duplicate entries.
            if (!m_timeLabels.Contains(timeLabel))
            {
                m_timeLabels.Add(timeLabel);
            }

            // Also refreshes all labels at once, so the new cell doesn't wait for the next timer
            // tick.
            var inTime = RefreshLeftTime();
            bCanBuy &= inTime;
            goForbidden.SetActive(!bCanBuy);
            btnBuy.SetActive(bCanBuy);
            UILabel label;
            // Shows either the buy button or the cannot-buy object. The price goes on the label of
            // whichever one is visible.
            if (bCanBuy)
            {
                UIEventListener.Get(btnBuy).onClick = OnClickBuyGift;
                label = btnBuy.transform.Find("_@Label").GetComponent<UILabel>();
            }
            else
            {
                label = goForbidden.transform.Find("_@Label").GetComponent<UILabel>();
            }
            var chargeID = config.f_RechargeID;
            // The price comes from the recharge row whose f_ID matches the pack's f_RechargeID.
            var charge = Array.Find(Config_t_Recharge.Singleton.Array, c => c.f_ID == chargeID);
            label.text = charge.f_ShowPrice;
        }

        /// <summary>
        /// Creates one child per parsed reward for the player's gender, named by its index so later
        /// calls reuse it. Icons load only into empty textures, so a reused child doesn't load its
        /// icon again.
        /// </summary>
        private void ResetRewards(Item_t_activity_recharge_shopping1 config, GameObject obj, UIGrid grid)
        {
            List<GameHelper.RewardItem> rewardItems = GameHelper.ParseRewards(
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? config.f_RewardM : config.f_RewardF);
            for (int i = 0; i < rewardItems.Count; i++)
            {
                var rewardItem = rewardItems[i];
                var itemConfig = ClientItemData.CreateItem(rewardItem.ItemID, (uint) rewardItem.ItemCount, (int) rewardItem.HoldTime);
                var index = i.ToString();
                Transform itemTf = grid.transform.Find(index);
                if (!itemTf)
                {
                    itemTf = NGUITools.AddChild(grid.gameObject, obj).transform;
                    itemTf.name = index;
                    itemTf.gameObject.SetActive(true);
                }
                
                var texIcon = itemTf.Find("Icon").GetComponent<UITexture>();
                var name = itemTf.Find("Name/_@Label").GetComponent<UILabel>();
                var count = itemTf.Find("_@Count").GetComponent<UILabel>();
                if (!texIcon.mainTexture)
                {
                    GameHelper.LoadItemIcon(itemConfig.ConfigData, (textureObj, asset) =>
                    {
                        texIcon.mainTexture = textureObj;
                        // Loaded icon assets join m_imageAssets so that OnHideWnd can destroy
                        // them.
                        m_imageAssets.Add(asset);
                    });
                }
                
                name.text = itemConfig.ConfigData.f_Name;
                count.text ="x"+ itemConfig.Count.ToString();
                // Each click opens the item info window for the item built in this iteration.
                UIEventListener.Get(itemTf.gameObject).onClick = _ =>
                {
                    UI_ItemInfoWnd.Create(itemConfig);
                };
            }
            grid.Reposition();
        }

        private void OnClickBuyGift(GameObject go)
        {
            // The button's parent is the gift cell, whose name ResetGift set to the row's f_ID. A
            // name that isn't a number is ignored.
            if (uint.TryParse(go.transform.parent.name, out uint chargeID))
            {
                CSingleton<ClientActivity>.Singleton.BuySpecialGift(chargeID);
            }
        }

        /// <summary>
        /// Rebuilds the cells first, so that counts and buy states reflect the purchase. Then finds
        /// the row with the current activity and this recharge ID and shows its rewards for the
        /// player's gender.
        /// </summary>
        private void OnFinishedBuyGift(uint chargeID)
        {
            Reset();
            var shopping = Array.Find(Config_t_activity_recharge_shopping1.Singleton.Array, c =>
                c.f_ActivityID == CSingleton<ClientActivity>.Singleton.SpecialGiftActivityID &&
                c.f_RechargeID == chargeID);
            var showRewards = GameHelper.ParseRewardItems(
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? shopping.f_RewardM : shopping.f_RewardF);
            UI_ItemRewardWnd.Create(showRewards);
        }

        /// <summary>
        /// Destroys every tracked asset and clears both lists before cancelling the timer;
        /// afterwards both fields are null.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (m_imageAssets != null)
            {
                for (int i = 0; i < m_imageAssets.Count; i++)
                {
                    m_imageAssets[i].Destroy();
                }

                m_imageAssets = null;
            }

            if (m_timeLabels != null)
            {
                m_timeLabels.Clear();
                m_timeLabels = null;
            }
            CancelInvoke("RefreshLeftTime");
        }

        /// <summary>
        /// When the activity is no longer open, closes the window the same way the close button
        /// does.
        /// </summary>
        private void RefreshSpecialGiftActive()
        {
            if (!CSingleton<ClientActivity>.Singleton.SpecialGiftIsOpen)
            {
                OnClickClose(null);
            }
        }
    }
}
