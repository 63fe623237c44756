/*
 * Drives the guardian god prayer window. Showing it loads the boss background, refreshes the boss
 * image and exp bar, and requests pray info. The reply tints the pray buttons, fills player heads
 * with praying roles and updates the labels. The Pt and gold buttons open a confirmation box whose
 * OK callback calls GodPray, and an ad result calls it directly with the ad prayer config. A
 * successful pray reply clears NowCanPay locally. RegisterMessage and RemoveMessage add and remove
 * the same handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;
using JallaRa.Network;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_PrayWnd : UI_GuardianAngleParentWnd
    {
        #region inspector
        [SerializeField]
        private UITexture texBG;
        [SerializeField]
        private GameObject ptPrayBtn;
        [SerializeField]
        private GameObject goldPrayBtn;
        [SerializeField]
        private GameObject rewardBtn;
        [SerializeField]
        private BossExpCtrl bossExpCtrl;
        [SerializeField]
        private UILabel prayCountLbl;
        [SerializeField]
        private UILabel rewardRateLbl;
        [SerializeField]
        private UILabel sendRewardTimeLbl;
        [SerializeField]
        private PrayPlayerHead[] playerHeadArray;
        [SerializeField]
        private UI_AdWnd m_AdWnd;
        #endregion
        /// <summary>
        /// Created on first show and destroyed and nulled on hide, so the background texture is
        /// released between showings.
        /// </summary>
        private MainImageAssetItem assetItem;
        /// <summary>
        /// Sprites that SetPrayBtnStatus tints. The gold and Pt ones are looked up on first show.
        /// </summary>
        private UISprite goldPraySpr;
        private UISprite ptPraySpr;
        private UISprite adPraySpr;

        protected override UIFlag UIFlag { get { return UIFlag.ui_pray; } }

        #region override
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // The three button handlers are bound once, on awake, and not again on each show.
            UIEventListener.Get(this.ptPrayBtn).onClick = this.OnClickPtPrayBtn;
            UIEventListener.Get(this.goldPrayBtn).onClick = this.OnClickGoldPrayBtn;
            UIEventListener.Get(this.rewardBtn).onClick = this.OnClickRewardBtn;

            // Each anchor gets a SafeArea component tagged left or right according to the side it
            // sits on.
            SafeArea.AddComponent(this.transform.Find("Panel/AchorTL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel/AchorLB"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel/AchorRB"), ESafeArea.Right);
            SafeArea.AddComponent(this.transform.Find("Panel/AchorL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel/AchorR"), ESafeArea.Right);

            // The currency bar anchor gets a right-side SafeArea, together with a list holding the
            // path of its top background sprite.
            Transform tran = this.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR");
            List<string> list = new List<string>();
            list.Add("CurrencyRoot/Sprite_TopCurrencyBG");
            SafeArea.AddComponent(tran, ESafeArea.Right, list);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            // Each listener here has a RemoveListener in RemoveMessage with the same key and
            // handler. A change to one key or signature without the other would leave a handler
            // attached after the window closes.
            Messenger<uint, uint, ushort>.AddListener("NotifyRefresnGodExpAndLevel", OnRefreshBossExp);
            Messenger.AddListener("PushNotifySyncNewGod", RefreshBossImage);
            Messenger.AddListener("GetPrayInfoRes", SendMsgGetPrayInfoRes);
            Messenger<GameMsg_S2C_God_PrayRes>.AddListener("GodPrayRes", GodPrayRes);
            Messenger<EADType>.AddListener("Str_ActivityADRes", ActivityADRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<uint, uint, ushort>.RemoveListener("NotifyRefresnGodExpAndLevel", OnRefreshBossExp);
            Messenger.RemoveListener("PushNotifySyncNewGod", RefreshBossImage);
            Messenger.RemoveListener("GetPrayInfoRes", SendMsgGetPrayInfoRes);
            Messenger<GameMsg_S2C_God_PrayRes>.RemoveListener("GodPrayRes", GodPrayRes);
            Messenger<EADType>.RemoveListener("Str_ActivityADRes", ActivityADRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Cached on first show, before the pray-info reply arrives and tints them.
            if (null == this.goldPraySpr)
            {
                this.goldPraySpr = this.goldPrayBtn.GetComponent<UISprite>();
            }
            if (null == this.ptPraySpr)
            {
                this.ptPraySpr = this.ptPrayBtn.GetComponent<UISprite>();
            }

            // Order matters: ShowBG hides every player head, and the reply to SendMsgGetPrayInfo
            // then refills them.
            this.ShowBG();
            this.ShowBossInfo();
            this.SendMsgGetPrayInfo();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Heads are also cleared on hide, so old heads are not visible when the window reopens
            // before the next reply.
            HideAllPlayerHeads();

            if (null != assetItem)
            {
                // The texture is detached before its asset is destroyed. The loader is then
                // dropped, so the next ShowBG builds a fresh one.
                this.texBG.mainTexture = null;
                assetItem.Destroy();
                assetItem = null;
            }
        }
        #endregion

        #region function
        private void ShowBG()
        {
            if (null == this.assetItem)
            {
                this.assetItem = new MainImageAssetItem("UI_BG/", "BG_Lobby_Boss", true);
            }
            // The texture is assigned in the load callback. The loader stays alive until
            // OnHideWnd.
            this.assetItem.Load(() =>
            {
                this.texBG.mainTexture = this.assetItem.TexObject;
            });

            HideAllPlayerHeads();
        }

        private void ShowBossInfo()
        {
            this.RefreshBossImage();
            this.bossExpCtrl.OnRefreshInfo();
        }

        private void RefreshBossImage()
        {
            // The god id is re-read from the current group's base info on each call, which lets
            // the "PushNotifySyncNewGod" push reuse this method.
            uint godId = CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId;
            // The coroutine is started on the shared UICoroutine host, so it is not tied to this
            // window's active state.
            UICoroutine.uiCoroutine.StartCoroutine(ShowBossImage(godId));
        }

        private void OnRefreshBossExp(uint godId, uint exp, ushort level)
        {
            this.bossExpCtrl.OnRefreshInfo(godId, exp, level);
        }

        private void SetPrayBtnStatus(bool isCanPray)
        {
            // The sprites are white when prayer is allowed and black otherwise. Each sprite is
            // tinted only if it has been found, and the ad window gets the same flag.
            Color color = isCanPray ? Color.white : Color.black;
            if (null != goldPraySpr)
            {
                goldPraySpr.color = color;
            }
            if (null != ptPraySpr)
            {
                ptPraySpr.color = color;
            }
            if (null != adPraySpr)
            {
                adPraySpr.color = color;
            }
            m_AdWnd.RefreshButtomColor(isCanPray);
        }

        private void OnClickPtPrayBtn(GameObject go)
        {
            // Clicks are ignored while NowCanPay is false. A player who has already prayed gets no
            // dialog.
            bool cannotPray = !CSingleton<ClientDanceRegiment>.Singleton.NowCanPay;
            if (cannotPray)
            {
                return;
            }

            // The Pt prayer config supplies the prayer id, the cost and the currency type shown in
            // the dialog.
            Item_t_god_pray cfg = Config_t_god_pray.Singleton.GetConfig((uint)GodPrayType.Pt);
            if (null != cfg)
            {
                GodPrayMessageBoxExtend messageBoxExtend = new GodPrayMessageBoxExtend();
                messageBoxExtend.currencyList.Clear();
                messageBoxExtend.title = Localization.Get("点券祈福");
                messageBoxExtend.content = Localization.Get("PrayDayLimitOnce");
                messageBoxExtend.okCallback = () => { this.GodPray((byte)cfg.f_PrayID); };
                uint ptCount, gemCount;
                // When the check succeeds, the dialog lists a gem line only if gemCount is above
                // zero, followed by the Pt line. For example, ptCount 60 and gemCount 40 show gem
                // 40, then 60 in the configured currency.
                if (CSingleton<ClientPlayer>.Singleton.CheckPtAndGemIsEnough(cfg.f_PrayCost, out ptCount, out gemCount))
                {
                    GodPrayMoneyExtend ptInfo = new GodPrayMoneyExtend();
                    GodPrayMoneyExtend gemInfo = new GodPrayMoneyExtend();
                    if (gemCount > 0)
                    {
                        gemInfo.count = (int)gemCount;
                        gemInfo.currencyType = MallCurrencyType.MallCurrencyType_Gem;
                        messageBoxExtend.currencyList.Add(gemInfo);
                    }
                    if (ptCount >= 0)
                    {
                        ptInfo.count = (int)ptCount;
                        ptInfo.currencyType = (MallCurrencyType)cfg.f_PrayType;
                        messageBoxExtend.currencyList.Add(ptInfo);
                    }
                }
                else
                {
                    // When the check fails, the full configured cost is shown in the configured
                    // currency. The dialog still opens with the same OK callback.
                    GodPrayMoneyExtend ptInfo = new GodPrayMoneyExtend();
                    ptInfo.count = (int)cfg.f_PrayCost;
                    ptInfo.currencyType = (MallCurrencyType)cfg.f_PrayType;
                    messageBoxExtend.currencyList.Add(ptInfo);
                }
                // okCallback sends the prayer request only if the box invokes it.
                UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_god_message_box, UIFlag.none, false, messageBoxExtend);
            }
        }

        private void OnClickAdBtn(GameObject go)
        {
            bool cannotPray = !CSingleton<ClientDanceRegiment>.Singleton.NowCanPay;
            if (cannotPray)
            {
                return;
            }
        }

        private void OnClickGoldPrayBtn(GameObject go)
        {
            bool cannotPray = !CSingleton<ClientDanceRegiment>.Singleton.NowCanPay;
            if (cannotPray)
            {
                return;
            }

            Item_t_god_pray cfg = Config_t_god_pray.Singleton.GetConfig((uint)GodPrayType.Gold);
            if (null != cfg)
            {
                // Unlike the Pt path, a shortfall here skips the dialog and opens the gold
                // purchase window instead.
                bool isEnough = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough((MallCurrencyType)cfg.f_PrayType, cfg.f_PrayCost);
                if (isEnough)
                {
                    GodPrayMoneyExtend moneyInfo = new GodPrayMoneyExtend();
                    moneyInfo.count = (int)cfg.f_PrayCost;
                    moneyInfo.currencyType = (MallCurrencyType)cfg.f_PrayType;

                    GodPrayMessageBoxExtend messageBoxExtend = new GodPrayMessageBoxExtend();
                    messageBoxExtend.title = Localization.Get("金币祈福");
                    messageBoxExtend.content = string.Format("{0}\n{1}",
                        Localization.Get("PtPrayGetMore"),
                        Localization.Get("PrayDayLimitOnce"));

                    messageBoxExtend.currencyList.Clear();
                    messageBoxExtend.currencyList.Add(moneyInfo);
                    messageBoxExtend.okCallback = () => { this.GodPray((byte)cfg.f_PrayID); };
                    UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_god_message_box, UIFlag.none, false, messageBoxExtend);
                }
                else
                {
                    UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_buy_gold, UIFlag.none, false, 2);
                }
            }
        }

        private void OnClickRewardBtn(GameObject go)
        {
            // 祈福预览按钮点击
            GodRewardPreviewExtend rewardPreviewExtend = new GodRewardPreviewExtend();
            rewardPreviewExtend.title = Localization.Get("祈福奖励预览");

            // Each prayer type adds one section only when both its prayer config and its drop
            // config exist. Its rewards are parsed from the drop's item string. The sections are
            // added in the order gold, Pt, then ad.
            Item_t_god_pray goldCfg = Config_t_god_pray.Singleton.GetConfig((uint)GodPrayType.Gold);
            if (null != goldCfg)
            {
                Item_t_drop dropCfg = Config_t_drop.Singleton.GetConfig(goldCfg.f_DropID);
                if (null != dropCfg)
                {
                    List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(dropCfg.f_ItemId);
                    GodPrayRewardPreviewItemExtend prayItemExtend = new GodPrayRewardPreviewItemExtend();
                    prayItemExtend.title = Localization.Get("金币赐福:");
                    prayItemExtend.rewardList = rewardList;
                    rewardPreviewExtend.itemList.Add(prayItemExtend);
                }
            }

            Item_t_god_pray ptCfg = Config_t_god_pray.Singleton.GetConfig((uint)GodPrayType.Pt);
            if (null != ptCfg)
            {
                Item_t_drop dropCfg = Config_t_drop.Singleton.GetConfig(ptCfg.f_DropID);
                if (null != dropCfg)
                {
                    List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(dropCfg.f_ItemId);
                    GodPrayRewardPreviewItemExtend prayItemExtend = new GodPrayRewardPreviewItemExtend();
                    prayItemExtend.title = Localization.Get("点券赐福:");
                    prayItemExtend.rewardList = rewardList;
                    rewardPreviewExtend.itemList.Add(prayItemExtend);
                }
            }

            // The ad section is added only when ClientActivity reports an EADType_Pray ad.
            if (CSingleton<ClientActivity>.Singleton.ContainsAd(EADType.EADType_Pray))
            {
                Item_t_god_pray adCfg = Config_t_god_pray.Singleton.GetConfig((uint)GodPrayType.Ad);
                if (null != adCfg)
                {
                    Item_t_drop dropCfg = Config_t_drop.Singleton.GetConfig(adCfg.f_DropID);
                    if (null != dropCfg)
                    {
                        List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(dropCfg.f_ItemId);
                        GodPrayRewardPreviewItemExtend prayItemExtend = new GodPrayRewardPreviewItemExtend();
                        prayItemExtend.title = Localization.Get("广告赐福:");
                        prayItemExtend.rewardList = rewardList;
                        rewardPreviewExtend.itemList.Add(prayItemExtend);
                    }
                }
            }

            // If no config resolves, the preview still opens, with an empty item list.
            UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_god_preview_reward, UIFlag.none, true, rewardPreviewExtend);
        }

        private void HideAllPlayerHeads()
        {
            // An unassigned array is tolerated. Every head's Hide is called whatever its current
            // state.
            if (null != this.playerHeadArray)
            {
                for (int i = 0, length = this.playerHeadArray.Length; i < length; ++i)
                {
                    this.playerHeadArray[i].Hide();
                }
            }
        }

        private void SendMsgGetPrayInfo()
        {
            // The wait indicator shown here is cleared in SendMsgGetPrayInfoRes when the reply
            // arrives.
            UIMessageMgr.ShowMsgWait();

            GameMsg_C2S_God_GetPrayInfo getPrayInfo = new GameMsg_C2S_God_GetPrayInfo();
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgGetPrayInfo(getPrayInfo);
        }

        private void SendMsgGetPrayInfoRes()
        {
            UIMessageMgr.ShowMsgWait(false);

            // The buttons are tinted from the NowCanPay value as it stands after the reply.
            SetPrayBtnStatus(CSingleton<ClientDanceRegiment>.Singleton.NowCanPay);

            List<uint> playerRoleList = CSingleton<ClientDanceRegiment>.Singleton.CurrPrayRoleIdList;
            // Only as many heads are filled as both lists allow. For example, 7 praying roles and
            // 5 head slots fill 5 heads, and 0 roles fill none; unfilled heads stay hidden from
            // ShowBG.
            int length = Mathf.Min(playerRoleList.Count, playerHeadArray.Length);
            if (length > 0)
            {
                // Two index arrays of that length come from CommonFunc.GetRandomArray, one over
                // role positions and one over head slots. Pairing them element by element picks
                // which role appears in which slot. If either array is null, no head is filled.
                int[] roleIdIndexArray = CommonFunc.GetRandomArray(length, 0, playerRoleList.Count - 1);
                int[] prayObjArrayIndex = CommonFunc.GetRandomArray(length, 0, playerHeadArray.Length - 1);
                if (null != roleIdIndexArray &&
                    null != prayObjArrayIndex)
                {
                    for (int i = 0; i < length; ++i)
                    {
                        int currIndex = prayObjArrayIndex[i];
                        int roleIdIndex = roleIdIndexArray[i];
                        playerHeadArray[currIndex].ShowInfo(playerRoleList[roleIdIndex]);
                    }
                }
            }

            // The labels are refreshed whether or not any head was filled.
            RefreshLabelInfo();
        }

        private void RefreshLabelInfo()
        {
            // The praying-role count drives both labels. The rate label uses the same number with
            // a percent sign, so 12 roles show "12%".
            int count = CSingleton<ClientDanceRegiment>.Singleton.CurrPrayRoleIdList.Count;
            prayCountLbl.text = string.Format(Localization.Get("God_CurrPrayPlayerCount"), count);
            rewardRateLbl.text = string.Format(Localization.Get("God_PrayRewardRate"), count.ToString() + "%");
            sendRewardTimeLbl.text = Localization.Get("God_PraySendRewardTime");
        }

        // 祈福请求
        private void GodPray(byte prayId)
        {
            // Shows a wait indicator that GodPrayRes hides on either outcome.
            UIMessageMgr.ShowMsgWait();

            GameMsg_C2S_God_Pray godPray = new GameMsg_C2S_God_Pray();
            godPray.m_nPrayID = prayId;
            CSingleton<ClientDanceRegiment>.Singleton.SendMsgGodPray(godPray);
        }

        // 祈福回应
        private void GodPrayRes(GameMsg_S2C_God_PrayRes res)
        {
            // A zero code means success. NowCanPay is cleared locally, so the buttons dim and
            // later Pt or gold clicks return early without waiting for a new pray-info reply.
            if (res.m_nMsgCode == 0)
            {
                CSingleton<ClientDanceRegiment>.Singleton.NowCanPay = false;
                SetPrayBtnStatus(CSingleton<ClientDanceRegiment>.Singleton.NowCanPay);
                RefreshLabelInfo();

                UIMessageMgr.ShowMessageTips(Localization.Get("祈福成功!"));
                // The group event is raised with false. The null-conditional call skips it when
                // nothing is subscribed.
                CSingleton<ClientDanceRegiment>.Singleton.DanceRegimentEvent?.Invoke(false);
            }
            else
            {
                // Any non-zero code is shown as a tip looked up by the code's text.
                UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
            }

            UIMessageMgr.ShowMsgWait(false);
        }

        // AD广告反馈
        private void ActivityADRes(EADType type)
        {
            // An ad result sends the ad prayer at once, with no NowCanPay check and no
            // confirmation box. The type argument is not examined.
            Item_t_god_pray adCfg = Config_t_god_pray.Singleton.GetConfig((uint)GodPrayType.Ad);
            if (null != adCfg)
            {
                this.GodPray((byte)(adCfg.f_PrayID));
            }
        }
        #endregion
    }
}
