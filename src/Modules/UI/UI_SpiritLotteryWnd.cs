/*
 * Runs a three-reel slot machine lottery window. On show it reads the per-spin price list and
 * currency from sundry config entry 15, then loads two background textures asynchronously before
 * marking the window ready and showing the price. Pressing Go sends a spin request straight away
 * when the spin is free; otherwise it asks the player to confirm the price first, and may offer a
 * currency swap. A successful server reply stores the reward level, items and remaining count,
 * then starts BeginRoll, which picks each reel's stop position and starts the reels staggered.
 * OnRollingFinish counts reel callbacks and shows the reward window once every reel has stopped;
 * closing that window either closes this one or refreshes the price for the next spin.
 */
using Common;
using Common.Messenger;
using ClientData;
using System.Collections;
using System.Collections.Generic;
using UIAnimation.Actions;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    //龙珠抽奖
    public class UI_SpiritLotteryWnd : UIWndBase
    {
        [SerializeField] private GameObject btnClose;
        [SerializeField] private GameObject btnGo;
        [SerializeField] private GameObject btnRule;
        [SerializeField] private GameObject ruleRoot;
        [SerializeField] private UITexture txLotteryBG;
        [SerializeField] private UITexture txBG;
        [SerializeField] private GameObject freeRoot;
        [SerializeField] private GameObject pricesRoot;
        [SerializeField] private UILabel lblPrices;
        [SerializeField] private UISprite spCurrency;
        /// <summary>
        /// InitWndOnAwake gives each reel the OnRollingFinish callback, and BeginRoll gives reel i
        /// its target from resultList[i], which always holds three entries.
        /// </summary>
        [SerializeField] private UI_LotteryLine[] lines;

        /// <summary>
        /// True means the rule panel sits at the tweeners' start values; OnClickBtnRule flips it
        /// before choosing the play direction.
        /// </summary>
        private bool isShowRule = true;
        private UITweener[] tweeners;

        private MainImageAssetItem lotteryAsset;
        private MainImageAssetItem bgAsset;
        private List<uint> pricesArray = new List<uint>();
        private MallCurrencyType currencyType = MallCurrencyType.MallCurrencyType_Pt;
        private ushort spiritPoint;
        /// <summary>
        /// Only OnRollingFinish changes this, so it is not reset when the window is shown again and
        /// the price tier carries over.
        /// </summary>
        private int doCount = 0;      //已经转了几次。0为免费
        /// <summary>
        /// Zero means the next spin is free; RefreshPrices sets it, and OnClickBtnGO, OnClickBoxOK
        /// and PtToGemTipsOkCallback read it.
        /// </summary>
        private uint nowNeedPrices = 0;
        protected List<RewardItemElem> listRewardItems = new List<RewardItemElem>();
        private List<int> resultList = new List<int>();      //要抽到某位置的ID

        private byte rewardLvl = 0;
        private byte leftCount = 0;

        private bool isLoadFinished = false;
        /// <summary>
        /// OnLoadBGFinished raises this once per texture, and the second call sets isLoadFinished.
        /// </summary>
        private int loadIndex = 0;    //用于记录在异步过程中的图片加载数量

        //用于计数滚动次数
        private int rollingCount = 0;
        /// <summary>
        /// Set to the reel count in BeginRoll; OnRollingFinish compares rollingCount with it to
        /// detect that the last reel has stopped.
        /// </summary>
        private int maxRollingCount = 0;

        /// <summary>
        /// Set when any reward item is a chip; OnRewardWndClose then closes the window without
        /// checking leftCount.
        /// </summary>
        private bool isDropChips = false;

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(btnGo).onClick = OnClickBtnGO;
            UIEventListener.Get(btnRule).onClick = OnClickBtnRule;
            for (int i = 0, length = lines.Length; i < length; i++ )
            {
                lines[i].onRollingFinish = OnRollingFinish;
            }
            // Captured once here; OnShowWnd rebases these tweeners each time the window opens.
            tweeners = ruleRoot.GetComponents<UITweener>();
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_spirit_lottery;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_Sprite_DoSlotMachineRes>.AddListener("DoSlotMachineRes", OnDoSlotMachineRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_Sprite_DoSlotMachineRes>.RemoveListener("DoSlotMachineRes", OnDoSlotMachineRes);
        }

        private void OnDoSlotMachineRes(GameMsg_S2C_Sprite_DoSlotMachineRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            // A result of 0 is success; any other code is shown through Localization as a key, and
            // the window closes.
            if (msg.m_nRes == 0u)
            {
                rewardLvl = msg.m_nRewardLv;
                listRewardItems = msg.m_listItems;
                leftCount = msg.m_nLeftCount;
                StartCoroutine(BeginRoll());
                Debug.Log(string.Format("DoSlotMachine Level:{0}, leftCount:{1}", rewardLvl, leftCount));
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nRes.ToString()), null, null);
                OnClickBtnClose(null);
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            spiritPoint = (ushort)wndData.ExData;
            isShowRule = true;
            // Snapping each tweener's start to its current value and disabling it makes the shown
            // rule panel the reverse end, so PlayForward hides it and PlayReverse brings it back.
            for (int i = 0; i < tweeners.Length; i++)
            {
                tweeners[i].SetStartToCurrentValue();
                tweeners[i].enabled = false;
            }

            Item_t_sundry sundryConfig = Config_t_sundry.Singleton.GetConfig(15u);
            pricesArray.Clear();
            // f_Value is a '|'-separated price list, so "10|20|50" becomes [10, 20, 50];
            // uint.Parse throws on any piece that is not a number.
            string[] priceStrArray = sundryConfig.f_Value.Split('|');
            for (int i = 0, length = priceStrArray.Length; i < length; i++)
            {
                pricesArray.Add(uint.Parse(priceStrArray[i]));
            }
            currencyType = (MallCurrencyType)sundryConfig.f_CurrencyType;
            spCurrency.spriteName = CommonClass.GetCurrencySpriteName(currencyType);

            // Runs on the shared UICoroutine runner rather than on this component.
            UICoroutine.uiCoroutine.StartCoroutine(OnShowWndAsync());
        }

        private IEnumerator OnShowWndAsync()
        {
            ReadyShow = false;
            isLoadFinished = false;
            loadIndex = 0;
            bgAsset = new MainImageAssetItem("UI_BG/", "BG_Common", true, false);
            bgAsset.Load(OnLoadBGFinished);
            lotteryAsset = new MainImageAssetItem("UI_BG/", "SpiritBG_4", true, false);
            lotteryAsset.Load(OnLoadBGFinished);
            // Polls once per frame until both load callbacks have fired; the textures are assigned
            // only after that.
            while (!isLoadFinished)
            {
                yield return null;
            }
            txBG.mainTexture = bgAsset.TexObject;
            txLotteryBG.mainTexture = lotteryAsset.TexObject;
            ReadyShow = true;
            RefreshPrices();
        }

        private void OnLoadBGFinished()
        {
            loadIndex++;
            if (loadIndex == 2)
            {
                isLoadFinished = true;
            }
        }

        private void RefreshPrices()
        {
            // With prices [10, 20, 50]: doCount 0 is free, doCount 1 costs 10, doCount 2 costs 20,
            // and doCount 5 gives 4 >= 3, so it uses the last price, 50. Any doCount above zero
            // needs at least one configured price.
            if (doCount == 0)
            {
                nowNeedPrices = 0;
                freeRoot.SetActive(true);
                pricesRoot.SetActive(false);
            }
            else
            {
                freeRoot.SetActive(false);
                pricesRoot.SetActive(true);
                if (doCount - 1 >= pricesArray.Count)
                {
                    nowNeedPrices = pricesArray[pricesArray.Count - 1];
                }
                else
                {
                    nowNeedPrices = pricesArray[doCount - 1];
                }
                lblPrices.text = nowNeedPrices.ToString();
            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Assumes OnShowWndAsync has already created both asset items.
            lotteryAsset.Destroy();
            lotteryAsset = null;
            txLotteryBG.mainTexture = null;
            bgAsset.Destroy();
            bgAsset = null;
            txBG.mainTexture = null;
            for (int i = 0, length = lines.Length; i < length; i++)
            {
                lines[i].Reset();
            }
            // Every hide tells ClientSpirit to end catching, whether or not a spin took place.
            CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
        }

        private void OnClickBtnClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnClickBtnRule(GameObject go)
        {
            isShowRule = !isShowRule;
            for (int i = 0; i < tweeners.Length; i++)
            {
                if (isShowRule)
                {
                    tweeners[i].PlayReverse();
                }
                else
                {
                    tweeners[i].PlayForward();
                }
            }
            PlayBtnAnim(go);
        }

        protected void PlayBtnAnim(GameObject go)
        {
            var trans = go.transform;
            // Needs a child named "Anim" that carries an ActionRunner.
            trans.Find("Anim").GetComponent<ActionRunner>().Run();
        }

        protected virtual void OnClickBtnGO(GameObject go)
        {
            // RefreshPrices leaves this at zero only while doCount is 0, so only the first spin
            // skips the confirmation box.
            if (nowNeedPrices == 0)
            {
                //免费
                UIMessageMgr.ShowMsgWait(true, "");
                CSingleton<ClientSpirit>.Singleton.SendMsgDoSlotMachine();
            }
            else
            {
                Messenger<MsgBoxType, string, MallCurrencyType, Callback, Callback>.Broadcast("ShowMsgBoxAndCurrency", MsgBoxType.OKAndCancel, string.Format(Localization.Get("本次需花费[ff0000]{0}[-]####，点击确定继续"), nowNeedPrices), currencyType, OnClickBoxOK, OnClickCloseTipBox);
            }
            PlayBtnAnim(go);
        }

        private void OnClickCloseTipBox()
        {

        }

        private void OnClickBoxOK()
        {
            // When the player lacks the currency, the swap window is offered; if CreateWnd returns
            // false, the swap is tried at once without it.
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(currencyType, nowNeedPrices))
            {
                if (! UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, PtToGemTipsCancelCallback, nowNeedPrices))
                {
                    PtToGemTipsOkCallback();
                }
                return;
            }
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientSpirit>.Singleton.SendMsgDoSlotMachine();
        }

        private void PtToGemTipsOkCallback()
        {
            uint ownedPT = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(currencyType);
            // Converts the shortfall at 10 per gem, rounded down. For example, needing 95 while
            // owning 32 leaves 63, and 63 / 10 = 6.3 gives 6 gems. This path runs only after the
            // currency check failed, so the subtraction is positive.
            int needGemCount = Mathf.FloorToInt((nowNeedPrices - ownedPT) / 10f);
            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, (uint)needGemCount))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"), null, null);
                return;
            }
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientSpirit>.Singleton.SendMsgDoSlotMachine();
        }

        private void PtToGemTipsCancelCallback()
        {

        }

        protected IEnumerator BeginRoll()
        {
            UIMessageMgr.ShowMsgEmptyMask(true, null);
            resultList.Clear();
            // All three reels start on result[0]. Level 1 moves one random reel to result[1];
            // level 2 moves reels 1 and 2 to result[1] and result[2]; any other level leaves all
            // three matching.
            int[] result = CommonFunc.GetRandomSequence(3);
            resultList.Add(result[0]);
            resultList.Add(result[0]);
            resultList.Add(result[0]);
            if (rewardLvl == 1)
            {
                resultList[Random.Range(0, 3)] = result[1];
            }
            else if (rewardLvl == 2)
            {
                resultList[1] = result[1];
                resultList[2] = result[2];
            }
            rollingCount = 0;
            maxRollingCount = lines.Length;

            // Random.Range with ints excludes the upper bound, so the base count is 3–5. Reel i
            // spins base + i times, so a base of 4 gives 4, 5 and 6, and each reel starts 0.2s
            // after the previous one.
            int _rollingCount = Random.Range(3, 6);
            for (int i = 0, length = lines.Length; i < length; i++)
            {
                lines[i].Rolling(resultList[i], (_rollingCount + i));
                yield return new WaitForSeconds(0.2f);
            }
        }

        private void OnRollingFinish()
        {
            rollingCount++;
            if (rollingCount == maxRollingCount)
            {
                // Removes the input mask that BeginRoll raised, once the last reel has stopped.
                UIMessageMgr.ShowMsgEmptyMask(false, null);
                isDropChips = false;
                for (int i = 0; i < listRewardItems.Count; i++)
                {
                    if (CSingleton<ClientSpirit>.Singleton.IsChip(listRewardItems[i].m_nItemID))
                    {
                        isDropChips = true;
                        break;
                    }
                }
                // Raised before the reward window opens, so the RefreshPrices call on its close
                // already charges the next tier.
                doCount++;
                // Subscribed for this one reward window only; OnRewardWndClose removes the
                // listener on its first call.
                Messenger.AddListener("ItemRewardWndClose", OnRewardWndClose);
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_spirit_lottery, listRewardItems, UIFlag.none);
            }
        }

        private void OnRewardWndClose()
        {
           Messenger.RemoveListener("ItemRewardWndClose", OnRewardWndClose);
           // A chip drop closes the window right away. Otherwise, no remaining spins shows a
           // message that closes the window on OK, and any remaining spins update the price shown.
           if (isDropChips)
           {
                OnMsgBoxCallback_CloseUI();
           }
           else
           {
                if (leftCount == 0)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("您当前次数已用完，点击确定返回！"), OnMsgBoxCallback_CloseUI, null);
                }
                else
                {
                    RefreshPrices();
                }
           }
        }

        private void OnMsgBoxCallback_CloseUI()
        {
            OnClickBtnClose(null);
        }
    }
}
