/*
 * Shows one baby's three abilities (language, motion, DIY), lets the player pick one to study, and
 * tracks a running study session until it ends. m_selectType is the tab being viewed and
 * m_studyingType is the ability being studied. ResetWnd redraws everything from these two fields
 * and m_babyInfo, and nearly every event ends by calling it. Starting a study goes through the
 * server, while speed-ups happen in UI_BabyStudyToolWnd, which broadcasts back to SpeedFinish. A
 * countdown reaching zero, a speed-up that ends the session, and a partner's action all route
 * through StudyFinish, StartStudy or SpeedFinish.
 */
namespace Modules.UI
{
    using ClientData;
    using Common;
    using Common.Messenger;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network.Utility;

    public class UI_BabyStudyWnd : UIWndBase
    {
        [SerializeField]
        private GameObject m_buttonClose;
        [SerializeField]
        private UITexture m_textureBg;
        [SerializeField]
        private UISprite m_btnPowerLanguage;
        [SerializeField]
        private UISprite m_btnPowerSport;
        [SerializeField]
        private UISprite m_btnPowerHand;
        [SerializeField]
        private UISprite m_btnPowerLanguageIcon;
        [SerializeField]
        private UISprite m_btnPowerSportIcon;
        [SerializeField]
        private UISprite m_btnPowerHandIcon;
        [SerializeField]
        private GameObject m_btnRank;
        [SerializeField]
        private GameObject m_btnStudy;
        [SerializeField]
        private UISprite m_btnStudyBg;
        [SerializeField]
        private UILabel m_labelPowerLevel;
        [SerializeField]
        private UISprite m_spriteBar;
        [SerializeField]
        private UILabel m_labelBar;
        [SerializeField]
        private UILabel m_labelCost;
        [SerializeField]
        private UI_LabelCountDown m_labelTime;
        [SerializeField]
        private UILabel m_labelStudy;
        [SerializeField]
        private UI_LabelCountDown m_labelTimeLanguage;
        [SerializeField]
        private UI_LabelCountDown m_labelTimeMonyion;
        [SerializeField]
        private UI_LabelCountDown m_labelTimeDiy;
        [SerializeField]
        private GameObject m_btnPowerDesc;
        [SerializeField]
        private UILabel m_labelName;
        [SerializeField]
        private UI_BabyTexture m_babyTexture;
        /// <summary>
        /// Replaced wholesale when a partner event arrives for the same baby ID, so values read
        /// from it are recomputed by ResetWnd afterwards.
        /// </summary>
        private JallaRa.BabyInfo m_babyInfo;
        private MainImageAssetItem m_imageAsset;
        /// <summary>
        /// Set to Default when a session ends; while it matches no tab, ResetWnd shows every tab in
        /// study rather than speed-up mode.
        /// </summary>
        private EBabyAbilityType m_studyingType;
        private EBabyAbilityType m_selectType = EBabyAbilityType.EBabyAbilityType_Language;
        /// <summary>
        /// Set by ResetWnd when no config row exists for the next level of the selected ability;
        /// OnClickStudy then ignores clicks.
        /// </summary>
        private bool m_isMax;
        private Item_t_baby_constant m_constantConfig;
        /// <summary>
        /// currentExp and maxExp are measured from the start of the current level, not from zero;
        /// see ResetWnd.
        /// </summary>
        private uint currentExp;
        private uint maxExp;
        private BabyAbility currentAbility;
        /// <summary>
        /// Vitality cost of studying the selected ability, shown next to the baby's current
        /// vitality.
        /// </summary>
        private uint useValues;
        private uint preMaxExp;

        /// <summary>
        /// Opens the window under the baby house with the BabyInfo as window data; OnShowWnd reads
        /// it back with an as-cast.
        /// </summary>
        public static void Create(JallaRa.BabyInfo babyInfo)
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_study, UIFlag.none, false, babyInfo, UIFlag.none);
        }

        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            UIEventListener.Get(this.m_buttonClose).onClick = new UIEventListener.VoidDelegate(this.OnClickClose);
            UIEventListener.Get(this.m_btnPowerLanguage.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickPowerLanguage);
            UIEventListener.Get(this.m_btnPowerSport.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickPowerSport);
            UIEventListener.Get(this.m_btnPowerHand.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnClickPowerHand);
            UIEventListener.Get(this.m_btnRank).onClick = new UIEventListener.VoidDelegate(this.OnClickRank);
            UIEventListener.Get(this.m_btnStudy).onClick = new UIEventListener.VoidDelegate(this.OnClickStudy);
            UIEventListener.Get(this.m_btnPowerDesc).onClick = new UIEventListener.VoidDelegate(this.onClickPowerDesc);
            // The background texture loads asynchronously and is assigned in the callback;
            // OnHideWnd destroys the asset.
            this.m_imageAsset = new MainImageAssetItem("Baby", "bgBabyNenLi", true, false);
            this.m_imageAsset.Load(() => this.m_textureBg.mainTexture = this.m_imageAsset.TexObject);
            // Adds safe-area components to the left and right anchors of the currency bar.
            SafeArea.AddComponent(base.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(base.transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR"), ESafeArea.Right, new List<string> { "CurrencyRoot/Sprite_TopCurrencyBG" }, false, ESafeAreaOffset.All);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // UI_BabyStudyToolWnd broadcasts Baby_OnStudySpeedRes after a successful speed-up
            // item; the two couple events carry the partner's updated BabyInfo.
            Messenger.AddListener(MessengerEventDef.Baby_OnStudySpeedRes, new Callback(this.SpeedFinish));
            Messenger<JallaRa.BabyInfo>.AddListener(MessengerEventDef.Baby_CoupleStartStudy, new Callback<JallaRa.BabyInfo>(this.CoupleStartStudy));
            Messenger<JallaRa.BabyInfo>.AddListener(MessengerEventDef.Baby_CoupleSpeedStudy, new Callback<JallaRa.BabyInfo>(this.CoupleSpeedStudy));
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            // New delegates built from the same instance and method compare equal, so these calls
            // remove the listeners added in RegisterMessage.
            Messenger.RemoveListener(MessengerEventDef.Baby_OnStudySpeedRes, new Callback(this.SpeedFinish));
            Messenger<JallaRa.BabyInfo>.RemoveListener(MessengerEventDef.Baby_CoupleStartStudy, new Callback<JallaRa.BabyInfo>(this.CoupleStartStudy));
            Messenger<JallaRa.BabyInfo>.RemoveListener(MessengerEventDef.Baby_CoupleSpeedStudy, new Callback<JallaRa.BabyInfo>(this.CoupleSpeedStudy));
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_baby_study;
        }

        private void onClickPowerDesc(GameObject go)
        {
            // Passes the selected ability, the baby's sex as an int, and the selected ability's
            // level as one object array.
            UI_BabyPowerDetailWnd.Create(new object[] { this.m_selectType, (int) this.m_babyInfo.EnumSex, this.m_babyInfo.m_mapAbility[(byte) this.m_selectType].m_nLevel });
        }

        /// <summary>
        /// Does nothing at max level. While the baby is studying, only the tab being studied
        /// reacts, and it opens the speed-up tool window. When the baby is idle, the server is
        /// asked to start studying the selected ability.
        /// </summary>
        private void OnClickStudy(GameObject go)
        {
            if (!this.m_isMax)
            {
                if (this.m_babyInfo.isStudy)
                {
                    if (this.m_selectType == this.m_studyingType)
                    {
                        UI_BabyStudyToolWnd.Create(this.m_babyInfo.m_nID);
                        // While the tool window is open, the countdown label is raised 195 units
                        // and tinted red; UI_BabyStudyToolWnd.Hide calls ResetTimeLabel to put it
                        // back.
                        this.m_labelTime.transform.localPosition += Vector3.up * 195f;
                        this.m_labelTime.label.color = Color.red;
                    }
                }
                else
                {
                    CSingleton<ClientBaby>.Singleton.BabyGoStudy(this.m_babyInfo.m_nID, (byte) this.m_selectType, delegate (uint msgCode) {
                        if (msgCode == 0)
                        {
                            this.StartStudy();
                        }
                        else
                        {
                            // A nonzero code is used as a localization key for the error box.
                            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgCode.ToString(), true), null, null);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Ignores events for other babies. For this baby, the incoming info replaces m_babyInfo
        /// and the tab jumps to the ability the partner chose before StartStudy runs.
        /// </summary>
        private void CoupleStartStudy(JallaRa.BabyInfo baby)
        {
            if (baby.m_nID == this.m_babyInfo.m_nID)
            {
                this.m_babyInfo = baby;
                UIMessageMgr.ShowMessageTips("您的爱人带宝宝开始学习啦");
                this.m_selectType = this.m_babyInfo.studyingType;
                this.StartStudy();
            }
        }

        /// <summary>
        /// After the same ID check, SpeedFinish decides from the new info whether the session has
        /// ended.
        /// </summary>
        private void CoupleSpeedStudy(JallaRa.BabyInfo baby)
        {
            if (baby.m_nID == this.m_babyInfo.m_nID)
            {
                this.m_babyInfo = baby;
                UIMessageMgr.ShowMessageTips("您的爱人开启了宝宝学习加速");
                this.SpeedFinish();
            }
        }

        private void StartStudy()
        {
            // m_studyingType must be set before ResetWnd, which shows the speed-up layout and the
            // countdown only for the tab matching it.
            this.m_studyingType = this.m_selectType;
            this.ResetWnd();
            this.PlayStudyAnim();
            // Baby_OnStudyRes is broadcast here and in StudyFinish, so listeners hear about both
            // starts and ends.
            Messenger.Broadcast(MessengerEventDef.Baby_OnStudyRes);
        }

        /// <summary>
        /// Picks the model animation for the studied ability; any other value plays nothing.
        /// </summary>
        private void PlayStudyAnim()
        {
            if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Language)
            {
                this.m_babyTexture.BabyRenderer.PlayStudyLanuage();
            }
            else if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Motion)
            {
                this.m_babyTexture.BabyRenderer.PlayStudySport();
            }
            else if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_DIY)
            {
                this.m_babyTexture.BabyRenderer.PlayStudyDiy();
            }
        }

        private void EndStudyAnim()
        {
            this.m_babyTexture.BabyRenderer.EndAnimation();
        }

        /// <summary>
        /// Called after any speed-up. If m_babyInfo says the baby is no longer studying, the
        /// speed-up finished the session; otherwise only the remaining time is redrawn.
        /// </summary>
        private void SpeedFinish()
        {
            if (!this.m_babyInfo.isStudy)
            {
                this.StudyFinish();
            }
            else
            {
                this.ResetWnd();
            }
        }

        private void StudyFinish()
        {
            // The gain shown in the tip comes from the constant config for the studied ability; it
            // stays 100 if m_studyingType is none of the three.
            uint num = 100;
            if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Language)
            {
                num = this.m_constantConfig.f_AddAbility_Language;
            }
            else if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Motion)
            {
                num = this.m_constantConfig.f_AddAbility_Motion;
            }
            else if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_DIY)
            {
                num = this.m_constantConfig.f_AddAbility_DIY;
            }
            UIMessageMgr.ShowMessageTips(Localization.Get("学习完成，", true) + Localization.Get(this.m_studyingType.ToString(), true) + " + " + num);
            // Cleared before ResetWnd so the selected tab no longer matches it and the window
            // falls back to the study layout.
            this.m_studyingType = EBabyAbilityType.EBabyAbilityType_Default;
            Messenger.Broadcast(MessengerEventDef.Baby_OnStudyRes);
            this.EndStudyAnim();
            this.ResetWnd();
        }

        private void OnClickRank(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_rank, UIFlag.ui_baby_rank, UIFlag.none, false, null, UIFlag.none);
        }

        /// <summary>
        /// All three tab handlers follow one rule: while studying, only the studied ability's tab
        /// can be selected and clicks on the others do nothing; when idle, any tab can be chosen.
        /// </summary>
        private void OnClickPowerHand(GameObject go)
        {
            if (!this.m_babyInfo.isStudy || (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_DIY))
            {
                this.m_selectType = EBabyAbilityType.EBabyAbilityType_DIY;
                this.ResetWnd();
            }
        }

        private void OnClickPowerSport(GameObject go)
        {
            if (!this.m_babyInfo.isStudy || (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Motion))
            {
                this.m_selectType = EBabyAbilityType.EBabyAbilityType_Motion;
                this.ResetWnd();
            }
        }

        private void OnClickPowerLanguage(GameObject go)
        {
            if (!this.m_babyInfo.isStudy || (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Language))
            {
                this.m_selectType = EBabyAbilityType.EBabyAbilityType_Language;
                this.ResetWnd();
            }
        }

        private void OnClickClose(GameObject go)
        {
            this.Close();
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // Taken from ExData with as, so a value that is not a BabyInfo leaves this null.
            this.m_babyInfo = wndData.ExData as JallaRa.BabyInfo;
            base.OnShowWnd(wndData);
            // Vitality costs and ability gains all come from the first row of the baby constant
            // table.
            this.m_constantConfig = Config_t_baby_constant.Singleton.Array[0];
            this.m_selectType = EBabyAbilityType.EBabyAbilityType_Language;
            this.m_babyTexture.BabyRenderer.CreateModel(this.m_babyInfo);
            // The Vehicle costume is taken off the model shown in this window.
            this.m_babyTexture.BabyRenderer.ShowingBaby.PutOffOneCostume(ItemCloth_3rdType.Vehicle);
            this.m_labelName.text = this.m_babyInfo.ColoredName;
            // When the window opens mid-session, the studied ability becomes the selected tab and
            // its animation resumes.
            if (this.m_babyInfo.isStudy)
            {
                this.m_studyingType = this.m_babyInfo.studyingType;
                this.PlayStudyAnim();
                this.m_selectType = this.m_studyingType;
            }
            // The DIY tab button is hidden while the baby travel feature is not open for the
            // player.
            if (!CSingleton<ClientPlayer>.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_BabyTravel))
            {
                this.m_btnPowerHand.cachedGameObject.SetActive(false);
            }
            this.ResetWnd();
        }

        /// <summary>
        /// Redraws the window from m_selectType, m_studyingType and m_babyInfo, and throws if
        /// m_selectType is not one of the three abilities.
        /// </summary>
        private void ResetWnd()
        {
            int studyRemainTime = this.m_babyInfo.StudyRemainTime;
            this.m_isMax = false;
            switch (this.m_selectType)
            {
                case EBabyAbilityType.EBabyAbilityType_Language:
                    this.currentAbility = this.m_babyInfo.m_mapAbility[(byte) EBabyAbilityType.EBabyAbilityType_Language];
                    this.m_labelPowerLevel.text = string.Format(Localization.Get("语言等级 LV{0}", true), this.currentAbility.m_nLevel);
                    // The current level's f_AbilityValue is the exp at which that level starts;
                    // subtracting it gives progress within the level.
                    this.preMaxExp = Config_t_baby_study1.Singleton.GetConfig(this.currentAbility.m_nLevel).f_AbilityValue;
                    this.currentExp = this.currentAbility.m_nExp - this.preMaxExp;
                    break;

                case EBabyAbilityType.EBabyAbilityType_Motion:
                    this.currentAbility = this.m_babyInfo.m_mapAbility[(byte) EBabyAbilityType.EBabyAbilityType_Motion];
                    this.m_labelPowerLevel.text = string.Format(Localization.Get("运动等级 LV{0}", true), this.currentAbility.m_nLevel);
                    this.preMaxExp = Config_t_baby_study2.Singleton.GetConfig(this.currentAbility.m_nLevel).f_AbilityValue;
                    this.currentExp = this.currentAbility.m_nExp - this.preMaxExp;
                    break;

                case EBabyAbilityType.EBabyAbilityType_DIY:
                    this.currentAbility = this.m_babyInfo.m_mapAbility[(byte) EBabyAbilityType.EBabyAbilityType_DIY];
                    this.m_labelPowerLevel.text = string.Format(Localization.Get("动手等级 LV{0}", true), this.currentAbility.m_nLevel);
                    this.preMaxExp = Config_t_baby_study3.Singleton.GetConfig(this.currentAbility.m_nLevel).f_AbilityValue;
                    this.currentExp = this.currentAbility.m_nExp - this.preMaxExp;
                    break;

                default:
                    throw new InvalidOperationException("Unexpected power type: " + this.m_selectType);
            }
            switch (this.m_selectType)
            {
                case EBabyAbilityType.EBabyAbilityType_Language:
                {
                    // A missing row for level + 1 means the ability is maxed; maxExp is not
                    // updated then, and the bar is drawn full instead.
                    Item_t_baby_study1 config = Config_t_baby_study1.Singleton.GetConfig((uint)(this.currentAbility.m_nLevel + 1));
                    if (config != null)
                    {
                        this.maxExp = config.f_AbilityValue - this.preMaxExp;
                        this.useValues = this.m_constantConfig.f_VitalityCost_Language;
                    }
                    else
                    {
                        this.m_isMax = true;
                    }
                    break;
                }
                case EBabyAbilityType.EBabyAbilityType_Motion:
                {
                    Item_t_baby_study2 config2 = Config_t_baby_study2.Singleton.GetConfig((uint)(this.currentAbility.m_nLevel + 1));
                    if (config2 != null)
                    {
                        this.maxExp = config2.f_AbilityValue - this.preMaxExp;
                        this.useValues = this.m_constantConfig.f_VitalityCost_Motion;
                    }
                    else
                    {
                        this.m_isMax = true;
                    }
                    break;
                }
                case EBabyAbilityType.EBabyAbilityType_DIY:
                {
                    Item_t_baby_study3 config3 = Config_t_baby_study3.Singleton.GetConfig((uint)(this.currentAbility.m_nLevel + 1));
                    if (config3 != null)
                    {
                        this.maxExp = config3.f_AbilityValue - this.preMaxExp;
                        this.useValues = this.m_constantConfig.f_VitalityCost_DIY;
                    }
                    else
                    {
                        this.m_isMax = true;
                    }
                    break;
                }
            }
            if (this.m_isMax)
            {
                this.m_labelBar.text = Localization.Get("满级", true);
                this.m_spriteBar.fillAmount = 1f;
            }
            else
            {
                // For example, a level 3 threshold of 100, a level 4 threshold of 250 and a total
                // exp of 160 give currentExp 60 and maxExp 150, so the label reads 60/150 and the
                // fill is 0.4.
                this.m_labelBar.text = $"{this.currentExp}/{this.maxExp}";
                // Multiplying by 1f first makes the division floating-point; with integer division
                // the fill would stay 0 until the level completed.
                this.m_spriteBar.fillAmount = 1f * this.currentExp / this.maxExp;
            }
            string str = "circleYellow";
            string str2 = "circleBlue";
            this.m_btnStudyBg.color = Color.white;
            // If the selected tab is the studied ability, the button switches to speed-up and
            // shows the main countdown. Otherwise it reads study and shows the vitality cost,
            // greyed while another ability is being studied or this one is maxed.
            if (this.m_selectType == this.m_studyingType)
            {
                this.m_labelStudy.text = Localization.Get("加速", true);
                this.m_labelTime.Show(Localization.Get("学习中 {0:D2}:{1:D2}:{2:D2}", true), studyRemainTime, true, false, 1, null);
                this.m_labelCost.cachedGameObject.SetActive(false);
            }
            else
            {
                this.m_labelStudy.text = Localization.Get("学习", true);
                if (this.m_babyInfo.isStudy || this.m_isMax)
                {
                    this.m_btnStudyBg.color = Color.gray;
                }
                this.m_labelTime.cachedGameObject.SetActive(false);
                this.m_labelCost.cachedGameObject.SetActive(true);
                this.m_labelCost.text = string.Format(Localization.Get("消耗活力值： {0}/{1}", true), this.m_babyInfo.m_nValue, this.useValues);
            }
            this.m_btnPowerLanguage.spriteName = (this.m_selectType == EBabyAbilityType.EBabyAbilityType_Language) ? str : str2;
            this.m_btnPowerSport.spriteName = (this.m_selectType == EBabyAbilityType.EBabyAbilityType_Motion) ? str : str2;
            this.m_btnPowerHand.spriteName = (this.m_selectType == EBabyAbilityType.EBabyAbilityType_DIY) ? str : str2;
            // Only the studied ability's small countdown is started, and its onFinished calls
            // StudyFinish at zero. The handler is assigned rather than added, so repeated ResetWnd
            // calls do not stack it.
            if (this.m_babyInfo.isStudy)
            {
                if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Language)
                {
                    this.m_labelTimeLanguage.Show("{0:D2}:{1:D2}:{2:D2}", studyRemainTime, true, false, 1, null);
                    this.m_labelTimeLanguage.onFinished = new UI_LabelCountDown.OnFinished(this.StudyFinish);
                }
                else if (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Motion)
                {
                    this.m_labelTimeMonyion.Show("{0:D2}:{1:D2}:{2:D2}", studyRemainTime, true, false, 1, null);
                    this.m_labelTimeMonyion.onFinished = new UI_LabelCountDown.OnFinished(this.StudyFinish);
                }
                else
                {
                    this.m_labelTimeDiy.Show("{0:D2}:{1:D2}:{2:D2}", studyRemainTime, true, false, 1, null);
                    this.m_labelTimeDiy.onFinished = new UI_LabelCountDown.OnFinished(this.StudyFinish);
                }
                // Tabs and icons of abilities not being studied are greyed to match the click lock
                // in the tab handlers.
                this.m_btnPowerLanguage.color = (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Language) ? Color.white : Color.gray;
                this.m_btnPowerSport.color = (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Motion) ? Color.white : Color.gray;
                this.m_btnPowerHand.color = (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_DIY) ? Color.white : Color.gray;
                this.m_btnPowerLanguageIcon.color = (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Language) ? Color.white : Color.gray;
                this.m_btnPowerSportIcon.color = (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_Motion) ? Color.white : Color.gray;
                this.m_btnPowerHandIcon.color = (this.m_studyingType == EBabyAbilityType.EBabyAbilityType_DIY) ? Color.white : Color.gray;
            }
            else
            {
                // When idle, all three small countdowns are hidden and every tab is shown in full
                // colour.
                this.m_labelTimeLanguage.Hide();
                this.m_labelTimeMonyion.Hide();
                this.m_labelTimeDiy.Hide();
                this.m_btnPowerLanguage.color = Color.white;
                this.m_btnPowerSport.color = Color.white;
                this.m_btnPowerHand.color = Color.white;
                this.m_btnPowerLanguageIcon.color = Color.white;
                this.m_btnPowerSportIcon.color = Color.white;
                this.m_btnPowerHandIcon.color = Color.white;
            }
        }

        /// <summary>
        /// Undoes the shift and red tint applied in OnClickStudy; UI_BabyStudyToolWnd.Hide calls
        /// this.
        /// </summary>
        public void ResetTimeLabel()
        {
            this.m_labelTime.transform.localPosition = new Vector3(0f, -265f);
            this.m_labelTime.label.color = Color.white;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Releases and clears the background asset created in InitWndOnStart.
            if (this.m_imageAsset != null)
            {
                this.m_imageAsset.Destroy();
                this.m_imageAsset = null;
            }
        }

        /// <summary>
        /// Read by UI_BabyStudyToolWnd to send the ability type with a speed-up request.
        /// </summary>
        public EBabyAbilityType studyingType =>
            this.m_studyingType;
    }
}
