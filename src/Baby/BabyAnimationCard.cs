/*
 * Turns an animation card into sets of named animation clip assets for a baby or child, then
 * attaches them to a Baby's animation component. The id constructor reads the item and card
 * configs. From the card type and animation type it derives clip names from the configured base
 * animation name and registers each one under a subfolder chosen by sex. The name constructor
 * registers a single clip from a fixed subfolder and reads no config. AddClips later picks the
 * male or female receive set and adds any clips the animation component does not yet have.
 */
using UnityEngine;
using Common;

namespace Baby
{
    /// <summary>
    /// Fills four collections inherited from Dance.AnimationCard, keyed by clip name. The receive
    /// sets hold clips for the baby or child itself. The asker sets are filled only for two-player
    /// cards and hold clips for the adult partner. Only the receive sets are read by AddClips.
    /// </summary>
    public class BabyAnimationCard : Dance.AnimationCard
    {


        /// <summary>
        /// Every key is a clip name built from one base name plus fixed suffixes, and AddClips
        /// reuses that key as the clip's name on the animation component. Card types other than
        /// Baby and Child, and animation types other than Once, Stay and Movable, leave all
        /// collections empty.
        /// </summary>
        public BabyAnimationCard(uint _cardId)
        {
            cardId = _cardId;
            // Both lookups use the same id, and a missing config is only logged before execution
            // continues.
            itemConfig = Config_t_item.Singleton.GetConfig(cardId);
            if (itemConfig == null)
            {
                Debug.LogError("获取道具配置失败. Item_t_item id:" + cardId.ToString());
            }
            cardConfig = Config_t_animation_card.Singleton.GetConfig(cardId);
            if (cardConfig == null)
            {
                Debug.LogError("获取卡片配置失败. Item_t_animation_card id:" + cardId.ToString());
            }
            // Both values are integer config fields cast to the Dance enums, and together they
            // select which branch below fills the collections.
            type = (Dance.eAnimationCardType)cardConfig.f_type;
            animType = (Dance.eCardAnimType)cardConfig.f_anim_type;
            if (type == Dance.eAnimationCardType.Baby || type == Dance.eAnimationCardType.Child)
            {
                // Once cards use the configured animation name unchanged as a single clip, with no
                // begin, end or idle split.
                if (animType == Dance.eCardAnimType.Once)
                {
                    // Child cards get a boy copy and a girl copy of each clip under the same key,
                    // taken from two subfolders; AddClips chooses between them by the baby's sex.
                    if (type == Dance.eAnimationCardType.Child)
                    {                        
                        animName_receiveBegin = cardConfig.f_animation;
                        receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveBegin, false));
                        receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveBegin, false));
                        // An f_OtherAction of 1 adds a variant named with "_gai" appended, so a
                        // base name "wave" also registers "wave_gai". Any other value adds no
                        // variant.
                        if (cardConfig.f_OtherAction == 1)
                        {
                            string otherName = animName_receiveBegin + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                        }
                    }
                    else
                    {
                        // Baby cards load from a single subfolder and fill only the male receive
                        // set. AddClips reads the male set for every Baby card whatever the baby's
                        // sex, so no female set is needed.
                        animName_receiveBegin = cardConfig.f_animation;
                        receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveBegin, false));
                        if (cardConfig.f_OtherAction == 1)
                        {
                            string otherName = animName_receiveBegin + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                        }
                    }
                    // The asker clips reuse the exact names of the receive clips but come from the
                    // adult male and female subfolders, so partner and baby play clips with
                    // matching names.
                    if (cardConfig.f_player_count == 2) //需要佣兵配合
                    {
                        animName_askerBegin = cardConfig.f_animation;
                        askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                        askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));
                    }
                }
                else if (animType == Dance.eCardAnimType.Stay)
                {
                    if (type == Dance.eAnimationCardType.Child)
                    {
                        animName_receiveBegin = cardConfig.f_animation + "_qishi";
                        receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveBegin, false));
                        receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveBegin, false));
                        animName_receiveEnd = cardConfig.f_animation + "_jieshu";
                        receiveMaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveEnd, false));
                        receiveFemaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveEnd, false));
                        animName_receiveIdle = cardConfig.f_animation + "_daiji";
                        receiveMaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveIdle, false));
                        receiveFemaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveIdle, false));
                        // Variants are built from the suffixed names, so base "hug" yields
                        // "hug_qishi_gai", "hug_jieshu_gai" and "hug_daiji_gai". That makes six
                        // keys per sex in total.
                        if (cardConfig.f_OtherAction == 1)
                        {
                            string otherName = animName_receiveBegin + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                            otherName = animName_receiveEnd + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                            otherName = animName_receiveIdle + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                        }
                    }
                    else
                    {
                        // These are the same three names as in the child branch, but they go only
                        // into the male set and come from the Baby subfolder.
                        animName_receiveBegin = cardConfig.f_animation + "_qishi";
                        receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveBegin, false));
                        animName_receiveEnd = cardConfig.f_animation + "_jieshu";
                        receiveMaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveEnd, false));
                        animName_receiveIdle = cardConfig.f_animation + "_daiji";
                        receiveMaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveIdle, false));
                        if (cardConfig.f_OtherAction == 1)
                        {
                            string otherName = animName_receiveBegin + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                            otherName = animName_receiveEnd + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                            otherName = animName_receiveIdle + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                        }
                    }
                    // For Stay cards the asker gets begin, end and idle clips but no "_gai"
                    // variants, whatever f_OtherAction holds.
                    if (cardConfig.f_player_count == 2) //需要佣兵配合
                    {
                        animName_askerBegin = cardConfig.f_animation + "_qishi";
                        askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                        askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));
                        animName_askerEnd = cardConfig.f_animation + "_jieshu";
                        askerMaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerEnd, false));
                        askerFemaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerEnd, false));
                        animName_askerIdle = cardConfig.f_animation + "_daiji";
                        askerMaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerIdle, false));
                        askerFemaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerIdle, false));
                    }
                }
                else if (animType == Dance.eCardAnimType.Movable)
                {
                    if (type == Dance.eAnimationCardType.Child)
                    {
                        animName_receiveBegin = cardConfig.f_animation + "_qishi";
                        receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveBegin, false));
                        receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveBegin, false));
                        animName_receiveEnd = cardConfig.f_animation + "_jieshu";
                        receiveMaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveEnd, false));
                        receiveFemaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveEnd, false));
                        animName_receiveIdle = cardConfig.f_animation + "_daiji";
                        receiveMaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveIdle, false));
                        receiveFemaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveIdle, false));
                        animName_receiveMove = cardConfig.f_animation + "_zoulu";
                        receiveMaleAnimAssets.Add(animName_receiveMove, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, animName_receiveMove, false));
                        receiveFemaleAnimAssets.Add(animName_receiveMove, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, animName_receiveMove, false));
                        if (cardConfig.f_OtherAction == 1)
                        {
                            string otherName = animName_receiveBegin + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                            otherName = animName_receiveEnd + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                            otherName = animName_receiveIdle + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                            otherName = animName_receiveMove + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildBoy, otherName, false));
                            receiveFemaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildGirl, otherName, false));
                        }
                    }
                    else
                    {
                        // A movable Baby card registers four clips, or eight when f_OtherAction is
                        // 1, all in the male set.
                        animName_receiveBegin = cardConfig.f_animation + "_qishi";
                        receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveBegin, false));
                        animName_receiveEnd = cardConfig.f_animation + "_jieshu";
                        receiveMaleAnimAssets.Add(animName_receiveEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveEnd, false));
                        animName_receiveIdle = cardConfig.f_animation + "_daiji";
                        receiveMaleAnimAssets.Add(animName_receiveIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveIdle, false));
                        animName_receiveMove = cardConfig.f_animation + "_zoulu";
                        receiveMaleAnimAssets.Add(animName_receiveMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, animName_receiveMove, false));
                        if (cardConfig.f_OtherAction == 1)
                        {
                            string otherName = animName_receiveBegin + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                            otherName = animName_receiveEnd + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                            otherName = animName_receiveIdle + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                            otherName = animName_receiveMove + "_gai";
                            receiveMaleAnimAssets.Add(otherName, new AnimAssetItem(AnimAssetHelp.SubFolder_Baby, otherName, false));
                        }
                    }
                    // The asker set for Movable mirrors the four receive names, taken from the
                    // adult subfolders.
                    if (cardConfig.f_player_count == 2) //需要佣兵配合
                    {
                        animName_askerBegin = cardConfig.f_animation + "_qishi";
                        askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                        askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));
                        animName_askerEnd = cardConfig.f_animation + "_jieshu";
                        askerMaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerEnd, false));
                        askerFemaleAnimAssets.Add(animName_askerEnd, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerEnd, false));
                        animName_askerIdle = cardConfig.f_animation + "_daiji";
                        askerMaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerIdle, false));
                        askerFemaleAnimAssets.Add(animName_askerIdle, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerIdle, false));
                        animName_askerMove = cardConfig.f_animation + "_zoulu";
                        askerMaleAnimAssets.Add(animName_askerMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerMove, false));
                        askerFemaleAnimAssets.Add(animName_askerMove, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerMove, false));
                    }
                }
            }
        }

        //没有配置表中的道具名称标记不存在
        public BabyAnimationCard(string cardName)
        {
            // This constructor does no config lookup. The card is treated as a child Stay card,
            // but only animName_receiveBegin is set, and it holds cardName itself with no suffix.
            type = Dance.eAnimationCardType.Child;
            animType = Dance.eCardAnimType.Stay;
            // A new config object is created, so later reads of f_OtherAction and f_player_count
            // see 0 and 1: no variants and no partner. itemConfig is not set by this constructor.
            cardConfig = new Item_t_animation_card();
            cardConfig.f_OtherAction = 0;
            cardConfig.f_player_count = 1;
            animName_receiveBegin = cardName;
            // The same clip from the ClildPhoto subfolder goes into both sex sets, so a boy and a
            // girl receive the same clip.
            receiveMaleAnimAssets.Add(cardName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildPhoto, cardName, false));
            receiveFemaleAnimAssets.Add(cardName, new AnimAssetItem(AnimAssetHelp.SubFolder_ClildPhoto, cardName, false));
        }

        /// <summary>
        /// Adds this card's receive clips to baby.BabyAnim under their key names. A name already
        /// present on the animation component is skipped, so calling this again does not add a clip
        /// twice.
        /// </summary>
        public void AddClips(Baby baby)
        {
            // The male set is used for boys and for every Baby card, since Baby cards fill only
            // that set. Girls with any other card get the female set. Asker sets are never added
            // here.
            if (baby.BabySex == ClientData.Sex_Type.Boy || type == Dance.eAnimationCardType.Baby)
            {
                foreach (var kvp in receiveMaleAnimAssets)
                {
                    if (baby.BabyAnim.GetClip(kvp.Key) == null)
                    {
                        baby.BabyAnim.AddClip(kvp.Value.AnimClip, kvp.Key);
                    }
                }
            }
            else
            {
                foreach (var kvp in receiveFemaleAnimAssets)
                {
                    if (baby.BabyAnim.GetClip(kvp.Key) == null)
                    {
                        baby.BabyAnim.AddClip(kvp.Value.AnimClip, kvp.Key);
                    }
                }
            }
        }        
    }
}
