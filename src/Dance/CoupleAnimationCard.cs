/*
 * Builds a couple animation card from its id by reading the item and animation card configs and
 * logging an error for either missing entry. It takes the card and animation types from the card
 * config. For Couple cards it registers male and female animation assets for the asker, and also
 * for the receiver when two players are configured.
 */
using Common;

namespace Dance
{
    /// <summary>
    /// 双人动作卡片
    /// </summary>
    public class CoupleAnimationCard : AnimationCard
    {
        /// <summary>
        /// The card's f_animation fills the placeholder, so "hug" gives "hug_01" for the asker and
        /// "hug_02" for the receiver.
        /// </summary>
        private string animationNameFormat1 = "{0}_01"; //从指定格式获取动作
        private string animationNameFormat2 = "{0}_02"; //从指定格式获取动作

        public CoupleAnimationCard(uint _cardId)
        {
            cardId = _cardId;
            itemConfig = Config_t_item.Singleton.GetConfig(cardId);
            if (itemConfig == null)
            {
                UnityEngine.Debug.LogError("获取道具配置失败. Item_t_item id:" + cardId);
            }

            cardConfig = Config_t_animation_card.Singleton.GetConfig(cardId);
            if (cardConfig == null)
            {
                UnityEngine.Debug.LogError("获取卡片配置失败. Item_t_animation_card id:" + cardId);
            }

            type = (eAnimationCardType)(cardConfig.f_type);
            animType = (eCardAnimType)(cardConfig.f_anim_type);

            //装配动作资源
            if (type == eAnimationCardType.Couple)
            {
                //请求者动作资源
                animName_askerBegin = string.Format(animationNameFormat1, cardConfig.f_animation);
                askerMaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_askerBegin, false));
                askerFemaleAnimAssets.Add(animName_askerBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_askerBegin, false));

                //响应者动作资源
                if (cardConfig.f_player_count == 2)
                {
                    // Set only when f_player_count is exactly 2; otherwise the receiver name and
                    // receiver asset collections are left untouched.
                    animName_receiveBegin = string.Format(animationNameFormat2, cardConfig.f_animation);
                    receiveMaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Male, animName_receiveBegin, false));
                    receiveFemaleAnimAssets.Add(animName_receiveBegin, new AnimAssetItem(AnimAssetHelp.SubFolder_Female, animName_receiveBegin, false));
                }
            }
        }
    }
}
