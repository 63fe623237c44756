/*
 * Renders one personal reward tier of the dance company war. It picks the male or female reward by
 * the player's sex and shows the item name with its count and the required score. The tier is
 * marked received when the company's CurPersonalReward is at least this tier's f_RewardID. The
 * item itself is drawn by a GoodsItemCtrl child that is created on the first call and reused
 * afterwards.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using JallaRa.Network.Utility;

public class UI_Cell_DanceCompany_Reward : UI_BaseWidget {
    [SerializeField]
    private UILabel labelScore;
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private GameObject rewardObj;
    [SerializeField]
    private GameObject received;
    [SerializeField]
    private UISprite spriteBg;

    [SerializeField]
    private GameObject itemRoot;

    private GameObject itemGo;

    public void ShowUI(Item_t_dancecompany_war_reward data) {
        GameHelper.RewardItem reward;
        if (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == ClientData.Sex_Type.Boy)
            reward = GameHelper.ParseReward(data.f_RewardMale);
        else
            reward = GameHelper.ParseReward(data.f_RewardFemale);
        labelName.text = string.Format("{0}x{1}", Config_t_item.Singleton.GetConfig(reward.ItemID).f_Name, reward.ItemCount);
        labelScore.text = string.Format(Localization.Get("{0}分"), data.f_Score);

        // For example, CurPersonalReward 3 marks tiers with IDs 1 to 3 as received.
        if (CSingleton<ClientData.ClientDanceCompany>.Singleton.CurPersonalReward >= data.f_RewardID) {
            spriteBg.spriteName = "bg_reward_item_get";
            received.SetActive(true);
        } else {
            spriteBg.spriteName = "bg_reward_item";
            received.SetActive(false);
        }
        // The child is added once under itemRoot and then reused by later ShowUI calls on this
        // cell.
        if (null == itemGo) {
            itemGo = NGUITools.AddChild(itemRoot, GoodsItemCtrl.prefab);
            itemGo.SetActive(false);
        }
        if (null != itemGo) {
            var ctrl = itemGo.GetComponent<GoodsItemCtrl>();
            if (null != ctrl) {
                ctrl.Show(reward, false, false, false);
            }
            ctrl.SetScale(0.8f);
        }
    }

    /// <summary>
    /// Drops only the reference. The child object goes away with this cell's hierarchy.
    /// </summary>
    void OnDestroy() {
        itemGo = null;
    }
}
