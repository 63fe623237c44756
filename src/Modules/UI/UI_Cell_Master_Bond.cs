/*
 * Shows one bond reward tier: the bond icon, the required value, the name, the reward items for
 * the player's sex, and one of three states (received, claimable or not reached). Show must run
 * before a click, because OnClickReward uses the itemBond and canReceive that Show sets. Reward
 * item controls are created on demand under the grid and kept in goodsItemCtrls. Later Show calls
 * reuse them and only hide the extras.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common;
using UnityEngine;
using static Config_t_consume;

namespace Modules.UI
{
    public class UI_Cell_Master_Bond : MonoBehaviour
    {
        [SerializeField]
        UITextureEx texIcon;
        [SerializeField]
        UILabel labelValue;
        [SerializeField]
        UILabel labelName;
        [SerializeField]
        GameObject btnReward;
        [SerializeField]
        GameObject noReward;
        [SerializeField]
        GameObject received;

        [SerializeField]
        UIScrollView scrollView;
        [SerializeField]
        UIGrid grid;

        Item_t_master_bond itemBond;

        /// <summary>
        /// Pool of item controls; it only grows, up to the largest item count any Show call has
        /// needed.
        /// </summary>
        List<GoodsItemCtrl> goodsItemCtrls = new List<GoodsItemCtrl>();

        bool canReceive;

        void Awake()
        {
            UIEventListener.Get(btnReward).onClick = OnClickReward;
        }

        public void Show(Item_t_master_bond bond, bool isGet, uint bondValue)
        {
            texIcon.SetIconTexture(Config_t_consume.Singleton.GetConsumeItemID(eConsumeItemType.MasterBond));

            itemBond = bond;
            labelValue.text = bond.f_BondVal.ToString();
            labelName.text = bond.f_BondName.ToString();
            received.SetActive(isGet);
            // Example with f_BondVal 100 and the tier not yet received: bondValue 120 shows the
            // claim button, and bondValue 80 shows the no-reward marker. Once isGet is true, only
            // the received marker shows, whatever the value.
            bool valueEnough = bondValue >= bond.f_BondVal;
            canReceive = (valueEnough && isGet == false);
            btnReward.gameObject.SetActive(canReceive);
            noReward.SetActive(!valueEnough && !isGet);

            // The male reward string is used for boys, and the female one for every other sex
            // value.
            List<ClientData.ClientItemData> items = GameHelper.ParseItemList((CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy) ? bond.f_MaleReward : bond.f_FemaleReward, true);

            // Hiding all pooled controls first means a tier with fewer items than the previous one
            // leaves no old items visible; the loop below shows again only the ones needed.
            for (int i = 0, max = goodsItemCtrls.Count; i < max; ++i)
            {
                goodsItemCtrls[i].Hide();
            }

            for (int i = 0, max = items.Count; i < max; ++i)
            {
                if (goodsItemCtrls.Count > i)
                {
                    // An existing control at this index is reused; new controls are created only
                    // past the pool size, then scaled to half and attached to the scroll view.
                    goodsItemCtrls[i].Show(items[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
                }
                else
                {
                    GoodsItemCtrl ctrl = GoodsItemCtrl.Create(grid.gameObject);
                    ctrl.Show(items[i], false, false, true, false, 0, false, true, GoodsItemCtrl.goodItemStyle.VIP_Privilege);
                    ctrl.SetScale(0.5f);

                    ctrl.AddScrollView(scrollView);
                    goodsItemCtrls.Add(ctrl);
                }
            }

            grid.Reposition();

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        void OnClickReward(GameObject go)
        {
            // Sends the claim only when the last Show allowed it, with the bond ID narrowed to a
            // byte.
            if (canReceive)
            {
                CSingleton<ClientMaster>.Singleton.SendMasterGetBondReward((byte)itemBond.f_BondId);
            }
        }
    }
}
