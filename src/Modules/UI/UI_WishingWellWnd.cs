/*
 * Runs the wishing-well window: a main view of three cards (sprite, angel, exchange), a second
 * view listing the chosen kind's pools with one, ten and hundred call buttons, and a reward
 * preview panel. Picking a card sets m_SelectType, which drives the pool list, the coin prices and
 * the scene object drawn behind the UI. A call checks coins, then buys them with mall currency or
 * offers the coin shop when short, records the first-display items the player lacks, and sends the
 * request. OnWishingWellCallRes then plays the coin-throw sequence or opens the reward window at
 * once. OnShowWnd loads art and effects and starts InitData, whose end sets ReadyShow; OnHideWnd
 * frees all of it and restores whichever window opened this one.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using System;
using XLua;
using UnityEngine;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    /// <summary>
    /// ILittleRedPointable lets the window supply the red-dot hints built near the end of the
    /// class.
    /// </summary>
    public sealed class UI_WishingWellWnd : UIWndBase, ILittleRedPointable
    {
        #region ui组件

        /// <summary>
        /// ShowMainView and ShowSecondView swap these two roots: the main root holds the cards, the
        /// second root the pool list and call buttons.
        /// </summary>
        [SerializeField]
        private GameObject m_MainRoot;
        [SerializeField]
        private GameObject m_SecondRoot;

        [SerializeField]
        private GameObject m_BtnBack;

        /// <summary>
        /// Card tweens; their GameObjects also act as click targets, and their UITexture components
        /// receive the card art (see InitWndOnAwake).
        /// </summary>
        [SerializeField]
        private TweenPosition m_TpAngel;

        [SerializeField]
        private TweenPosition m_TpSprite;

        [SerializeField]
        private TweenPosition m_TpExchange;

        /// <summary>
        /// Shows the blurred screen capture chosen by CaptureTexture and RefreshCurrencyData; it is
        /// visible only in the main view.
        /// </summary>
        [SerializeField]
        private UITexture m_TxBG;

        /// <summary>
        /// Taken from the three card tweens in InitWndOnAwake, so they are null before Awake runs.
        /// </summary>
        private UITexture m_TxAngel;
        private UITexture m_TxSprite;
        private UITexture m_TxExchange;

        /// <summary>
        /// Call buttons for one, ten and hundred wishes; RefreshCurrentTypeData switches the One
        /// label between the "once" and "free" texts.
        /// </summary>
        [SerializeField]
        private GameObject m_BtnOne;

        [SerializeField]
        private UILabel m_LabelOne;

        [SerializeField]
        private GameObject m_BtnTen;

        [SerializeField]
        private UILabel m_LabelTen;

        [SerializeField]
        private GameObject m_BtnHundred;

        [SerializeField]
        private UILabel m_LabelHundred;

        /// <summary>
        /// Countdown to the next free wish; its finish handler runs RefreshCurrentTypeData again.
        /// </summary>
        [SerializeField]
        private UI_LabelCountDown m_FreeTips;

        /// <summary>
        /// Currency icon and price for each button, filled in by RefreshCurrencyData.
        /// </summary>
        [SerializeField]
        private UISprite m_SpOneCurrency;

        [SerializeField]
        private UISprite m_SpTenCurrency;

        [SerializeField]
        private UISprite m_SpHundredCurrency;

        [SerializeField]
        private UILabel m_LblOnePrice;

        [SerializeField]
        private UILabel m_LblTenPrice;

        [SerializeField]
        private UILabel m_LblHundredPrice;

        /// <summary>
        /// Parent and grid for the pooled theme cells that ShowSecondView builds from m_PrefabCell.
        /// </summary>
        [SerializeField]
        private GameObject m_CellRoot;

        [SerializeField]
        private UIGrid m_Grid;

        [SerializeField]
        private GameObject m_PrefabCell;

        [SerializeField]
        private GameObject m_rewardBtn;

        [SerializeField]
        private GameObject m_gotobagBtn;

        [SerializeField]
        private GameObject m_AnimBtn;

        /// <summary>
        /// Indicator for the static isShowAnim flag: point_grey means the animation is on,
        /// point_selected means it is off.
        /// </summary>
        [SerializeField]
        private UISprite m_AnimSelectBtn;


        /// <summary>
        /// Currency bar entries: the angel layout shows the angel and Pt entries, the sprite layout
        /// only the sprite entry, and ShowMainView hides m_currenvyAll.
        /// </summary>
        [SerializeField]
        private GameObject m_currenvySprite;

        [SerializeField]
        private GameObject m_currenvyAngel;

        [SerializeField]
        private GameObject m_currenvyAll;
        
        /// <summary>
        /// Third view: ShowThirdView opens this reward preview and OnClickGoBack closes it.
        /// </summary>
        [SerializeField]
        private UI_WishingWellPreview previewPanel;

        [SerializeField]
        private GameObject BtnHelp;

        /// <summary>
        /// Parents for the two looping sliding effects that ShowEffect creates.
        /// </summary>
        [SerializeField]
        private GameObject m_ObjEffect;

        [SerializeField]
        private GameObject m_ObjEffect1;

		[SerializeField]
        private GameObject BtnGift;

		/// <summary>
		/// Card art loaders, created on every show and destroyed on hide.
		/// </summary>
		private MainImageAssetItem m_ImageAngel;
		private MainImageAssetItem m_ImageSprite;
		private MainImageAssetItem m_ImageExchange;
		
		/// <summary>
		/// An effect asset and the instance made from it; a non-null asset means the effect was
		/// already requested, so ShowEffect skips it.
		/// </summary>
		private EffectAssetItem m_SlidingAsset;
		private GameObject m_SlidingEffect;
		
		private EffectAssetItem m_SlidingAsset1;
		private GameObject m_SlidingEffect1;

		/// <summary>
		/// Gift button effect; it is created only when the gift button is visible and removed by
		/// DestroyEft.
		/// </summary>
		private EffectAssetItem m_BtnGiftEffAsset;
		private GameObject m_BtnGiftEffObj;

        /// <summary>
        /// Limited-time banner; in the second view it is active only when the selected pool has
        /// both an up and a down time and is inside that window.
        /// </summary>
        [SerializeField]
        private GameObject m_UpTime;

        [SerializeField]
        private UILabel m_LblUpTime;

        /// <summary>
        /// Running wish count for the selected pool, shown only when that pool's config f_Records
        /// is "1".
        /// </summary>
        [SerializeField]
        private UILabel m_wishingCount;

        [SerializeField]
        private GameObject m_wishingNode;

        /// <summary>
        /// Shows the render texture the wishing-well camera draws into while the second view is
        /// open.
        /// </summary>
        [SerializeField] 
        private UITexture m_background;

        [SerializeField] 
        private GameObject m_currenvyPt;

        [SerializeField] 
        private UISprite m_currencyBG;

        [SerializeField] 
        private UIGrid m_currencyGrid;

        /// <summary>
        /// Switched between the angel and sprite pool kinds when a card is picked.
        /// </summary>
        [SerializeField]
        private UI_ProbabilityEntry UI_ProbabilityEntry;
        #endregion

        #region 数据
        /// <summary>
        /// Kind of pool picked on the main view; every refresh and call method reads it, so it must
        /// be set before ShowSecondView runs.
        /// </summary>
        private ClientData.eWishingWellType m_SelectType;

        /// <summary>
        /// True while the cards are shown; OnClickGoBack uses it to choose between returning to the
        /// cards and closing the window.
        /// </summary>
        private bool m_IsMainView = true;

        /// <summary>
        /// Pool id that calls go to; ShowSecondView resets it to the first listed pool and
        /// OnClickCell changes it. Zero means no pool is selected.
        /// </summary>
        private uint m_SelectedID = 0;

        /// <summary>
        /// Screen captures taken with the sprite-side (Jl) or angel-side (Ts) scene object shown;
        /// OnHideWnd destroys them.
        /// </summary>
        private Texture bg_Jl;

        private Texture bg_Ts;

        /// <summary>
        /// Pools of the selected kind that are still inside their up time; entry i matches
        /// m_ListCell[i].
        /// </summary>
        private List<Item_t_wish_pool> m_ListThemeData = new List<Item_t_wish_pool>();
        /// <summary>
        /// Cell pool that only grows: cells beyond the data count are hidden, not destroyed.
        /// </summary>
        private List<UI_Cell_ThemeItem> m_ListCell = new List<UI_Cell_ThemeItem>();

        /// <summary>
        /// Set only when this window sent the info request, so OnGetInfoHandle closes only the wait
        /// box this window opened.
        /// </summary>
        private bool m_IsSendGetInfo = false;

        /// <summary>
        /// Card to open automatically after the intro tween: 1 for sprite, 2 for angel, 3 for
        /// exchange, 0 for none. It comes from the window's ExData.
        /// </summary>
        private int openShowExtent = 0;

        /// <summary>
        /// Static, so the animation choice survives closing and reopening the window.
        /// </summary>
        private static bool isShowAnim = true;

        /// <summary>
        /// m_isShowReward is true while the preview panel is open; m_isShowRewardAni blocks back
        /// clicks during the panel's hide animation.
        /// </summary>
        private bool m_isShowReward = false;
        private bool m_isShowRewardAni = false;

		#endregion
        /// <summary>
        /// Identifies this window to the UI manager.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_wishingwell;
        }

        /// <summary>
        /// Temporary render texture for the well camera; ShowSecondView obtains it, and both the
        /// next ShowSecondView and OnHideWnd give it back.
        /// </summary>
        private RenderTexture renderTex;

        /// <summary>
        /// Wires the click handlers and caches the card textures. If the wishing-well info has not
        /// been fetched yet, it requests the info behind a wait box.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(m_BtnBack).onClick = OnClickGoBack;

            UIEventListener.Get(m_TpAngel.gameObject).onClick = OnClickSelectAngel;

            UIEventListener.Get(m_TpSprite.gameObject).onClick = OnClickSelectSprite;

            UIEventListener.Get(m_TpExchange.gameObject).onClick = OnClickSelectExchange;

            UIEventListener.Get(m_BtnOne).onClick = OnClickBtnOne;

            UIEventListener.Get(m_BtnTen).onClick = OnClickBtnTen;

            UIEventListener.Get(m_BtnHundred).onClick = OnClickHundred;

            UIEventListener.Get(m_rewardBtn).onClick = OnClickShowReward;

            UIEventListener.Get(m_gotobagBtn).onClick = OnClickGotoBag;

            UIEventListener.Get(m_AnimBtn).onClick = OnClickShowAnim;

            m_TxAngel = m_TpAngel.GetComponent<UITexture>();

            m_TxSprite = m_TpSprite.GetComponent<UITexture>();

            m_TxExchange = m_TpExchange.GetComponent<UITexture>();

            // The wait box stays up until the WishingWellRefreshInfo message reaches
            // OnGetInfoHandle.
            if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.IsGetInfo)
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.SendMsgGetInfo();
                UIMessageMgr.ShowMsgWait(true, "");
                m_IsSendGetInfo = true;
            }

            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            
            UIEventListener.Get(BtnGift).onClick = OnClickGift;

            m_FreeTips.onFinished = OnCountDownFinished;

            AddSafeArea();
        }

        /// <summary>
        /// Attaches safe-area handling to fixed child paths, so renaming these nodes in the prefab
        /// makes Find return null. Only the top-right currency anchor passes a list of child names.
        /// </summary>
        private void AddSafeArea()
        {
            var trans = this.transform.Find("UI_CommonCurrency_Sprite/Panel_20/Anchor_TR");
            var side = ESafeArea.Right;
            var names = new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" };
            SafeArea.AddComponent(trans, side, names);


            var transLeft = this.transform.Find("UI_CommonCurrency_Sprite/Panel_20/Anchor_TL");
            var sideLeft = ESafeArea.Left;
            SafeArea.AddComponent(transLeft, sideLeft);


            var transWishLeft = this.transform.Find("Panel_15/WishRoot/Second/Anchor_L");
            var sideWishLeft = ESafeArea.Left;
            SafeArea.AddComponent(transWishLeft, sideWishLeft);

            var transWishRight = this.transform.Find("Panel_15/WishRoot/Second/Anchor_TR");
            var sideWishRight = ESafeArea.Right;
            SafeArea.AddComponent(transWishRight, sideWishRight);

            var transThidLeft = this.transform.Find("Panel_15/WishRoot/Third/Anchor_CL");
            var sideThidLeft = ESafeArea.Left;
            SafeArea.AddComponent(transThidLeft, sideThidLeft);

            var transThirdRight = this.transform.Find("Panel_15/WishRoot/Third/Anchor_CR");
            var sideThirdRight = ESafeArea.Right;
            SafeArea.AddComponent(transThirdRight, sideThirdRight);
        }



        /// <summary>
        /// Every listener added here is removed in RemoveMessage under the same name and signature.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger.AddListener("WishingWellRefreshInfo", OnGetInfoHandle);

            Messenger<uint, List<JallaRa.RewardItemElem>>.AddListener("OnWishingWellCall", OnWishingWellCallRes);

            Messenger<ClientData.EADType>.AddListener("Str_ActivityADRes", ActivityADRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("WishingWellRefreshInfo", OnGetInfoHandle);

            Messenger<uint, List<JallaRa.RewardItemElem>>.RemoveListener("OnWishingWellCall", OnWishingWellCallRes);

            Messenger<ClientData.EADType>.RemoveListener("Str_ActivityADRes", ActivityADRes);
        }

        /// <summary>
        /// When ExData is present it must hold a boxed int, because the unboxing cast throws for
        /// any other type.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (wndData.ExData != null)
            {
                openShowExtent = (int)wndData.ExData;
            }
            else
            {
                openShowExtent = 0;
            }

            // Cleared here and set again at the end of InitData, once the model has loaded and
            // both backgrounds are captured.
            ReadyShow = false;

            if (isShowAnim)
            {
                m_AnimSelectBtn.spriteName = "point_grey";
            }
            else
            {
                m_AnimSelectBtn.spriteName = "point_selected";
            }

            m_LabelTen.text = Localization.Get("CoinTenTime");

            // The three card images load asynchronously; each callback assigns its texture when
            // the load completes.
            m_ImageAngel = new MainImageAssetItem("UI_BG/", "WishingCard_2");
            m_ImageAngel.Load(() =>
            {
                m_TxAngel.mainTexture = m_ImageAngel.TexObject;
            });
            
            m_ImageSprite = new MainImageAssetItem("UI_BG/", "WishingCard_1");
            m_ImageSprite.Load(() =>
            {
                m_TxSprite.mainTexture = m_ImageSprite.TexObject;
            });
            
            m_ImageExchange = new MainImageAssetItem("UI_BG/", "WishingCard_3");
            m_ImageExchange.Load(() =>
            {
                m_TxExchange.mainTexture = m_ImageExchange.TexObject;
            });
            // The gift button needs both activity 27 open and the Lua window table loaded;
            // OnClickGift opens the same activity id.
            var isActOpen = JallaRa.Network.Utility.CSingleton<ClientData.ClientActivity>.Singleton.ContainsOpenActId(27);
            if(GameDefine.IsOpenLua)
            {
                var isOpenActLua = XLuaManager.Singleton.GetLuaTable("UI_Activity_WishPoolWelfareWnd");
                var flag = isActOpen && isOpenActLua != null;
                BtnGift.SetActive(flag);
                if(flag)
                {
                    // Removes any effect left from an earlier show before loading a new one, so
                    // only one effect sits under the button.
                    DestroyEft();
                    m_BtnGiftEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI,"UIFX_fuli_001");
                    m_BtnGiftEffAsset.Load(()=>{
                        m_BtnGiftEffObj = UnityEngine.Object.Instantiate( m_BtnGiftEffAsset.Prefab) as GameObject;
                        m_BtnGiftEffObj.AddComponent<UIParticlesEffectAutoSort>();
                        m_BtnGiftEffObj.transform.parent = BtnGift.transform;
                        m_BtnGiftEffObj.transform.localPosition = Vector3.zero;
                        m_BtnGiftEffObj.transform.localScale = Vector3.one;
                    });
                }
            }
            // Every show starts on the cards, whatever view was open when the window last closed.
            ShowMainView();
            ShowEffect();
            SetActiveByRoot(true);
            StartCoroutine(InitData());

            // Hides the world map and the world window while this one is open; OnHideWnd turns
            // both back on.
            Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(false);

            UIWndBase worldWnd = UIManager.GetUIWnd(UIFlag.ui_world);
            if (worldWnd != null)
            {
                worldWnd.SetActiveByRoot(false);
            }
        }

        /// <summary>
        /// Loads each sliding effect once per show; the null checks stop repeat calls from stacking
        /// instances until OnHideWnd clears the assets.
        /// </summary>
        public void ShowEffect()
        {
            if (m_SlidingAsset == null)
            {
                m_SlidingAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_zhixiang_lan_001");
                m_SlidingAsset.Load(() =>
                {
                    m_SlidingEffect = UnityEngine.Object.Instantiate(m_SlidingAsset.Prefab) as GameObject;
                    m_SlidingEffect.transform.parent = m_ObjEffect.transform;
                    m_SlidingEffect.transform.localPosition = UnityEngine.Vector3.zero;
                    m_SlidingEffect.transform.localRotation = UnityEngine.Quaternion.identity;
                    m_SlidingEffect.transform.localScale = UnityEngine.Vector3.one;
                    m_SlidingEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_SlidingEffect.SetActive(true);
                });
            }
            if (m_SlidingAsset1 == null)
            {
                m_SlidingAsset1 = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_zhixiang_lan_002");
                m_SlidingAsset1.Load(() =>
                {
                    m_SlidingEffect1 = UnityEngine.Object.Instantiate(m_SlidingAsset1.Prefab) as GameObject;
                    m_SlidingEffect1.transform.parent = m_ObjEffect1.transform;
                    m_SlidingEffect1.transform.localPosition = UnityEngine.Vector3.zero;
                    m_SlidingEffect1.transform.localRotation = UnityEngine.Quaternion.identity;
                    m_SlidingEffect1.transform.localScale = UnityEngine.Vector3.one;
                    m_SlidingEffect1.AddComponent<UIParticlesEffectAutoSort>();
                    m_SlidingEffect1.SetActive(true);
                });
            }
        }


        /// <summary>
        /// Loads the scene model, polls once per frame until it reports finished, then captures
        /// both backgrounds before marking the window ready.
        /// </summary>
        private IEnumerator InitData()
        {
            Common.AppInterface.GUIModule.WishingWellCtrl.LoadModel();

            while(!Common.AppInterface.GUIModule.WishingWellCtrl.IsLoadFinished)
            {
                yield return null;
            }

            yield return StartCoroutine(CaptureTexture(m_SelectType));

            ReadyShow = true;
        }

        /// <summary>
        /// Replays the card intro. When openShowExtent is set, it waits out the tweens before
        /// opening that card; for example, a sprite delay of 0.2 s plus three 0.5 s durations
        /// schedules the jump 1.7 s later.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();

            PlayTweenPosCard();

            if(openShowExtent != 0)
            {
                // Invoke finds the method by name, so OnShowWaitTweenFinished must keep that name.
                Invoke("OnShowWaitTweenFinished", m_TpSprite.delay + m_TpSprite.duration + m_TpAngel.duration + m_TpExchange.duration);
            }
        }

        /// <summary>
        /// Any value other than 1, 2 or 3 does nothing.
        /// </summary>
        void OnShowWaitTweenFinished()
        {
            if(openShowExtent == 1)
            {
                OnClickSelectSprite(null);
            }
            else if(openShowExtent == 2)
            {
                OnClickSelectAngel(null);
            }
            else if(openShowExtent == 3)
            {
                OnClickSelectExchange(null);
            }
        }

        /// <summary>
        /// Blur rendering stays on while two full-screen captures are taken, one with each scene
        /// object shown. The visible background follows eType: Sprite gets the Jl capture, any
        /// other kind gets the Ts capture.
        /// </summary>
        private IEnumerator CaptureTexture(ClientData.eWishingWellType eType)
        {
            RapidBlurEffect.RenderStart();
            
            // WaitForEndOfFrame resumes after the frame has been drawn, so each capture reads a
            // fully rendered frame.
            yield return new WaitForEndOfFrame();

            Common.AppInterface.GUIModule.WishingWellCtrl.ShowJlObject();
            
            bg_Jl = Common.CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            
            Common.AppInterface.GUIModule.WishingWellCtrl.ShowTsObject();

            bg_Ts = Common.CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));

            if (eType == ClientData.eWishingWellType.Sprite)
            {
                m_TxBG.mainTexture = bg_Jl;
            }
            else
            {
                m_TxBG.mainTexture = bg_Ts;
            }
            
            RapidBlurEffect.RenderEnd();
        }

        /// <summary>
        /// Disables the three tweens, snaps them to their start values and starts only the sprite
        /// card's tween; this method leaves the other two at their start positions.
        /// </summary>
        private void PlayTweenPosCard()
        {
            m_TpAngel.enabled = false;
            m_TpSprite.enabled = false;
            m_TpExchange.enabled = false;

            m_TpAngel.value = m_TpAngel.from;
            m_TpSprite.value = m_TpSprite.from;
            m_TpExchange.value = m_TpExchange.from;

            m_TpAngel.ResetToBeginning();
            m_TpSprite.ResetToBeginning();
            m_TpExchange.ResetToBeginning();

            m_TpSprite.PlayForward();
        }

        public void OnFinishTweenPosCard()
        {
        }


        /// <summary>
        /// Frees everything OnShowWnd and the views created, then restores the window that opened
        /// this one according to PreUIID.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Hides the well camera before its render texture is released below.
            Common.AppInterface.GUIModule.WishingWellCtrl.HideCamera();

            // Giving the temporary texture back and nulling the field keeps ShowSecondView from
            // releasing it a second time.
            if (renderTex != null)
            {
                RenderTexture.ReleaseTemporary(renderTex);
                renderTex = null;
            }

            if (m_ImageAngel != null)
            {
                m_TxAngel.mainTexture = null;
                m_ImageAngel.Destroy();
                m_ImageAngel = null;
            }
            
            if (m_ImageSprite != null)
            {
                m_TxSprite.mainTexture = null;
                m_ImageSprite.Destroy();
                m_ImageSprite = null;
            }
            
            if (m_ImageExchange != null)
            {
                m_TxExchange.mainTexture = null;
                m_ImageExchange.Destroy();
                m_ImageExchange = null;
            }

            if (m_SlidingAsset != null)
            {
                m_SlidingAsset.Destroy();
                m_SlidingAsset = null;
                UnityEngine.Object.Destroy(m_SlidingEffect);
            }
            
            if (m_SlidingAsset1 != null)
            {
                m_SlidingAsset1.Destroy();
                m_SlidingAsset1 = null;
                UnityEngine.Object.Destroy(m_SlidingEffect1);
            }

            if (bg_Jl != null)
            {
                UnityEngine.Object.Destroy(bg_Jl);
            }

            if (bg_Ts != null)
            {
                UnityEngine.Object.Destroy(bg_Ts);
            }

            m_TxBG.mainTexture = null;
            
            DestroyEft();

            // With a room window present, only a task window is reopened. Otherwise the previous
            // window is restored by its flag and the world map is turned back on.
            UIWndBase crWnd = CommonFunJump.Singleton.GetCurrentRoomUIWnd();

            if (crWnd != null)
            {
                crWnd.SetActiveByRoot(true);

                if(PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(PreUIID);
                }
            }
            else
            {
                if(PreUIID == UIFlag.ui_task)
                {
                    UIManager.ShowUISync(PreUIID, PreUIID, UIID);
                }
                else if(PreUIID == UIFlag.ui_guide_growth)
                {
                    UIManager.ShowUISync(UIFlag.ui_guide_growth);
                }
                else if(PreUIID == UIFlag.ui_newflash)
                {
                    UIWndBase newFlash = UIManager.GetUIWnd(UIFlag.ui_newflash);
                    if (newFlash != null)
                    {
                        newFlash.CachedGameObject.SetActive(true);
                    }
                }
                else if(PreUIID == UIFlag.ui_newflash_billboard)
                {
                    UIWndBase newFlash = UIManager.GetUIWnd(UIFlag.ui_newflash_billboard);
                    if (newFlash != null)
                    {
                        (newFlash as UI_NewFlashBillboardWnd).Show();
                    }
                }

                Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
            }

            // The world window is shown again in both branches.
            UIWndBase worldWnd = UIManager.GetUIWnd(UIFlag.ui_world);
            if (worldWnd != null)
            {
                worldWnd.SetActiveByRoot(true);
            }
        }

        /// <summary>
        /// Tears down the wishing-well module only when the window object itself is destroyed, not
        /// when it is merely hidden.
        /// </summary>
        private void OnDestroy()
        {
            Common.AppInterface.GUIModule.DestroyWishingWell();
        }

        /// <summary>
        /// Returns to the cards: the currency bar and up-time banner are hidden, the blurred
        /// capture is shown and the room camera is turned back on.
        /// </summary>
        private void ShowMainView()
        {
            m_currenvyAll.SetActive(false);

            m_MainRoot.SetActive(true);

            m_UpTime.SetActive(false);

            m_SecondRoot.SetActive(false);

            m_IsMainView = true;

            m_TxBG.cachedGameObject.SetActive(true);
            var room = Common.AppInterface.RoomModule.GetRoom();
            if (room != null && room.CurrentCamera != null)//重置摄像头
            {
                room.CurrentCamera.enabled = true;
            }
        }

        /// <summary>
        /// Opens the pool list for m_SelectType. The order of steps matters: RefreshCurrencyData
        /// refills m_ListThemeData, so the selection and the cells read that list only afterwards.
        /// </summary>
        private void ShowSecondView()
        {
            m_MainRoot.SetActive(false);

            m_UpTime.SetActive(true);

            m_SecondRoot.SetActive(true);

            m_IsMainView = false;

            m_TxBG.cachedGameObject.SetActive(false);

            //许愿池背景换成RenderTexture2D
            if (renderTex != null)
            {
                RenderTexture.ReleaseTemporary(renderTex);
            }
            // Each time this view opens, a fresh screen-sized texture with a 24-bit depth buffer
            // replaces the old one; the well camera draws into it and m_background shows it.
            renderTex = RenderTexture.GetTemporary(Screen.width, Screen.height, 24);
            renderTex.antiAliasing = 2;
            renderTex.filterMode = FilterMode.Bilinear;
            renderTex.wrapMode = TextureWrapMode.Clamp;
            Common.AppInterface.GUIModule.WishingWellCtrl.SetCameraTargetTx(renderTex);
            
            m_background.mainTexture = renderTex;

            var room = Common.AppInterface.RoomModule.GetRoom();
            // The room camera stays off while the well camera renders; ShowMainView and
            // OnClickGotoBag turn it back on.
            if (room != null && room.CurrentCamera != null)//关闭摄像头画面
            {
                room.CurrentCamera.enabled = false;
            }

            RefreshCurrencyData();

            // Needs at least one pool left after RemoveExpiredData, because the list indexer
            // throws on an empty list.
            m_SelectedID = m_ListThemeData[0].f_WishPoolID;

            int serverCount = m_ListThemeData.Count;

            // Adds only the cells that are lacking. For example, 3 cells and 5 pools adds 2; 5
            // cells and 3 pools adds none, and the next loop hides the last 2.
            for (int i = m_ListCell.Count, count = serverCount; i < count; i++)
            {
                GameObject objCell = NGUITools.AddChild(m_CellRoot, m_PrefabCell);
                m_ListCell.Add(objCell.GetComponent<UI_Cell_ThemeItem>());

                UIEventListener.Get(objCell).onClick = OnClickCell;
            }

            for (int i = 0, count = m_ListCell.Count; i < count; i++)
            {
                if (i >= serverCount)
                {
                    m_ListCell[i].Hide();
                }
                else
                {
                    m_ListCell[i].Show(m_ListThemeData[i]);
                }
            }

            // Lays the cells out again after their active states have changed.
            m_Grid.Reposition();

            RefreshCellSelectedState();
            RefreshCurrentTypeWishCount();
            RefreshCurrentTypeData();
        }

        /// <summary>
        /// Hides the pool list and opens the preview for the selected pool; OnClickGoBack reverses
        /// this.
        /// </summary>
        private void ShowThirdView()
        {
            m_isShowReward = true;
            m_SecondRoot.SetActive(false);
            previewPanel.Show(m_SelectedID);
        }

        /// <summary>
        /// Points m_ListThemeData at the selected kind's pools and drops expired ones. It then
        /// shows that kind's scene object and capture and sets each button's icon and price.
        /// </summary>
        private void RefreshCurrencyData()
        {
            uint consumeId = 0;

            uint myCoinCount = 0;

            string unSelectCurrency = string.Empty;

            if (m_SelectType == ClientData.eWishingWellType.Angel)
            {
                m_ListThemeData = Config_t_wish_pool.Singleton.AngelData;
                RemoveExpiredData();
                Common.AppInterface.GUIModule.WishingWellCtrl.ShowTsObject();

                m_TxBG.mainTexture = bg_Ts;

                unSelectCurrency = "new/coin2_small";

                consumeId = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.AngelCoin);

                myCoinCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.myAngelCoinCount;

				Messenger.Broadcast("OnRefreshWishAngelCoin");

            }
            else if (m_SelectType == ClientData.eWishingWellType.Sprite)
            {
                m_ListThemeData = Config_t_wish_pool.Singleton.SpriteData;
                RemoveExpiredData();
                Common.AppInterface.GUIModule.WishingWellCtrl.ShowJlObject();

                m_TxBG.mainTexture = bg_Jl;

                unSelectCurrency = "new/coin1_small";

                consumeId = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.SpriteCoin);

                myCoinCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.mySpriteCoinCount;

				Messenger.Broadcast("OnRefreshWishSpriteCoin");

            }

            // With currency calls on, each button shows its coin count when the player holds
            // enough coins, otherwise the mall price times the call size. Example: with 12 coins
            // and an original price of 30, the first two buttons show 1 and 10 coins and the
            // hundred button shows 3000 in gems or Pt.
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.IsUseCurrencyCall)
            {
                if (myCoinCount > 0)
                {
                    m_SpOneCurrency.spriteName = unSelectCurrency;
                    m_LblOnePrice.text = "1";
                }
                else
                {
                    // Only gem and Pt change the icon; any other mall currency leaves the previous
                    // sprite in place.
                    ClientData.ClientGoodsData goodOne =
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientMall>.Singleton.GetGoodsByID(consumeId);
                    if (goodOne.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Gem)
                    {
                        m_SpOneCurrency.spriteName = "new/gem";    
                    }
                    else if (goodOne.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Pt)
                    {
                        m_SpOneCurrency.spriteName = "new/pt";    
                    }
                    
                    m_LblOnePrice.text = goodOne.FirstPrice.OriginalPrice.ToString();
                }
            
                if (myCoinCount >= 10)
                {
                    m_SpTenCurrency.spriteName = unSelectCurrency;
                    m_LblTenPrice.text = "10";
                }
                else
                {
                    ClientData.ClientGoodsData goodTen =
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientMall>.Singleton.GetGoodsByID(consumeId);
                    if (goodTen.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Gem)
                    {
                        m_SpTenCurrency.spriteName = "new/gem";    
                    }
                    else if (goodTen.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Pt)
                    {
                        m_SpTenCurrency.spriteName = "new/pt";    
                    }
                    
                    m_LblTenPrice.text = (goodTen.FirstPrice.OriginalPrice * 10).ToString();
                }
            
                if (myCoinCount >= 100)
                {
                    m_SpHundredCurrency.spriteName = unSelectCurrency;
                    m_LblHundredPrice.text = "100";
                }
                else
                {
                    ClientData.ClientGoodsData goodHundred =
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientMall>.Singleton.GetGoodsByID(consumeId);
                    if (goodHundred.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Gem)
                    {
                        m_SpHundredCurrency.spriteName = "new/gem";    
                    }
                    else if (goodHundred.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Pt)
                    {
                        m_SpHundredCurrency.spriteName = "new/pt";    
                    }
                    
                    m_LblHundredPrice.text = (goodHundred.FirstPrice.OriginalPrice * 100).ToString();
                }
            }
            else
            {
                // Without currency calls, every button is priced in coins only.
                m_SpOneCurrency.spriteName = unSelectCurrency;
                m_SpTenCurrency.spriteName = unSelectCurrency;
                m_SpHundredCurrency.spriteName = unSelectCurrency;
                m_LblOnePrice.text = "1";
                m_LblTenPrice.text = "10";
                m_LblHundredPrice.text = "100";
            }
        }
        
        /// <summary>
        /// Does nothing while no pool is selected. Otherwise it shows the selected pool's
        /// accumulated wish count, or zero when the server sent none for that pool.
        /// </summary>
        private void RefreshCurrentTypeWishCount()
        {
            if (m_SelectedID != 0)
            {
                //是否显示许愿次数
                if ("1".Equals(Config_t_wish_pool.Singleton.configDic[m_SelectedID].f_Records))
                {
                    m_wishingNode.SetActive(true);
                    Dictionary<uint, uint> openDic = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.GetOpenPoolNumDic;
                    if (openDic.ContainsKey(m_SelectedID))
                    {
                        m_wishingCount.text = string.Format(Localization.Get("[0F5DE0FF]当前许愿池已累计许愿[-][F73575FF]{0}[-][0F5DE0FF]次[-]"), openDic[m_SelectedID]);
                    }
                    else
                    {
                        m_wishingCount.text = string.Format(Localization.Get("[0F5DE0FF]当前许愿池已累计许愿[-][F73575FF]{0}[-][0F5DE0FF]次[-]"), 0);
                    }
                }
                else
                {
                    m_wishingNode.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// Drops pools that are outside their up time, in place. The index advances only when an
        /// item is kept, so the item that slides into a removed slot is still checked.
        /// </summary>
        private void RemoveExpiredData()
        {
            int i = 0;
            while (i < m_ListThemeData.Count)
            {
                if (!m_ListThemeData[i].IsInUpTime())
                {
                    m_ListThemeData.Remove(m_ListThemeData[i]);
                }
                else
                {
                    ++i;
                }
            }
        }

        /// <summary>
        /// Chooses between the free text, a countdown, or neither for the one button. Example: a
        /// last free time of 1000 and a server time of 940 start a 60 s countdown; at 1000 or later
        /// the label reads free.
        /// </summary>
        private void RefreshCurrentTypeData()
        {
            JallaRa.CWishingWellRecord record = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.GetWishingWellRecord(m_SelectType);

            m_LabelOne.text = Localization.Get("CoinOnce");

            if (record.m_LeftFreeCount > 0)
            {
                // m_LastFreeTime is cast to int before the subtraction, so the difference is
                // signed and a past time gives zero or less.
                int times = (int)record.m_LastFreeTime - JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime;

                if(times > 0)
                {
                    m_FreeTips.Show(Localization.Get("Wishing_FreeTips"), times);
                }
                else
                {
                    m_LabelOne.text = Localization.Get("CoinFree");
                    m_FreeTips.Hide();
                }
            }
            else
            {
                m_FreeTips.Hide();
            }
        }

        private void OnCountDownFinished()
        {
            RefreshCurrentTypeData();
        }

        /// <summary>
        /// Shows the limited-time banner for the selected pool only when both times are set and the
        /// pool is open now. The text uses TimeSpan components, not totals: 1 day 3 h shows days
        /// (1), 5 h 20 min shows hours (5), 42 min shows minutes (42).
        /// </summary>
        private void RefreshCellSelectedState()
        {
            Item_t_wish_pool configItem = Config_t_wish_pool.Singleton.GetConfig(m_SelectedID);
            bool bUpTime = !string.IsNullOrEmpty(configItem.f_UpTime)
                          && !string.IsNullOrEmpty(configItem.f_DownTime)
                          && configItem.IsInUpTime();
            m_UpTime.SetActive(bUpTime);
            if (bUpTime)
            {
                // DateTime.Parse throws on a down time it cannot read.
                var endTimeSpan = DateTime.Parse(configItem.f_DownTime) - JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CurDtServerTime;
                if (endTimeSpan.Days < 1)
                {
                    if (endTimeSpan.Hours < 1)
                    {
                        m_LblUpTime.text = string.Format(Localization.Get("限时开启：{0}分钟后关闭"), endTimeSpan.Minutes);
                    }
                    else
                    {
                        m_LblUpTime.text = string.Format(Localization.Get("限时开启：{0}小时后关闭"), endTimeSpan.Hours);
                    }
                }
                else
                {
                    m_LblUpTime.text = string.Format(Localization.Get("限时开启：{0}天后关闭"), endTimeSpan.Days);
                }
            }
        }

        /// <summary>
        /// Clicking the already selected cell again changes nothing.
        /// </summary>
        private void OnClickCell(GameObject go)
        {
            UI_Cell_ThemeItem cell = go.GetComponent<UI_Cell_ThemeItem>();

            if (cell != null && cell.m_ID != m_SelectedID)
            {
                m_SelectedID = cell.m_ID;

                RefreshCellSelectedState();
                RefreshCurrentTypeWishCount();
            }
        }

        /// <summary>
        /// Opens the bag with this window as its return target and turns the room camera back on.
        /// </summary>
        private void OnClickGotoBag(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_bag, UIID, false, null, UIID);

            var room = Common.AppInterface.RoomModule.GetRoom();
            if (room != null && room.CurrentCamera != null)//重置摄像头
            {
                room.CurrentCamera.enabled = true;
            }
        }

        private void OnClickShowReward(GameObject go)
        {
            ShowThirdView();
        }

        /// <summary>
        /// Goes back one level: preview to pool list, pool list to cards, cards to closing the
        /// window.
        /// </summary>
        private void OnClickGoBack(GameObject go)
        {
            if(m_isShowRewardAni)
            {
                return;
            }

            if (m_isShowReward)
            {
                m_isShowRewardAni = true;
                // The pool list comes back only when the hide animation ends; until then the guard
                // above ignores clicks.
                previewPanel.Hide(() =>
                {
                    m_SecondRoot.SetActive(true);
                    m_isShowRewardAni = false;
                });
                // Cleared at once so that a later click, after the animation ends, goes back from
                // the pool list.
                m_isShowReward = false;
                return;
            }
            if (m_IsMainView == false)
            {
                PlayTweenPosCard();
                ShowMainView();
            }
            else
            {
                Close();
            }

            // Runs after a view change or a close, but not after closing the preview, which
            // returns early.
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.Loadaot);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Sends a statistics entry, then sets the angel kind and currency bar before
        /// ShowSecondView, which reads m_SelectType.
        /// </summary>
        private void OnClickSelectAngel(GameObject go)
        {
			JallaRa.Network.Utility.CSingleton<WebQueue>.Singleton.Add("9002", WebQueue.SendType.Statistic);
			
            m_SelectType = ClientData.eWishingWellType.Angel;
            UI_ProbabilityEntry.ChangeType(ProbabilityEnum.AngleWishingPool);
            m_currenvyAll.SetActive(true);
            m_currenvyAngel.SetActive(true);
            m_currenvySprite.SetActive(false);
            m_currenvyPt.SetActive(true);
            // Resizes the background to fit the entries left active, then lays the grid out again.
            m_currencyBG.width = 538;
            m_currencyGrid.Reposition();
            ShowSecondView();
        }

            
        private void OnClickSelectSprite(GameObject go)
        {
			JallaRa.Network.Utility.CSingleton<WebQueue>.Singleton.Add("9001", WebQueue.SendType.Statistic);
			
            m_SelectType = ClientData.eWishingWellType.Sprite;
            UI_ProbabilityEntry.ChangeType(ProbabilityEnum.ElfWishingPool);
            m_currenvyAll.SetActive(true);
            m_currenvyAngel.SetActive(false);
            m_currenvySprite.SetActive(true);
            m_currenvyPt.SetActive(false);
            m_currencyBG.width = 338;
            m_currencyGrid.Reposition();
            ShowSecondView();
        }

        /// <summary>
        /// Opens the star exchange window and hides this window's object; OnStarExchangeWndCallback
        /// makes it visible again.
        /// </summary>
        private void OnClickSelectExchange(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_wishingwell, UIFlag.ui_star_exchange, UIID, false);
            m_currenvyAngel.SetActive(false);
            m_currenvySprite.SetActive(false);
            CachedGameObject.SetActive(false);
        }

        /// <summary>
        /// The call is free only when a free wish remains and its cool-down has passed, the same
        /// test the button's red dot uses. Otherwise it is a paid single call, and WishingWellEvent
        /// is raised with false.
        /// </summary>
        private void OnClickBtnOne(GameObject go)
        {
            JallaRa.CWishingWellRecord record = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.GetWishingWellRecord(m_SelectType);

            if (record.m_LeftFreeCount > 0 && (int)record.m_LastFreeTime - JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime <= 0)
            {
                WishingWellCall(ClientData.eWishingWellCallType.One, true);
            }
            else
            {
                WishingWellCall(ClientData.eWishingWellCallType.One, false);
                JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.WishingWellEvent?.Invoke(false);
            }
        }

        private void OnClickBtnTen(GameObject go)
        {
            WishingWellCall(ClientData.eWishingWellCallType.Ten, false);
        }

        private void OnClickHundred(GameObject go)
        {
            WishingWellCall(ClientData.eWishingWellCallType.Hundred, false);
        }

        /// <summary>
        /// Entry point for every call. A free call skips the coin check. A paid call needs 1, 10 or
        /// 100 coins of the selected kind; when the player is short, it buys them with mall
        /// currency or offers the coin shop, and returns without calling.
        /// </summary>
        private void WishingWellCall(ClientData.eWishingWellCallType type, bool isFree)
        {
            uint totalPrice = 1;

            Config_t_consume.eConsumeItemType consumeType =
                Config_t_consume.eConsumeItemType.AngelCoin;

            uint myCoinCount = 0;
            if (!isFree)
            {
                uint itemId = 0;
                if (m_SelectType == ClientData.eWishingWellType.Angel)
                {
                    consumeType = Config_t_consume.eConsumeItemType.AngelCoin;
                    itemId = Config_t_consume.Singleton.GetConsumeItemID(consumeType);
                    myCoinCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.myAngelCoinCount;
                }
                else if (m_SelectType == ClientData.eWishingWellType.Sprite)
                {
                    consumeType = Config_t_consume.eConsumeItemType.SpriteCoin;
                    itemId = Config_t_consume.Singleton.GetConsumeItemID(consumeType);
                    myCoinCount = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.mySpriteCoinCount;
                }
                
                if (type == ClientData.eWishingWellCallType.Ten)
                {
                    totalPrice = 10;
                }
                if (type == ClientData.eWishingWellCallType.Hundred)
                {
                    totalPrice = 100;
                }

                // myCoinCount stays 0 when m_SelectType is neither kind, so any paid call then
                // counts as short.
                if (myCoinCount < totalPrice)
                {
                    if (JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.IsUseCurrencyCall)
                    {
                        UseCurrencyBuyCoinLogic(type, itemId);
                    }
                    else
                    {
                        Item_t_item item = Config_t_item.Singleton.GetConfig(itemId);
                        // Without an item config, the player sees an item error and nothing is
                        // sent.
                        if (item == null)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("ItemError_34"));
                            return;
                        }
                        string consumeName = item.f_Name;
                        UIMessageMgr.ShowMessageBoxOKCancel(string.Format(Localization.Get("CoinDontEnough"), consumeName), () =>
                        {
                            // Opens the coin shop preset to the shortfall; for example, a ten-call
                            // with 3 coins presets 7.
                            UI_BuyCoinWnd.initCount = totalPrice - myCoinCount;
                            UI_BuyCoinWnd.CreateUI(consumeType);
                        }, null);
                    }
                    return;
                }
            }

            // Before the request, records which first-display items for the player's sex the
            // player owns none of. ShowRewardWnd compares the rewards against this set and then
            // clears it.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.FirstShowNotHaveIDs.Clear();
            Item_t_wish_pool wisID = Config_t_wish_pool.Singleton.GetConfig(m_SelectedID);
            if (wisID != null)
            {
                List<uint> firstList = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? wisID.FirstDisplayMaleList : wisID.FirstDisplayFemaleList;
                for (int i = 0; i < firstList.Count; i++)
                {
                    if (JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemAllCount(firstList[i]) == 0)
                    {
                        JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.FirstShowNotHaveIDs.Add(firstList[i]);
                    }
                }
            }
            // Stores the coin kind and call size in the controller; OnWishingWellCallRes reads
            // countType back for the Lua hook.
            Common.AppInterface.GUIModule.WishingWellCtrl.ShowCoin(m_SelectType);
            Common.AppInterface.GUIModule.WishingWellCtrl.countType = type;
            JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.WishingWellCall(m_SelectedID, type);
            // The wait box closes in OnWishingWellCallRes.
            UIMessageMgr.ShowMsgWait(true, "");
        }


        /// <summary>
        /// Buys coins for the whole call at the mall's current price, then sends the call. Returns
        /// without doing anything when the mall has no goods for the item.
        /// </summary>
        void UseCurrencyBuyCoinLogic(ClientData.eWishingWellCallType type ,uint itemId)
        {
            Debug.Log("===直接用货币抽奖===");
            ClientData.ClientGoodsData goodInfo =
                JallaRa.Network.Utility.CSingleton<ClientData.ClientMall>.Singleton.GetGoodsByID(itemId);

            if(goodInfo == null)
            {
                return;
            }
            
            var perPrice = goodInfo.FirstPrice.CurrentPrice;
            var count = 1;
            
            if(type == ClientData.eWishingWellCallType.Ten)
            {
                count = 10;
            }
            if(type == ClientData.eWishingWellCallType.Hundred)
            {
                count = 100;
            } 

            // Unsigned product; for example, a ten-call at 50 each costs 500.
            uint totalPrice = perPrice * (uint)count;

            //检测消耗够不够 
            if (goodInfo != null && goodInfo.CurrencyType == ClientData.MallCurrencyType.MallCurrencyType_Pt)
            {
                // When Pt falls short and the setting allows the tip, the player confirms a
                // Pt-to-gem conversion first. Example: needing 500 with 120 Pt gives (500 - 120) /
                // 10 = 38 gems in the tip, by integer division.
                if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(ClientData.MallCurrencyType.MallCurrencyType_Pt, totalPrice)
                    && JallaRa.Network.Utility.CSingleton<ClientData.ClientSetting>.Singleton.IsOpenPtToGemTips())
                {
                    uint gem = (totalPrice - JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.PtCount) / 10;
                        
                    UI_ConvertPtTips.CreateUI(() => {
                        QuickBuyCoin(itemId, (uint)count, totalPrice ,type);    
                    }, gem);
                }
                else
                {
                    QuickBuyCoin(itemId, (uint)count, totalPrice, type);
                }
            }
            else
            {
                QuickBuyCoin(itemId, (uint)count, totalPrice, type);
            }
        }
        
        /// <summary>
        /// Buys count coins as permanent items, with count cast to ushort. The purchase callback
        /// ignores its two arguments and sends the same request as the final steps of
        /// WishingWellCall.
        /// </summary>
        void QuickBuyCoin(uint itemId, uint count, uint totalPrice, ClientData.eWishingWellCallType type)
        {
            GameHelper.QuickBuyItem(itemId, (ushort)(count), ClientData.ePriceType.ePriceType_Permanent,false, (r,l) =>
            {
                Common.AppInterface.GUIModule.WishingWellCtrl.ShowCoin(m_SelectType);
                Common.AppInterface.GUIModule.WishingWellCtrl.countType = type;
                JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.WishingWellCall(m_SelectedID, type);
                UIMessageMgr.ShowMsgWait(true, "");
            });
        }

        public void OnStarExchangeWndCallback()
        {
            // Makes this window's object visible again after OnClickSelectExchange hid it.
            CachedGameObject.SetActive(true);
            // The exchange drew the camera into its own texture, released when it hid.
            Common.AppInterface.GUIModule.WishingWellCtrl.SetCameraTargetTx(renderTex);
        }

        /// <summary>
        /// Closes the wait box only when InitWndOnAwake opened it for this request.
        /// </summary>
        private void OnGetInfoHandle()
        {
            if(m_IsSendGetInfo)
            {
                UIMessageMgr.ShowMsgWait(false, "");
                m_IsSendGetInfo = false;
            }
        }

        private List<JallaRa.RewardItemElem> m_ListRewards;

        /// <summary>
        /// A non-zero code shows the message localized under that code and refreshes the prices.
        /// Zero refreshes the prices and wish count, keeps the rewards for ShowRewardWnd, and uses
        /// isShowAnim to pick the coin-throw sequence or the direct reward window.
        /// </summary>
        private void OnWishingWellCallRes(uint code, List<JallaRa.RewardItemElem> listItem)
        {
            UIMessageMgr.ShowMsgWait(false, "");

            if (code != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(code.ToString()));
                {
                    RefreshCurrencyData();
                }
                return;
            }
            
            RefreshCurrencyData();
            RefreshCurrentTypeWishCount();

            m_ListRewards = listItem;
			// Tells listeners that the selected kind's coin count has changed.
			if(m_SelectType == ClientData.eWishingWellType.Angel)
			{
				Messenger.Broadcast("OnRefreshWishAngelCoin");
			}
			else
			{
				Messenger.Broadcast("OnRefreshWishSpriteCoin");
			}
            if (isShowAnim) 
            {
                ShowInsertCoinsWnd();
            } 
            else  
            {
                ShowRewardWnd();
            }

            if(GameDefine.IsOpenLua) {
                // When Lua is on, the ClientActivity table's OnWishPoolCall receives the call size
                // and pool id; the null-conditional call skips a function that is not there.
                Action<uint,uint> call = XLuaManager.Singleton.GetLuaTable("ClientActivity").Get<Action<uint,uint>>("OnWishPoolCall");
                call?.Invoke((uint)Common.AppInterface.GUIModule.WishingWellCtrl.countType ,m_SelectedID);
            }
        }

        private void ShowInsertCoinsWnd()
        {
            // Moves the well camera and hides the wish and top UI. The name passed as a string
            // must match OnMoveCameraFinished.
            Common.AppInterface.GUIModule.WishingWellCtrl.DoMoveCamera(CachedGameObject, "OnMoveCameraFinished");
            m_WishRoot.SetActive(false);
            m_TopUIRoot.SetActive(false);
            SetJumpUIShow(false);
        }

        /// <summary>
        /// Goes straight to the step that follows the coin move.
        /// </summary>
        void OnMoveCameraFinished()
        {
            OnCoinMoveFinished();
        }

        /// <summary>
        /// Keeps the coin at the hand: the hand's world position is projected to a screen point
        /// through this layer's UI camera.
        /// </summary>
        private void OnCoinViewMove(UIPanel panel)
        {
            Vector3 pos = UICamera.FindCameraForLayer(this.gameObject.layer).cachedCamera.WorldToScreenPoint(m_TfHand.transform.position);

            Common.AppInterface.GUIModule.WishingWellCtrl.SetCoinPos(pos);
        }

        [SerializeField]
        private UIScrollView m_CoinView;

        [SerializeField] 
        private Transform m_TfHand;

        /// <summary>
        /// Drag thresholds read by OnDragFinished.
        /// </summary>
        [SerializeField] 
        private float m_MomentumValue = 0.02f;

        [SerializeField] 
        private float m_HeightValue = 0.01f;

        [SerializeField]
        private TweenPosition m_TweenPosition;

        /// <summary>
        /// Hides the hint tween as soon as a drag starts.
        /// </summary>
        private void OnDragStarted()
        {
            m_TweenPosition.gameObject.SetActive(false);
            m_TweenPosition.enabled = false;
        }

        /// <summary>
        /// Throws the coin only on a fast enough upward flick. Example: a momentum of (0, 0.05)
        /// passes both 0.02 and 0.01; a downward drag has negative y and never passes.
        /// </summary>
        private void OnDragFinished()
        {
            if (m_CoinView.currentMomentum.magnitude > m_MomentumValue  
                && m_CoinView.currentMomentum.y > m_HeightValue)
            {
                HideCoinUI();

                Common.AppInterface.GUIModule.WishingWellCtrl.InsertCoin(m_CoinView.currentMomentum, CachedGameObject,"OnCoinMoveFinished");
            }
        }

        /// <summary>
        /// Plays the effect and opens the rewards 2.5 s later; Invoke looks the method up by name,
        /// so ShowRewardWnd must keep that name.
        /// </summary>
        private void OnCoinMoveFinished()
        {
            Common.AppInterface.GUIModule.WishingWellCtrl.ShowEff();
            Invoke("ShowRewardWnd", 2.5f);
        }

        /// <summary>
        /// Opens the reward window and listens for its close message. Rewards that appear in the
        /// pool's first-display list for the player's sex and were not owned before the call go to
        /// the first-show window, once each.
        /// </summary>
        private void ShowRewardWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_item_reward, UIID, m_ListRewards, UIFlag.none);
            Messenger.AddListener("ItemRewardWndClose", OnItemRewardWndClose);

            Item_t_wish_pool wishPool = Config_t_wish_pool.Singleton.GetConfig(m_SelectedID);
            if (wishPool != null)
            {
                List<uint> itemIDList = new List<uint>();
                // Collects the rewarded item ids to match against the first-display list.
                for (int i = 0; i < m_ListRewards.Count; i++)
                {
                    itemIDList.Add(m_ListRewards[i].m_nItemID);
                }
                List<uint> sameItemList = wishPool.GetSameFirstDisplayList((byte)JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex, itemIDList);
                if (sameItemList.Count > 0)
                {
                    List<uint> itemIdList = new List<uint>();
                    for (int i = 0; i < sameItemList.Count; i++)
                    {
                        // Keeps ids that were not owned before the call and skips duplicates.
                        if (!itemIdList.Contains(sameItemList[i]) && JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.FirstShowNotHaveIDs.Contains(sameItemList[i]))
                        {
                            itemIdList.Add(sameItemList[i]);
                        }
                    }
                    if (0 < itemIdList.Count)
                    {
                        UI_FirstShowWnd.CreateUI(new UI_FirstShowWnd.FirstShowParam()
                        {
                            equipIDs = JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy ? wishPool.FirstDisplayMaleList : wishPool.FirstDisplayFemaleList,
                            firstShowIDs = itemIdList,
                        });
                    }
                }
            }

            // Cleared so that the next call starts from a fresh set.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.FirstShowNotHaveIDs.Clear();
            
            
        }

        /// <summary>
        /// Removes its own listener first, so each reward window close is handled once. It then
        /// resets the scene and restores the hidden UI and the free-wish state.
        /// </summary>
        private void OnItemRewardWndClose()
        {
            Messenger.RemoveListener("ItemRewardWndClose", OnItemRewardWndClose);

            Common.AppInterface.GUIModule.WishingWellCtrl.ResetAll();
            m_WishRoot.SetActive(true);
            m_TopUIRoot.SetActive(true);
            SetJumpUIShow(true);
            m_CoinView.gameObject.SetActive(false);
            RefreshCurrentTypeData();
        }

        /// <summary>
        /// Detaches the coin view's handlers and hides it, so no further drag can throw a coin.
        /// </summary>
        private void HideCoinUI()
        {
            m_CoinView.panel.onClipMove = null;
            m_CoinView.onDragStarted = null;
            m_CoinView.onDragFinished = null;
            m_CoinView.gameObject.SetActive(false);
        }
        
        [SerializeField]
        private GameObject m_WishRoot;

        [SerializeField]
        private GameObject m_TopUIRoot;

        /// <summary>
        /// Flips the static flag and its indicator; the change takes effect on the next successful
        /// call.
        /// </summary>
        private void OnClickShowAnim(GameObject go)
        {
            if(isShowAnim) 
            {
                isShowAnim = false;
                m_AnimSelectBtn.spriteName = "point_selected";
            } 
            else 
            {
                isShowAnim = true;
                m_AnimSelectBtn.spriteName = "point_grey";
            }
        }
		
        private void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.WishWell);
        }
        
        private void OnClickGift(GameObject go)
        {
            if(GameDefine.IsOpenLua)
            {
                LuaHelper.OpenActivity(27);
            }
        }

		/// <summary>
		/// Frees the gift effect asset and destroys its instance immediately.
		/// </summary>
		private void DestroyEft()
		{
			if(m_BtnGiftEffAsset != null)
			{
				m_BtnGiftEffAsset.Destroy();
				m_BtnGiftEffAsset = null;
			}
			if(m_BtnGiftEffObj != null)
			{
				UnityEngine.Object.DestroyImmediate(m_BtnGiftEffObj);
			}
		}

        /// <summary>
        /// Yields three red dots: one on the sprite card and one on the angel card when that kind
        /// has a free wish, and one on the one button when the selected kind's free wish is ready,
        /// using the same test as OnClickBtnOne.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.WishingWell, m_TpSprite.GetComponent<UIWidget>(), new Vector3(180, -122), ShowRedPoint_SpiritPage);
            yield return new LittleRedPoint(eFuncOpenKey.WishingWell, m_TpAngel.GetComponent<UIWidget>(), new Vector3(180, -122), ShowRedPoint_AnglePage);
            yield return new LittleRedPoint(eFuncOpenKey.WishingWell, m_BtnOne.GetComponent<UIWidget>(), new Vector3(60, 15), () =>
            {
                JallaRa.CWishingWellRecord record = JallaRa.Network.Utility.CSingleton<ClientData.ClientWishingWell>.Singleton.GetWishingWellRecord(m_SelectType);
                if (record.m_LeftFreeCount > 0 && (int)record.m_LastFreeTime - JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime <= 0)
                {
                    return true;
                }
                return false;
            });
        }
        private bool ShowRedPoint_SpiritPage()
        {
            return ClientData.ClientWishingWell.IsSpriteFree();
        }

        private bool ShowRedPoint_AnglePage()
        {
            return ClientData.ClientWishingWell.IsAngelFree();
        }

        /// <summary>
        /// Any ad result triggers a single call on the paid path, so the coin check still applies.
        /// </summary>
        private void ActivityADRes(ClientData.EADType type)
        {
            WishingWellCall(ClientData.eWishingWellCallType.One, false);
        }
    }

}
