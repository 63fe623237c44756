/*
 * Runs a box-opening screen for a spirit catch session. OnShow loads five textures in a coroutine,
 * binds them, reads the free-open count and an escalating price list from config, then calls the
 * caller's action. The first box click is free; later clicks send an open request only if the
 * player can pay the current price or gets through the consume-tips dialog. Each successful reply
 * advances the price, records the remaining opens and whether a chip dropped, shows the rewards
 * and hides the clicked box. When the reward window closes with no opens left or after a chip, the
 * session ends.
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
    public class UI_Spirit_OpenAngleBox : MonoBehaviour
    {
        [SerializeField] private UITexture txBG;
        [SerializeField] private UITexture txAngle;
        [SerializeField] private UITexture txLight;
        [SerializeField] private UITexture txFont;
        [SerializeField] private UITexture[] txBoxs;
        [SerializeField] private UILabel lblLeftCountTips;
        [SerializeField] private UISprite spCurrency;

        private MainImageAssetItem bgAsset;
        private MainImageAssetItem angleAsset;
        private MainImageAssetItem lightAsset;
        private MainImageAssetItem fontAsset;
        private MainImageAssetItem boxAsset;

        /// <summary>
        /// Called once at the end of LoadAsset, after the textures and prices are set up.
        /// </summary>
        private System.Action onShowCallback;

        private bool isLoadFinished;
        /// <summary>
        /// Counts OnLoadComplete callbacks. LoadAsset waits on isLoadFinished, which is set once
        /// this count reaches the number of assets.
        /// </summary>
        private int loadCount;

        /// <summary>
        /// These are the prices for the opens after the free one, parsed from the '|'-separated
        /// value of sundry config 23. The last entry keeps applying once the list runs out.
        /// </summary>
        private uint[] openAgainPrices;
        private uint curOpenPrices;
        /// <summary>
        /// Number of successful opens in this showing. A value of 0 means the next click is the
        /// free one.
        /// </summary>
        private int openCount;
        private MallCurrencyType openBoxCurrencyType;
        /// <summary>
        /// Index into txBoxs of the last clicked box, parsed from that box's GameObject name.
        /// </summary>
        private int chooseIndex;

        /// <summary>
        /// leftCount and isDropChips are overwritten by each successful reply and read by
        /// OnCloseRewardWnd to decide whether the session ends.
        /// </summary>
        private int leftCount;
        private bool isDropChips;
        
        
        private void Awake()
        {
            // Each box's GameObject name must parse as an integer equal to its position in txBoxs,
            // because OnClickBox parses the name and OnOpenBoxRes uses the result as the array
            // index.
            for (int i = 0; i < txBoxs.Length; i++)
            {
                UIEventListener.Get(txBoxs[i].cachedGameObject).onClick = OnClickBox;
            }

        }

        /// <summary>
        /// The listeners exist only while this component is enabled, so replies that arrive while
        /// it is disabled are not handled here.
        /// </summary>
        private void OnEnable()
        {
            Messenger<GameMsg_S2C_Sprite_DestinyOpenBoxRes>.AddListener("OpenDestinyBoxRes", OnOpenBoxRes);
            Messenger.AddListener("ItemRewardWndClose",OnCloseRewardWnd);
        }

        private void OnDisable()
        {
            Messenger<GameMsg_S2C_Sprite_DestinyOpenBoxRes>.RemoveListener("OpenDestinyBoxRes", OnOpenBoxRes);
            Messenger.RemoveListener("ItemRewardWndClose",OnCloseRewardWnd);
        }

        public void OnShow(System.Action onShowComplete)
        {
            onShowCallback = onShowComplete;

            // The coroutine runs on GameDefine.Mono rather than on this component, so deactivating
            // this object does not stop it.
            GameDefine.Mono.StartCoroutine(LoadAsset());
        }

        private IEnumerator LoadAsset()
        {
            isLoadFinished = false;

            loadCount = 0;

            bgAsset = new MainImageAssetItem("UI_BG/", "BG_Common");
            angleAsset = new MainImageAssetItem("SpiritImage/", "BG_Angle");
            lightAsset = new MainImageAssetItem("SpiritImage/", "BG_Light");
            fontAsset = new MainImageAssetItem("SpiritImage/", "BG_AngleBoxFont", true, true);
            boxAsset = new MainImageAssetItem("ItemIcon/", "item_red_gifts4");

            bgAsset.Load(OnLoadComplete);
            angleAsset.Load(OnLoadComplete);
            lightAsset.Load(OnLoadComplete);
            fontAsset.Load(OnLoadComplete);
            boxAsset.Load(OnLoadComplete);
            // Waits one frame at a time until all five load callbacks have been counted. If a load
            // never calls back, the coroutine never finishes and onShowCallback is never called.
            while(!isLoadFinished)
            {
                yield return null;
            }

            txBG.mainTexture = bgAsset.TexObject;
            txAngle.mainTexture = angleAsset.TexObject;
            txLight.mainTexture = lightAsset.TexObject;
            txFont.mainTexture = fontAsset.TexObject;

            for (int i = 0; i < txBoxs.Length; i++)
            {
                txBoxs[i].mainTexture = boxAsset.TexObject;
                txBoxs[i].cachedGameObject.SetActive(true);
            }

            spCurrency.cachedGameObject.SetActive(false);
            int openLeftCount = int.Parse(Config_t_system_config.Singleton.GetConfig(81).f_value);
            // Adds one for the free open, so a configured value of 3 shows 4.
            int leftAgainOpenCount = openLeftCount + 1;
            lblLeftCountTips.text =  string.Format(Localization.Get("还可开箱[00ff00]{0}[-]次，本次开箱免费"), leftAgainOpenCount);

            Item_t_sundry sundry = Config_t_sundry.Singleton.GetConfig(23);
            openBoxCurrencyType = (MallCurrencyType)sundry.f_CurrencyType;
            // For example, a value of "10|20|40" becomes [10, 20, 40]. A non-numeric entry makes
            // uint.Parse throw and stops the coroutine before onShowCallback runs.
            string[] priceStrs = sundry.f_Value.Split('|');
            openAgainPrices = new uint[priceStrs.Length];
            for (int i = 0; i < priceStrs.Length; i++)
            {
                openAgainPrices[i] = uint.Parse(priceStrs[i]);
            }
            // Resetting to 0 makes the next click free again each time the screen is shown.
            openCount = 0;

            spCurrency.spriteName = CommonClass.GetCurrencySpriteName(openBoxCurrencyType);

            if(onShowCallback != null)
                onShowCallback();
        }

        private void OnLoadComplete()
        {
            loadCount++;
            // This count must equal the number of Load calls in LoadAsset, so adding or removing
            // an asset means changing 5.
            if(loadCount == 5)
            {
                isLoadFinished = true;
            }
        }

        public void OnHideWnd()
        {
            // Each asset is released only if it is still held and is then nulled, so a second call
            // skips what is already gone. The widget texture is cleared too, so it no longer
            // points at the destroyed asset.
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;

                txBG.mainTexture = null;
            }

            if (angleAsset != null)
            {
                angleAsset.Destroy();
                angleAsset = null;

                txAngle.mainTexture = null;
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

            // Later opens are checked against curOpenPrices, which OnOpenBoxRes set from the
            // previous successful open.
            if (openCount != 0)
            {
                if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(openBoxCurrencyType, curOpenPrices))
                {
                    //通灵石不足，显示消耗通灵石的窗口
                    if (!UI_SpiritConsumeTipsWnd.CreateWnd(PtToGemTipsOkCallback, PtToGemTipsCancelCallback, curOpenPrices))
                    {
                        // When CreateWnd returns false, no dialog is shown and the gem check runs
                        // straight away, as if the player had confirmed.
                        PtToGemTipsOkCallback();
                    }
                    return;
                }
            }
            // The wait overlay stays up until OnOpenBoxRes hides it.
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientSpirit>.Singleton.SendMsgOpenDestinyBox();
        }

        private void PtToGemTipsOkCallback()
        {
            uint currencyPtCountToGem =
                CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(openBoxCurrencyType);
            // Each gem covers 10 of the shortfall, rounded down. For example, a price of 55 with
            // 23 held gives floor(32 / 10) = 3 gems.
            int needGemCount =
                Mathf.FloorToInt(
                    (curOpenPrices -
                     currencyPtCountToGem) /
                    10f);

            if (!CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem,
                (uint)needGemCount))
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足!"));
                // If the player is short of gems too, OnCloseRewardWnd ends the session only if
                // the previous reply left no opens or dropped a chip.
                OnCloseRewardWnd();
                return;
            }
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientSpirit>.Singleton.SendMsgOpenDestinyBox();
        }
        private void PtToGemTipsCancelCallback()
        {
            OnCloseRewardWnd();
        }
        

        private void OnOpenBoxRes(GameMsg_S2C_Sprite_DestinyOpenBoxRes res)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            // A nonzero result is shown as a localized message and no counter changes, so the same
            // price applies to the next click.
            if (res.m_nRes != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nRes.ToString()));
                return;
            }

            // The price set here is for the next open. With prices [10, 20, 40], replies 1, 2 and
            // 3 set 10, 20 and 40, and reply 4 and later stay at 40.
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
     
            
            isDropChips = false;
            // isDropChips is set if any returned item is a chip. Closing the reward window then
            // ends the session even if opens remain.
            for (int i = 0; i < res.m_listItems.Count; i++)
            {
                if (CSingleton<ClientSpirit>.Singleton.IsChip(res.m_listItems[i].m_nItemID))
                {
                    isDropChips = true;
                    break;
                }
            }
            // Closing this reward window fires ItemRewardWndClose, which reaches OnCloseRewardWnd.
            UIManager.ShowUISync(UIFlag.ui_item_reward,res.m_listItems);
            if (res.m_nLeftCount > 0)
            {
                // The first placeholder shows the left count and the second the price of the next
                // open.
                lblLeftCountTips.text = string.Format(Localization.Get("还可开箱[00ff00]{0}[-]次，本次开箱[00ff00]{1}[-]"), res.m_nLeftCount,
                    curOpenPrices);
                spCurrency.cachedGameObject.SetActive(true);
                spCurrency.UpdateAnchors();

            }

            // This hides the box chosen by the click that sent the request, so that box cannot be
            // opened again in this showing.
            txBoxs[chooseIndex].cachedGameObject.SetActive(false);
        }

        private void OnCloseRewardWnd()
        {
            
            // Ends the catch only when no opens are left or a chip dropped; otherwise the player
            // can open another box.
            if (leftCount == 0 || isDropChips)
            {
                UIManager.HideUIWnd(UIFlag.ui_spirit_whell_fortune);
                CSingleton<ClientSpirit>.Singleton.SendMsgEndCatching();
            }
        }
        
    }
}
