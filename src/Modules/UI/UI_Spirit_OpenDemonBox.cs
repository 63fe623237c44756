/*
 * Runs a box-opening screen for a spirit catch session in a given catch mode, which is passed with
 * every open request. OnShow stores the mode and the completion action, then loads five textures
 * in a coroutine and reads the free-open count (system config 82) and the price list (sundry
 * config 24). The first box click is free; later clicks need the current price or the consume-tips
 * dialog. Each successful reply advances the price, records the remaining opens and chip drops,
 * shows the rewards and hides the clicked box. The session ends directly when no opens remain, or
 * after the reward window closes.
 */
using System.Collections;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Spirit_OpenDemonBox : MonoBehaviour
    {
        [SerializeField] private UITexture txBG;
        [SerializeField] private UITexture txDemon;
        [SerializeField] private UITexture txLight;
        [SerializeField] private UITexture txFont;
        [SerializeField] private UITexture[] txBoxs;
        [SerializeField] private UILabel lblLeftCountTips;
        [SerializeField] private UISprite spCurrency;

        private MainImageAssetItem bgAsset;
        private MainImageAssetItem demonAsset;
        private MainImageAssetItem lightAsset;
        private MainImageAssetItem fontAsset;
        private MainImageAssetItem boxAsset;

        private System.Action onShowCallback;

        /// <summary>
        /// Set in OnShow and sent unchanged with every open request in this showing.
        /// </summary>
        private ECatchSpriteNewDoTestType catchMode;

        private bool isLoadFinished;
        /// <summary>
        /// LoadAsset polls isLoadFinished, which OnLoadComplete sets once this count reaches five.
        /// </summary>
        private int loadCount;

        /// <summary>
        /// Prices for the opens after the free one, in order. The last entry is reused once
        /// openCount passes the end.
        /// </summary>
        private uint[] openAgainPrices;
        private uint curOpenPrices;
        /// <summary>
        /// Number of successful opens since LoadAsset. Zero makes the next click free.
        /// </summary>
        private int openCount;
        private MallCurrencyType openBoxCurrencyType;
        /// <summary>
        /// Set from the clicked box's name and read when the reply arrives, to hide that box.
        /// </summary>
        private int chooseIndex;

        /// <summary>
        /// Both values come from the latest successful reply and decide in OnCloseRewardWnd whether
        /// the session ends.
        /// </summary>
        private int leftCount;
        private bool isDropChips;
        
        
        private void Awake()
        {
            // Box GameObjects must be named "0", "1" and so on in txBoxs order, because the name
            // is parsed and used as the index into txBoxs.
            for (int i = 0; i < txBoxs.Length; i++)
            {
                UIEventListener.Get(txBoxs[i].cachedGameObject).onClick = OnClickBox;
            }

        }

        /// <summary>
        /// These listeners are added and removed with enable state, so a reply that arrives while
        /// the component is disabled is missed.
        /// </summary>
        private void OnEnable()
        {
            Messenger<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>.AddListener("Str_DoNewTestOpenBox", OnOpenBoxRes);
            Messenger.AddListener("ItemRewardWndClose",OnCloseRewardWnd);
        }

        private void OnDisable()
        {
            Messenger<GameMsg_S2C_Sprite_NewDoTestOpenBoxRes>.RemoveListener("Str_DoNewTestOpenBox", OnOpenBoxRes);
            Messenger.RemoveListener("ItemRewardWndClose",OnCloseRewardWnd);
        }

        public void OnShow(ECatchSpriteNewDoTestType mode,System.Action onShowComplete)
        {
            catchMode = mode;
            onShowCallback = onShowComplete;

            // Because the coroutine runs on GameDefine.Mono, it continues even if this object is
            // deactivated while loading.
            GameDefine.Mono.StartCoroutine(LoadAsset());
        }

        private IEnumerator LoadAsset()
        {
            isLoadFinished = false;

            loadCount = 0;

            bgAsset = new MainImageAssetItem("UI_BG/", "BG_Common");
            demonAsset = new MainImageAssetItem("SpiritImage/", "BG_Demon");
            lightAsset = new MainImageAssetItem("SpiritImage/", "BG_Light");
            fontAsset = new MainImageAssetItem("SpiritImage/", "BG_DemonBoxFont", true, true);
            boxAsset = new MainImageAssetItem("ItemIcon/", "item_red_gifts4");

            bgAsset.Load(OnLoadComplete);
            demonAsset.Load(OnLoadComplete);
            lightAsset.Load(OnLoadComplete);
            fontAsset.Load(OnLoadComplete);
            boxAsset.Load(OnLoadComplete);
            // Waits frame by frame for the five load callbacks. A missing callback leaves the
            // screen without textures and onShowCallback is never called.
            while(!isLoadFinished)
            {
                yield return null;
            }

            txBG.mainTexture = bgAsset.TexObject;
            txDemon.mainTexture = demonAsset.TexObject;
            txLight.mainTexture = lightAsset.TexObject;
            txFont.mainTexture = fontAsset.TexObject;

            for (int i = 0; i < txBoxs.Length; i++)
            {
                txBoxs[i].mainTexture = boxAsset.TexObject;
                txBoxs[i].cachedGameObject.SetActive(true);
            }

            spCurrency.cachedGameObject.SetActive(false);
            int openLeftCount = int.Parse(Config_t_system_config.Singleton.GetConfig(82).f_value);
            // The free open is added on top of the configured count: 2 in config shows 3.
            int leftAgainOpenCount = openLeftCount + 1;
            lblLeftCountTips.text = string.Format(Localization.Get("还可开箱[00ff00]{0}[-]次，本次开箱免费"), leftAgainOpenCount);

            Item_t_sundry sundry = Config_t_sundry.Singleton.GetConfig(24);
            openBoxCurrencyType = (MallCurrencyType)sundry.f_CurrencyType;
            // For example, "5|10" parses to [5, 10]. Any non-numeric part throws, and the
            // completion action is not called.
            string[] priceStrs = sundry.f_Value.Split('|');
            openAgainPrices = new uint[priceStrs.Length];
            for (int i = 0; i < priceStrs.Length; i++)
            {
                openAgainPrices[i] = uint.Parse(priceStrs[i]);
            }
            openCount = 0;

            spCurrency.spriteName = CommonClass.GetCurrencySpriteName(openBoxCurrencyType);

            if(onShowCallback != null)
                onShowCallback();
        }

        /// <summary>
        /// Must count to exactly the number of assets loaded in LoadAsset.
        /// </summary>
        private void OnLoadComplete()
        {
            loadCount++;
            if(loadCount == 5)
            {
                isLoadFinished = true;
            }
        }

        /// <summary>
        /// Only assets still held are destroyed and nulled, so repeated calls do no further work.
        /// The widgets are cleared so they no longer show the released textures.
        /// </summary>
        public void OnHideWnd()
        {
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;

                txBG.mainTexture = null;
            }

            if (demonAsset != null)
            {
                demonAsset.Destroy();
                demonAsset = null;

                txDemon.mainTexture = null;
            }
            if (lightAsset != null)
            {
                lightAsset.Destroy();
                lightAsset = null;

                txLight.mainTexture = null;
            }

            if (fontAsset != null)
            {
                fontAsset.Destroy();
                fontAsset = null;

                txFont.mainTexture = null;
            }

            if (boxAsset != null)
            {
                for (int i = 0; i < txBoxs.Length; i++)
                {
                    txBoxs[i].mainTexture = null;
                }
                boxAsset.Destroy();
                boxAsset = null;
            }
        }

        private void OnClickBox(GameObject go)
        {
            chooseIndex = int.Parse(go.name);

            // Only opens after the first are checked against curOpenPrices, which the last
            // successful reply set.
            if (openCount != 0)
            {
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(openBoxCurrencyType, curOpenPrices))
                {
                    //通灵石不足，显示消耗通灵石的窗口
                    if (!UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, PtToGemTipsCancelCallback, curOpenPrices))
                    {
                        // If CreateWnd returns false, no dialog opens and the gem check runs
                        // immediately, as if the player had confirmed.
                        PtToGemTipsOkCallback();
                    }
                    return;
                }
            }
            // Unlike the gem path, this send comes after no check other than the currency test
            // above, and no wait overlay is shown.
            CSingleton<ClientSpirit>.Singleton.SendMsgDoNewTestOpenBox(catchMode);
        }

        private void PtToGemTipsOkCallback()
        {
            uint currencyPtCountToGem= CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(openBoxCurrencyType);
            
            // The shortfall is converted at 10 per gem, rounded down. For example, a price of 40
            // with 17 held needs floor(23 / 10) = 2 gems.
            int needGemCount =Mathf.FloorToInt((float)(curOpenPrices - currencyPtCountToGem) / 10f);

            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem,(uint)needGemCount))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"));
                // With too few gems, OnCloseRewardWnd ends the session only if the previous reply
                // left no opens or dropped a chip.
                OnCloseRewardWnd();
                return;
            }
            CSingleton<ClientSpirit>.Singleton.SendMsgDoNewTestOpenBox(catchMode);
        }
        private void PtToGemTipsCancelCallback()
        {
            OnCloseRewardWnd();
        }
        

        private void OnOpenBoxRes(GameMsg_S2C_Sprite_NewDoTestOpenBoxRes res)
        {
            // An error code is shown localized, and price, count and boxes stay unchanged.
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                return;
            }

            // This picks the price for the next open. With [5, 10], the first reply sets 5, the
            // second 10, and later replies stay at 10.
            if (openCount >= openAgainPrices.Length)
            {
                curOpenPrices = openAgainPrices[openAgainPrices.Length - 1];
            }
            else
            {
                curOpenPrices = openAgainPrices[openCount];
            }
            openCount++;

            leftCount = res.m_nLeftCount;
            Debug.Log("LeftOpenCount: "+leftCount);
            isDropChips = false;
            // A single chip among the returned items is enough to end the session when the reward
            // window closes.
            for (int i = 0; i < res.m_listItems.Count; i++)
            {
                if (CSingleton<ClientSpirit>.Singleton.IsChip(res.m_listItems[i].m_nItemID))
                {
                    isDropChips = true;
                    break;
                }
            }
            UIManager.ShowUISync(UIFlag.ui_item_reward,res.m_listItems);
            if (res.m_nLeftCount > 0)
            {
                // The first placeholder is the left count, the second is the next open price.
                lblLeftCountTips.text = string.Format(Localization.Get("还可开箱[00ff00]{0}[-]次，本次开箱[00ff00]{1}[-]"), res.m_nLeftCount,
                    curOpenPrices);
                spCurrency.cachedGameObject.SetActive(true);
                spCurrency.UpdateAnchors();

            }
            else
            {
                // With no opens left, the end-of-session check runs here at once rather than
                // waiting only for the reward window to close.
                OnCloseRewardWnd();
            }
            // This hides the box from the click that triggered this reply.
            txBoxs[chooseIndex].cachedGameObject.SetActive(false);
        }

        private void OnCloseRewardWnd()
        {
            
            // The catch ends when nothing is left to open or a chip dropped; otherwise the screen
            // stays open for another box.
            if (leftCount == 0 || isDropChips)
            {
                UIManager.HideUIWnd(UIFlag.ui_spirit_whell_fortune);
                CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
            }
        }
        
    }
}
