/*
 * Runs a betting mini-game window in which the player backs one of two spirit models in a race,
 * can raise a reward multiplier, watches the race and then receives item rewards. Opening the
 * window loads the chip icon and background, parses the multiplier prices from the spirit's
 * catch-drop config, and instantiates a race controller whose camera render target is shown in
 * texModel. Choosing a side either uses a fixed guide reward locally or asks the server to run the
 * meeting. Both paths start a countdown runner whose finish starts the race, and the race's end
 * opens the reward window. When that window closes, this window closes itself if no attempts
 * remain, or else offers a paid retry priced by run count. Hiding destroys the controller and
 * textures and tells the client spirit module that catching has ended.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public sealed class UI_SpiritSportsWnd : UIWndBase
    {
        [SerializeField]
        private GameObject btnClose;
        [SerializeField]
        private UITexture texBG;
        [SerializeField]
        private UITexture texModel;
        [SerializeField]
        private UITexture txChipIcon;
        [SerializeField]
        private GameObject chooseRoot;
        [SerializeField]
        private GameObject btnChoose1;
        [SerializeField]
        private GameObject btnChoose2;
        [SerializeField]
        private Transform[] beginPos;
        [SerializeField]
        private Transform endPos;
        [SerializeField]
        private Transform chooseTrans;
        [SerializeField]
        private GameObject btnOpenRightPanel;
        [SerializeField]
        private GameObject btnDoubleReward;
        [SerializeField]
        private UIAnimation.Actions.ActionRunner beginRunner;
        [SerializeField]
        private UITweener[] rightPanelTweeners;
        /// <summary>
        /// Local-space offset added after the arrow is placed over the chosen model, so the arrow
        /// sits beside the model rather than on its screen point.
        /// </summary>
        public Vector3 ArrowOffsetPos;
        [SerializeField]
        private GameObject rewardLevelUpObj;
        [SerializeField]
        private UILabel lblrewardLevelUpPrices;
        [SerializeField]
        private UILabel lblCurrentRewardRatio;

        /// <summary>
        /// Overwritten from the sundry config in RefreshPrices, and then used both for the retry
        /// affordability check and for the point-to-gold shortfall.
        /// </summary>
        private MallCurrencyType payCurrencyType = MallCurrencyType.MallCurrencyType_Pt;
        private MainImageAssetItem txAsset;

        private MainImageAssetItem chipAsset;

        private SpiritSportsController gameCtrl;

        private uint spiritID;

        /// <summary>
        /// Counts successful server meeting responses; RefreshPrices uses nowRunCount - 1 as an
        /// index into the retry price list.
        /// </summary>
        private int nowRunCount;
        private uint nowPrices;

        /// <summary>
        /// Multiplier level from 1 to 5, where 1 means no bonus; the price of the next level is
        /// ratioPrices[currentRewardLevelUpCount - 1].
        /// </summary>
        private int currentRewardLevelUpCount = 1;
        private int[] ratioPrices;
        /// <summary>
        /// Static so that Create can set it before an instance is shown; OnHideWnd clears it again.
        /// </summary>
        private static bool isGuide = false;
        /// <summary>
        /// 1 or 2 from the choose buttons; the controller takes the zero-based form chooseIndex -
        /// 1.
        /// </summary>
        private int chooseIndex;
        /// <summary>
        /// The race result state: reward level, reward items and remaining attempts, filled either
        /// by the server response or by the guide defaults in ChooseOne.
        /// </summary>
        private byte rewardLvl;
        private List<RewardItemElem> listRewardItems = new List<RewardItemElem>();
        private byte leftCount;
        #region create wnd api
        /// <summary>
        /// Stores the guide flag, then shows the window with spriteID as the extra data, which
        /// OnShowWnd casts back to uint.
        /// </summary>
        public static void Create(bool _isGuide, uint spriteID)
        {
            isGuide = _isGuide;
            UIManager.ShowUISync(UIFlag.ui_spirit,
                    UIFlag.ui_spirit_sports,
                    UIFlag.ui_spirit,
                    false, spriteID, UIFlag.none);
        }
        #endregion

        #region override func
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_sports;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnChoose1).onClick = OnClickBtnChoose1;
            UIEventListener.Get(btnChoose2).onClick = OnClickBtnChoose2;
            UIEventListener.Get(btnOpenRightPanel).onClick = OnClickOpenRightPanel;
            UIEventListener.Get(btnDoubleReward).onClick = OnClickBtnDoubleReward;
            // The countdown's completion is what starts the race, so this hook must exist before
            // beginRunner.Run is called.
            beginRunner.OnFinishedAllActionsEvent += OnFinshedBeginCountDown;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // The message names and handlers must match those in RemoveMessage exactly, or
            // listeners stay registered after the window goes away.
            Messenger<GameMsg_S2C_Sprite_DoSportsMeetingRes>.AddListener("DoSportsMeetingRes", OnDoSportsMeetingRes);
            Messenger<GameMsg_S2C_Sprite_SportsBettingRes>.AddListener("SpiritSportsBettingRes", OnSportsBettingRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_Sprite_DoSportsMeetingRes>.RemoveListener("DoSportsMeetingRes", OnDoSportsMeetingRes);
            Messenger<GameMsg_S2C_Sprite_SportsBettingRes>.RemoveListener("SpiritSportsBettingRes", OnSportsBettingRes);
        }


        /// <summary>
        /// Resets the multiplier to 1, shows the choice buttons and collapses the right panel. Show
        /// must run before RefreshRatioPrices, because ratioPrices is only filled in Show.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            currentRewardLevelUpCount = 1;
            chooseRoot.SetActive(true);
            chooseTrans.gameObject.SetActive(false);
            spiritID = (uint)wndData.ExData;
            for (int i = 0; i < rightPanelTweeners.Length; i++)
            {
                rightPanelTweeners[i].tweenFactor = 0;
                rightPanelTweeners[i].enabled = false;
            }
            Show();
            RefreshRatioPrices();
        }

        void Show()
        {
            Item_t_spirit spiritCfg = Config_t_spirit.Singleton.GetConfigById(spiritID);
            Item_t_item chipCfg = Config_t_item.Singleton.GetConfig(spiritCfg.f_SpiritChipID);
            this.chipAsset = new MainImageAssetItem(@"ItemIcon/", chipCfg.f_IconName);
            chipAsset.Load(() =>
            {
                txChipIcon.mainTexture = chipAsset.TexObject;
            });

            Item_t_spirit_catch_drop g_spiritDropCfg = Config_t_spirit_catch_drop.Singleton.GetConfig(spiritCfg.f_SpiritCatchDropID);
            // A pipe-separated price list; for example "10|20|30|40" yields ratioPrices
            // [10,20,30,40]. int.Parse throws if any entry is not numeric.
            string[] ratios = g_spiritDropCfg.f_SportsRatePrice.Split('|');
            ratioPrices = new int[ratios.Length];
            for (int i = 0; i < ratioPrices.Length; i++)
            {
                ratioPrices[i] = int.Parse(ratios[i]);
            }
            this.txAsset = new MainImageAssetItem(@"UI_BG/", "spirit_sportsgame");
            txAsset.Load(() =>
            {
                texBG.mainTexture = txAsset.TexObject;
            });

            // Anchored widgets under the background are reset and updated after activation, so
            // that they re-anchor to the current layout.
            SetActiveByRoot(true);
            UIWidget[] uiWidgets = texBG.GetComponentsInChildren<UIWidget>();
            for (int i = 0; i < uiWidgets.Length; i++)
            {
                if (uiWidgets[i].isAnchored)
                {
                    uiWidgets[i].ResetAnchors();
                    uiWidgets[i].UpdateAnchors();
                }
            }
            // The wait mask stays up until the controller calls onInitFinish.
            UIMessageMgr.ShowMsgWait(true);
            // Start and end transforms are converted to screen points through the UI camera; this
            // is the coordinate space the controller is given.
            Vector3[] points = new Vector3[beginPos.Length];
            for (int i = 0; i < beginPos.Length; i++)
            {
                points[i] = UICamera.first.cachedCamera.WorldToScreenPoint(beginPos[i].position);
            }
            Vector3 endPoint = UICamera.first.cachedCamera.WorldToScreenPoint(endPos.position);
            GameObject gameCtrlObj = UnityEngine.Object.Instantiate(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("spiritsportsctrl.u", "SpiritSportsCtrl"));
            gameCtrl = gameCtrlObj.GetComponent<SpiritSportsController>();
            gameCtrl.Init(points, endPoint, spiritCfg.f_SpiritCatchID, onInitFinish);
            // The model texture displays whatever the controller's camera renders.
            texModel.mainTexture = gameCtrl.ca.targetTexture;
            // The bundle is unloaded with false after instantiation, so the objects already loaded
            // from it are kept.
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("spiritsportsctrl.u", false);
        }


        void RefreshRatioPrices()
        {
            // Count 1 hides the multiplier label, and counts 2 to 5 show the matching localized
            // text. The button shows the next level's price, so count 3 displays ratioPrices[2].
            // At 5 the upgrade button is hidden.
            if (currentRewardLevelUpCount - 1 == 0)
            {
                rewardLevelUpObj.SetActive(false);
            }
            else
            {
                rewardLevelUpObj.SetActive(true);
                if (currentRewardLevelUpCount == 2)
                {
                    lblCurrentRewardRatio.text = Localization.Get("二倍");
                }
                if (currentRewardLevelUpCount == 3)
                {
                    lblCurrentRewardRatio.text = Localization.Get("三倍");
                }
                if (currentRewardLevelUpCount == 4)
                {
                    lblCurrentRewardRatio.text = Localization.Get("四倍");
                }
                if (currentRewardLevelUpCount == 5)
                {
                    lblCurrentRewardRatio.text = Localization.Get("五倍");
                }

            }
            if (currentRewardLevelUpCount != 5)
            {
                btnDoubleReward.SetActive(true);
                lblrewardLevelUpPrices.text = ratioPrices[currentRewardLevelUpCount - 1].ToString();
            }
            else
            {
                btnDoubleReward.SetActive(false);
            }
        }

        void onInitFinish()
        {
            UIMessageMgr.ShowMsgWait(false);
        }
        /// <summary>
        /// Clears displayed textures before destroying their assets, and destroys the controller
        /// both through its own Destroy and as a GameObject.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            texModel.mainTexture = null;
            if (gameCtrl != null)
            {
                gameCtrl.Destroy();
                UnityEngine.Object.Destroy(gameCtrl.gameObject);
            }
            if (txAsset != null)
            {
                texBG.mainTexture = null;
                txAsset.Destroy();
                txAsset = null;
            }
            if (chipAsset != null)
            {
                txChipIcon.mainTexture = null;
                chipAsset.Destroy();
                chipAsset = null;
            }
            // Sent on every hide, whichever path closed the window.
            CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
            isGuide = false;
        }
        #endregion

        #region Update
        /// <summary>
        /// The controller is ticked from here rather than on its own, and the arrow follows the
        /// models each frame.
        /// </summary>
        void Update()
        {
            if (gameCtrl != null)
            {
                gameCtrl.Update();
                UpdateChooseArrowPos();
            }
        }

        void UpdateChooseArrowPos()
        {
            // The arrow is shown only after a side is chosen. The chosen model's screen point is
            // mapped back to world space, z is zeroed to keep it on the UI plane, and then the
            // offset is applied.
            if (chooseTrans.gameObject.activeSelf)
            {
                if (UICamera.first == null || UICamera.first.cachedCamera == null)
                {
                    return;
                }
                var pos = UICamera.first.cachedCamera.ScreenToWorldPoint(gameCtrl.GetModelScreenPos(chooseIndex - 1));
                pos.z = 0;
                chooseTrans.position = pos;
                chooseTrans.localPosition += ArrowOffsetPos;
            }
        }
        #endregion

        #region click event
        void OnClickBtnJoin(GameObject btnObj)
        {
            UIMessageMgr.ShowMsgWait(true);
        }

        void OnClickOpenRightPanel(GameObject go)
        {
            // A tweenFactor of 0 means collapsed, so that tweener plays forward; any other value
            // plays in reverse, toggling the panel.
            for (int i = 0; i < rightPanelTweeners.Length; i++)
            {
                if (rightPanelTweeners[i].tweenFactor == 0)
                {
                    rightPanelTweeners[i].PlayForward();
                }
                else
                {
                    rightPanelTweeners[i].PlayReverse();
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with the next level's price before any purchase is attempted.
        /// </summary>
        void OnClickBtnDoubleReward(GameObject go)
        {
            uint needCoin = (uint)ratioPrices[currentRewardLevelUpCount - 1];
            string content = string.Format(Localization.Get("花费{0}钻石，可增加掉落的碎片数量。是否继续？"), needCoin.ToString());
            UIMessageMgr.ShowMessageBoxOKCancel(content, MsgBoxCallBackOk);
        }

        /// <summary>
        /// Recomputes the price after confirmation, checks gold when the level is within the price
        /// list, and sends the current level as a byte. The new level comes back in
        /// OnSportsBettingRes.
        /// </summary>
        void MsgBoxCallBackOk()
        {
            uint needCoin = (uint)ratioPrices[currentRewardLevelUpCount - 1];
            if (currentRewardLevelUpCount <= ratioPrices.Length)
            {
                //检查货币是否足够
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gold, needCoin))
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("货币不足!"));
                    return;
                }
            }

            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientSpirit>.Singleton.SendMsgSportsBetting((byte)currentRewardLevelUpCount);
        }

        void OnSportsBettingRes(GameMsg_S2C_Sprite_SportsBettingRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // On success, the server's m_nTimes becomes the new multiplier level; otherwise the
            // result code is used as the localization key for the tip.
            if (res.m_nRes == 0u)
            {
                currentRewardLevelUpCount = res.m_nTimes;
                RefreshRatioPrices();
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(res.m_nRes.ToString()));
            }
        }

        void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
        void OnClickBtnChoose1(GameObject go)
        {
            ChooseOne(1);
        }

        void OnClickBtnChoose2(GameObject go)
        {
            ChooseOne(2);
        }

        /// <summary>
        /// Hides the choice buttons and snaps the arrow to the chosen model at once, instead of
        /// waiting for the next Update.
        /// </summary>
        void ChooseOne(int _chooseIndex)
        {
            chooseIndex = _chooseIndex;
            chooseRoot.SetActive(false);
            chooseTrans.gameObject.SetActive(true);
            UpdateChooseArrowPos();

            if (isGuide)
            {
                rewardLvl = 0;
                // The guide path uses a single reward parsed from the game config, with reward
                // level 0 and no attempts left, so the window closes after the reward window is
                // closed.
                listRewardItems = new List<RewardItemElem>() { GameHelper.ParseRewardItem(Config_t_game_config.Singleton.SpiritCityGuide_Reward) };
                leftCount = 0;
                // The empty mask blocks input through the countdown and the race, until
                // OnGameEndHandle removes it.
                UIMessageMgr.ShowMsgEmptyMask(true);
                btnDoubleReward.SetActive(false);
                beginRunner.Run();
            }
            else
            {
                UIMessageMgr.ShowMsgWait(true);
                CSingleton<ClientSpirit>.Singleton.SendMsgDoSportsMeeting();
            }

        }

        void OnDoSportsMeetingRes(GameMsg_S2C_Sprite_DoSportsMeetingRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            // A non-zero result shows the localized error and closes the window without starting a
            // race.
            if (res.m_nRes != 0u)
            {
                //弹框显示错误描述信息, 返回城池
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()), null);
                OnClickBtnClose(null);
                return;
            }
            nowRunCount += 1;
            rewardLvl = res.m_nRewardLv;
            listRewardItems = res.m_listItems;
            leftCount = res.m_nLeftCount;
            Debug.Log(string.Format("DoSportsMeeting Level:{0}, leftCount:{1}", rewardLvl, leftCount));

            UIMessageMgr.ShowMsgEmptyMask(true);
            btnDoubleReward.SetActive(false);
            beginRunner.Run();
        }

        /// <summary>
        /// Stops the runner, then starts the race with the zero-based choice and the reward level;
        /// OnGameEndHandle is called when the race ends.
        /// </summary>
        void OnFinshedBeginCountDown()
        {
            beginRunner.Stop();
            gameCtrl.BeginGame((chooseIndex - 1), rewardLvl, OnGameEndHandle);
        }

        void OnGameEndHandle()
        {
            UIMessageMgr.ShowMsgEmptyMask(false);
            // Subscribes before showing the reward window; OnRewardWndClose removes the listener,
            // so each race adds exactly one.
            Messenger.AddListener("ItemRewardWndClose", OnRewardWndClose);
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_spirit_sports, listRewardItems);
        }

        void OnRewardWndClose()
        {
            Messenger.RemoveListener("ItemRewardWndClose", OnRewardWndClose);
            // With no attempts left the window closes; otherwise a paid retry is offered.
            if (leftCount == 0)
            {
                OnClickBtnClose(null);
            }
            else
            {
                RefreshPrices();                
            }
        }

        /// <summary>
        /// Picks the retry price by run count, clamped to the last entry. With "100|200|300",
        /// nowRunCount 2 reads index 1 (200), and nowRunCount 5 reads the last entry (300).
        /// </summary>
        void RefreshPrices()
        {
            Item_t_sundry g_SportsCfg = Config_t_sundry.Singleton.GetConfig((uint)E_SUNDRY_TYPE.E_SUNDRY_SPORTS_PRICE);
            string[] prices = g_SportsCfg.f_Value.Split('|');
            if (nowRunCount - 1 >= prices.Length)
            {
                nowPrices = uint.Parse(prices[prices.Length - 1]);
            }
            else
            {
                nowPrices = uint.Parse(prices[nowRunCount - 1]);
            }
            payCurrencyType = (MallCurrencyType)(byte)g_SportsCfg.f_CurrencyType; ;
            var content = string.Format(Localization.Get("很遗憾，您支持的精灵未能在比赛中获胜，您还有[ff517a]{0}次[-]付费参与比赛的机会，是否支付[ff517a]{1}[-]####再次支持您喜爱的精灵?"), leftCount, nowPrices);
            // A broadcast message box that also shows the pay currency; OK leads to OnClickBoxOK
            // and Cancel closes the window.
            Messenger<MsgBoxType, string, MallCurrencyType, Callback, Callback>.Broadcast("ShowMsgBoxAndCurrency",
                        MsgBoxType.OKAndCancel, content, payCurrencyType, OnClickBoxOK, OnClickBoxClose);
        }

        void OnClickBoxClose()
        {
            OnClickBtnClose(null);
        }

        void OnClickBoxOK()
        {
            // When the player can't afford it, the consume-tips window is offered; if CreateWnd
            // returns false, the conversion callback runs at once.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(payCurrencyType, nowPrices))
            {
                if (!UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, PtToGemTipsCancelCallback, nowPrices))
                {
                    PtToGemTipsOkCallback();
                }
                return;
            }
            // Affordable retry: the models are returned to their start, the choice buttons shown
            // again, and the multiplier display refreshed at its current level.
            gameCtrl.ResetModelPos();
            chooseRoot.SetActive(true);
            chooseTrans.gameObject.SetActive(false);
            RefreshRatioPrices();
        }

        void PtToGemTipsOkCallback()
        {
            uint ownPt = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(payCurrencyType);
            // The shortfall in the pay currency is converted to gold at ten to one and floored.
            // For example, price 250 with 120 owned gives 130 / 10 = 13 gold.
            int needGold = Mathf.FloorToInt(((float)(nowPrices - ownPt)) / 10);
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gold, (uint)needGold))
            {
                // Too little gold shows a message box whose OK closes the window through the
                // cancel callback.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), PtToGemTipsCancelCallback);
                return;
            }
            gameCtrl.ResetModelPos();
            chooseRoot.SetActive(true);
            chooseTrans.gameObject.SetActive(false);
            RefreshRatioPrices();
        }

        void PtToGemTipsCancelCallback()
        {
            OnClickBtnClose(null);
        }
        #endregion
    }
}
