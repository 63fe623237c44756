/*
 * A single item cell in the match reward preview. Show loads the item's icon from its config
 * entry. A click works out which item the cell stands for by parsing the cell GameObject's name as
 * an index into the preview list for the player's sex, then opens the item info window for that
 * item. The preview window sets these names, so the index must match the order in which cells were
 * created.
 */
using UnityEngine;
using ClientData;
using Common;
using System.Collections.Generic;
using JallaRa;
using Common.Messenger;
using System;

namespace Modules.UI
{
    public class UI_Cell_RewardPerview : MonoBehaviour
    {
        [SerializeField]
        UITexture rewardIcon;
        [SerializeField]
        GameObject reward;
        UI_Match_RewardPreviewWnd reward_pre_wnd;
        MainImageAssetItem iconAsset;
        ClientItemData m_ItemData;
        uint itemid;
        bool isBoy;
        bool isGirl;
        List<uint> reward_items_id;
        void Awake()
        {
            UIEventListener.Get(reward).onClick = OnClickReward;
        }
        public void Show(uint id, UI_Match_RewardPreviewWnd wnd)
        {
            reward_pre_wnd = wnd;
            // The icon name comes from the item config entry for this id.
            string icon_texture_name = Config_t_item.Singleton.GetConfig(id).f_IconName;
            iconAsset = new MainImageAssetItem("ItemIcon/", icon_texture_name);
            // The texture is set when the load completes, and OnDestroy destroys the asset and
            // clears the texture.
            iconAsset.Load(() => { rewardIcon.mainTexture = iconAsset.TexObject; });
        }
        void OnDestroy()
        {
            if (null != iconAsset)
            {
                iconAsset.Destroy();
                iconAsset = null;
                rewardIcon.mainTexture = null;
            }
        }

        void OnClickReward(GameObject go)
        {
            isBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            isGirl = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Girl;
            // Both lists come from config row 1; the male list is used for boys and the female
            // list for girls.
            if (isBoy)
            {
                reward_items_id = Config_t_match_reward_pre.Singleton.GetConfig(1).RewardPreviewM;
            }
            if (isGirl)
            {
                reward_items_id = Config_t_match_reward_pre.Singleton.GetConfig(1).RewardPreviewF;
            }
            // The preview window names each cell by its index, so a cell named "2" picks
            // reward_items_id[2].
            for (int i = 0; i < reward_items_id.Count; i++)
            {
                if (i == Convert.ToInt32(go.name))
                {
                    itemid = reward_items_id[i];
                }
            }

            // Builds item data for the chosen id and shows it in the item info window.
            ClientItemData item = ClientItemData.CreateItem(itemid);
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, item);
        }
    }
}
