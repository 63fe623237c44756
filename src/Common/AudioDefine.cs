/*
 * Holds the string keys for every sound effect and UI sound. AudioManager uses them as cache keys
 * and file names for Unity clips, and fills them into its Android path pattern
 * "audio/androideffect/{0}.wav".
 */
using UnityEngine;

namespace Common
{
    public class AudioDefine
    {
        /// <summary>
        /// InitAndroidAudio preloads all four single-note keys, plus the four long-note keys below,
        /// for Bubble mode. A renamed value must match an existing file name, or the native load
        /// returns a negative id and the sound is skipped.
        /// </summary>
        public const string Effect_SingleNote_Normal = "single_normal";
        public const string Effect_SingleNote_Critical = "single_critical";
        public const string Effect_SingleNote_Perfect = "single_perfect";
        public const string Effect_SingleNote_Critical_Perfect = "single_critical_perfect";

        public const string Effect_LongNote_Normal = "long_normal";
        public const string Effect_LongNote_Critical = "long_critical";
        public const string Effect_LongNote_NormalEnd = "long_normal_end";
        public const string Effect_LongNote_CriticalEnd = "long_critical_end";
        public const string Effect_BossSkill = "boss_skill";

        /// <summary>
        /// Of this group, only Effect_Au_Hit is preloaded on the Android path, and only for
        /// Audition mode. The others are loaded on demand.
        /// </summary>
        public const string Effect_Au_Miss = "au_miss";
        public const string Effect_Au_Bad = "au_bad";
        public const string Effect_Au_Cool = "au_cool";
        public const string Effect_Au_Great = "au_great";
        public const string Effect_Au_Perfect1 = "au_perfect1";
        public const string Effect_Au_Perfect2 = "au_perfect2";
        public const string Effect_Au_Perfect3 = "au_perfect3";
        public const string Effect_Au_Perfect4 = "au_perfect4";
        public const string Effect_Au_Perfect5 = "au_perfect5";
        public const string Effect_Au_Hit= "au_hit";

        /// <summary>
        /// Effect_Dyn_Hit in this group is the single key InitAndroidAudio preloads for Dynamic
        /// mode.
        /// </summary>
        public const string Effect_SoCazy = "socazy";
        public const string Effect_Amazing = "amazing";
        public const string Effect_Unbelievable = "unbelievable";
        public const string Effect_Dyn_Hit = "dyn_hit";

        /// <summary>
        /// The confirm button sound is played through the native Android path. The begin button
        /// sound is played through the Unity PlayAudio path on the UI channel.
        /// </summary>
        public const string Effect_UI_Common = "click";
        public const string Effect_UI_Begin = "btn_begin";

        public const string Effect_CountDown2 = "countdown_2";
        public const string Effect_CountDown1 = "countdown_1";

        public const string Effect_OpeningShowLight = "openingshow_light";
        public const string Effect_WishingWellLight = "wishingwell_light";

        public const string Effect_Slider = "score_slide";

        public const string Effect_GameGrade = "pinggu_show";  //评级音效

        public const string Effect_DanceWin = "dance_win";  //成功音效
        public const string Effect_DanceLose = "dance_lose";  //失败音效

        public const string Effect_DancePanel = "show_dance_panel";//弹出面板

        public const string Effect_Like = "like";  //点赞音效


        //聚气舞台太鼓达人-红鼓
        public const string Effect_Taiko_Red = "taiko_red";
        /// <summary>
        /// RoomDanceTaiko mode preloads this key together with the red drum key. The GALSAVAN keys
        /// below are preloaded as a set of six for GALSAVAN mode.
        /// </summary>
        public const string Effect_Taiko_Blue = "taiko_blue";

        //GALSAVAN_CrazyVibration单点音效
        public const string Effect_GALSAVAN_Single_Normal = "galsavan_single_normal";

        //GALSAVAN_CrazyVibration绿点音效
        public const string Effect_GALSAVAN_Single_Critical = "galsavan_single_crit";

        //GALSAVAN_CrazyVibration滑条单点音效
        public const string Effect_GALSAVAN_Slider_Normal = "galsavan_slider_normal";

        //GALSAVAN_CrazyVibration滑条绿点音效
        public const string Effect_GALSAVAN_Slider_Critical = "galsavan_slider_crit";

        //GALSAVAN_CrazyVibration长点按音效
        public const string Effect_GALSAVAN_Long_Normal = "galsavan_long_normal";

        //GALSAVAN_CrazyVibration长点按到击中音效
        public const string Effect_GALSAVAN_Long_Critical = "galsavan_long_crit";
    }
}
