/*
 * Drives the guardian-god window: on show it loads a background, lists the bless effects for the
 * current god level, fills both experience displays and sets up the eclosion (feather) button from
 * config and the player's item count. Everything reads the current god from
 * ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo, so every refresh reflects whatever
 * that shared state holds at the time. Pressing eclosion checks last-god and material flags,
 * records oldGodId, sends an upgrade request and shows a wait box. The server reply reads
 * newGodId, plays the evolution effect coroutine and refreshes the button. Messenger listeners for
 * exp, upgrade replies, new-god pushes and mall purchases keep the view current while it is open.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using Debug = UnityEngine.Debug;

namespace Modules.UI {
    /// <summary>
    /// Also yields red points for the feta and pray buttons through ILittleRedPointable.
    /// </summary>
    public class UI_GuardianAngleWnd : UI_GuardianAngleParentWnd, ILittleRedPointable {
        protected override UIFlag UIFlag => UIFlag.ui_guardian_angle;

        [SerializeField]
        private GameObject sacrificeBtn;

        [SerializeField]
        private GameObject fetaBtn;

        [SerializeField]
        private GameObject prayBtn;

        [SerializeField]
        private GameObject eclosionNode;

        [SerializeField]
        private GameObject eclosionBtn;

        [SerializeField]
        private UILabel eclosionLbl;

        [SerializeField]
        private GameObject featherNode;

        [SerializeField]
        private UITexture texBg;

        [SerializeField]
        private UIGrid blessEffectGrid;

        [SerializeField]
        private BlessEffectItem effectItemPrefab;

        [SerializeField]
        private UILabel blessTipsLbl;

        [SerializeField]
        private BossExpCtrl expRinglike;

        [SerializeField]
        private BossExpCtrl expStrip;

        [SerializeField]
        private UITexture godEvolveTex; //神的升级、羽化特效

        private MainImageAssetItem assetItem_01;

        private bool isLastGod; //是否是最后一个守护神
        private bool isEnoughResource; //羽化材料是否足够
        private uint eclosionItemId; //羽化材料的 ID
        private uint eclosionItemBuyCount; //羽化材料不足时 需要购买的个数
        private UISprite eclosionBtnSpr;

        private GodEvolutionController godEvolutionCtrl; //神的升级、羽化特效组件
        private uint oldGodId; //变化前守护神
        private uint newGodId; //变化后守护神
        #region Override interface

        /// <summary>
        /// Each listener added here has a matching removal in RemoveMessage; the event-name strings
        /// must match the senders exactly, including "NotifyRefresnGodExpAndLevel" as written.
        /// </summary>
        public override void RegisterMessage() {
            base.RegisterMessage();
            Messenger<uint, uint, ushort>.AddListener("NotifyRefresnGodExpAndLevel", OnRefreshBossExp);
            Messenger<GameMsg_S2C_God_UpgradeRes>.AddListener("SendMsgGodUpgradeRes",
                SendMsgGodUpgradeRes);
            Messenger.AddListener("PushNotifySyncNewGod", RefreshEclosionBtnStatus);
            
            //从 商店购买 返回的回调
            Messenger<byte>.AddListener("MallBuyResHandle", OnMallBuyResCallback);
        }


        /// <summary>
        /// Mirrors RegisterMessage one for one, so that a hidden window's handlers do not keep
        /// firing on shared messages.
        /// </summary>
        public override void RemoveMessage() {
            base.RemoveMessage();
            Messenger<uint, uint, ushort>.RemoveListener("NotifyRefresnGodExpAndLevel", OnRefreshBossExp);
            Messenger<GameMsg_S2C_God_UpgradeRes>.RemoveListener("SendMsgGodUpgradeRes",
                SendMsgGodUpgradeRes);
            Messenger.RemoveListener("PushNotifySyncNewGod", RefreshEclosionBtnStatus);
            Messenger<byte>.RemoveListener("MallBuyResHandle", OnMallBuyResCallback);
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            UIEventListener.Get(sacrificeBtn).onClick = OnClickSacrificeBtn;
            UIEventListener.Get(fetaBtn).onClick = OnClickFetaBtn;
            UIEventListener.Get(prayBtn).onClick = OnClickPrayBtn;
            UIEventListener.Get(eclosionBtn).onClick = OnClickEclosionBtn;
            
            // Attaches safe-area handling to the left and right anchors; the currency anchor also
            // gets a one-entry list holding the path of its top background sprite.
            transform.Find("Panel/AchorTL").AddComponent(ESafeArea.Left);
            transform.Find("Panel/AchorL").AddComponent(ESafeArea.Left);
            transform.Find("Panel/AchorR").AddComponent(ESafeArea.Right);
            //传入的是 货币界面 货币TR的顶层节点
            var toTR = transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR");
            toTR.AddComponent(ESafeArea.Right, new System.Collections.Generic.List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
        }

        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);
            ShowBG();
            ShowInfo();
        }

        public override void OnHideWnd() {
            base.OnHideWnd();
            // The texture is cleared before the asset item is destroyed so that texBg does not
            // keep pointing at a released texture; the item is recreated by ShowBG on the next
            // show.
            if (assetItem_01 != null) {
                texBg.mainTexture = null;
                assetItem_01.Destroy();
                assetItem_01 = null;
            }

            // Also removes any evolution effect still playing when the window hides.
            ClearGodEvolutionEffect();
        }

        private void ClearGodEvolutionEffect() {
            // The reference is not reset to null here; once Unity destroys the object its
            // overloaded null check turns true, so a later call skips this block.
            if (godEvolutionCtrl != null) {
                godEvolveTex.mainTexture = null;
                godEvolveTex.cachedGameObject.SetActive(false);
                godEvolutionCtrl.Hide();
                Destroy(godEvolutionCtrl.gameObject);
            }
        }
        #endregion


        #region local method

        private void OnClickSacrificeBtn(GameObject go) {
            UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_sacrifice, UIFlag.none, true, null, m_UIID);
        }

        private void OnClickFetaBtn(GameObject go) {
            UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_feta, UIFlag.none, true, null, m_UIID);
        }

        private void OnClickPrayBtn(GameObject go) {
            UIManager.ShowUISync(UIFlag.ui_guardian_angle, UIFlag.ui_pray, UIFlag.none, true, null, m_UIID);
        }

        private void OnClickEclosionBtn(GameObject go) {
            // Checks run in order: last god first, then materials, and only then is the upgrade
            // request sent.
            if (isLastGod) {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("新的守护神暂未开放,敬请期待!"));
                return;
            }

            if (!isEnoughResource) {
                // Confirming opens the quick-buy window with the item id and shortfall last stored
                // by RefreshEclosionBtnStatus.
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("羽化材料不足,是否快速购买？"), delegate {
                    var exData = new UI_QuickBuyWnd.QuickBuyExData();
                    exData.buyID = eclosionItemId;
                    exData.buyCount = eclosionItemBuyCount;
                    UIManager.ShowUISync(UIFlag.ui_quick_buy, UIID, exData);
                });
                return;
            }

            // Captured before the request so the effect can show the transition from this god to
            // the one read after the reply.
            oldGodId = ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId;
            ClientDanceRegiment.Singleton.SendMsgGodUpgrade(new GameMsg_C2S_God_Upgrade());
            // The wait box opened here is closed in SendMsgGodUpgradeRes on both its paths.
            UIMessageMgr.ShowMsgWait(true);
        }

        private void SendMsgGodUpgradeRes(GameMsg_S2C_God_UpgradeRes res) {
            // A nonzero code is shown as a tip looked up by the code's string; a null reply falls
            // into the success branch just like code 0.
            if (res != null && !res.m_nMsgCode.Equals(0)) {
                UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
            }
            else {
                // Reads the god id from shared state, so this relies on that state already holding
                // the new god when the reply arrives.
                newGodId = ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId;
                // Runs on the shared UI coroutine host, not on this window.
                UICoroutine.uiCoroutine.StartCoroutine(ShowEvolveEffect());

                RefreshEclosionBtnStatus();
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// 领祭背景
        /// </summary>
        private void ShowBG() {
            // Created once and reused; OnHideWnd destroys it and sets it back to null.
            if (assetItem_01 == null) {
                assetItem_01 = new MainImageAssetItem("UI_BG/", "BG_Lobby_Boss");
            }

            assetItem_01.Load(() => { texBg.mainTexture = assetItem_01.TexObject; });
            // Keeps the evolution render texture hidden until ShowEvolveEffect turns it on.
            godEvolveTex.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// 显示祭礼内容
        /// </summary>
        private void ShowInfo() {
            // Setting both ids to the current god means no transition is pending while the window
            // is simply open.
            oldGodId = newGodId = ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId;
            ShowBlessEffectByLevel(ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv);

            OnRefreshBossExp(ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId,
                ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodExp,
                ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv);

            RefreshEclosionBtnStatus();
        }

        /// <summary>
        /// 刷新领祭界面
        /// </summary>
        /// <param name="godId"></param>
        /// <param name="exp"></param>
        /// <param name="level"></param>
        private void OnRefreshBossExp(uint godId, uint exp, ushort level) {
            expRinglike.OnRefreshInfo(godId, exp, level);
            expStrip.OnRefreshInfo(godId, exp, level);
        }

        /// <summary>
        /// 根据领祭 等级显示不同的免费、加成特效
        /// </summary>
        /// <param name="godLevel"></param>
        private void ShowBlessEffectByLevel(uint godLevel) {
            Item_t_god_level levelData = Config_t_god_level.Singleton.GetConfig(godLevel);
            if (levelData != null) {
                eBlessEffectType effectType = eBlessEffectType.None;
                var rewardList = GameHelper.ParseRewards(levelData.f_ItemRewards);
                if (rewardList != null) {
                    // One cloned item per parsed reward; ItemID 1, 4 and 13 pick the gold, exp and
                    // dance-group-icon effect types.
                    for (int i = 0, len = rewardList.Count; i < len; i++) {
                        BlessEffectItem item = effectItemPrefab.Clone(blessEffectGrid.gameObject);
                        // Any other ItemID leaves effectType as set by the previous reward, or
                        // None for the first one.
                        if (rewardList[i].ItemID == 1) {
                            effectType = eBlessEffectType.BlessEffect_Gold;
                        }
                        else if (rewardList[i].ItemID == 4) {
                            effectType = eBlessEffectType.BlessEffect_Exp;
                        }
                        else if (rewardList[i].ItemID == 13) {
                            effectType = eBlessEffectType.BlessEffect_DanceGroupIcon;
                        }

                        item.ShowItem(effectType, (uint)(rewardList[i].ItemCount));
                    }
                }

                // Each of the four config values adds its own item only when it is greater than
                // zero.
                if (levelData.f_BuildingValue > 0) {
                    effectType = eBlessEffectType.BlessEffect_Base;
                    BlessEffectItem item = effectItemPrefab.Clone(blessEffectGrid.gameObject);
                    item.ShowItem(effectType, levelData.f_BuildingValue);
                }

                if (levelData.f_CultureValue > 0) {
                    effectType = eBlessEffectType.BlessEffect_GodTree;
                    BlessEffectItem item = effectItemPrefab.Clone(blessEffectGrid.gameObject);
                    item.ShowItem(effectType, levelData.f_CultureValue);
                }

                if (levelData.f_CleanValue > 0) {
                    effectType = eBlessEffectType.BlessEffect_HotSpring;
                    BlessEffectItem item = effectItemPrefab.Clone(blessEffectGrid.gameObject);
                    item.ShowItem(effectType, levelData.f_CleanValue);
                }

                if (levelData.f_BlessingBagNum > 0) {
                    effectType = eBlessEffectType.BlessEffect_BlessingBag;
                    BlessEffectItem item = effectItemPrefab.Clone(blessEffectGrid.gameObject);
                    item.ShowItem(effectType, levelData.f_BlessingBagNum);
                }

                // Run once after all clones are added so the grid lays them out together.
                blessEffectGrid.Reposition();
            }


            var constantData = Config_t_god_constant.Singleton.GetConfig(1);
            if (constantData != null) {
                var startTime = constantData.f_BlessStartTime; //北京时间，24小时制
                // Only the hour of the parsed time is shown, e.g. "20:00" fills the tip with "20";
                // if parsing fails the label keeps its old text.
                if (System.DateTime.TryParse(startTime, out var time)) {
                    blessTipsLbl.text = string.Format(Localization.Get("DanceGroupGodBlessTips"), time.Hour.ToString());
                }
            }
        }

        /// <summary>
        /// Recomputes material sufficiency, last-god state and button visuals; if the god has no
        /// config row, the flags keep their previous values and only the exp displays and boss
        /// image update.
        /// </summary>
        private void RefreshEclosionBtnStatus() {
            Item_t_god configData = Config_t_god.Singleton.GetConfig(ClientDanceRegiment.Singleton.CurrDanceGroupInfo
                .BaseInfo.m_nGodId);
            if (configData != null) {
                var forExclose = GameHelper.ParseRewardItem(configData.f_Materials);
                uint needCount = forExclose.m_nCount;
                uint selfCount = ClientItem.Singleton.GetItemAllCount(forExclose.m_nItemID);
                // The label shows needed before owned, e.g. 5 needed and 2 owned reads "5/2".
                eclosionLbl.text = $"{needCount}/{selfCount}";
                isEnoughResource = selfCount >= needCount;
                if (!isEnoughResource) {
                    eclosionItemId = forExclose.m_nItemID;
                    // Only set when short, so the subtraction cannot underflow; with 5 needed and
                    // 2 owned the buy count is 3.
                    eclosionItemBuyCount = needCount - selfCount;
                }

                isLastGod = Config_t_god.Singleton.CheckIsLastGod(ClientDanceRegiment.Singleton.CurrDanceGroupInfo
                    .BaseInfo.m_nGodId);
                // Fetched once and cached for later refreshes.
                if (null == eclosionBtnSpr) {
                    eclosionBtnSpr = eclosionBtn.GetComponent<UISprite>();
                }

                // A black tint marks the last god; the click handler then shows the not-yet-open
                // message instead of upgrading.
                eclosionBtnSpr.color = isLastGod ? Color.black : Color.white;
                // The eclosion node appears only when the god level equals the config level cap;
                // below the cap it is hidden and featherNode is left as it was.
                if (ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv == configData.f_LevelCap) {
                    if (isLastGod) {
                        featherNode.SetActive(false);
                        eclosionNode.SetActive(true);
                    }
                    else {
                        featherNode.SetActive(true);
                        NGUITools.SetActive(eclosionNode, true);
                    }
                }
                else {
                    NGUITools.SetActive(eclosionNode, false);
                }
            }

            expRinglike.OnRefreshInfo(ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId,
                ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodExp,
                ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv);
            expStrip.OnRefreshInfo(ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId,
                ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodExp,
                ClientDanceRegiment.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv);

            // Restarts the boss image for the current god on every refresh, including after an
            // upgrade.
            UICoroutine.uiCoroutine.StartCoroutine(ShowBossImage(ClientDanceRegiment.Singleton.CurrDanceGroupInfo
                .BaseInfo.m_nGodId));
        }


        /// <summary>
        /// fromType is ignored; the count and flag are refreshed after any mall purchase reply.
        /// </summary>
        private void OnMallBuyResCallback(byte fromType) {
            Item_t_god configData = Config_t_god.Singleton.GetConfig(ClientDanceRegiment.Singleton.CurrDanceGroupInfo
                .BaseInfo.m_nGodId);
            if (configData != null) {
                var forExclose = GameHelper.ParseRewardItem(configData.f_Materials);
                uint needCount = forExclose.m_nCount;
                uint selfCount = ClientItem.Singleton.GetItemAllCount(forExclose.m_nItemID);
                eclosionLbl.text = $"{needCount}/{selfCount}";
                // The item id and buy count are not updated here, so a still-short state reuses
                // the values from the last RefreshEclosionBtnStatus.
                isEnoughResource = selfCount >= needCount;
            }
        }

        private IEnumerator ShowEvolveEffect() {
            //等待 UI 加载动画播放时有场景加载
            bool isLoadCtrl = false;
            // The controller prefab is instantiated from the local bundle, after which the bundle
            // is unloaded with false while the instance stays.
            var ctrlObj = Instantiate(LoadLocalBundle.Singleton.LoadBundle<GameObject>("godevolutionctrl.u", "GodEvolutionCtrl"));
            godEvolutionCtrl = ctrlObj.GetComponent<GodEvolutionController>();
            // Init receives both ids and signals readiness through the callback, which ends the
            // wait loop below.
            godEvolutionCtrl.Init(oldGodId, newGodId, () => {
                isLoadCtrl = true;
            });
            
            LoadLocalBundle.Singleton.UnLoad("godevolutionctrl.u", false);
            //等待贴图、模型、场景加载完成
            while (!isLoadCtrl) {
                // Waits one frame per check until Init reports the controller is ready.
                yield return null;
            }
            godEvolveTex.cachedGameObject.SetActive(true);
            // The window shows the controller's output through the target texture of its ca.
            godEvolveTex.mainTexture = godEvolutionCtrl.ca.targetTexture;

            // The controller is placed at a fixed world position before it plays.
            godEvolutionCtrl.transform.position = new Vector3(1000, 1000, 0);
            // Blocks until the controller's Show coroutine finishes before posting the success
            // tip.
            yield return StartCoroutine(godEvolutionCtrl.Show());
            // The tip names the god from before the change, looked up by oldGodId.
            var godData = Config_t_god.Singleton.GetConfig(oldGodId);
            if (godData != null) {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("守护神 {0} 羽化成功！"), godData.f_GodName));
            }

            // Leaves the finished effect on screen for three seconds before tearing it down.
            yield return new WaitForSeconds(3f);

            ClearGodEvolutionEffect();
        }
        #endregion


        /// <summary>
        /// Each red point ties a button's widget to a predicate that the red-point system
        /// evaluates; both use the same function-open key and a 32,32 offset.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint() {
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, fetaBtn.GetComponent<UIWidget>(),
                new Vector3(32, 32), delegate {
                    return ClientDanceRegiment.Singleton.CanFeta();
                });
            yield return new LittleRedPoint(eFuncOpenKey.DanceGroup, prayBtn.GetComponent<UIWidget>(),
                new Vector3(32, 32), delegate {
                    return ClientDanceRegiment.Singleton.CanPray();
                });
        }
    }
}
