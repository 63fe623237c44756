/*
 * Gathers effect asset names as string constants, grouped by feature through their identifier
 * prefixes. The groups cover bubble notes, audition notes, the DG set, showtime and opening
 * lights, scene judgements, GALSAVAN notes, settlement and dance ball effects.
 */
namespace Common
{
    public class EffectNameDefine
    {

        /// <summary>
        /// Bubble note bursts: one common burst plus four crit variants, one per color.
        /// </summary>
        public const string UI_BubbleNote_Boom_Common = "UIFX_Note_Boom_common";

        public const string UI_BubbleNote_Boom_CritBlue = "UIFX_Note_Boom_LightElectric_Blue";

        public const string UI_BubbleNote_Boom_CritPurple = "UIFX_Note_Boom_LightElectric_Purple";

        public const string UI_BubbleNote_Boom_CritYellow = "UIFX_Note_Boom_LightElectric_Yellow";

        public const string UI_BubbleNote_Boom_CritRed = "UIFX_Note_Boom_LightElectric_Red";

        /// <summary>
        /// A hold burst, then the judgement effects in the order Miss, Bad, Cool, Great, Perfect.
        /// </summary>
        public const string UI_BubbleNote_Boom_Hold = "UIFX_Note_Boom_Hold";

        public const string UI_BubbleNote_Miss = "UIFX_Note_Miss";

        public const string UI_BubbleNote_Bad = "UIFX_Note_Bad";

        public const string UI_BubbleNote_Cool = "UIFX_Note_Cool";

        public const string UI_BubbleNote_Great = "UIFX_Note_Great";

        public const string UI_BubbleNote_Perfect = "UIFX_Note_Perfect";

        /// <summary>
        /// Trail and hold effects for long notes; their value names differ from the hold burst
        /// above.
        /// </summary>
        public const string UI_BubbleNote_LongTrail = "UIFX_Trailing";

        public const string UI_BubbleNote_LongHold = "UIFX_Note_Hold";

        /// <summary>
        /// The lighting constant is the only bubble note value without the UIFX_ prefix; the three
        /// Light colors below have no red counterpart, unlike the crit bursts.
        /// </summary>
        public const string UI_BubbleNote_Lighting = "Note_Light";

        public const string UI_BubbleNote_Light_Blue = "UIFX_Note_Light_Blue";
        public const string UI_BubbleNote_Light_Purple = "UIFX_Note_Light_Purple";
        public const string UI_BubbleNote_Light_Yellow = "UIFX_Note_Light_Yellow";

        /// <summary>
        /// Audition arrow button effects, one per direction plus a beat cue.
        /// </summary>
        public const string UI_AuditionArrowBtn_Up = "UIFX_AU_BtnArrow_Up";

        public const string UI_AuditionArrowBtn_Down = "UIFX_AU_BtnArrow_Down";

        public const string UI_AuditionArrowBtn_Left = "UIFX_AU_BtnArrow_Left";

        public const string UI_AuditionArrowBtn_Right = "UIFX_AU_BtnArrow_Right";

        public const string UI_AuditionArrowBtn_Beat = "UIFX_AU_BtnArrow_Beat";

        /// <summary>
        /// Audition note bursts come in blue and yellow only.
        /// </summary>
        public const string UI_AuditionNote_Boom_Blue = "UIFX_AU_Note_Boom_Blue";

        public const string UI_AuditionNote_Boom_Yellow = "UIFX_AU_Note_Boom_Yellow";

        /// <summary>
        /// Audition finish and star effects, followed by the same five judgement grades as the
        /// bubble notes, with AU in each value.
        /// </summary>
        public const string UI_Audition_FinishMove = "UIFX_AU_Finishmove";

        public const string UI_Audition_Star = "UIFX_AU_Star";

        public const string UI_Audition_Miss = "UIFX_AU_Miss";

        public const string UI_Audition_Bad = "UIFX_AU_Bad";

        public const string UI_Audition_Cool = "UIFX_AU_Cool";

        public const string UI_Audition_Great = "UIFX_AU_Great";

        public const string UI_Audition_Perfect = "UIFX_AU_Perfect";

        /// <summary>
        /// Result banners; UI_Complete drops ALL from its identifier although its value keeps it.
        /// </summary>
        public const string UI_ALL_Combo = "UIFX_ALL_Combo";

        public const string UI_Complete = "UIFX_ALL_Complete";

        public const string UI_ALL_Perfect = "UIFX_ALL_Perfect";

        /// <summary>
        /// The only lowercase value among these banners.
        /// </summary>
        public const string UI_Wonder = "uifx_wonderperformance";

        /// <summary>
        /// The DG set: a rank effect, an arrow button and an arrow, crazy time, and two light
        /// effects.
        /// </summary>
        public const string UI_DG_Rank = "UIFX_DG_Rank";

        public const string UI_DG_BtnArrows = "UIFX_DG_BtnArrow";

        public const string UI_DG_Arrows = "UIFX_DG_Arrow";

        public const string UI_DG_CrazyTime = "UIFX_DG_CrazyTime";

        public const string UI_DG_Light = "UIFX_DG_Light";

        public const string UI_DG_ThumbLight = "UIFX_DG_ThumbLight";

        /// <summary>
        /// Showtime lights differ per mode, so solo, couple and idol each name their own asset, and
        /// the two UI banners below are separate from them.
        /// </summary>
        public const string Dance_ShowTime_Light = "ShowTime_Light";

        public const string DanceCouple_ShowTime_Light = "QLFX_Light_Showtime";

        public const string Dance_ShowTime_Idol = "idodance_showtimefx";

        public const string UI_Dance_ShowTime = "UIFX_showtime";

        public const string UI_Dance_SweetMoment = "UIFX_sweettime";

        /// <summary>
        /// The opening show light and its mask are separate assets.
        /// </summary>
        public const string Dance_OpeningShow = "Open_light";

        public const string Dance_OpeningShowMask = "Open_light_Mask";

        /// <summary>
        /// Reward, pairing and spirit effects used by menus.
        /// </summary>
        public const string Pokedex_CanGetReward = "UIFX_Tujian";
        public const string UI_Society_Peidui = "UIFX_Peidui";

        public const string UI_RewardRare = "UIFX_Jiangli_UI_Yellow";
        public const string UI_Spirit_Blue = "UIFX_FH_Dan_Blue";
        public const string UI_Spirit_Yellow = "UIFX_FH_Dan_Yellow";
        public const string UI_Spirit_Boom = "UIFX_FH_Dan_Boom";

        public const string UI_Star_Room1 = "UIFX_TiaozhanBoss01";
        
        /// <summary>
        /// Scene-space judgement effects: unlike the UI sets there is no Bad grade, and an extra
        /// SPerfect grade follows Perfect.
        /// </summary>
        public const string Scene_Dance_Miss = "scene_note_Miss";

        public const string Scene_Dance_Cool = "scene_note_cool";

        public const string Scene_Dance_Great = "scene_note_Great";

        public const string Scene_Dance_Perfect = "scene_note_Perfect";

        public const string Scene_Dance_SPerfect = "scene_note_SPerfect";

        public const string UI_YachtGuideFx = "uifx_youtingzhinan_001";

        /// <summary>
        /// Effects for GALSAVAN notes. Suffixes 1 to 4 follow the Blue, Violet, Gold, Red order used by
        /// the Boom and Hold names below.
        /// </summary>
        public const string UI_GALSAVANNote_Combo_01 = "uifx_galsavan_combo_001";

        public const string UI_GALSAVANNote_Combo_02 = "uifx_galsavan_combo_002";

        public const string UI_GALSAVANNote_Combo_03 = "uifx_galsavan_combo_003";

        public const string UI_GALSAVANNote_Combo_04 = "uifx_galsavan_combo_004";

        /// <summary>
        /// Double-line, hit and XVLi effects; the hit comes in normal and crit forms, and XVLi has
        /// two variants.
        /// </summary>
        public const string UI_GALSAVANNote_DoubleLine = "uifx_galsavan_lianxian_001";

        public const string UI_GALSAVANNote_Hit_Normal = "uifx_galsavan_daji_001";

        public const string UI_GALSAVANNote_Hit_Crit = "uifx_galsavan_daji_002";

        public const string UI_GALSAVANNote_XVLi_1 = "uifx_galsavan_xvli_001";

        public const string UI_GALSAVANNote_XVLi_2 = "uifx_galsavan_xvli_002";

        public const string UI_GALSAVANNote_Boom1 = "UIFX_GALSAVAN_Note_Boom_Blue";

        public const string UI_GALSAVANNote_Boom2 = "UIFX_GALSAVAN_Note_Boom_Violet";

        public const string UI_GALSAVANNote_Boom3 = "UIFX_GALSAVAN_Note_Boom_Gold";

        public const string UI_GALSAVANNote_Boom4 = "UIFX_GALSAVAN_Note_Boom_Red";

        public const string UI_GALSAVANNote_Hold1 = "UIFX_GALSAVAN_Note_Hold_Blue";

        public const string UI_GALSAVANNote_Hold2 = "UIFX_GALSAVAN_Note_Hold_Violet";

        public const string UI_GALSAVANNote_Hold3 = "UIFX_GALSAVAN_Note_Hold_Gold";

        public const string UI_GALSAVANNote_Hold4 = "UIFX_GALSAVAN_Note_Hold_Red";

        /// <summary>
        /// Promotion effects at 20, 50 and 100 combo step through Violet, Gold and Red, the colors
        /// of suffixes 2 to 4, so the blue tier has no promotion effect.
        /// </summary>
        public const string UI_GALSAVANNote_20Combo = "UIFX_GALSAVAN_Note_Promote_Violet";

        public const string UI_GALSAVANNote_50Combo = "UIFX_GALSAVAN_Note_Promote_Gold";

        public const string UI_GALSAVANNote_100Combo = "UIFX_GALSAVAN_Note_Promote_Red";

        /// <summary>
        /// Settlement effects: one for the S rating and one for the background layer.
        /// </summary>
        public const string UI_SettlementEffect_S = "uifx_pingjias_001";

        public const string UI_SettlementEffect_LowerBG = "uifx_pingjia_001";

        public const string UI_ShowGuide = "UIFX_jianzhudiban_001";
        
        /// <summary>
        /// Dance ball bursts in blue and green share the suffix 002, while the crit effect uses the
        /// same prefix with 001.
        /// </summary>
        public const string UI_DanceBallNoteBoom_Blue = "uifx_wuhui_blue_002";
        public const string UI_DanceBallNoteBoom_Green = "uifx_wuhui_green_002";
        public const string UI_DanceBallCritEff = "uifx_wuhui_001";
    }
}
