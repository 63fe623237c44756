/*
 * Shows one day of the check-in calendar. Show picks the reward for the player's sex, fills the
 * count, icon and day labels, and then applies the checked state. A click opens the item info
 * window for that reward. RefreshState can be called again later to update the background and
 * checked marks from the stored entry, and Hide clears that entry.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using Modules.UI;

namespace Modules.UI
{
    public class UI_Cell_CheckInItem : MonoBehaviour
    {
        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = this.gameObject;
                }
                return m_Obj;
            }
        }

        private Transform m_Trans;
        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = this.transform;
                }
                return m_Trans;
            }
        }

        [SerializeField] UITextureEx m_TxIcon;
        [SerializeField] UILabel m_LabelCount;
        [SerializeField] UILabel m_LabelDay;
        [SerializeField] UISprite m_SpriteState;
        [SerializeField] UISprite m_SpriteCheckHui;
        [SerializeField] GameObject m_AlreadySignedIn;
        private CheckInItemnfo m_ItemInfo;
        private ClientItemData itemData;
        private void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = TipsClick;
        }

        private void TipsClick(GameObject _go)
        {
            UIManager.ShowUISync(Modules.UI.UIFlag.ui_item_info, Modules.UI.UIFlag.none, itemData);
        }

        public void Show(CheckInItemnfo info)
        {
            m_ItemInfo = info;

            // Both the reward item and its count depend on the role's sex, so one entry can grant
            // different items to different players.
            Sex_Type sex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;

            uint itemCount = info.GetRewardItemCount(sex);
            itemData = ClientItemData.CreateItem(info.GetRewardItemID(sex), itemCount);

            if (itemCount > 1)
            {
                m_LabelCount.cachedGameObject.SetActive(true);
                m_LabelCount.text = itemCount.ToString();
            }
            else
            {
                m_LabelCount.cachedGameObject.SetActive(false);
            }
            // RefreshState reads m_ItemInfo, so that field has to be set first, as it is at the
            // top of this method.
            RefreshState();
            m_TxIcon.SetMainTexture("ItemIcon/",
                CSingleton<ClientItem>.Singleton.GetItemIconName(itemData.ConfigData), true, false, false);
            m_LabelDay.text = info.Config.f_DayStr;
            cachedGameObject.SetActive(true);
        }

        public void Hide()
        {
            m_ItemInfo = null;
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Needs a prior Show, because m_ItemInfo is null after Hide. UI_CheckInWnd calls this on
        /// every cell in its list.
        /// </summary>
        public void RefreshState()
        {
            bool bChecked = (m_ItemInfo.GetCheckState() == CheckInItemState.AlreadyCheckIn) ? true : false;
            // 七日签到背景区分
            if (m_ItemInfo.Config.f_Days == 7)
            {
                // A seventh-day entry uses the second name in UI_CheckInWnd.SpriteName_ItemBG, and
                // every other day uses the first.
                m_SpriteState.spriteName = UI_CheckInWnd.SpriteName_ItemBG[1];
            }
            else
            {
                m_SpriteState.spriteName = UI_CheckInWnd.SpriteName_ItemBG[0];
            }

           // A checked entry shows the overlay sprite at full alpha along with the signed-in
           // marker. An unchecked entry hides both.
           m_SpriteCheckHui.alpha = bChecked ? 1 : 0;
            m_AlreadySignedIn.SetActive(bChecked);
        }
    }
}
