/*
 * Runs the player's personal info window: a tab strip of panels, a 3D preview of the player's
 * character, and side modes for dressing up and for beautify (VIP card, title, chat bubble).
 * InitWndOnAwake wires buttons, the tab manager and the background once. Each OnShowWnd subscribes
 * to messenger events, picks the starting tab from the optional Content, and calls Reset. Reset
 * builds the chosen panel and chooses which model the character control shows. The player's own
 * model loads once, asynchronously, and stays cached until OnHideWnd destroys it. Edited profile
 * photos are stored locally first, then uploaded, and the local copy is rolled back if the server
 * answer matches one specific code.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using Common.Messenger;
using ClientData;
using SimpleJSON;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using NewPlayer;
using JallaRa.Network;
using UnityEngine.UI;

namespace Modules.UI
{
    public class UI_PersonalInfoNewWnd : UIWndBase, ILittleRedPointable
    {
        /// <summary>
        /// Static, so every instance shares it. It is refreshed from ClientPlayer in InitWndOnAwake
        /// and OnChageMoodClick, and OnPhotoEditOver reads its server and role ids for the upload.
        /// </summary>
        public static RoleInfoData roleInfo;

        [SerializeField]
        private GameObject m_jumpUI;

        /// <summary>
        /// Optional open parameters, passed as exData to Create. OnShowWnd selects SelectedTag, and
        /// Reset's Setting case forwards SelectedSettingTag unless it is NONE.
        /// </summary>
        public class Content
        {
            public TagType SelectedTag;
            public UISettingCtrl.TagType SelectedSettingTag = UISettingCtrl.TagType.NONE;
        }
        /// <summary>
        /// OnChooseHandle turns the tab manager's index into this enum by parsing the number, so
        /// the order here must match the tab order. SelectInfo and BtnState treat index 0 as Info.
        /// </summary>
        public enum TagType
        {
            Info,
            Couple,
            Crew,
            Sprite,
            Gift,
            Setting,
            Acount,
            Master,
        }
        /// <summary>
        /// Carrier for the date that OnChangeBirthdayClick reads through GameHelper.GetMyBirthday
        /// and hands to UI_FixBirthdayWnd.Create.
        /// </summary>
        public class BirthdayDate
        {
            public int m_Year;
            public int m_Month;
            public int m_Day;
        }

        #region 属性
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private UICharacterTextureCtrl m_CharacterCtrl;

        [SerializeField]
        private UI_TagManager m_TagManager;
        [SerializeField]
        private UISprite m_SpriteAquarium;                   //鱼缸系统入口
        [SerializeField]
        private UISprite m_SpriteFamily;                 //家族成员
        [SerializeField]
        private UISprite m_SpriteGallery;                   //图鉴系统
        [SerializeField]
        private UISprite m_SpriteDressedUp;                 //装扮
        [SerializeField]
        private UISprite m_SpriteBeautify;                  //美化
        [SerializeField]
        private UISprite m_SpriteClothsDetail;              //详情
        [SerializeField]
        private UISprite m_SpriteFoldTop;                   //打开或折叠按钮
        [SerializeField]
        private TweenPosition m_RightTween;              //右半打开或折叠动画
        [SerializeField]
        private TweenPosition m_FoldTopTween;            //图标翻转及位置变换
        [SerializeField]
        private TweenPosition m_FoldTopTween2;           //信件
        [SerializeField]
        private TweenPosition m_LeftTween;               //左半打开或折叠动画

        [SerializeField]
        private UISprite m_ChangeBirthday;                  //生日变化按钮
        [SerializeField]
        private GameObject m_ChangeMood;                    //心情改变按钮
        [SerializeField]
        private UIInfoCtrl_Info m_UIInfoCtrl;               //个人信息
        [SerializeField]
        private UICoupleCtrl m_UICoupleCtrl;                //情侣
        [SerializeField]
        private UICrewCtrl m_UICrewCtrl;                    //极限船员
        [SerializeField]
        private UIGiftCtrl m_UIGiftCtrl;                    //获得礼物
        [SerializeField]
        private UISettingCtrl m_UISettingCtrl;              //设置
        [SerializeField]
        private UISpriteCtrl m_UISpriteCtrl;                //精灵收集
        [SerializeField]
        private UIAcountCtrl m_UIAcountCtrl;                //账号管理
        [SerializeField]
        private UIMasterCtrl masterCtrl;
        [SerializeField]
        private UISprite m_spriteBeautify;  //美化按钮
        [SerializeField]
        private UILabel m_labelBeautify;  //美化按钮
        [SerializeField]
        private TweenPosition m_CharacterTween; //角色移动动画
        [SerializeField]
        private UI_DressedUpCtrl m_DressedUpCtrl;           //装扮界面

        [SerializeField]
        private UI_VipSettingNewWidget m_vipSettings;          //vip专属
        [SerializeField]
        private UI_DecorateNewCtrl m_decorateCtrl;                  //称号
        [SerializeField]
        private UI_ChatBubbleNewCtrl m_chatCtrl;                  //聊天气泡

        [SerializeField]
        private UI_BeautifyCardNewCtrl m_beautifyCtrl;                  //美化卡片
        [SerializeField]
        private TweenPosition m_BeautifyRightTween;             //右半打开或折叠动画

        [SerializeField]
        private GameObject BtnHelp;                             //帮助按钮
        [SerializeField]
        private UITexture m_TxBg;                               //背景

        [SerializeField]
        private GameObject m_TopLeft;                           //左上角
        /// <summary>
        /// HideObj sets every entry here to the opposite of its argument. OnFoldTopClick uses this
        /// to hide these controls while the menu is folded.
        /// </summary>
        [SerializeField]
        private GameObject[] m_Hide;                            //隐藏部分控件在镜头动画的时候

        [SerializeField]
        private UILabel texMaxCloth;                            //服饰华丽度预览标题
        [SerializeField]
        private UILabel m_labelMaxCloth;                        //华丽度最大值
        [SerializeField]
        private UISprite btnPreviewMaxCloth;                    //预览等级按钮图标
        [SerializeField]
        private UILabel texCurCloth;                            //服饰华丽度预览标题
        [SerializeField]
        private UILabel m_labelCurCloth;                        //华丽度当前值
        [SerializeField]
        private UISprite btnPreviewCurCloth;                    //预览等级按钮图标

        #endregion

        #region 成员变量
        /// <summary>
        /// Set by the OnPhotoCellClick message. OnPhotoEditOver uses it for the avatar and for the
        /// photo index sent to the server.
        /// </summary>
        private UI_Cell_PhotoNew m_SelectPhoto;
        private TagType m_selectedTag;
        /// <summary>
        /// Player model built by YieldShowSelfCharacter and reused by later tab switches without
        /// reloading. OnHideWnd destroys it and sets it back to null, so the next show loads a
        /// fresh one.
        /// </summary>
        private UIPlayer m_selfCharacter;
        /// <summary>
        /// Replaced on every OnShowWnd. It is null when the window opens without a Content or with
        /// ExData of another type.
        /// </summary>
        private Content m_content;
        /// <summary>
        /// True while the right menu is folded. OnFoldTopClick flips it. OnBeautifyClick and
        /// OnDressedUpClick force it back to false.
        /// </summary>
        private bool closeMenu;
        bool isInBeautifyWnd;   //记录是否再美化
        //大背景图
        private MainImageAssetItem m_BgImage;

        /// <summary>
        /// Read once at awake from GameDefine.ISOpenDelAccount. BtnState applies it to the tab
        /// named "Acount" whatever isOpen is.
        /// </summary>
        private bool showAccountTag;     //是否显示账号
        /// <summary>
        /// Only ever assigned false in this class, so BtnState keeps the "Master" tab hidden.
        /// </summary>
        private bool showMasterTag;     //是否显示徒弟

        // 记录当前是否在预览最大华丽度服饰
        bool isSelectClothMax;
        #endregion

        #region 成员方法

        /// <summary>
        /// Opens the window through UIManager.ShowUISync. exData is what OnShowWnd later reads back
        /// from wndData.ExData as Content; preID and hideID are passed through unchanged.
        /// </summary>
        public static void Create(UIFlag preID = UIFlag.none, Content exData = null, UIFlag hideID = UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_personal_info_new, UIFlag.ui_personal_info_new, preID, false, exData, hideID);
        }

        /// <summary>
        /// These getters hand the background texture and the left, right and second fold-top tweens
        /// to other code, without giving it the fields themselves.
        /// </summary>
        public UITexture TxBg
        {
            get
            {
                return m_TxBg;
            }
        }
        public TweenPosition WndLeftAmnim
        {
            get
            {
                return m_LeftTween;
            }
        }
        public TweenPosition WndRightAmnim
        {
            get
            {
                return m_RightTween;
            }
        }
        public TweenPosition WndFoldTopAnim2
        {
            get
            {
                return m_FoldTopTween2;
            }
        }

        protected sealed override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_personal_info_new;
        }

        /// <summary>
        /// One-time setup. Click handlers are assigned with "=", so each replaces any handler
        /// already on that listener.
        /// </summary>
        public sealed override void InitWndOnAwake()
        {
            Debug.Log("名字能否变色：" + ClientPlayer.Singleton.RoleInfo.NameColorItemID);
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = ClickGoGack;
            UIEventListener.Get(BtnHelp).onClick = OnHelpClick;
            UIEventListener.Get(m_SpriteFoldTop.gameObject).onClick = OnFoldTopClick;
            UIEventListener.Get(m_SpriteAquarium.gameObject).onClick = OnAquariumClick;
            UIEventListener.Get(m_SpriteFamily.gameObject).onClick = OnFamilyClick;
            UIEventListener.Get(m_ChangeBirthday.gameObject).onClick = OnChangeBirthdayClick;
            UIEventListener.Get(m_ChangeMood).onClick = OnChageMoodClick;
            UIEventListener.Get(m_spriteBeautify.gameObject).onClick = OnBeautifyClick;
            UIEventListener.Get(m_SpriteGallery.gameObject).onClick = OnGalleryClick;
            UIEventListener.Get(m_SpriteDressedUp.gameObject).onClick = OnDressedUpClick;
            UIEventListener.Get(m_SpriteClothsDetail.gameObject).onClick = OnClothsDetailClick;

            UIEventListener.Get(btnPreviewMaxCloth.gameObject).onClick = OnClickMaxCloth;
            UIEventListener.Get(btnPreviewCurCloth.gameObject).onClick = OnClickCurCloth;

            showAccountTag = GameDefine.ISOpenDelAccount;
            showMasterTag = false;

            // With hideInactive on, Reposition lays out only the active tabs, so tabs that
            // BtnState hides leave no gap.
            UIGrid Tagger = m_TagManager.GetComponent<UIGrid>();
            Tagger.hideInactive = true;
            Tagger.Reposition();
            // Subscribed only here, once per instance, so tab clicks reach OnChooseHandle exactly
            // once.
            m_TagManager.onChooseHandle += OnChooseHandle;
            roleInfo = ClientPlayer.Singleton.RoleInfo;
            // Starting position of the fold button. SetFoldTopState later changes only its
            // rotation and scale, and m_FoldTopTween moves it.
            m_SpriteFoldTop.transform.localPosition = new Vector3(-330, 12.2f, 0);
            m_labelBeautify.text = Localization.Get("美化");
            // Both controllers start from the player's current decoration dictionary and outfit.
            // Their Dispose calls are in OnHideWnd.
            m_beautifyCtrl.Init(ClientPlayer.Singleton.mineDecorateDic, true);
            m_DressedUpCtrl.Init(ClientPlayer.Singleton.GetCurrDressedUp, true, true, true);
            ExchangeInit();
            BgImageInit();
            // Sent when the window is built, not on each show.
            ClientPlayer.Singleton.SendMsgGetPopularityRank();
            // The paths must match the prefab hierarchy. transform.Find returns null for a renamed
            // node.
            SafeArea.AddComponent(transform.Find("Panel_25/LeftBtnRoot"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_25/Message"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_25/DressedUp/Left"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_25/DressedUp/Right"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_25/Beautify"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_25/AnchorTopLeft"), ESafeArea.Left);
        }

        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }
        /// <summary>
        /// Example: index 3 becomes "3", which parses to TagType.Sprite, and Reset then loads
        /// sprite data and shows the player's own model. An index beyond the enum still parses, and
        /// Reset's default branch then throws.
        /// </summary>
        void OnChooseHandle(int index)
        {
            m_selectedTag = (TagType)Enum.Parse(typeof(TagType), index.ToString());
            Reset();
        }

        /// <summary>
        /// Rebuilds the selected tab's panel and decides which character is displayed. Every tab
        /// except Couple shows the player's own model. Couple shows the partner model and falls
        /// back to self when the callback gets null. Master does nothing, and any
        /// value outside the enum reaches the default branch and throws.
        /// </summary>
        void Reset()
        {
            switch (m_selectedTag)
            {
                case TagType.Info:
                    ShowSelfCharacter();
                    m_UIInfoCtrl.Init(this);
                    break;
                case TagType.Couple:
                    // The callback may run after Reset returns. It shows the partner model it
                    // receives, or the player's own model when there is no partner model.
                    m_UICoupleCtrl.Reset((uiCha) =>
                    {
                        if (uiCha != null)
                            m_CharacterCtrl.TargetPlayer = uiCha;
                        else
                            ShowSelfCharacter();
                    });
                    break;
                case TagType.Crew:
                    ShowSelfCharacter();
                    m_UICrewCtrl.Reset();
                    break;
                case TagType.Gift:
                case TagType.Acount:
                    ShowSelfCharacter();
                    break;
                case TagType.Setting:
                    // The preset setting tab applies only when the window was opened with Content
                    // naming one.
                    if (m_content != null && m_content.SelectedSettingTag != UISettingCtrl.TagType.NONE)
                    {
                        m_UISettingCtrl.SetDefaultSelect(m_content.SelectedSettingTag);
                    }
                    ShowSelfCharacter();
                    break;
                case TagType.Sprite:
                    m_UISpriteCtrl.InitData(true);
                    ShowSelfCharacter();
                    break;
                default:
                    throw new InvalidOperationException("Unknown tag type: " + m_selectedTag);
                case TagType.Master:
                    break;
            }
        }

        /// <summary>
        /// Runs as a coroutine so the first load can wait across frames. Unity only starts
        /// coroutines on an active object, and OnShowWnd calls SetActiveByRoot(true) before Reset.
        /// </summary>
        void ShowSelfCharacter()
        {
            StartCoroutine(YieldShowSelfCharacter());
        }

        /// <summary>
        /// Uses the cached model at once if there is one. Otherwise it shows the wait mask, hides
        /// the render texture, and requests a model with the currently equipped clothes and the
        /// leading spirit. It then yields one frame at a time until the load callback sets isLoad,
        /// and only then shows the texture and removes the mask.
        /// </summary>
        IEnumerator YieldShowSelfCharacter()
        {
            if (m_selfCharacter != null)
                m_CharacterCtrl.TargetPlayer = m_selfCharacter;
            else
            {
                UIMessageMgr.ShowMsgWait(true,"");
                m_CharacterCtrl.ui_Tx.cachedGameObject.SetActive(false);
                bool isLoad = false;
                AppInterface.GUIModule.ShowUIPlayer(ClientPlayer.Singleton.RoleInfo.ModelID
                                                  , ClientClothGroups.Singleton.GetCurrentEquipedCloth()
                                                  , (result) =>
                                                  {
                                                      isLoad = true;
                                                      m_selfCharacter = result;
                                                      // The role camera is created before the model
                                                      // becomes the control's target.
                                                      m_selfCharacter.CreateRoleCamera();
                                                      m_CharacterCtrl.TargetPlayer = m_selfCharacter;
                                                  }
                                                  , ClientSpirit.Singleton.LeadingSpirit
                                                  );
                
                while (!isLoad)
                {
                    yield return null;
                }
                m_CharacterCtrl.ui_Tx.cachedGameObject.SetActive(true);
                UIMessageMgr.ShowMsgWait(false, "");
            }
        }

        /// <summary>
        /// On the Couple tab with a partner, the couple controller dresses the pair. Otherwise the
        /// current target is stripped of all costumes before the new list goes on, so nothing from
        /// the previous outfit remains. Either way its motion preview is then stopped.
        /// </summary>
        void ShowCharacter(List<ClientItemData> equips)
        {
            if (m_selectedTag == TagType.Couple && !ClientCouple.Singleton.Single)
                m_UICoupleCtrl.ShowCouple(equips);
            else
            {
                m_CharacterCtrl.TargetPlayer.PutOffAllCostumes();
                m_CharacterCtrl.TargetPlayer.PutOnAllCostumesWithDiscolor(equips);
            }

            m_CharacterCtrl.TargetPlayer.StopMotionPreview();
        }

        /// <summary>
        /// Listeners are added on each show and removed one for one in OnHideWnd. An add without
        /// its matching remove would leave a handler registered twice on the next show.
        /// </summary>
        public sealed override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // An external "RefreshPlayerInfo" broadcast rebuilds whichever tab is current.
            Common.Messenger.Messenger.AddListener("RefreshPlayerInfo", Reset);
            Common.Messenger.Messenger.AddListener("RefreshCoupleCards", RefreshCoupleCards);
            Common.Messenger.Messenger.AddListener("ChangeInfoRes", ChangeInfoResHandle);
            Common.Messenger.Messenger.AddListener("OnChangeMoodSuc", RefreshMood);
            Common.Messenger.Messenger.AddListener("OnChangeHeadFrameSuc", RefreshHeadFrame);

            // Pairs with the "ExitPlayerInfo" broadcast in HideSelf.
            Common.Messenger.Messenger.Broadcast("EnterPlayerInfo");

            m_content = wndData != null ? wndData.ExData as Content : null;

            if (m_content != null)
            {
                // Casting the enum to int for the tab index relies on TagType following the tab
                // order.
                m_TagManager.SetSelectedIndex((int)m_content.SelectedTag);
                m_selectedTag = m_content.SelectedTag;
            }
            else
            {
                m_selectedTag = TagType.Info;
            }

            AppInterface.GUIModule.WorldMapCtrl.SetActive(false);
            SetActiveByRoot(true);
            Reset();
            // Every show starts in current-outfit preview mode, and both magnificence labels are
            // refilled from the role data.
            RoleInfoData roleInfoData = ClientPlayer.Singleton.RoleInfo;
            isSelectClothMax = false;
            m_labelMaxCloth.text = roleInfoData.MaxClothMagnificence.ToString(); 
            m_labelCurCloth.text = roleInfoData.CurClothMagnificence.ToString();
        }

        /// <summary>
        /// Clears the control's target before destroying the cached model, so the control never
        /// points at a destroyed character. The world map comes back unless the previous UI was the
        /// LBS map or the idol member window.
        /// </summary>
        public sealed override void OnHideWnd()
        {
            base.OnHideWnd();

            Common.Messenger.Messenger.RemoveListener("ChangeInfoRes", ChangeInfoResHandle);
            Common.Messenger.Messenger.RemoveListener("RefreshPlayerInfo", Reset);
            Common.Messenger.Messenger.RemoveListener("RefreshCoupleCards", RefreshCoupleCards);
            Common.Messenger.Messenger.RemoveListener("OnChangeMoodSuc", RefreshMood);
            Common.Messenger.Messenger.RemoveListener("OnChangeHeadFrameSuc", RefreshHeadFrame);
            m_CharacterCtrl.TargetPlayer = null;
            if (m_selfCharacter != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_selfCharacter.number);
                m_selfCharacter = null;
            }

            if (PreUIID != UIFlag.ui_lbsmap && PreUIID != UIFlag.ui_idol_member)
            {
                AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
            }
            ClientPlayer.Singleton.UseDecorate();
            ClearData();
            m_UICoupleCtrl.Dispose();
            m_DressedUpCtrl.Dispose();
        }

        /// <summary>
        /// ClearData runs first and leaves m_BgImage null, so the null check passes and the default
        /// background loads. The texture is assigned only when the load callback fires.
        /// </summary>
        public void BgImageInit()
        {
            ClearData();
            if (m_BgImage == null)
            {
                m_BgImage = new MainImageAssetItem("Personal/Bg", "personal_default_bg");
                m_BgImage.Load(() => m_TxBg.mainTexture = m_BgImage.TexObject);
            }
        }
        /// <summary>
        /// Destroys the loaded background and clears the texture slot so the UITexture does not
        /// keep the released texture. With nothing loaded, a call does nothing.
        /// </summary>
        public void ClearData()
        {
            if (m_BgImage != null)
            {
                m_BgImage.Destroy();
                m_BgImage = null;
                m_TxBg.mainTexture = null;
            }
        }

        void RefreshCoupleCards()
        {
            m_UICoupleCtrl.RefreshCoupleCards();
        }


        /// <summary>
        /// In beautify mode the close button acts as "back": OnBeautifyClick(null) leaves that mode
        /// and the window stays open. Otherwise the window closes, and UI package assets and unused
        /// resources are unloaded.
        /// </summary>
        void ClickGoGack(GameObject go)
        {
            if(isInBeautifyWnd)
            {
                OnBeautifyClick(null);
                return;
            }
            HideSelf();
            UYooAsset.YooAssetLoadAot.Single.UnloadAllAssets(UYooAsset.PackageType.UI);
            Resources.UnloadUnusedAssets();
        }

        void OnHelpClick(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.PersonalInfo);
        }
        void OnFamilyClick(GameObject go)
        {
            UI_FamilyWnd.CreateUI(ClientPlayer.Singleton.RoleInfo.RoleID, true, null, PreUIID);
        }
        /// <summary>
        /// Decides from closeMenu before flipping it, and SetFoldTopState also sees the old value.
        /// Example: with closeMenu false, the right tween plays forward, the character tween
        /// reverses, the icon turns 180 degrees at scale 2, closeMenu becomes true and
        /// HideObj(true) hides the m_Hide controls.
        /// </summary>
        void OnFoldTopClick(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            if (closeMenu)
            {
                m_RightTween.PlayReverse();
                m_CharacterTween.PlayForward();
            }
            else
            {
                m_RightTween.PlayForward();
                m_CharacterTween.PlayReverse();
            }
            SetFoldTopState();
            closeMenu = !closeMenu;
            HideObj(closeMenu);
            UIMessageMgr.ShowMsgWait(false, "");
        }
        void OnAquariumClick(GameObject go)
        {
            // Passes this window's id as both previous and hidden UI, and its own PreUIID as extra
            // data.
            UIManager.ShowUISync(UIFlag.ui_aquarium, UIFlag.ui_aquarium, m_UIID, true, m_PreUIID, m_UIID);
        }
        /// <summary>
        /// Called before closeMenu flips. The true branch therefore restores the icon, and the
        /// false branch rotates and enlarges it.
        /// </summary>
        void SetFoldTopState()
        {
            if (closeMenu)
            {
                m_SpriteFoldTop.cachedTransform.localEulerAngles = Vector3.zero;
                m_SpriteFoldTop.cachedTransform.localScale = Vector3.one;
                m_FoldTopTween.PlayReverse();
            }
            else
            {
                m_SpriteFoldTop.cachedTransform.localEulerAngles = new Vector3(0, 0, 180);
                m_SpriteFoldTop.cachedTransform.localScale = new Vector3(2, 2, 2);
                m_FoldTopTween.PlayForward();
            }
        }

        void OnChangeBirthdayClick(GameObject go)
        {
            int year, month, day;
            // The three values come back through out parameters and go unchanged into
            // BirthdayDate.
            GameHelper.GetMyBirthday(out year, out month, out day);

            UI_FixBirthdayWnd.Create(new BirthdayDate() { m_Year = year, m_Month = month, m_Day = day });
        }

        void OnChageMoodClick(GameObject go)
        {
            // Refreshes the shared roleInfo first, so the mood editor opens on the current Mood
            // index.
            roleInfo = ClientPlayer.Singleton.RoleInfo;
            UI_FixMoodWnd.Create(new UI_FixMoodWnd.MoodIndex() { m_moodIndex = roleInfo.Mood });
        }

        /// <summary>
        /// Toggles beautify mode, keyed on m_vipSettings.Show. Entering plays the right and second
        /// fold-top tweens forward, reverses the beautify panel tween and hides the family, gallery
        /// and dress-up buttons. Leaving does the opposite. closeMenu is reset to false either way.
        /// </summary>
        public void OnBeautifyClick(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            m_CharacterTween.PlayForward();
            closeMenu = false;
            if (!m_vipSettings.Show)
            {
                m_RightTween.PlayForward();
                m_FoldTopTween2.PlayForward();
                m_BeautifyRightTween.PlayReverse();
                m_SpriteFoldTop.cachedTransform.localEulerAngles = Vector3.zero;
                m_SpriteFamily.cachedTransform.gameObject.SetActive(false);
                m_SpriteGallery.cachedTransform.gameObject.SetActive(false);
                m_SpriteDressedUp.cachedTransform.gameObject.SetActive(false);

                isInBeautifyWnd = true;
            }
            else
            {
                m_RightTween.PlayReverse();
                m_FoldTopTween.PlayReverse();
                m_BeautifyRightTween.PlayForward();
                m_SpriteFoldTop.cachedTransform.localEulerAngles = Vector3.zero;
                m_SpriteFamily.cachedTransform.gameObject.SetActive(true);
                m_SpriteGallery.cachedTransform.gameObject.SetActive(true);
                m_SpriteDressedUp.cachedTransform.gameObject.SetActive(true);

                isInBeautifyWnd = false;
            }

            // The VIP, title and chat-bubble controls are flipped together, so they always share
            // one visibility. The label then shows the name of the mode the button leads to.
            bool show = m_vipSettings.Show;
            m_vipSettings.Show = !show;
            m_decorateCtrl.Show = !show;
            m_chatCtrl.Show = !show;
            m_labelBeautify.text = m_vipSettings.Show ? Localization.Get("名片") : Localization.Get("美化");
            if (m_vipSettings.Show)
            {
                // On entering, the player's own model dismounts before the VIP panel is reset with
                // it. The model may still be null here if it has not loaded.
                if (m_selfCharacter != null)
                {
                    m_selfCharacter.RideDownVehicle();
                }
                m_vipSettings.Reset(m_selfCharacter);
                m_decorateCtrl.Reset();
                m_chatCtrl.Reset();
            }
            else
            {
                // On leaving, the model flies and remounts, the tab is rebuilt, and unsaved
                // decoration changes are reverted before UseDecorate applies the player's
                // decoration.
                if (m_selfCharacter != null)
                {
                    m_selfCharacter.model.Fly();
                    m_selfCharacter.RideOnVehicle();
                }
                Reset();
                m_chatCtrl.HideChat();
                m_decorateCtrl.ResetChanged();
                ClientPlayer.Singleton.UseDecorate();
            }
            UIMessageMgr.ShowMsgWait(false, "");
        }
        void OnGalleryClick(GameObject go)
        {
            // The gallery opens only when that function switch is on; otherwise a tip is shown.
            if (ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_HandBook))
            {
                UIManager.ShowUISync(UIFlag.ui_illustration, UIFlag.ui_illustration, m_UIID, true, m_PreUIID, m_UIID);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("图鉴暂未开启"));
            }
        }
        /// <summary>
        /// Switches to the Info tab with the other tabs hidden (SelectInfo calls BtnState(false)),
        /// then plays every panel tween forward and shows dress-up page 0. The tabs stay hidden
        /// until some caller runs BtnState(true).
        /// </summary>
        void OnDressedUpClick(GameObject go)
        {
            UIMessageMgr.ShowMsgWait(true, "");
            SelectInfo();
            closeMenu = false;
            m_SpriteFoldTop.cachedTransform.localEulerAngles = Vector3.zero;
            m_LeftTween.PlayForward();
            m_RightTween.PlayForward();
            m_FoldTopTween2.PlayForward();
            m_CharacterTween.PlayForward();
            m_DressedUpCtrl.Show = true;
            m_DressedUpCtrl.ShowDressedUp(0);
            UIMessageMgr.ShowMsgWait(false, "");
            if (m_jumpUI != null)
            {
                m_jumpUI.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 详情按钮
        /// </summary>
        /// <param name="go"></param>
        void OnClothsDetailClick(GameObject go)
        {
            List<ClientItemData> clothes = ClientClothGroups.Singleton.GetCurrentEquipedCloth();
            // Default fashion pieces are removed first, so a player wearing only defaults gets the
            // tip instead of an empty preview.
            clothes = Config_t_default_fashion.Singleton.EliminateDefault(clothes);
            if (clothes.Count > 0)
            {
               UI_ItemInfoPreviewWnd.Create(new UI_ItemInfoPreviewWnd.ClothsShowParam { isItemInfo = false, modelID = ClientPlayer.Singleton.RoleInfo.ModelID, curShowClothsData = clothes});
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("当前没有需要详情展示的装备"));
            }
        }

        /// <summary>
        /// The tab buttons are hidden before the switch, and both the manager index and
        /// m_selectedTag are set to Info before Reset.
        /// </summary>
        public void SelectInfo()
        {
            BtnState(false);
            m_selectedTag = TagType.Info;
            m_TagManager.SetSelectedIndex(0);
            Reset();
        }

        /// <summary>
        /// Index 0 (Info) is never touched. "Acount" and "Master" follow their own flags, and every
        /// other tab follows isOpen. Example: BtnState(true) with showAccountTag false shows all
        /// tabs except Acount and Master.
        /// </summary>
        public void BtnState(bool isOpen)
        {
            for (int i = 0; i < m_TagManager.TagArray.Count; i++)
            {
                if (i != 0)
                {
                    GameObject go = m_TagManager.TagArray[i].m_Cell.gameObject;
                    if (go.name == "Acount")
                    {
                        go.SetActive(showAccountTag);
                    }
                    else if (go.name == "Master")
                    {
                        go.SetActive(showMasterTag);
                    }
                    else
                    {
                        go.SetActive(isOpen);
                    }
                }
            }
            m_TopLeft.SetActive(isOpen);
            // The jump UI is only re-shown here; hiding it is left to callers such as
            // OnDressedUpClick.
            if (isOpen && m_jumpUI != null)
            {
                m_jumpUI.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Closes the window, then brings back the window named by PreUIID. The task window is
        /// reopened through UIManager. The chat window is reactivated directly. The idol member and
        /// illustration windows are reactivated only if they still exist.
        /// </summary>
        void HideSelf()
        {
            Close();
            if (PreUIID == UIFlag.ui_task)
            {
                UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_task, UIID, true, null, UIID);
            }
            else if (PreUIID == UIFlag.ui_chat)
            {
                UIManager.GetUIWnd(UIFlag.ui_chat).CachedGameObject.SetActive(true);
            }
            else if (PreUIID == UIFlag.ui_idol_member)
            {
                UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_idol_member);
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(true);
                }
            }
            else if (PreUIID == UIFlag.ui_illustration)
            {
                UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_illustration);
                if (wnd != null)
                {
                    wnd.SetActiveByRoot(true);
                }
            }
            
            Common.Messenger.Messenger.Broadcast("ExitPlayerInfo");
        }

        void ChangeInfoResHandle()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("PersonInfoSaveInfoSuc"));
        }

        public void RefreshName()
        {
            if (null != m_UIInfoCtrl)
                m_UIInfoCtrl.ResetName();
        }
        public void RefreshMood()
        {
            if (m_UIInfoCtrl != null)
            {
                m_UIInfoCtrl.ResetMood();
            }
        }
        public void RefreshHeadFrame()
        {
            if (m_UIInfoCtrl != null)
            {
                m_UIInfoCtrl.ResetHeadFrame();
            }
        }
        /// <summary>
        /// 进入详情之后判断兑换是否亮起
        /// </summary>
        public void ExchangeInit()
        {
            for (int i = 0; i < ClientPlayer.Singleton.unlockedList.Count; i++)
            {
                Item_t_beautify_card BeautifyCardRow = Config_t_beautify_card.Singleton.GetConfig(ClientPlayer.Singleton.unlockedList[i]);
                if (BeautifyCardRow != null)
                {
                    if (BeautifyCardRow.f_Exchange != 0 && BeautifyCardRow.f_Type != 5)
                    {
                        if (ClientPlayer.Singleton.GetAllMerge.ContainsKey(BeautifyCardRow.f_Exchange))
                        {
                            ClientPlayer.Singleton.GetAllMerge[BeautifyCardRow.f_Exchange].m_isExchange = true;
                        }
                        else
                        {
                            ClientPlayer.Singleton.GetAllMerge[BeautifyCardRow.f_Exchange].m_isExchange = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These typed listeners pair with RemoveMessage, which removes the same two.
        /// </summary>
        public sealed override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<UI_Cell_PhotoNew>.AddListener("OnPhotoCellClick", OnPhotoCellClick);
            Messenger<Texture, uint>.AddListener("OnPhotoEditOver", OnPhotoEditOver);
        }

        public sealed override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<UI_Cell_PhotoNew>.RemoveListener("OnPhotoCellClick", OnPhotoCellClick);
            Messenger<Texture, uint>.RemoveListener("OnPhotoEditOver", OnPhotoEditOver);
        }

        void OnPhotoCellClick(UI_Cell_PhotoNew data)
        {
            m_SelectPhoto = data;
        }
        void OnPhotoEditOver(Texture data, uint _index)
        {
            if (m_SelectPhoto != null)
            {
                m_SelectPhoto.SetAvartar(data);
            }

            // Encoding relies on data being a Texture2D, since EncodeToJPG is called on the cast
            // result.
            Texture2D tex2D = data as Texture2D;

            byte[] bytes = tex2D.EncodeToJPG();
            // The hash of the JPEG bytes is both sent with the upload and stored locally as the
            // photo's value.
            string md5 = PhotoCreatHelp.GetMD5HashFromFile(bytes);

            Hashtable hashtable = new Hashtable();
            hashtable.Add("serverid", roleInfo.SereverID);
            hashtable.Add("playerid", roleInfo.RoleID);
            hashtable.Add("index", m_SelectPhoto.Index);
            hashtable.Add("textureMD5", md5);

            // The role data and the local photo cache are updated before the server replies. The
            // 1005 branch below undoes both.
            roleInfo.SetPhotoValue(_index, md5);
            PhotoLoadHelp.instance.UpdatePhotoItem(roleInfo.SereverID, roleInfo.RoleID, m_SelectPhoto.Index, false, tex2D);

            WebServer.instance.PostFile("photo", "upload", hashtable, bytes, (result) =>
            {
                if (string.IsNullOrEmpty(result.error) && !string.IsNullOrEmpty(result.text))
                {
                    bool noResult;
                    // A body that parses as true or false ends handling with no further action.
                    if (bool.TryParse(result.text, out noResult))
                    {
                        return;
                    }
                    var data1 = JSON.Parse(result.text);
                    int code = data1["code"].AsInt;

                    // For code -1 with msgCode 1005, a tip is shown, the local photo item and the
                    // role's photo at that index are deleted, and the photo detail view is told to
                    // close. Other codes are ignored.
                    if (-1 == code)
                    {
                        int msgCode = data1["msgCode"].AsInt;

                        if (1005 == msgCode)
                        {
                            var tip = "这是一张不合规图片，请勿上传！";
                            UIMessageMgr.ShowMessageBoxOnlyOK(tip, () =>
                            {

                            }, null);

                            PhotoLoadHelp.instance.DeletePhotoItem(roleInfo.SereverID, roleInfo.RoleID, m_SelectPhoto.Index);
                            roleInfo.DeletePhoto(m_SelectPhoto.Index);
                            Common.Messenger.Messenger.Broadcast("Str_OnPhotoDetailCtrlClose");
                        }
                    }
                }
            });
        }
        // 隐藏一些内容 用于镜头前置动画
        public void HideObj(bool hide)
        {
            for (int i = 0, max = m_Hide.Length; i < max; i++)
            {
                m_Hide[i].SetActive(!hide);
            }
        }
        /// <summary>
        /// Lets other code move the character without touching the tween field.
        /// </summary>
        public void ChangeCharacterTween(bool forward)
        {
            if (forward)
            {
                m_CharacterTween.PlayForward();
            }
            else
            {
                m_CharacterTween.PlayReverse();
            }
        }
        public void HideMessage(bool hide)
        {
        }

        #region 切换等级预览
        /// <summary>
        /// Acts only when leaving current-outfit mode. It builds one item from each MapMaxClothType
        /// value, so a map of three entries previews three items, and then recolors the buttons.
        /// </summary>
        void OnClickMaxCloth(GameObject go)
        {
            if (!isSelectClothMax)
            {
                isSelectClothMax = true;
                RoleInfoData roleInfo = ClientPlayer.Singleton.RoleInfo;

                List<ClientItemData> clothes = new List<ClientItemData>();
                foreach (var item in roleInfo.MapMaxClothType)
                {
                    clothes.Add(ClientItemData.CreateItem(item.Value));
                }
                ShowCharacter(clothes);
                RefreshClothBtnState();
            }
        }


        /// <summary>
        /// Acts only when leaving max preview. It puts the equipped outfit back on through the same
        /// ShowCharacter path.
        /// </summary>
        void OnClickCurCloth(GameObject go)
        {
            if (isSelectClothMax)
            {
                isSelectClothMax = false;
                ShowCharacter(ClientClothGroups.Singleton.GetCurrentEquipedCloth());
                RefreshClothBtnState();
            }
        }

        /// <summary>
        /// The two buttons are mutually exclusive: the one matching isSelectClothMax gets the
        /// previewSingle sprite and the first color, and the other gets previewWhole and the second
        /// color. Example: with isSelectClothMax true, the max button and labels get previewSingle
        /// and the first color, and the current-outfit ones get previewWhole and the second.
        /// </summary>
        void RefreshClothBtnState()
        {
            Color32 blueColor = new Color32(170, 81, 1, 255);
            Color32 blackColor = new Color32(73, 115, 208, 255);
            string blue = "new/previewSingle";
            string white = "new/previewWhole";
            btnPreviewMaxCloth.spriteName = isSelectClothMax ? blue : white;
            texMaxCloth.color = isSelectClothMax ? blueColor : blackColor;
            m_labelMaxCloth.color = isSelectClothMax ? blueColor : blackColor;
            btnPreviewCurCloth.spriteName = !isSelectClothMax ? blue : white;
            texCurCloth.color = !isSelectClothMax ? blueColor : blackColor;
            m_labelCurCloth.color = !isSelectClothMax ? blueColor : blackColor;
        }
        #endregion
        /// <summary>
        /// 鱼缸是否有领取奖励
        /// </summary>
        /// <returns></returns>
        private bool ShowAquariumPoint()
        {
            return ClientFish.Singleton.CheckAquariumCanRewardAll();
        }

        /// <summary>
        /// Yields a single red point, on the aquarium sprite at offset (25, 25), that shows when
        /// ShowAquariumPoint returns true.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.None, m_SpriteAquarium, new Vector3(25, 25), ShowAquariumPoint);
        }
        #endregion
    }
}
