/*
 * Builds, from one item id, the animation clip names a card uses and the clip assets for its
 * asking and receiving sides, split by male and female, then loads them and attaches them to
 * characters. The constructor reads two config tables and fills the name fields and four clip
 * dictionaries. What it fills depends on the card's type, its animation type and its player count.
 * LoadAnimation starts every clip load plus up to two prop models and counts completions in
 * loadAnimclipHandle until the stored callback runs. AddClips then copies one dictionary's clips
 * onto a Player, chosen by sex and role, and Destroy releases every asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NewPlayer;
using Common;
using JallaRa.Network.Utility;

namespace Dance
{
    /// <summary>
    /// 动画卡牌
    /// </summary>
    public class AnimationCard
    {
        // Base
        protected Item_t_item itemConfig;
        /// <summary>
        /// Row of the animation-card table for the same id as itemConfig; type, animation type,
        /// player count, base clip name and prop names are all read from it.
        /// </summary>
        protected Item_t_animation_card cardConfig;
        protected uint cardId;

        /// <summary>
        /// Both enums are cast directly from config ints in the constructor, so an int with no
        /// matching member still gets stored here.
        /// </summary>
        protected eAnimationCardType type;
        protected eCardAnimType animType;

        /// <summary>
        /// Clip names built as cardConfig.f_animation plus a suffix; any name the card's branch
        /// does not build stays null.
        /// </summary>
        protected string animName_askerBegin;
        protected string animName_askerIdle;
        protected string animName_askerMove;
        protected string animName_askerEnd;
        protected string animName_receiveBegin;
        protected string animName_receiveIdle;
        protected string animName_receiveMove;
        protected string animName_receiveEnd;


        // 动画文件
        protected Dictionary<string, AnimAssetItem> askerMaleAnimAssets = new Dictionary<string, AnimAssetItem>();
        /// <summary>
        /// One dictionary per role and sex, each keyed by clip name. A side's male and female
        /// dictionaries hold the same keys, but each asset is loaded from its own sex subfolder.
        /// </summary>
        protected Dictionary<string, AnimAssetItem> askerFemaleAnimAssets = new Dictionary<string, AnimAssetItem>();
        protected Dictionary<string, AnimAssetItem> receiveMaleAnimAssets = new Dictionary<string, AnimAssetItem>();
        protected Dictionary<string, AnimAssetItem> receiveFemaleAnimAssets = new Dictionary<string, AnimAssetItem>();

        /// <summary>
        /// Becomes true when the last load reports back, or at once when there is nothing to load;
        /// while true, LoadAnimation only runs the callback.
        /// </summary>
        protected bool isAnimLoaded = false;   // 动画是否加载
        
		// 道具文件
        public ModelAssetItem cardItemAsset1;
        /// <summary>
        /// Prop models, created by LoadAnimation only when f_load_item or f_load_item_passive is
        /// non-empty; null before that and after Destroy.
        /// </summary>
        public ModelAssetItem cardItemAsset2;

        /// <summary>
        /// totalAnimClipCount is how many completions LoadAnimation waits for, and
        /// loadAnimClipCount counts the ones received so far; the callback runs when they become
        /// equal.
        /// </summary>
        private int totalAnimClipCount;
        private int loadAnimClipCount;

        /// <summary>
        /// Only the callback from the latest LoadAnimation call is kept; loadAnimclipHandle invokes
        /// it.
        /// </summary>
        private Action loadAnimationCallback;
 
        // 双人飞行卡牌
        public static uint DoubleFlightCardID = 4000;

        #region Life Cycle

        /// <summary>
        /// Leaves cardId at zero, both configs null and all four dictionaries empty from their
        /// initializers.
        /// </summary>
        public AnimationCard()
        {
        }

        /// <summary>
        /// Both config tables are looked up with the same id. A missing row is logged with the id,
        /// and construction goes on.
        /// </summary>
        public AnimationCard(uint _cardId)
        {
            this.cardId = _cardId;

            this.itemConfig = Config_t_item.Singleton.GetConfig(this.cardId);
            if (itemConfig == null)
            {
                Debug.LogError("获取道具配置失败. Item_t_item id:" + cardId);
            }

            this.cardConfig = Config_t_animation_card.Singleton.GetConfig(this.cardId);
            if (cardConfig == null)
            {
                Debug.LogError("获取卡片配置失败. Item_t_animation_card id:" + cardId);
            }

            // A card whose f_animation is in this list gets no clip names and no clip assets; the
            // list holds only the fishing idle name.
            List<string> ignoreList = new List<string>();
            ignoreList.Add(AnimationDefine.Fishing_Idle);

            bool isIgnoreAnim = ignoreList.Contains(cardConfig.f_animation);

            // 卡牌分类
            type = (eAnimationCardType)cardConfig.f_type;
            // The clip set depends on these two values. Only Action, Couple, HotSpring and
            // LoversAnim cards get clips; any other type leaves every dictionary empty.
            animType = (eCardAnimType)cardConfig.f_anim_type;

            if (!isIgnoreAnim)
            {
                // 加载各类卡牌动画文件路径
                if (type == eAnimationCardType.Action ||
                  type == eAnimationCardType.Couple ||
                  type == eAnimationCardType.HotSpring ||
                  type == eAnimationCardType.LoversAnim)
                {
                    // Movable cards load four clips per side: begin, end, idle and move. Stay
                    // cards (except LoversAnim) skip move. Everything else gets a single clip per
                    // side.
                    if (animType == eCardAnimType.Movable)
                    {
                        // 移动型双人动画
                        // 请求方开始动画
                        animName_askerBegin = (cardConfig.f_animation + "_qishi_01");
                        // Example: with f_animation "hug" the key is "hug_qishi_01", loaded once
                        // from the male folder and once from the female folder. Dictionary.Add
                        // would throw on a repeated key, but every suffix within a branch is
                        // different.
                        askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                        askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));

                        // 请求方结束动画
                        animName_askerEnd = (cardConfig.f_animation + "_jieshu_01");
                        askerMaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerEnd, false));
                        askerFemaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerEnd, false));

                        // 请求方动作
                        animName_askerIdle = (cardConfig.f_animation + "_daiji_01");
                        askerMaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerIdle, false));
                        askerFemaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerIdle, false));

                        // 请求方移动动作
                        animName_askerMove = (cardConfig.f_animation + "_zoulu_01");
                        askerMaleAnimAssets.Add(animName_askerMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerMove, false));
                        askerFemaleAnimAssets.Add(animName_askerMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerMove, false));

                        // Suffix 01 belongs to the asker and 02 to the receiver. The receiver
                        // dictionaries are filled only when f_player_count is exactly 2, so a
                        // two-player Movable card ends up with 4 names x 2 sexes x 2 sides = 16
                        // assets.
                        if (cardConfig.f_player_count == 2)
                        {
                            // 被请求方开始
                            animName_receiveBegin = (cardConfig.f_animation + "_qishi_02");
                            receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveBegin, false));
                            receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveBegin, false));

                            // 被请求方结束动画
                            animName_receiveEnd = (cardConfig.f_animation + "_jieshu_02");
                            receiveMaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveEnd, false));
                            receiveFemaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveEnd, false));

                            // 被请求方动作
                            animName_receiveIdle = (cardConfig.f_animation + "_daiji_02");
                            receiveMaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveIdle, false));
                            receiveFemaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveIdle, false));

                            // 被请求方移动动作
                            animName_receiveMove = (cardConfig.f_animation + "_zoulu_02");
                            receiveMaleAnimAssets.Add(animName_receiveMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveMove, false));
                            receiveFemaleAnimAssets.Add(animName_receiveMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveMove, false));
                        }
                    }
                    else if (animType == eCardAnimType.Stay && cardConfig.f_type != (int)eAnimationCardType.LoversAnim)
                    {
                        // 固定型双人动画
                        // 请求方开始动画
                        animName_askerBegin = (cardConfig.f_animation + "_qishi_01");
                        // A Stay card builds begin, end and idle but no move clip, so
                        // AnimName_AskerMove and AnimName_ReceiveMove stay null. A LoversAnim card
                        // with Stay does not enter this branch and falls through to the
                        // single-clip case.
                        askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                        askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));

                        // 请求方结束动画
                        animName_askerEnd = (cardConfig.f_animation + "_jieshu_01");
                        askerMaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerEnd, false));
                        askerFemaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerEnd, false));

                        // 请求方动作
                        animName_askerIdle = (cardConfig.f_animation + "_daiji_01");
                        askerMaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerIdle, false));
                        askerFemaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerIdle, false));

                        // Example: a two-player Stay card has 3 names x 2 sexes x 2 sides = 12
                        // assets, while a one-player card has only the asker's 6.
                        if (cardConfig.f_player_count == 2)
                        {
                            // 被请求方开始
                            animName_receiveBegin = (cardConfig.f_animation + "_qishi_02");
                            receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveBegin, false));
                            receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveBegin, false));

                            // 被请求方结束动画
                            animName_receiveEnd = (cardConfig.f_animation + "_jieshu_02");
                            receiveMaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveEnd, false));
                            receiveFemaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveEnd, false));

                            // 被请求方动作
                            animName_receiveIdle = (cardConfig.f_animation + "_daiji_02");
                            receiveMaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveIdle, false));
                            receiveFemaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveIdle, false));
                        }
                    }
                    else
                    {
                        // 单人动画
                        // 请求方开始动画
                        animName_askerBegin = (cardConfig.f_animation + "_01");
                        // Used for any animType other than Movable or Stay, and for LoversAnim
                        // with Stay. The one clip is stored as the begin name, e.g. f_animation
                        // "wave" gives "wave_01", and "wave_02" for the receiver.
                        askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                        askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));

                        if (cardConfig.f_player_count == 2)
                        {
                            animName_receiveBegin = (cardConfig.f_animation + "_02");
                            receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveBegin, false));
                            receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveBegin, false));
                        }
                    }
                }
            }
        }


        #endregion

        #region  Load / Destroy

        /// <summary>
        /// Starts loading every clip asset and the optional prop models, then runs callback once
        /// all of them have reported back. Once loading has finished, a later call runs the
        /// callback straight away without loading again.
        /// </summary>
        public void LoadAnimation(Action callback)
        {
            // Stored in a field because the completion handler, not this method, decides when to
            // call it.
            loadAnimationCallback = callback;

            if (!isAnimLoaded)
            {
                // Worked count: a two-player Stay card with f_load_item set has 3+3+3+3 = 12 clips
                // plus 1 prop, so it waits for 13 completions.
                totalAnimClipCount = askerMaleAnimAssets.Count + askerFemaleAnimAssets.Count + receiveMaleAnimAssets.Count + receiveFemaleAnimAssets.Count;
                if (!string.IsNullOrEmpty(cardConfig.f_load_item))
                {
                    totalAnimClipCount++;
                }

                if (!string.IsNullOrEmpty(cardConfig.f_load_item_passive))
                {
                    totalAnimClipCount++;
                }

                // Reset before any Load call, so that completions from this round count from zero.
                loadAnimClipCount = 0;

                if (totalAnimClipCount > 0)
                {
                    // 加载请求方男性动作文件
                    var enumerator_am = askerMaleAnimAssets.GetEnumerator();
                    while (enumerator_am.MoveNext())
                    {
                        // Every asset gets the same handler, which only counts completions and
                        // ignores which asset finished.
                        enumerator_am.Current.Value.Load(loadAnimclipHandle);
                    }

                    // 加载请求方女性动作文件
                    var enumerator_af = askerFemaleAnimAssets.GetEnumerator();
                    while (enumerator_af.MoveNext())
                    {
                        enumerator_af.Current.Value.Load(loadAnimclipHandle);
                    }

                    // 加载被请求方男性共享动作文件
                    var enumerator_rm = receiveMaleAnimAssets.GetEnumerator();
                    while (enumerator_rm.MoveNext())
                    {
                        enumerator_rm.Current.Value.Load(loadAnimclipHandle);
                    }

                    // 加载被请求方女性共享动作文件
                    var enumerator_rf = receiveFemaleAnimAssets.GetEnumerator();
                    while (enumerator_rf.MoveNext())
                    {
                        enumerator_rf.Current.Value.Load(loadAnimclipHandle);
                    }

                    if (!string.IsNullOrEmpty(cardConfig.f_load_item))
                    {
                        // The prop model is created here from the other-models subfolder and
                        // published through the public field; it counts toward the total like a
                        // clip.
                        cardItemAsset1 = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, cardConfig.f_load_item);
                        cardItemAsset1.Load(loadAnimclipHandle);
                    }

                    if (!string.IsNullOrEmpty(cardConfig.f_load_item_passive))
                    {
                        cardItemAsset2 = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, cardConfig.f_load_item_passive);
                        cardItemAsset2.Load(loadAnimclipHandle);
                    }
                }
                else
                {
                    // Nothing to load, such as an ignored or unsupported card with no props: mark
                    // as loaded and run the callback synchronously.
                    isAnimLoaded = true;
                    if (loadAnimationCallback != null)
                    {
                        loadAnimationCallback();
                    }
                }
            }
            else
            {
                // Already loaded, so nothing is loaded again and the callback runs right away.
                if (loadAnimationCallback != null)
                {
                    loadAnimationCallback.Invoke();
                }
            }
        }

        /// <summary>
        /// Counts one finished load. The test is equality, so the callback runs once, on the final
        /// completion, e.g. the 13th of 13.
        /// </summary>
        private void loadAnimclipHandle()
        {
            loadAnimClipCount++;

            if (loadAnimClipCount == totalAnimClipCount)
            {
                isAnimLoaded = true;

                if (loadAnimationCallback != null)
                {
                    loadAnimationCallback();
                }
            }
        }

        #endregion

        #region Property and Field

        public uint CardID
        {
            get
            {
                return cardId;
            }
        }

        /// <summary>
        /// Item id from the card config's f_item field, which can differ from CardID; it reads
        /// cardConfig, so it needs a card built with an id.
        /// </summary>
        public uint EquipID
        {
            get
            {
                return cardConfig.f_item;
            }
        }

        public Item_t_animation_card CardConfig
        {
            get
            {
                return cardConfig;
            }
        }

        // 卡牌类型
        public eAnimationCardType CardType
        {
            get
            {
                return type;
            }
        }

        public eCardAnimType AnimType
        {
            get
            {
                return animType;
            }
        }

        public int AnimPlayerCount
        {
            get
            {
                return cardConfig.f_player_count;
            }
        }

        /// <summary>
        /// True only when f_player_count is exactly 2, the same test that decides whether the
        /// receiver clips were built.
        /// </summary>
        public bool IsDoubleAnim
        {
            get
            {
                return (cardConfig.f_player_count == 2);
            }
        }

        public uint AkserGender
        {
            get
            {
                return cardConfig.f_ask_gender;
            }
        }

        public uint ReceiveGender
        {
            get
            {
                return cardConfig.f_receive_gender;
            }
        }

        /// <summary>
        /// Set for every supported card that is not ignored: "_qishi_01" for Movable and Stay
        /// cards, "_01" for the single-clip case.
        /// </summary>
        public string AnimName_AskerBegin
        {
            get
            {
                return animName_askerBegin;
            }
        }

        /// <summary>
        /// Null unless the card took the Movable branch or the non-LoversAnim Stay branch.
        /// </summary>
        public string AnimName_AskerEnd
        {
            get
            {
                return animName_askerEnd;
            }
        }


        public string AnimName_AskerIdle
        {
            get
            {
                return animName_askerIdle;
            }
        }

        /// <summary>
        /// Non-null only for Movable cards.
        /// </summary>
        public string AnimName_AskerMove
        {
            get
            {
                return animName_askerMove;
            }
        }

        /// <summary>
        /// Non-null only when f_player_count is 2, using suffix "_qishi_02" or "_02".
        /// </summary>
        public string AnimName_ReceiveBegin
        {
            get
            {
                return animName_receiveBegin;
            }
        }

        public string AnimName_ReceiveEnd
        {
            get
            {
                return animName_receiveEnd;
            }
        }

        public string AnimName_ReceiveIdle
        {
            get
            {
                return animName_receiveIdle;
            }
        }

        public string AnimName_ReceiveMove
        {
            get
            {
                return animName_receiveMove;
            }
        }

        #endregion



        #region Client Function - Character

        /// <summary>
        /// 添加动作切片到角色
        /// </summary>
        /// <param name="character">Character.</param>
        public void AddClips(Player character, bool isAkser)
        {
            // Sex Boy selects the male dictionaries; every other PlayerSex value takes the female
            // branch.
            if (character.PlayerSex == ClientData.Sex_Type.Boy)
            {
                // 男性角色
                if (isAkser)
                {
                    // 邀请者，需要加载的动画文件
                    var enumerator_am = askerMaleAnimAssets.GetEnumerator();
                    while (enumerator_am.MoveNext())
                    {
                        // A clip is added only if the character has none under that name yet, so
                        // repeated calls add nothing and an existing clip of the same name is
                        // kept.
                        AnimationClip ac = character.CharacterAim.GetClip(enumerator_am.Current.Key);
                        if (ac == null)
                        {
                            character.CharacterAim.AddClip(enumerator_am.Current.Value.AnimClip, enumerator_am.Current.Key);
                        }
                    }
                }
                else
                {
                    // 被邀请者，需要加载的动画文件
                    var enumerator_rm = receiveMaleAnimAssets.GetEnumerator();
                    while (enumerator_rm.MoveNext())
                    {
                        AnimationClip ac = character.CharacterAim.GetClip(enumerator_rm.Current.Key);
                        if (ac == null)
                        {
                            character.CharacterAim.AddClip(enumerator_rm.Current.Value.AnimClip, enumerator_rm.Current.Key);
                        }
                    }
                }
            }
            else
            {
                // 女性角色
                if (isAkser)
                {
                    // 邀请者，需要加载的动画文件
                    var enumerator_af = askerFemaleAnimAssets.GetEnumerator();
                    while (enumerator_af.MoveNext())
                    {
                        // Only the female asker branch checks for a null clip; such an entry is
                        // logged locally and sent through WebQueue as a log, then skipped.
                        if(enumerator_af.Current.Value.AnimClip==null)
                        {
                            Debug.LogError("AniClip is null name is: " + enumerator_af.Current.Key);
                            WebQueue.Singleton.Add("AniClip is null name is: " + enumerator_af.Current.Key,WebQueue.SendType.Log);
                        }
                        else
                        {
                            AnimationClip ac = character.CharacterAim.GetClip(enumerator_af.Current.Key);
                            if (ac == null)
                            {
                                character.CharacterAim.AddClip(enumerator_af.Current.Value.AnimClip, enumerator_af.Current.Key);
                            }
                        }
                    }
                }
                else
                {
                    // 被邀请者，需要加载的动画文件
                    var enumerator_rf = receiveFemaleAnimAssets.GetEnumerator();
                    while (enumerator_rf.MoveNext())
                    {
                        AnimationClip ac = character.CharacterAim.GetClip(enumerator_rf.Current.Key);
                        if (ac == null)
                        {
                            character.CharacterAim.AddClip(enumerator_rf.Current.Value.AnimClip, enumerator_rf.Current.Key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases each clip asset in all four dictionaries and both prop models.
        /// </summary>
        public void Destroy()
        {
            // 动画文件
            var enumerator_am = askerMaleAnimAssets.GetEnumerator();
            while (enumerator_am.MoveNext())
            {
                enumerator_am.Current.Value.Destroy();
            }
            // The asker dictionaries are emptied after their assets are destroyed.
            askerMaleAnimAssets.Clear();

            var enumerator_af = askerFemaleAnimAssets.GetEnumerator();
            while (enumerator_af.MoveNext())
            {
                enumerator_af.Current.Value.Destroy();
            }
            askerFemaleAnimAssets.Clear();

            var enumerator_rm = receiveMaleAnimAssets.GetEnumerator();
            while (enumerator_rm.MoveNext())
            {
                enumerator_rm.Current.Value.Destroy();
            }

            var enumerator_rf = receiveFemaleAnimAssets.GetEnumerator();
            while (enumerator_rf.MoveNext())
            {
                enumerator_rf.Current.Value.Destroy();
            }

            // The prop fields are set to null after Destroy, so a second Destroy call skips them.
            if (cardItemAsset1 != null)
            {
                cardItemAsset1.Destroy();
                cardItemAsset1 = null;
            }

            if (cardItemAsset2 != null)
            {
                cardItemAsset2.Destroy();
                cardItemAsset2 = null;
            }
        }

        #endregion

    }
}
