/*
 * Runs the in-dance HUD for the local player. OnShowWnd reads the game type from the window data,
 * InitInfo turns on one matching sub-controller and the star-drop bar, and the result effects load
 * in the background once. While the window is up, Update ticks the song countdown once per second,
 * and the Messenger events registered in RegisterMessage drive the combo display, combo level,
 * score-driven star slider, show-time stage hiding, crit pop-ups and end-of-dance effects. The
 * combo label and tween fields point into whichever combo widget is active, so OnChangeComboLvl
 * must bind them (OnShowWnd calls it with 0) before onComboChange writes to them. The toggle
 * handlers save their choices to ClientSetting, and InitWndOnStart reads them back.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData;
using Dance;

namespace Modules.UI
{
    /// <summary>
    /// Every lifecycle override here except SetWndFlag calls its base implementation before doing
    /// its own work.
    /// </summary>
    public sealed class UI_Dance : UIWndBase
    {
        public static Color32[] ComboLblColors = new Color32[]
        {
            new Color32( 0xB4, 0xF5, 0xFF, 0xFF ),
            new Color32( 0xFF, 0x85, 0xEC, 0xFF ),
            new Color32( 0xFC, 0xEB, 0x47, 0xFF ),
            new Color32( 0xFC, 0x6D, 0x6D, 0xFF )
        };

        #region window define

        [ UnityEngine.SerializeField ]
        private GameObject m_btnBack;
        [ UnityEngine.SerializeField ]
        private UISprite m_BtnOptimize;
        [ UnityEngine.SerializeField ]
        private UIToggle m_ToggleScene;
        [ UnityEngine.SerializeField ]
        private UIToggle m_ToggleCam;
        [ UnityEngine.SerializeField ]
        private UIToggle m_ToggleMusic;
        [ UnityEngine.SerializeField ]
        private UIToggle m_ToggleNpc;
        [ UnityEngine.SerializeField ]
        private UILabel m_SongNameLbl;
        [ UnityEngine.SerializeField ]
        private UILabel m_SongCDLbl;
        [ UnityEngine.SerializeField ]
        private GameObject m_ChatBtn;
        [ UnityEngine.SerializeField ]
        private GameObject m_ComboNode;
        [ UnityEngine.SerializeField ]
        private GameObject bgObj;
        /// <summary>
        /// InitInfo turns off all four of these controllers and then calls OnShow on at most one of
        /// them, chosen by danceType and team type. OnHideWnd hides any that report IsShow.
        /// </summary>
        [ UnityEngine.SerializeField ]
        private UI_CommonDanceCtrl m_CommonCtrl;
        [ UnityEngine.SerializeField ]
        private UI_StarBossDanceCtrl m_StarBossCtrl;
        [ UnityEngine.SerializeField ]
        private UI_DancePartyCtrl m_DancePartyCtrl;
        [ UnityEngine.SerializeField ]
        private UI_DuetDanceCtrl m_DuetDanceCtrl;
        
        /// <summary>
        /// Stays inactive unless ShowStarCount finds at least one star drop in the current room.
        /// </summary>
        [ UnityEngine.SerializeField ]
        private GameObject starDropRoot;
        [ UnityEngine.SerializeField ]
        private TweenSliderValue ts_StarSlider;
        /// <summary>
        /// Cell k is matched to threshold k and drop k in ShowStarCount, and is placed along the
        /// slider at that threshold's fraction of the bar width.
        /// </summary>
        [ UnityEngine.SerializeField ]
        private UI_Cell_DropStar[] dropStarArray;
        [ UnityEngine.SerializeField ]
        private UIAnimation.Actions.ActionRunner m_ActionRunner;
        /// <summary>
        /// One widget per combo level. OnChangeComboLvl clamps the level into this array's index
        /// range and shows only that widget.
        /// </summary>
        [ UnityEngine.SerializeField ]
        private UI_Dance_ComboLv[] combolvlObjs;
        /// <summary>
        /// The couple-mode combo widget. OnChangeCoupleComboLvl shows it in place of the per-level
        /// widgets, and OnChangeComboLvl hides it again.
        /// </summary>
        [ UnityEngine.SerializeField ]
        private UI_Dance_ComboLv comboLvCouple;
        [ UnityEngine.SerializeField ]
        private GameObject whiteLight;

        [ UnityEngine.SerializeField ]
        private UIAnimation.Actions.ActionRunner critAction;
        [ UnityEngine.SerializeField ]
        private UILabel lblCritScores;

        [ UnityEngine.SerializeField ]
        private GameObject m_btnList;
        [ UnityEngine.SerializeField ]
        private GameObject m_btnHideBtnList;
        [ UnityEngine.SerializeField ]
        private GameObject m_btnShowBtnList;
        #endregion

        /// <summary>
        /// These three are borrowed from the active combo widget. They are reassigned on every
        /// level or couple switch and stay null until the first switch.
        /// </summary>
        private UILabel m_RateLbl;
        private UILabel m_ComboValueLbl;
        private TweenScale ts_Combo;
        /// <summary>
        /// The combo node is hidden by moving it to x = 1000 rather than deactivating it. This flag
        /// records which of the two positions it is in.
        /// </summary>
        private bool comboVisable;
        private Common.EffectAssetItem effectItem;
        private GameObject effectObj;
        private GameObject completeEffect;
        private GameObject allCombeEffect;
        private GameObject allPerfectEffect;
        private GameObject wonderEffect;
        private ERoomTeamType teamType;
        private Dance.eDanceGameType danceType = Dance.eDanceGameType.Common;

        /// <summary>
        /// The largest star threshold after dividing by 10000. It scales both the star positions
        /// and the score fraction, so the last star sits at the end of the bar.
        /// </summary>
        private float maxDropStarValue;
        /// <summary>
        /// OnChangeSelfScore ignores score events until ShowStarCount has actually set up the
        /// thresholds.
        /// </summary>
        private bool isInitDropStar = false;

        /// <summary>
        /// duration holds the seconds left in the BGM clip. intervalTime adds up frame time so the
        /// countdown label is rebuilt only about once per second.
        /// </summary>
        private float duration;
        private float intervalTime;
        private AudioSource bgmAudio;

        /// <summary>
        /// Cleared and reused on every countdown tick.
        /// </summary>
        private StringBuilder sb = new StringBuilder();
        /// <summary>
        /// The last combo and rate received. They are used to drop repeated events and to refill
        /// the labels when the combo widget changes.
        /// </summary>
        private uint currentCombo = 0;
        private float currentComboRate = 1;

        /// <summary>
        /// True between the begin-show-time and end-show-time events. While it is set,
        /// OnClickSceneToggle does nothing.
        /// </summary>
        private bool isInShowTime;
        /// <summary>
        /// The touch position recorded on press. OnShowBtnListDrag measures the swipe from this
        /// point.
        /// </summary>
        private Vector2 pressPos;
        /// <summary>
        /// Time.time of the last accepted optimize click, used to ignore clicks less than 0.5 s
        /// apart.
        /// </summary>
        private float clickBtnOptimizeTime;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dance;
        }
        
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get( m_btnBack ).onClick = onClickBackBtn;
			UIEventListener.Get(m_ChatBtn).onClick = onClickChatBtn;
			UIEventListener.Get(m_BtnOptimize.cachedGameObject).onClick = OnClickBtnOptimize;
            UIEventListener.Get(m_btnHideBtnList).onClick = OnClickHideBtnList;
            UIEventListener.Get(m_btnShowBtnList).onPress = OnShowBtnListPress;
            UIEventListener.Get(m_btnShowBtnList).onDrag = OnShowBtnListDrag;
            // The combo starts parked off-screen and only moves to the origin when the first new
            // combo arrives.
            this.comboVisable = false;
            m_ComboNode.transform.localPosition = new Vector3(1000f, 0f, 0f);
            // The toggles start from the saved ClientSetting values, which the OnClick toggle
            // handlers write back on each change.
            m_ToggleScene.Set(CSingleton<ClientData.ClientSetting>.Singleton.IsOpenScene);
            m_ToggleMusic.Set(CSingleton<ClientData.ClientSetting>.Singleton.IsOpenAudioEffect);
            m_ToggleCam.Set(CSingleton<ClientData.ClientSetting>.Singleton.IsOpenCameraMove);
            m_ToggleNpc.Set(CSingleton<ClientData.ClientSetting>.Singleton.IsOpenNpc);
            // The crit animation is stopped when all of its actions finish. Its label starts
            // inactive until OnShowCritScores turns it on.
            this.critAction.OnFinishedAllActionsEvent += OnFinishCritAction;
            this.lblCritScores.cachedGameObject.SetActive(false);
            CSingleton<ClientData.ClientIdol>.Singleton.GetIdolEventReward();

            // Keeps the corner anchors inside the device safe area. The common top-left anchor
            // uses the one-fourth offset variant, and the others use the default offset on their
            // side.
            SafeArea.AddComponent(transform.Find("panel/Panel_27/Common/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.OneFourth);
            SafeArea.AddComponent(transform.Find("panel/Panel_27/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel/Panel_27/Anchor_BL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel/Panel_27/Anchor_BR"), ESafeArea.Right);
        }

        public override void OnShowWnd( UIWndData wndData )
        {
            base.OnShowWnd( wndData );
            // danceType must be set before InitInfo runs, because InitInfo picks the controller
            // and the star bar from it.
            this.danceType = ( Dance.eDanceGameType )wndData.ExData;
            // OnHideWnd destroys and nulls effectItem, so this highlight effect is loaded again on
            // every show.
            if ( this.effectItem == null )
            {
                this.effectItem = new Common.EffectAssetItem( Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_Yinjie" );
                this.effectItem.Load( LoadEffecCallback );
            }
            // The order matters here. RefreshBtnOptimize runs after InitInfo, so its guide-mode
            // check can hide the back button that InitInfo just showed. OnChangeComboLvl(0) then
            // binds the combo labels that onComboChange writes to.
            this.InitInfo();
            this.RefreshBtnOptimize();
            OnChangeComboLvl(0);

            // The four result effects are loaded only while their field is null and are never
            // destroyed in OnHideWnd, so they are reused across shows. Each one is parented to the
            // window, reset to the origin at unit scale, and left inactive until ShowResultEffect
            // turns it on. Until its load callback runs, the field stays null.
            if (allCombeEffect == null)
            {
                Common.EffectAssetItem allCombeEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_ALL_Combo");
                allCombeEffectAsset.Load(() => 
                {
                    allCombeEffect = Instantiate(allCombeEffectAsset.Prefab) as GameObject;
                    allCombeEffect.transform.parent = CachedTransform;
                    allCombeEffect.transform.localPosition = Vector3.zero;
                    allCombeEffect.transform.localScale = Vector3.one;
                    allCombeEffect.SetActive(false);
                });
            }
            if (completeEffect == null)
            {
                Common.EffectAssetItem completeEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_ALL_Complete");
                completeEffectAsset.Load(() => 
                {
                    completeEffect = Instantiate(completeEffectAsset.Prefab) as GameObject;
                    completeEffect.transform.parent = CachedTransform;
                    completeEffect.transform.localPosition = Vector3.zero;
                    completeEffect.transform.localScale = Vector3.one;
                    completeEffect.SetActive(false);
                });
            }
            if (allPerfectEffect == null)
            {
                Common.EffectAssetItem allPerfectEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "UIFX_ALL_Perfect");
                allPerfectEffectAsset.Load(() => 
                {
                    allPerfectEffect = Instantiate(allPerfectEffectAsset.Prefab) as GameObject;
                    allPerfectEffect.transform.parent = CachedTransform;
                    allPerfectEffect.transform.localPosition = Vector3.zero;
                    allPerfectEffect.transform.localScale = Vector3.one;
                    allPerfectEffect.SetActive(false);
                });
            }
            if (wonderEffect == null)
            {
                Common.EffectAssetItem wonderEffectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Dance, "uifx_wonderperformance");
                wonderEffectAsset.Load(() =>
                {
                    wonderEffect = Instantiate(wonderEffectAsset.Prefab) as GameObject;
                    wonderEffect.transform.parent = CachedTransform;
                    wonderEffect.transform.localPosition = Vector3.zero;
                    wonderEffect.transform.localScale = Vector3.one;
                    wonderEffect.SetActive(false);
                });
            }

            this.teamType = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.teamType;
            ERoomTeamType eRoomTeamType = this.teamType;
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
            this.m_ActionRunner.Run();
        }

        private void LoadEffecCallback()
        {
            // The highlight effect is placed under bgObj at a fixed local offset and scale, and is
            // active as soon as it loads.
            this.effectObj = Instantiate( this.effectItem.Prefab ) as GameObject;
            this.effectObj.transform.parent = this.bgObj.transform;
            this.effectObj.transform.localPosition = new Vector3( 774f, -63, 0 );
            this.effectObj.transform.localScale = new Vector3( 120f, 120f, 1 );
            this.effectObj.SetActive( true );
        }

        /// <summary>
        /// Resets the HUD for the current room: back-button visibility, song name, countdown, which
        /// sub-controller is shown, and the star bar.
        /// </summary>
        public void InitInfo()
        {
            ClientRoomInfo currRoomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            // CanQuitHalfwayInDance works as a one-shot. When it is false, the back button is
            // hidden for this show and the flag is set back to true, so the next show gets the
            // button again.
            if ( !CSingleton<ClientRoom>.Singleton.CanQuitHalfwayInDance )
            {
                this.m_btnBack.SetActive( false );
                CSingleton<ClientRoom>.Singleton.CanQuitHalfwayInDance = true;
            }
            else
            {
                this.m_btnBack.SetActive( true );
            }
            // If the chosen song has no config entry, the name and countdown labels keep whatever
            // text they already had.
            Item_t_music configById = Config_t_music.Singleton.GetConfigById( currRoomInfo.chooseSongId );
            this.bgmAudio = AudioManager.GetAudioSource( eAudioChannel.BGM );
            if ( configById != null )
            {
                this.m_SongNameLbl.text = configById.f_Name_old;
                // The countdown shows 00:00 until Update's first one-second tick replaces it with
                // the remaining time.
                this.m_SongCDLbl.text = string.Format( "{0:D2}:{1:D2}", 0, 0 );
                this.m_SongNameLbl.gameObject.GetComponent< TweenPosition >().PlayForward();
            }
            // Everything is switched off first, so that types with no matching branch below leave
            // every controller and the star bar hidden.
            this.m_StarBossCtrl.gameObject.SetActive( false );
            this.m_CommonCtrl.gameObject.SetActive( false );
            this.m_DancePartyCtrl.gameObject.SetActive( false );
            this.m_DuetDanceCtrl.gameObject.SetActive( false );
            this.starDropRoot.SetActive( false );
            // Only the Common and StarBoss types set up the star bar. For the other types
            // isInitDropStar stays as it was, so score events leave the slider alone.
            if ( this.danceType == eDanceGameType.Common )
            {
                // A couple team in a Common dance uses the duet controller instead of the common
                // one.
                if ( CSingleton<ClientRoom>.Singleton.CurrRoomInfo.teamType == ERoomTeamType.ERoomTeamType_Couple )
                {
                    this.m_DuetDanceCtrl.OnShow();
                }
                else
                {
                    this.m_CommonCtrl.OnShow();
                }
                ShowStarCount();
            }
            else if ( this.danceType == eDanceGameType.StarBoss )
            {
                this.m_StarBossCtrl.OnShow();
                ShowStarCount();
            }
            else if ( this.danceType == eDanceGameType.DanceParty )
            {
                this.m_DancePartyCtrl.OnShow();
            }
            else if ( this.danceType == eDanceGameType.SpiritOrdeal )
            {
                this.m_CommonCtrl.OnShow();
            }
            else if (danceType == eDanceGameType.IdolCompete|| danceType == eDanceGameType.IdolNotice || danceType == eDanceGameType.IdolPlayoff|| danceType == eDanceGameType.IdolRoadDance)
            {
                this.m_CommonCtrl.OnShow();
            }
        }

        /// <summary>
        /// Example: a config value of "3000|6000|9000" parses to 0.3, 0.6 and 0.9, so max is 0.9
        /// and the fractions become 0.333, 0.667 and 1.0. With a 600-wide slider background, the
        /// three stars land at x = 200, 400 and 600.
        /// </summary>
        private void ShowStarCount()
        {
            ClientRoomInfo currRoomInfo = CSingleton<ClientRoom>.Singleton.CurrRoomInfo;
            // With no drops, the bar is hidden and the method returns before isInitDropStar is
            // set, so OnChangeSelfScore keeps ignoring scores.
            if ( currRoomInfo.starDropList.Count == 0 )
            {
                this.starDropRoot.SetActive( false );
                return;
            }
            if ( !starDropRoot.activeSelf )
            {
                this.starDropRoot.SetActive( true );
            }
            this.isInitDropStar = true;
            string sConfigValue = null;
            // The threshold string comes from a system config entry chosen by the room's game
            // mode. Audition and BurstAu share one entry.
            if ( currRoomInfo.chooseGameMode == eDanceGameMode.Bubble )
            {
                sConfigValue = Config_t_system_config.Singleton.GetConfig( 77 ).f_value;
            }
            else if ( currRoomInfo.chooseGameMode == eDanceGameMode.Audition || currRoomInfo.chooseGameMode == Dance.eDanceGameMode.BurstAu )
            {
                sConfigValue = Config_t_system_config.Singleton.GetConfig( 78 ).f_value;
            }
            else if ( currRoomInfo.chooseGameMode == eDanceGameMode.Dynamic )
            {
                sConfigValue = Config_t_system_config.Singleton.GetConfig( 79 ).f_value;
            }
            else if ( currRoomInfo.chooseGameMode == eDanceGameMode.Track )
            {
                sConfigValue = Config_t_system_config.Singleton.GetConfig( 80 ).f_value;
            }
            else if ( currRoomInfo.chooseGameMode == Dance.eDanceGameMode.GALSAVAN )
            {
                sConfigValue = Config_t_system_config.Singleton.GetConfig( 208 ).f_value;
            }
            // The slider restarts at 0 for each new dance, and later score events tween it up from
            // there.
            this.ts_StarSlider.value = 0;
            // Thresholds are '|'-separated values, and empty pieces, such as those from a trailing
            // '|', are dropped.
            string[] array = sConfigValue.Split( new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries );
            List< float > list = new List< float >();
            this.maxDropStarValue = 0;
            for ( int i = 0; i < array.Length; i++ )
            {
                // InvariantCulture makes the parse independent of the device's locale decimal
                // separator.
                float num = float.Parse( array[ i ], System.Globalization.CultureInfo.InvariantCulture );
                num /= 10000f;
                list.Add( num );
                this.maxDropStarValue = ( ( this.maxDropStarValue > num ) ? this.maxDropStarValue : num );
            }
            // Normalising by the maximum maps every threshold into the range 0 to 1, with the
            // largest one at exactly 1.
            for ( int j = 0; j < list.Count; j++ )
            {
                list[ j ] = list[ j ] / this.maxDropStarValue;
            }
            float width = this.ts_StarSlider.cachedSlider.backgroundWidget.width;
            // This loop requires at least as many thresholds and star drops as there are star
            // cells.
            for ( int k = 0; k < this.dropStarArray.Length; k++ )
            {
                this.dropStarArray[ k ].Init( list[ k ], currRoomInfo.starDropList[ k ].m_nItemID, currRoomInfo.starDropList[ k ].m_nCount );
                Vector3 localPosition = this.dropStarArray[ k ].transform.localPosition;
                localPosition.x = width * list[ k ];
                this.dropStarArray[ k ].transform.localPosition = localPosition;
            }
        }

        /// <summary>
        /// Only the highlight effect and its asset are released here. The four result effects stay
        /// loaded for the next show.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if ( this.effectObj != null )
            {
                UnityEngine.Object.Destroy( this.effectObj );
            }
            if ( this.effectItem != null )
            {
                this.effectItem.Destroy();
                this.effectItem = null;
            }
            if ( this.m_CommonCtrl.IsShow )
            {
                this.m_CommonCtrl.OnHide();
            }
            if ( this.m_StarBossCtrl.IsShow )
            {
                this.m_StarBossCtrl.OnHide();
            }
            if ( this.m_DancePartyCtrl.IsShow )
            {
                this.m_DancePartyCtrl.OnHide();
            }
            if ( this.m_DuetDanceCtrl.IsShow )
            {
                this.m_DuetDanceCtrl.OnHide();
            }
            // Re-applies the sound-effect volume that AudioManager reports, which is the same
            // value OnClickMusicToggle applies when the music toggle is on.
            AudioManager.SetAudioVolume( eAudioChannel.Sound_Effect, AudioManager.GetAudioVolume( eAudioChannel.Sound_Effect ) );
        }


        /// <summary>
        /// Each of the twelve listeners added here has a matching RemoveListener with the same
        /// event name and handler signature in RemoveMessage. Any change must be made to both
        /// lists.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger< uint, float >.AddListener( "BubbleModeComboAdd", this.onComboChange );
            Messenger.AddListener( "BubbleModeComboStop", this.onComboStop );
            Messenger.AddListener( "DanceBeginShowTime", this.OnBeginShowTime );
            Messenger.AddListener( "DanceEndResult", this.ShowResultEffect );
            Messenger.AddListener( "DanceEndShowTime", this.OnEndShowTime );
            Messenger.AddListener( "DanceShowNPCToggle", this.ShowNpcToggle );
            Messenger.AddListener( "DanceShowLight", this.ShowLight );
            Messenger.AddListener( "HideAllToggleBtn", HideAllToggleBtn );
            Messenger< int, int >.AddListener( "BubbleModeScoreChange", this.OnChangeSelfScore );
            Messenger< int >.AddListener( "BubbleModelChangeComboLvl", this.OnChangeComboLvl );
            Messenger.AddListener( "ChangeCoupleComboLvl", this.OnChangeCoupleComboLvl );
            Messenger< int >.AddListener( "ShowCritAddScores", this.OnShowCritScores );
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger< uint, float >.RemoveListener( "BubbleModeComboAdd", this.onComboChange );
            Messenger.RemoveListener( "BubbleModeComboStop", this.onComboStop );
            Messenger.RemoveListener( "DanceBeginShowTime", this.OnBeginShowTime );
            Messenger.RemoveListener( "DanceEndShowTime", this.OnEndShowTime );
            Messenger.RemoveListener( "DanceEndResult", this.ShowResultEffect );
            Messenger.RemoveListener( "DanceShowNPCToggle", this.ShowNpcToggle );
            Messenger.RemoveListener( "DanceShowLight", this.ShowLight );
            Messenger.RemoveListener( "HideAllToggleBtn", HideAllToggleBtn );
            Messenger< int, int >.RemoveListener( "BubbleModeScoreChange", this.OnChangeSelfScore );
            Messenger< int >.RemoveListener( "BubbleModelChangeComboLvl", this.OnChangeComboLvl );
            Messenger.RemoveListener( "ChangeCoupleComboLvl", this.OnChangeCoupleComboLvl );
            Messenger< int >.RemoveListener( "ShowCritAddScores", this.OnShowCritScores );

        }

        /// <summary>
        /// Example: with a 200 s clip and the BGM at 75.4 s, duration is 124.6, which truncates to
        /// 124 and displays as 02:04.
        /// </summary>
        private void Update()
        {
            this.intervalTime += Time.deltaTime;
            // Mathf.Floor(x) >= 1 is true exactly when x >= 1. Resetting to 0 instead of
            // subtracting 1 drops the leftover fraction, so ticks can land slightly more than a
            // second apart.
            if ( Mathf.Floor( this.intervalTime ) >= 1f )
            {
                this.intervalTime = 0f;
                if ( this.bgmAudio.clip != null )
                {
                    this.duration = this.bgmAudio.clip.length - AudioManager.GetAudioTime( eAudioChannel.BGM );
                    // The remaining time is clamped at zero, so the label never shows a negative
                    // value when the reported playback time runs past the clip length.
                    if ( this.duration < 0f )
                    {
                        this.duration = 0f;
                    }
                    this.sb.Remove( 0, this.sb.Length );
                    this.sb.AppendFormat( "{0:D2}:{1:D2}", ( int )this.duration / 60, ( int )this.duration % 60 );
                    this.m_SongCDLbl.text = this.sb.ToString();
                }
            }
        }

        /// <summary>
        /// Handles combo updates. A repeated combo and rate pair returns early, so the tween and
        /// the sounds fire only on a real change.
        /// </summary>
        private void onComboChange( uint combo, float comboRate )
        {
            if ( currentCombo == combo && currentComboRate == comboRate )
            {
                //当前连击次数没变之前走这里
                return;
            }
            
            currentCombo = combo;
            currentComboRate = comboRate;
            // The first change after the combo was hidden moves the node back to the origin. After
            // that, only the labels are rewritten.
            if ( this.comboVisable )
            {
                this.m_ComboValueLbl.text = combo.ToString();
                this.m_RateLbl.text = comboRate.ToString();
            }
            else
            {
                this.m_ComboNode.transform.localPosition = Vector3.zero;
                this.comboVisable = true;
                this.m_ComboValueLbl.text = combo.ToString();
                this.m_RateLbl.text = comboRate.ToString();
            }

            // Rewinding before playing restarts the pop tween on every new combo, even if the
            // previous one has not finished.
            this.ts_Combo.ResetToBeginning();
            this.ts_Combo.PlayForward();
            // The milestone sounds play only on an exact match, so a combo that jumps past 20, 50
            // or 100 plays nothing for that milestone.
            if ( combo == 20u )
            {
                AudioManager.PlayAudio( "20combo", eAudioChannel.Sound_UI, null, -1 );
            }
            else if ( combo == 50u )
            {
                AudioManager.PlayAudio( "50combo", eAudioChannel.Sound_UI, null, -1 );
            }
            else if ( combo == 100u )
            {
                AudioManager.PlayAudio( "100combo", eAudioChannel.Sound_UI, null, -1 );
            }
        }
        /// <summary>
        /// Example with four level widgets: a level of 5 is clamped to 3 and -1 to 0. Only widgets
        /// whose active state actually differs from the target are toggled.
        /// </summary>
        private void OnChangeComboLvl( int comboLvl )
        {
            if ( comboLvl < 0 )
            {
                comboLvl = 0;
            }
            else if ( comboLvl >= this.combolvlObjs.Length )
            {
                comboLvl = this.combolvlObjs.Length - 1;
            }
            if ( this.comboLvCouple.cachedGameObject.activeSelf )
            {
                this.comboLvCouple.cachedGameObject.SetActive( false );
            }
            for ( int i = 0; i < this.combolvlObjs.Length; i++ )
            {
                if ( i == comboLvl && !this.combolvlObjs[ i ].cachedGameObject.activeSelf )
                {
                    this.combolvlObjs[ i ].cachedGameObject.SetActive( true );
                }
                else if ( i != comboLvl && this.combolvlObjs[ i ].cachedGameObject.activeSelf )
                {
                    this.combolvlObjs[ i ].cachedGameObject.SetActive( false );
                }
            }
            // Binds the shared label and tween fields to the chosen widget and refills them from
            // the last stored combo, so switching levels never shows stale numbers.
            this.m_ComboValueLbl = this.combolvlObjs[ comboLvl ].lblCombo;
            this.m_RateLbl = this.combolvlObjs[ comboLvl ].lblRate;
            this.ts_Combo = this.combolvlObjs[ comboLvl ].tsCombo;
            this.m_ComboValueLbl.text = this.currentCombo.ToString();
            this.m_RateLbl.text = this.currentComboRate.ToString();
        }

        /// <summary>
        /// Switches the combo display to the couple widget and rebinds the shared fields to it. Its
        /// labels keep their current text until the next onComboChange writes to them.
        /// </summary>
        private void OnChangeCoupleComboLvl()
        {
            if ( !this.comboLvCouple.cachedGameObject.activeSelf )
            {
                this.comboLvCouple.cachedGameObject.SetActive( true );
            }
            for ( int i = 0; i < this.combolvlObjs.Length; i++ )
            {
                if ( this.combolvlObjs[ i ].cachedGameObject.activeSelf )
                {
                    this.combolvlObjs[ i ].cachedGameObject.SetActive( false );
                }
            }
            this.m_ComboValueLbl = this.comboLvCouple.lblCombo;
            this.m_RateLbl = this.comboLvCouple.lblRate;
            this.ts_Combo = this.comboLvCouple.tsCombo;
        }
        /// <summary>
        /// Hides the combo by parking it off-screen. currentCombo and currentComboRate keep their
        /// values.
        /// </summary>
        private void onComboStop()
        {
            if ( this.comboVisable )
            {
                this.m_ComboNode.transform.localPosition = new Vector3(1000f, 0f, 0f);
                this.comboVisable = false;
            }
        }

        /// <summary>
        /// Each call shifts the hide-list button 60 units to the right, so repeated events add up.
        /// </summary>
        private void ShowNpcToggle()
        {
            this.m_ToggleNpc.gameObject.SetActive( true );
            m_btnHideBtnList.transform.localPosition += Vector3.right * 60f;
        }
        /// <summary>
        /// HideLight, HideEndEffect and ShowTimeHideStage are called through Invoke by string name,
        /// so renaming any of them breaks its timer without a compile error.
        /// </summary>
        private void ShowLight()
        {
            this.whiteLight.SetActive( true );
            this.Invoke( "HideLight", 1f );
        }

        /// <summary>
        /// Re-enables and rewinds every TweenColor on the light, so the next ShowLight plays the
        /// colour tween from the start again.
        /// </summary>
        public void HideLight()
        {
            this.whiteLight.SetActive( false );
            TweenColor[] components = this.whiteLight.GetComponents< TweenColor >();
            foreach ( TweenColor tweenColor in components )
            {
                tweenColor.enabled = true;
                tweenColor.ResetToBeginning();
            }
        }

        /// <summary>
        /// Audience members see no result effect. IdolPlayoff always shows the wonder effect.
        /// Otherwise, AP shows all-perfect, AC shows all-combo, and any other result shows
        /// complete, each with its own sound. All four effects are hidden together three seconds
        /// later.
        /// </summary>
        private void ShowResultEffect()
        {
            if (Common.AppInterface.DanceModule.DanceLogic.IsAudience)
            {
                return;
            }
            if (danceType == eDanceGameType.IdolPlayoff)
            {
                this.wonderEffect.SetActive(true);
            }
            else
            {
                switch ( Common.AppInterface.DanceModule.DanceLogic.mineDanceResult )
                {
                    case eDanceResult.AP:
                        this.allPerfectEffect.SetActive( true );
                        AudioManager.PlayAudio( "allperfect", eAudioChannel.Sound_UI, null, -1 );
                        break;
                    case eDanceResult.AC:
                        this.allCombeEffect.SetActive( true );
                        AudioManager.PlayAudio( "allcombo", eAudioChannel.Sound_UI, null, -1 );
                        break;
                    default:
                        this.completeEffect.SetActive( true );
                        AudioManager.PlayAudio( "complete", eAudioChannel.Sound_UI, null, -1 );
                        break;
                }
            }
            this.Invoke( "HideEndEffect", 3f );
        }
        private void HideEndEffect()
        {
            this.allCombeEffect.SetActive( false );
            this.allPerfectEffect.SetActive( false );
            this.completeEffect.SetActive( false );
            wonderEffect.SetActive(false);
        }

        /// <summary>
        /// Hiding the stage waits 0.4 s and happens only if the scene toggle is on, so a stage the
        /// player has already hidden is left alone.
        /// </summary>
        private void OnBeginShowTime()
        {
            isInShowTime = true;
            if ( m_ToggleScene.value )
                Invoke( "ShowTimeHideStage", 0.4f );
        }
        private void ShowTimeHideStage()
        {
            Common.AppInterface.DanceModule.ShowStage(false);
        }
        /// <summary>
        /// The stage is restored only when the scene toggle is on. OnClickSceneToggle ignores
        /// clicks during show time, so the stage does not change through the toggle between these
        /// two events.
        /// </summary>
        private void OnEndShowTime()
        {
            isInShowTime = false;
            if (m_ToggleScene.value)
                Common.AppInterface.DanceModule.ShowStage(true);
        }

        /// <summary>
        /// Continuing the ShowStarCount example (max 0.9): selfScore 4500 out of totalNoteScore
        /// 10000 gives 4500 / 9000 = 0.5. The slider then tweens from its current value to 0.5,
        /// which has not yet reached the star at 0.667.
        /// </summary>
        private void OnChangeSelfScore( int selfScore, int totalNoteScore )
        {
            if ( !this.isInitDropStar )
            {
                return;
            }
            float num = Mathf.Clamp01( selfScore * 1f / ( totalNoteScore * this.maxDropStarValue ) );
            this.ts_StarSlider.to = num;
            this.ts_StarSlider.SetStartToCurrentValue();
            this.ts_StarSlider.PlayForward();
            for ( int i = 0; i < this.dropStarArray.Length; i++ )
            {
                // Each cell checks the new fraction against its own threshold in ShowDrop, and the
                // values are logged whenever a cell returns true.
                if ( this.dropStarArray[ i ].ShowDrop( num ) )
                {
                    Debug.Log( num.ToString() + "  " + selfScore.ToString() + "  " + totalNoteScore.ToString() );
                }
            }
        }

        /// <summary>
        /// Stopping first means a crit that arrives while the previous one is still animating
        /// restarts the animation with the new score.
        /// </summary>
        private void OnShowCritScores( int score )
        {
            this.critAction.Stop();
            this.lblCritScores.cachedGameObject.SetActive(true);
            this.lblCritScores.text = string.Format( "+{0}", score.ToString() );
            this.critAction.Run();
        }

        private void OnFinishCritAction()
        {
            this.critAction.Stop();
        }

        #region btnList

        private void OnClickHideBtnList( GameObject go )
        {
            m_btnList.SetActive( false );
            m_btnShowBtnList.SetActive( true );
        }

        private void OnShowBtnListPress( GameObject go, bool press )
        {
            pressPos = UICamera.currentTouch.pos;
        }

        /// <summary>
        /// A swipe counts only once it has moved at least 50 px from the press point. An angle of
        /// 45 to 135 degrees from up means it is mostly horizontal, and the dot-product check keeps
        /// only rightward swipes. Example: (80, 20) is about 76 degrees from up with a positive dot
        /// product, so the list opens, while (-80, 20) has the same angle but is rejected.
        /// </summary>
        private void OnShowBtnListDrag( GameObject go, Vector2 vector )
        {
            if ( Vector2.Distance( pressPos, UICamera.currentTouch.pos ) < 50f )
                return;
            Vector2 dirPos = UICamera.currentTouch.pos - pressPos;
            float angle = Vector2.Angle( Vector2.up, dirPos );
            if ( angle >= 45f && angle <= 135f && Vector2.Dot( Vector2.right, dirPos.normalized ) >= 0f )
            {
                m_btnList.SetActive( true );
                m_btnShowBtnList.SetActive( false );
            }
        }

        #endregion

        #region Toggle
            /// <summary>
            /// Ignored during show time, because OnEndShowTime decides whether the stage comes back
            /// from this toggle's value. Otherwise it applies the stage visibility at once and
            /// saves it.
            /// </summary>
            public void OnClickSceneToggle()
        {
                if( isInShowTime )
                {
                    return;
                }
                Common.AppInterface.DanceModule.ShowStage( m_ToggleScene.value );
                CSingleton<ClientSetting>.Singleton.IsOpenScene = m_ToggleScene.value;
            }

            public void OnClickCamToggle()
            {
                Common.AppInterface.DanceModule.EnableCameraMove( m_ToggleCam.value );
                CSingleton<ClientSetting>.Singleton.IsOpenCameraMove = m_ToggleCam.value;
            }

            /// <summary>
            /// Turning the toggle off sets the sound-effect channel to 0. Turning it on re-applies
            /// the volume that AudioManager reports, and the choice is saved either way.
            /// </summary>
            public void OnClickMusicToggle()
            {
                AudioManager.SetAudioVolume( eAudioChannel.Sound_Effect, m_ToggleMusic.value ? AudioManager.GetAudioVolume( eAudioChannel.Sound_Effect ) : 0f );
            CSingleton<ClientSetting>.Singleton.IsOpenAudioEffect = m_ToggleMusic.value;
            }

            /// <summary>
            /// The NPCs are not hidden here. This method broadcasts a show or hide notice for
            /// listeners elsewhere to act on, then saves the choice.
            /// </summary>
            public void OnClickNpcToggle()
            {
                if ( m_ToggleNpc.value )
                {
                    Messenger.Broadcast( ClientData.ClientRoom.str_NotifyDancingShowNpc );
                }
                else
                {
                    Messenger.Broadcast( ClientData.ClientRoom.str_NotifyDancingHideNpc );
                }
                CSingleton<ClientSetting>.Singleton.IsOpenNpc = m_ToggleNpc.value;
            }

        /// <summary>
        /// Hides both the list and its show button, leaving no button that can reopen the list.
        /// </summary>
        private void HideAllToggleBtn()
        {
            m_btnList.SetActive( false );
            m_btnShowBtnList.SetActive( false );
        }
        #endregion

        private void onClickBackBtn( GameObject go )
        {
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("All_EscPressed"),OkHandle);
        }
        /// <summary>
        /// An audience member still in the room leaves the whole room. Anyone else sends a
        /// halfway-quit and then finishes the dance locally.
        /// </summary>
        private void OkHandle()
        {
            if ( CSingleton< ClientRoom >.Singleton.CurrRoomInfo.isInRoom && CSingleton< ClientRoom >.Singleton.CurrRoomInfo.meInfo.roleRoomType == ClientData.RoleRoomType.Audience )
            {
				CSingleton<ClientRoom>.Singleton.SendMsgQuitRoom();
                return;
            }
            CSingleton< ClientRoom >.Singleton.SendMsgQuitHalfway();
            Common.AppInterface.DanceModule.FinishDance();
        }

		private void onClickChatBtn( GameObject go )
		{
			UIManager.ShowUISync( UIFlag.ui_world, UIFlag.ui_chat, UIFlag.none );
        }
        /// <summary>
        /// Clicks within 0.5 s of the last accepted one are ignored. For example, an accepted click
        /// at 10.0 s blocks clicks until just after 10.5 s.
        /// </summary>
        private void OnClickBtnOptimize( GameObject go )
        {
            if ( Time.time > this.clickBtnOptimizeTime + 0.5f )
            {
                this.clickBtnOptimizeTime = Time.time;
                CSingleton< ClientSetting >.Singleton.IsOpenClothOptimize = ( !CSingleton< ClientSetting >.Singleton.IsOpenClothOptimize );
                this.RefreshBtnOptimize();
            }
        }

        /// <summary>
        /// The sprite is the reverse of the setting: when cloth optimisation is on, the
        /// "btn_optimize_off" sprite is shown. In the BubbleGuide mode the back button is also
        /// hidden, which overrides InitInfo.
        /// </summary>
        private void RefreshBtnOptimize()
        {
            m_BtnOptimize.spriteName = CSingleton<ClientSetting>.Singleton.IsOpenClothOptimize ? "new/btn_optimize_off" : "new/btn_optimize_on";
            if ( CSingleton< ClientRoom >.Singleton.DanceGuideMode_New == eDanceGameMode.BubbleGuide )
            {
                m_btnBack.SetActive(false);
            }
        }

    }
}
