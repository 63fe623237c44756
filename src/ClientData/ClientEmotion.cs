/*
 * Indexes facial-emotion config by animation name so characters can play matching expressions.
 * RegisterMessage calls InitData. InitData sorts the adult rows into boy, girl and shared maps,
 * builds CharacterEmotion objects with frame transitions, and then calls InitBabyEmotion, which
 * groups baby rows by sex and sorts them by begin frame. Adult lookups check the map for the given
 * sex and fall back to the shared map. Baby lookups use only the map for the given sex.
 */
using System;
using System.Collections.Generic;
using Dance;

namespace ClientData
{
    public class ClientEmotion : JallaRa.Network.Utility.CSingleton<ClientEmotion>, IClentDataProcesser
    {
        /// <summary>
        /// Each key is an animation name and each value lists its emotions in config order. Rows
        /// with f_sex 0 go to the boy map, 1 to the girl map, and any other value to the shared
        /// map.
        /// </summary>
        Dictionary<string, List<CharacterEmotion>> dicBoyEmotion = new Dictionary<string, List<CharacterEmotion>>();
        Dictionary<string, List<CharacterEmotion>> dicGirlEmotion = new Dictionary<string, List<CharacterEmotion>>();
        Dictionary<string, List<CharacterEmotion>> dicBothEmotion = new Dictionary<string, List<CharacterEmotion>>();
        /// <summary>
        /// The baby maps are filled only for rows whose f_Sex equals Boy or Girl; rows with any
        /// other value are not stored.
        /// </summary>
        Dictionary<string, List<Item_t_baby_anim_emotion>> dicBabyBoy = new Dictionary<string, List<Item_t_baby_anim_emotion>>();
        Dictionary<string, List<Item_t_baby_anim_emotion>> dicBabyGirl = new Dictionary<string, List<Item_t_baby_anim_emotion>>();
        public void RegisterMessage()
        {
            InitData();
        }

        public void RemoveMessage()
        {
        }

        public void ClearData()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// A sex other than Boy or Girl checks only the shared map.
        /// </summary>
        public bool IsUseEmotion(Sex_Type sex, string animName)
        {
            if (sex == Sex_Type.Boy)
            {
                if (dicBoyEmotion.ContainsKey(animName))
                    return true;
            }
            else if (sex == Sex_Type.Girl)
            {
                if (dicGirlEmotion.ContainsKey(animName))
                    return true;
            }
            if (dicBothEmotion.ContainsKey(animName))
                return true;
            return false;
        }

        /// <summary>
        /// The sex-specific list wins outright and is never merged with the shared one. The result
        /// is null when neither map has the name. The stored list itself is returned, so changing
        /// it changes the cache.
        /// </summary>
        public List<CharacterEmotion> GetEmotion(Sex_Type sex, string animName)
        {
            List<CharacterEmotion> emotionList = null;
            if (sex == Sex_Type.Boy)
            {
                if (dicBoyEmotion.ContainsKey(animName))
                    emotionList = dicBoyEmotion[animName];
            }
            else if (sex == Sex_Type.Girl)
            {
                if (dicGirlEmotion.ContainsKey(animName))
                    emotionList = dicGirlEmotion[animName];
            }
            if (emotionList == null && dicBothEmotion.ContainsKey(animName))
                emotionList = dicBothEmotion[animName];

            return emotionList;
        }

        private void InitData()
        {
            // Only the three adult maps are cleared here. InitBabyEmotion adds to the baby maps
            // without clearing them.
            dicBoyEmotion.Clear();
            dicGirlEmotion.Clear();
            dicBothEmotion.Clear();
            // The values are copied into a list so the loop can index them. The order follows the
            // dictionary's enumeration.
            List<Item_t_anim_emotion> configs = new List<Item_t_anim_emotion>(Config_t_anim_emotion.Singleton.configDic.Values);
            Item_t_anim_emotion emotionConfig = null;
            Item_t_anim_emotion_frame emotionFrameConfig = null;
            Dictionary<string, List<CharacterEmotion>> dicEmotion = null;
            char[] split = new char[] { '|' };
            UInt32 parseResult = 0;
            for (int i = 0, count = configs.Count; i < count; ++i)
            {
                emotionConfig = configs[i];
                if (emotionConfig.f_sex == 0)
                    dicEmotion = dicBoyEmotion;
                else if (emotionConfig.f_sex == 1)
                    dicEmotion = dicGirlEmotion;
                else
                    dicEmotion = dicBothEmotion;
                if (!dicEmotion.ContainsKey(emotionConfig.f_anim_name))
                    dicEmotion.Add(emotionConfig.f_anim_name, new List<CharacterEmotion>());

                CharacterEmotion characterEmotion = null;
                // The config emotion id is shifted down by one, so 1 becomes 0. The blink and stay
                // flags are true only when the config value is exactly 1.
                characterEmotion = new CharacterEmotion(emotionConfig.f_emotion_id - 1, emotionConfig.f_blink == 1, emotionConfig.f_stay == 1, emotionConfig.f_stay_value);
                // Transitions are built only for emotions that do not stay. A staying emotion
                // keeps f_stay_value instead.
                if (emotionConfig.f_stay == 0)
                {
                    // f_frame_id holds frame-config ids separated by '|', so "3|7" adds the
                    // transitions from frame rows 3 and 7. A segment that fails to parse, or that
                    // has no frame row, is skipped without notice.
                    string[] frameIds = emotionConfig.f_frame_id.Split(split);
                    for (int j = 0, length = frameIds.Length; j < length; ++j)
                    {
                        if (UInt32.TryParse(frameIds[j], out parseResult))
                        {
                            emotionFrameConfig = Config_t_anim_emotion_frame.Singleton.GetConfig(parseResult);
                            if (emotionFrameConfig != null)
                                characterEmotion.AddEmotionTransit(new CharacterEmotionTransition(emotionFrameConfig.f_begin_frame, emotionFrameConfig.f_end_frame, emotionFrameConfig.f_begin_value, emotionFrameConfig.f_end_value));
                        }
                    }
                    // Transitions are added in string order and then sorted once, after all of
                    // them have been added.
                    characterEmotion.SortEmotionTransit();
                }
                dicEmotion[emotionConfig.f_anim_name].Add(characterEmotion);
            }

            InitBabyEmotion();
        }

        public void InitBabyEmotion()
        {
            // If the array is null, the method returns early and the baby maps stay as they are.
            Item_t_baby_anim_emotion[] configs = Config_t_baby_anim_emotion.Singleton.Array;
            if (configs == null)
                return;

            for (int i = 0; i < configs.Length; ++i)
            {
                if (configs[i].f_Sex == (int)Sex_Type.Boy)
                {
                    if (!dicBabyBoy.ContainsKey(configs[i].f_AnimName))
                        dicBabyBoy[configs[i].f_AnimName] = new List<Item_t_baby_anim_emotion>();
                    dicBabyBoy[configs[i].f_AnimName].Add(configs[i]);
                }
                else if (configs[i].f_Sex == (int)Sex_Type.Girl)
                {
                    if (!dicBabyGirl.ContainsKey(configs[i].f_AnimName))
                        dicBabyGirl[configs[i].f_AnimName] = new List<Item_t_baby_anim_emotion>();
                    dicBabyGirl[configs[i].f_AnimName].Add(configs[i]);
                }
            }
            // Each list is sorted by begin frame, so begin frames 30 and 10 end up in the order
            // 10, 30.
            BabyEmotionConfigComparer babyEmotionConfigComparer = new BabyEmotionConfigComparer();
            foreach (KeyValuePair<string, List<Item_t_baby_anim_emotion>> kvp in dicBabyBoy)
            {
                kvp.Value.Sort(babyEmotionConfigComparer);
            }
            foreach (KeyValuePair<string, List<Item_t_baby_anim_emotion>> kvp in dicBabyGirl)
            {
                kvp.Value.Sort(babyEmotionConfigComparer);
            }
        }

        /// <summary>
        /// Returns null for an unknown name or for a sex other than Boy or Girl. As with
        /// GetEmotion, the cached list itself is returned.
        /// </summary>
        public List<Item_t_baby_anim_emotion> GetBabyEmotion(Sex_Type sex, string animName)
        {
            List<Item_t_baby_anim_emotion> emotionList = null;
            if (sex == Sex_Type.Boy)
            {
                if (dicBabyBoy.ContainsKey(animName))
                {
                    emotionList = dicBabyBoy[animName];
                }
            }
            else if (sex == Sex_Type.Girl)
            {
                if (dicBabyGirl.ContainsKey(animName))
                {
                    emotionList = dicBabyGirl[animName];
                }
            }

            return emotionList;
        }

        public bool HasBabyEmotion(Sex_Type sex, string animName)
        {
            if (sex == Sex_Type.Boy)
            {
                if (dicBabyBoy.ContainsKey(animName))
                    return true;
            }
            else if (sex == Sex_Type.Girl)
            {
                if (dicBabyGirl.ContainsKey(animName))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Orders baby rows only by ascending f_BeginFrame. Rows with equal begin frames compare as
    /// equal, and List.Sort may leave them in either order.
    /// </summary>
    public sealed class BabyEmotionConfigComparer : IComparer<Item_t_baby_anim_emotion>
    {
        public int Compare(Item_t_baby_anim_emotion a, Item_t_baby_anim_emotion b)
        {
            return a.f_BeginFrame.CompareTo(b.f_BeginFrame);
        }
    }
}
