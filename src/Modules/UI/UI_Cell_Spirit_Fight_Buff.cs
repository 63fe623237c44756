/*
 * Shows one medicament buff choice with its item icon, description and remaining uses; clicking
 * asks ClientSpirit to send a use request for the item. SetInfo creates a goods item control under
 * m_GoodItemRoot once, at half scale, and reuses it on later calls. RefreshInfo rebuilds the item
 * display from the owned count and recomputes the remaining-uses label, so it can be called again
 * when counts change.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_Spirit_Fight_Buff : MonoBehaviour
    {
        [SerializeField]
        GameObject m_BtnSelect;

        [SerializeField]
        GameObject m_GoodItemRoot;

        [SerializeField]
        UILabel m_LblContent;

        [SerializeField]
        UILabel m_LblLeft;
        Item_t_spirit_medicament m_ItemBuff;


        GoodsItemCtrl m_Ctrl;
        void Awake()
        {
            UIEventListener.Get(m_BtnSelect).onClick = OnClick;
        }

        void OnClick(GameObject go)
        {
            // Sends the item id of the buff last given to SetInfo.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SendUseSpriteItem(m_ItemBuff.f_ItemID);
        }


        public void SetInfo(Item_t_spirit_medicament buff)
        {
            m_ItemBuff = buff;

            // Created only on the first SetInfo; later calls reuse the same control.
            if(m_Ctrl == null)
            {
                var go = NGUITools.AddChild(m_GoodItemRoot, GoodsItemCtrl.prefab);
                m_Ctrl = go.GetComponent<GoodsItemCtrl>();
                m_Ctrl.SetScale(0.5f);
            }

            m_LblContent.text = m_ItemBuff.f_BuffDescribe;

            RefreshInfo();

            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void RefreshInfo()
        {
            // Depends on m_Ctrl and m_ItemBuff, so SetInfo must have run first.
            var item_1 = JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemByItemID(m_ItemBuff.f_ItemID);
            // An item the player does not hold is shown with a count of 0.
            ClientData.ClientItemData data = ClientData.ClientItemData.CreateItem(m_ItemBuff.f_ItemID, item_1 != null ? item_1.Count : 0);
            m_Ctrl.Show(data);

            // Uses left is the buff's total minus the current grow-up count, for example 5 minus 2
            // gives 3.
            uint left = m_ItemBuff.f_BuffNum - JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SpriteGrowUpInfo.m_nNum;
            // The count is shown only when the active grow-up item is this buff's item and uses
            // are left; otherwise the label shows "-".
            m_LblLeft.text = JallaRa.Network.Utility.CSingleton<ClientData.ClientSpirit>.Singleton.SpriteGrowUpInfo.m_nItemType == m_ItemBuff.f_ItemID && left > 0 ? string.Format(Localization.Get("剩余{0}次"), left.ToString()) : "-";
        }
    }
}
