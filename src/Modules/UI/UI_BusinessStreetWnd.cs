/*
 * Runs the shopping-street window: it shows an animated NPC model with timed chat bubbles, a tag
 * bar that fills the shop board lists, a right-hand panel that folds in and out, and four
 * background effects. InitWndOnAwake wires the clicks and captures the panel's tween start once.
 * Each OnShowWnd then resets that tween, shifts the panel and fold arrow by the safe-area width,
 * loads the model and effects, and schedules the first unfold. The closeMenu flag is shared by
 * ShowReport and OnClickBoxArea, and it decides which way the next toggle moves the panel.
 * OnHideWnd releases the model and effects so the next show can load them again.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
using Common;
using Common.Messenger;
using ClientData;
using JallaRa.Network.Utility;
using JallaRa;

namespace Modules.UI
{
    public class UI_BusinessStreetWnd : UIWndBase
    {
        [SerializeField] private UIModelTextureCtrl m_UIModelTextureCtrl = null;
        [SerializeField] private GameObject m_UIModelTextureCtrlObj;
        [SerializeField] private UILabel m_NPCLabel;
        /// <summary>
        /// Close button; its click clears the special-offer flag and hides the window.
        /// </summary>
        [SerializeField] private GameObject m_BtnClose;
        /// <summary>
        /// Click catcher that is active only while the right panel is unfolded; a click on it folds
        /// the panel.
        /// </summary>
        [SerializeField] private GameObject m_BoxArea;
        [SerializeField] private GameObject ExchangeShop;
        /// <summary>
        /// Fold arrow; its sprite switches between arrow_left (panel open) and arrow_right (panel
        /// folded), and it is shifted by the safe-area width along with the panel.
        /// </summary>
        [SerializeField] private UISprite m_SpriteFoldTop;

        [SerializeField]
        private UIGrid GridTag = null;

        /// <summary>
        /// Grid repositioned whenever ExchangeShop is hidden, so the remaining entries close the
        /// gap.
        /// </summary>
        [SerializeField]
        private UIGrid RightGrid = null;

        [SerializeField]
        private UI_TagManager TagManager = null;

        [SerializeField] private UITextureEx m_TxBg;
        [SerializeField] private UITextureEx m_TxBgMoNv;
        [SerializeField] private UITextureEx m_TxBgDuiHuan;


        [SerializeField]
        private UITextureEx m_TxBgPaiHang;
        [SerializeField] private UITextureEx m_MessageBg;
        [SerializeField] private UITextureEx m_ExchangeBg;


        /// <summary>
        /// Tween that slides the right panel; PlayForward unfolds it and PlayReverse folds it.
        /// </summary>
        [SerializeField] private TweenPosition m_RightTween;
        [SerializeField] private UIScrollView scrollView;
        [SerializeField] private UIGrid rightGrid;
        /// <summary>
        /// Board list controls indexed by board config row; OnChangeTag needs at least as many
        /// entries as Config_t_ShoppingStreet_board has rows, and array[1] also serves the
        /// single-list tags.
        /// </summary>
        [SerializeField] private BusinessLableListCtrl[] array;
        /// <summary>
        /// Shop items parallel to array, filled from Config_t_ShoppingStreet ids 1..n.
        /// </summary>
        [SerializeField] private UI_BusinessShopItem[] arrayShop;

        //标记右侧栏
        private bool closeMenu = false;
        NewPlayer.UIModel _selfCharacter = null;

        /// <summary>
        /// Animation clip names on the NPC model; Update falls back to IdleAnim whenever no clip is
        /// playing.
        /// </summary>
        public static string IdleAnim = "idle";
        public static string SpeakAnim = "jieshao";
        public static string RelaxAnim = "xiuxian";

        //效果资源
        private EffectAssetItem m_shopBgAsset;
        private GameObject m_shopBgEffect;

        private EffectAssetItem m_DuiHuanshopAsset;
        private GameObject m_DuiHuanshopEffect;

        private EffectAssetItem m_MoNvshopAsset;
        private GameObject m_MoNvshopEffect;

        private EffectAssetItem m_PaiMaishopAsset;
        private GameObject m_PaiMaishopEffect;

        /// <summary>
        /// Cached from the loaded model on first load and used by the click, timer and Update
        /// handlers; until then those handlers do nothing.
        /// </summary>
        private Animation m_anim;
        /// <summary>
        /// Repeating relax-animation timer; OnShowWnd removes the old one before adding a new one
        /// so reopening does not stack timers.
        /// </summary>
        private Timer timer;

        /// <summary>
        /// Untouched tween start of the right panel, captured on awake and restored on each show.
        /// Close offsets are computed from this so repeated folds and shows do not keep adding the
        /// safe area width.
        /// </summary>
        private Vector3 OriginRightTweenFrom = Vector3.zero;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_business_street;
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = ClickGoGack;
            UIEventListener.Get(m_UIModelTextureCtrlObj).onClick = PlaySpeakAnim;
            UIEventListener.Get(m_SpriteFoldTop.cachedGameObject).onClick = OnFoldTopClick;
            UIEventListener.Get(m_BoxArea).onClick = OnClickBoxArea;
            m_TxBg.SetMainTexture("UI_BG/", "bg_business", true, false, false);
            m_MessageBg.SetMainTexture("UI_BG/", "bg_report", true, false, false);
            m_ExchangeBg.SetMainTexture("Activity/TextureBg/", "bg_exchangeShow", true, true, false);
            TagManager.onChooseHandle += OnChangeTag;
            // Captured once here, before any safe-area offset is applied, so later shows and folds
            // can rebuild offsets from it.
            this.OriginRightTweenFrom = m_RightTween.from;

            //处理安全区域
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_24/AnchorTopLeft"), ESafeArea.Left);
            // The list passed here is a child path under Anchor_TR, handed to the right-side
            // safe-area component together with that anchor.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_24/Anchor_TR"), ESafeArea.Right, new List<string>() { "CurrencyRoot/Sprite_TopCurrencyBG" });
            SafeArea.AddComponent(transform.Find("Panel_21/Message"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_21/Right_Shop"), ESafeArea.Right);
        }

        /// <summary>
        /// 点击空白区域收起折叠菜单
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBoxArea(GameObject go)
        {
            // Only an open panel is folded here; the flag below is flipped on every click either
            // way.
            if (closeMenu)
            {
                m_BoxArea.SetActive(false);

                var messageSafeArea = this.transform.Find("Panel_21/Message");

                if (messageSafeArea != null && messageSafeArea.GetComponent<SafeArea>() != null)
                {
                    var safeArea = messageSafeArea.GetComponent<SafeArea>();
                    // Fold target is the original start moved left by the safe width, e.g. origin
                    // x 600 and width 44 give 556.
                    m_RightTween.from.x = OriginRightTweenFrom.x - safeArea.w;
                    m_RightTween.SetOnFinished(() =>
                    {
                        // After the fold finishes, the arrow moves right by the safe width again,
                        // undoing the left shift ShowReport made when it unfolded the panel.
                        m_SpriteFoldTop.transform.localPosition = new Vector3(m_SpriteFoldTop.transform.localPosition.x + safeArea.w, m_SpriteFoldTop.transform.localPosition.y, m_SpriteFoldTop.transform.localPosition.z);
                        m_RightTween.RemoveOnFinished(new EventDelegate(() =>
                        {
                            m_SpriteFoldTop.transform.localPosition = new Vector3(m_SpriteFoldTop.transform.localPosition.x + safeArea.w, m_SpriteFoldTop.transform.localPosition.y, m_SpriteFoldTop.transform.localPosition.z);
                        }));
                    });
                }

                m_RightTween.PlayReverse();
                m_SpriteFoldTop.spriteName = "arrow_right";
            }
            closeMenu = !closeMenu;

            // A click on the blank area also closes the exchange shop popup and reflows the
            // remaining grid.
            if (ExchangeShop.activeSelf)
            {
                ExchangeShop.SetActive(false);
                RightGrid.Reposition();
            }
        }

        //点击模型播放讲话动作
        private void PlaySpeakAnim(GameObject go)
        {
            // Clicks are ignored while the relax clip plays, so the speak clip never cuts it off.
            if (m_anim.IsPlaying(RelaxAnim))
            {
                return;
            }
            if (ExchangeShop.activeSelf)
            {
                ExchangeShop.SetActive(false);
                RightGrid.Reposition();
            }
            m_anim.CrossFade(SpeakAnim);
            ShowNpcContent();
        }

        /// <summary>
        /// Each listener added here has a matching RemoveListener in RemoveMessage; keep the two
        /// lists in step when adding messages.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<bool>.AddListener("Activity_SirenShopWndIsOpen", SirenShopWndIsOpen);
            Messenger.AddListener("GetBusinessExchangeListRes", EnterSirenExchargeWnd);
            // Reply to the exchange-list request, carrying a result code and an exchange type
            // byte.
            Messenger<uint, byte>.AddListener("Str_BusinessGetExchangeListRes", OnGetExchangeListRes);

            //偶像币兑换
            Messenger.AddListener("GetExchangeListRes", EnterIdolCoinExchargeWnd);
        }


        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<bool>.RemoveListener("Activity_SirenShopWndIsOpen", SirenShopWndIsOpen);
            Messenger.RemoveListener("GetBusinessExchangeListRes", EnterSirenExchargeWnd);
            Messenger<uint, byte>.RemoveListener("Str_BusinessGetExchangeListRes", OnGetExchangeListRes);
            Messenger.RemoveListener("GetExchangeListRes", EnterIdolCoinExchargeWnd);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Tag 0 is selected visually, while OnChangeTag(1) is called directly to build the
            // full board listing.
            TagManager.SetSelectedIndex(0);
            OnChangeTag(1);

            GridTag.Reposition();

            OnShowWndAsync();

            InitEffect();

            //首次打开播放介绍
            ShowNpcContent();

            //打开时播放
            base.Invoke("ShowReport", 3f);

            //隔段时间播放修整动作
            if (timer != null)
            {
                TimerManager.Remove(timer);
                timer = null;
            }
            // Every 20 units the timer tries the relax clip, which PlayXiuXianAnim skips while the
            // NPC is speaking.
            timer = TimerManager.AddTimerReturn(20, PlayXiuXianAnim, 2147483646);

            //重置右侧栏坐标
            m_RightTween.from = this.OriginRightTweenFrom;

            var messageSafeArea = this.transform.Find("Panel_21/Message");

            if (messageSafeArea != null && messageSafeArea.GetComponent<SafeArea>() != null)
            {
                var safeArea = messageSafeArea.GetComponent<SafeArea>();

                //矫正动作执行时间
                safeArea.OnAdaptation();

                // The panel moves left by the safe width and the arrow moves right by the same
                // amount; the arrow offset is the baseline that ShowReport shifts back when it
                // unfolds.
                this.m_RightTween.transform.localPosition = new Vector3(m_RightTween.transform.localPosition.x - safeArea.w, m_RightTween.transform.localPosition.y, m_RightTween.transform.localPosition.z);
                this.m_SpriteFoldTop.transform.localPosition = new Vector3(m_SpriteFoldTop.transform.localPosition.x + safeArea.w, m_SpriteFoldTop.transform.localPosition.y, m_SpriteFoldTop.transform.localPosition.z);
            }
        }

        private void EnterIdolCoinExchargeWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_exchange, UIFlag.ui_business_street, false, null, UIFlag.ui_business_street);
        }

        public void OnGetExchangeListRes(uint code, byte type)
        {
            // Zero means success and opens the exchange window for a known type; other types do
            // nothing. Any other code is shown as a tip whose localization key is the code's text,
            // e.g. 12 looks up "12".
            if (code == 0)
            {
                switch (type)
                {
                    case (byte)EWorldTourExchangeType.EWorldTourExchangeType_Sakura:
                        UI_SakuraExchangeWnd.Create(EWorldTourExchangeType.EWorldTourExchangeType_Sakura, UIFlag.ui_business_street);
                        break;
                    case (byte)EWorldTourExchangeType.EWorldTourExchangeType_Rainbow:
                        UI_SakuraExchangeWnd.Create(EWorldTourExchangeType.EWorldTourExchangeType_Rainbow, UIFlag.ui_business_street);
                        break;
                }
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get(code.ToString()));
            }

        }


        private void EnterSirenExchargeWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_business_street, UIFlag.ui_siren_exchange, UIFlag.ui_business_street, false, null, UIFlag.ui_business_street);
        }

        //隐藏Npc介绍
        private void HideNpcContent()
        {
            // Hides the speech bubble, which is the label's parent object.
            if(this.m_NPCLabel.transform.parent.gameObject.activeSelf)
                this.m_NPCLabel.transform.parent.gameObject.SetActive(false);
        }

        //显示Npc介绍
        private void ShowNpcContent()
        {
            this.m_NPCLabel.transform.parent.gameObject.SetActive(true);
            //开服特价
            if (ClientSetting.Singleton.IsOpenBusinessShop())
            {
                // Every config with chat type "1" overwrites the label, so the last match is
                // shown; if none match, the previous text stays.
                foreach (var config in Config_t_ShoppingStreet_NPC.Singleton.Array)
                {
                    if (config.f_ChatType == "1")
                    {
                        m_NPCLabel.text = config.f_Chat;
                    }
                }
            }
            //常规
            else 
            {
                // Next(0, 3) yields 0, 1 or 2, so the NPC config table needs at least three rows.
                var index = new System.Random().Next(0, 3);
                m_NPCLabel.text = Config_t_ShoppingStreet_NPC.Singleton.Array[index].f_Chat;
            }

            // Cancelling first restarts the 4.5 second hide timer, so each new line stays visible
            // for the full time.
            CancelInvoke("HideNpcContent");
            base.Invoke("HideNpcContent", 4.5f);
        }

        public void OnShowWndAsync()
        {
            UICoroutine.uiCoroutine.StartCoroutine(LoadModel());
        }

        /// <summary>
        /// The coroutine only starts the load; the model is assigned later in the callback, and the
        /// animation is looked up only the first time one has not been cached.
        /// </summary>
        IEnumerator LoadModel()
        {
            bool isLoad = false;

            Common.AppInterface.GUIModule.ShowUIModel("npc_nvpu", Quaternion.identity, (result) =>
            {
                isLoad = true;
                _selfCharacter = result;
                m_UIModelTextureCtrl.TargetModel = _selfCharacter;
                if (!m_anim)
                {
                    m_anim = _selfCharacter.ModelTrans.GetComponentInChildren<Animation>();
                }
            });
            yield return null;
        }

        /// <summary>
        /// spine动效加载
        /// </summary>
        private void InitEffect()
        {
            // Each block loads its effect only when the target texture exists and its asset field
            // is null; OnHideWnd nulls these fields, so each show loads each effect once. The
            // loaded prefab is instantiated under the texture with an identity local transform and
            // gets auto-sorting and clipping components.
            if (m_TxBg != null && m_shopBgAsset == null)
            {
                m_shopBgAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_shangyejie_001");
                m_shopBgAsset.Load(() =>
                {
                    m_shopBgEffect = UnityEngine.GameObject.Instantiate(m_shopBgAsset.Prefab) as GameObject;
                    m_shopBgEffect.transform.parent = m_TxBg.transform;
                    m_shopBgEffect.transform.localPosition = Vector3.zero;
                    m_shopBgEffect.transform.localRotation = Quaternion.identity;
                    m_shopBgEffect.transform.localScale = Vector3.one;
                    m_shopBgEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_shopBgEffect.AddComponent<EffectClip>();
                    m_shopBgEffect.SetActive(true);
                });
            }

            if (m_TxBgMoNv != null && m_MoNvshopAsset == null)
            {
                m_MoNvshopAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_shangyejie_mn_002");
                m_MoNvshopAsset.Load(() =>
                {
                    m_MoNvshopEffect = UnityEngine.GameObject.Instantiate(m_MoNvshopAsset.Prefab) as GameObject;
                    m_MoNvshopEffect.transform.parent = m_TxBgMoNv.transform;
                    m_MoNvshopEffect.transform.localPosition = Vector3.zero;
                    m_MoNvshopEffect.transform.localRotation = Quaternion.identity;
                    m_MoNvshopEffect.transform.localScale = Vector3.one;
                    m_MoNvshopEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_MoNvshopEffect.AddComponent<EffectClip>();
                    m_MoNvshopEffect.SetActive(true);
                });
            }

            if (m_TxBgDuiHuan != null && m_DuiHuanshopAsset == null)
            {
                m_DuiHuanshopAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_shangyejie_dh_003");
                m_DuiHuanshopAsset.Load(() =>
                {
                    m_DuiHuanshopEffect = UnityEngine.GameObject.Instantiate(m_DuiHuanshopAsset.Prefab) as GameObject;
                    m_DuiHuanshopEffect.transform.parent = m_TxBgDuiHuan.transform;
                    m_DuiHuanshopEffect.transform.localPosition = Vector3.zero;
                    m_DuiHuanshopEffect.transform.localRotation = Quaternion.identity;
                    m_DuiHuanshopEffect.transform.localScale = Vector3.one;
                    m_DuiHuanshopEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_DuiHuanshopEffect.AddComponent<EffectClip>();
                    m_DuiHuanshopEffect.SetActive(true);
                });
            }

            if (m_TxBgPaiHang != null && m_PaiMaishopAsset == null)
            {
                m_PaiMaishopAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_shangyejie_pm_004");
                m_PaiMaishopAsset.Load(() =>
                {
                    m_PaiMaishopEffect = UnityEngine.GameObject.Instantiate(m_PaiMaishopAsset.Prefab) as GameObject;
                    m_PaiMaishopEffect.transform.parent = m_TxBgPaiHang.transform;
                    m_PaiMaishopEffect.transform.localPosition = Vector3.zero;
                    m_PaiMaishopEffect.transform.localRotation = Quaternion.identity;
                    m_PaiMaishopEffect.transform.localScale = Vector3.one;
                    m_PaiMaishopEffect.AddComponent<UIParticlesEffectAutoSort>();
                    m_PaiMaishopEffect.AddComponent<EffectClip>();
                    m_PaiMaishopEffect.SetActive(true);
                });
            }

        }

        /// <summary>
        /// 神域之影打开与关闭
        /// </summary>
        private void SirenShopWndIsOpen(bool open)
        {
            // Opening the other shop window releases this model, clears the special-offer flag and
            // hides this window; closing it reloads the model.
            if (open)
            {
                if (_selfCharacter != null)
                {
                    Common.AppInterface.GUIModule.PlayerManager.ResetModel();
                }
                m_UIModelTextureCtrl.TargetModel = null;

                //播特价推送
                ClientSetting.Singleton.SetOpenBusinessShop(false);

                UIManager.HideUIWnd(UIID);
            }
            else
            {
                UICoroutine.uiCoroutine.StartCoroutine(LoadModel());
            }
        }

        //标签栏点击响应
        public void OnChangeTag(int index)
        {
            // Every list is hidden first, so only the lists set up below stay visible.
            HideAllItem();

            //兑换界面
            if (index == 1)
            {
                // Board row i fills list i and the shop item with config id i+1, e.g. rows 0, 1, 2
                // use ids 1, 2, 3.
                for (int i = 0; i < Config_t_ShoppingStreet_board.Singleton.Array.Length; ++i)
                {
                    array[i].InitInfo(i, false);
                    arrayShop[i].InitUI(Config_t_ShoppingStreet.Singleton.GetConfig((uint)(i + 1)));
                }
                this.scrollView.ResetPosition();
            }
            else
            {
                // Other tags reuse only array[1] with index minus two, so tag 2 maps to 0 and tag
                // 3 to 1.
                array[1].InitInfo(index - 2, true);
                this.scrollView.ResetPosition();
            }
        }

        private void PlayXiuXianAnim()
        {
            if (this.m_anim != null)
            {
                // The relax clip never interrupts the speak clip.
                if (this.m_anim.IsPlaying(SpeakAnim))
                { 
                    return;
                }
                this.m_anim.CrossFade(RelaxAnim);
            }
        }

        private void Update()
        {
            // Returns the model to idle after any one-shot clip such as speak or relax ends.
            if(this.m_anim != null && !this.m_anim.isPlaying)
                this.m_anim.CrossFade(IdleAnim);
        }

        private void HideAllItem()
        {
            if (array != null)
            {
                for (int i = 0, count = array.Length; i < count; ++i)
                {
                    array[i].Hide();
                }
            }
        }

        //显示报幕
        public void ShowReport()
        {
            // A wait indicator is shown while the panel toggles and is cleared at the end of the
            // method.
            UIMessageMgr.ShowMsgWait(true, "");

            var messageSafeArea = this.transform.Find("Panel_21/Message");

            // Folding repeats the OnClickBoxArea steps: it sets the tween target from the original
            // start, moves the arrow back after the fold finishes, and hides the click catcher.
            if (closeMenu)
            {
                if (messageSafeArea != null && messageSafeArea.GetComponent<SafeArea>() != null)
                {
                    var safeArea = messageSafeArea.GetComponent<SafeArea>();
                    m_RightTween.from.x = OriginRightTweenFrom.x - safeArea.w;
                    m_RightTween.SetOnFinished(() =>
                    {
                        m_SpriteFoldTop.transform.localPosition = new Vector3(m_SpriteFoldTop.transform.localPosition.x + safeArea.w, m_SpriteFoldTop.transform.localPosition.y, m_SpriteFoldTop.transform.localPosition.z);
                        m_RightTween.RemoveOnFinished(new EventDelegate(() =>
                        {
                            m_SpriteFoldTop.transform.localPosition = new Vector3(m_SpriteFoldTop.transform.localPosition.x + safeArea.w, m_SpriteFoldTop.transform.localPosition.y, m_SpriteFoldTop.transform.localPosition.z);
                        }));
                    });
                }

                m_RightTween.PlayReverse();
                m_SpriteFoldTop.spriteName = "arrow_right";
                m_BoxArea.SetActive(false);
            }
            else
            {
                // Unfolding turns on the blank-area catcher so an outside click can fold the panel
                // again.
                m_BoxArea.SetActive(true);
                m_SpriteFoldTop.spriteName = "arrow_left";
                if (messageSafeArea != null && messageSafeArea.GetComponent<SafeArea>() != null)
                {
                    var safeArea = messageSafeArea.GetComponent<SafeArea>();
                    // The arrow moves left by the safe width, e.g. from x 144 to 100 with width
                    // 44; the fold finish callback moves it back.
                    m_SpriteFoldTop.transform.localPosition = new Vector3(m_SpriteFoldTop.transform.localPosition.x - safeArea.w, m_SpriteFoldTop.transform.localPosition.y, m_SpriteFoldTop.transform.localPosition.z);
                }

                m_RightTween.PlayForward();
            }
            // The flag is flipped after the move, so the fold button and the three-second call
            // alternate between unfolding and folding.
            closeMenu = !closeMenu;
            UIMessageMgr.ShowMsgWait(false, "");
        }

        private void OnFoldTopClick(GameObject go)
        {
            ShowReport();
        }

        public void ClickGoGack(GameObject go)
        {
            //播特价推送
            ClientSetting.Singleton.SetOpenBusinessShop(false);

            UIManager.HideUIWnd(UIID);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The model is released only if one was loaded, and the texture control stops pointing
            // at it.
            if (_selfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.ResetModel();
                m_UIModelTextureCtrl.TargetModel = null;
            }

            // Each effect's asset and instance are destroyed and the asset field is nulled, which
            // lets InitEffect load a fresh copy on the next show.
            if (m_shopBgAsset != null)
            {
                m_shopBgAsset.Destroy();
                m_shopBgAsset = null;
                GameObject.Destroy(m_shopBgEffect);
            }

            if (m_MoNvshopAsset != null)
            {
                m_MoNvshopAsset.Destroy();
                m_MoNvshopAsset = null;
                GameObject.Destroy(m_MoNvshopEffect);
            }

            if (m_DuiHuanshopAsset != null)
            {
                m_DuiHuanshopAsset.Destroy();
                m_DuiHuanshopAsset = null;
                GameObject.Destroy(m_DuiHuanshopEffect);
            }

            if (m_PaiMaishopAsset != null)
            {
                m_PaiMaishopAsset.Destroy();
                m_PaiMaishopAsset = null;
                GameObject.Destroy(m_PaiMaishopEffect);
            }
        }
    }
}
