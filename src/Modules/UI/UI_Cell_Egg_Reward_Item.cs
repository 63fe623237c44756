/*
 * Shows one reward entry of an egg welfare tier. Load fills the count, the maturity text and the
 * icon from a RewardItemElem and keeps a ClientItemData built from it. A click on the cell then
 * opens the item info window with that data.
 */
using UnityEngine;
using ClientData;
using JallaRa;
using Modules;

namespace Modules.UI
{
    public class UI_Cell_Egg_Reward_Item : MonoBehaviour
    {
        [SerializeField]
        UILabel lbl_Count;

        [SerializeField]
        UILabel lbl_Time;

        [SerializeField]
        UITextureEx m_Icon;

        private ClientItemData reward = null;

        void Awake() {
            UIEventListener.Get(this.gameObject).onClick  = OnClickRewardItem;
        }

        void OnClickRewardItem(GameObject go)
        {
            // reward stays null until Load has run, so a click before that passes null to the info
            // window.
            UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, reward, UIFlag.none);
        }

        public void Load(RewardItemElem info)
        {
            this.gameObject.SetActive(true);
            reward = ClientItemData.CreateItem(info.m_nItemID, info.m_nCount, info.m_nMatune);
            lbl_Count.text = string.Format("x{0}", info.m_nCount.ToString());
            lbl_Time.text = Common.CommonFunc.GetMatureDaysStr(info.m_nMatune); 
            m_Icon.SetMainTexture("ItemIcon/",  Config_t_item.Singleton.GetConfig(info.m_nItemID).f_IconName, true, false, false);
        }

        public void Hide()
        {
            this.gameObject.SetActive(false);
        }
    }

}
