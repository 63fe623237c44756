/*
 * One cell in the list of transformation cloth groups. RefreshInfo binds a group and sets the
 * name, the lock and rename visibility, and the colours from the selected and unlocked states. It
 * also reads the unlock cost from the group's config entry and caches the player's balance in that
 * currency. A click on an unlocked cell sends the group ID through SelectAction. A click on a
 * locked cell, or on the lock button, starts an unlock: the previous group must already be open,
 * the player confirms, and the cached balance is checked before ClientClothGroups is asked to
 * unlock.
 */
using System; using GameHelper = JallaRa.GameHelper;
using ClientData;
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_MagicTransformationThemeCell : UI_BaseWidget
    {
        [SerializeField]
        private GameObject m_BtnSprite;
        [SerializeField]
        private GameObject m_BtnSelect;
        [SerializeField]
        private GameObject m_BtnLock;
        [SerializeField]
        private UILabel m_LblName;
        [SerializeField]
        private UISprite m_SpIcon;
        private uint m_OpenPrices;
        /// <summary>
        /// The currency type and balance are cached in RefreshInfo and go stale until the next
        /// refresh.
        /// </summary>
        private byte m_CurrencyType = 0;
        private uint m_OwnCount = 0;
        private MallCurrencyType m_OpenUnLockType;

        /// <summary>
        /// Invoked with the group ID, and only for unlocked groups.
        /// </summary>
        public Action<byte> SelectAction;

        private ClientClothGroupData m_GroupData;
        public string CurName => m_LblName.text;
        
        /// <summary>
        /// Looks up the config array by the bound group's ID, so it needs RefreshInfo to have run
        /// first.
        /// </summary>
        public Item_t_Transformation Config => Config_t_Transformation.Singleton.Array[m_GroupData.groupID];

        void Awake()
        {
            UIEventListener.Get(m_BtnSprite).onClick = OnSelectBgClick;
            UIEventListener.Get(m_SpIcon.gameObject).onClick = OnRenameClick;
            UIEventListener.Get(m_BtnLock.gameObject).onClick = OnLockClick;
        }

        private void OnSelectBgClick(GameObject go)
        {
            if (!IsUnlocked())
            {
                CreateBuy();
                return;
            }
            SelectAction?.Invoke(m_GroupData.groupID);
        }

        private void OnRenameClick(GameObject go)
        {
            UI_MagicTransformationThemeWight.Create(m_GroupData.groupID);
        }

        private void OnLockClick(GameObject go)
        {
            CreateBuy();
        }

        private void CreateBuy()
        {
            // Groups unlock in order: only IDs up to one above m_MaxGroupID pass. For example,
            // with a maximum of 2, group 3 may proceed but group 4 is refused.
            if (m_GroupData.groupID - CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID > 1)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("前一个变身格还未解锁"));
                return;
            }
           
            GameHelper.ShowMsgBoxNewWithCurrency(string.Format(Localization.Get("是否花费{0}####解锁此变身格？"), m_OpenPrices), m_CurrencyType, () =>
            {
                // Compares against the balance cached at the last refresh, not a fresh query.
                if (m_OwnCount < m_OpenPrices)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("货币不足"));
                    return;
                }
                
                CSingleton<ClientClothGroups>.Singleton.UnlockClothGroup(m_GroupData.groupID);
            });
        }
        
        public void RefreshInfo(ClientClothGroupData data)
        {
            m_GroupData = data;
            // Shows the stored name, or else the default label with a 1-based number. For example,
            // group 2 with no name shows the default text formatted with 3.
            m_LblName.text = !string.IsNullOrEmpty(data.groupName) ? data.groupName : string.Format(Localization.Get("ClothGroup_DefaultName"), (data.groupID + 1).ToString());
            
            m_BtnLock.SetActive(!IsUnlocked());
            m_SpIcon.gameObject.SetActive(IsUnlocked());
            var isSelected = CSingleton<ClientClothGroups>.Singleton.CurGroupID == data.groupID;
            m_BtnSelect.SetActive(isSelected);
            if (IsUnlocked())
            {
                m_SpIcon.spriteName = isSelected ? "btn_rename1" : "btn_rename";
                m_LblName.color = isSelected ? new Color32(255, 255, 255, 255) : new Color32(56, 65, 114, 255);
            }
            else
            {
                m_LblName.color = new Color32(139, 116, 116, 255);
            }
            // f_consume is split on commas with empty parts dropped. The first part is parsed as
            // the currency type and the second as the price, so "3,50" gives type 3 and price 50.
            // A non-numeric part throws FormatException, and fewer than two parts throws
            // IndexOutOfRangeException.
            string[] openUnLockType = Config.f_consume.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            m_CurrencyType = byte.Parse(openUnLockType[0]);
            m_OpenPrices = uint.Parse(openUnLockType[1]);
            m_OpenUnLockType = (MallCurrencyType)m_CurrencyType;
            m_OwnCount = CSingleton<ClientPlayer>.Singleton.GetCurrencyCount(m_OpenUnLockType);
        }

        private bool IsUnlocked()
        {
            // A group counts as unlocked if its config flag is nonzero or its ID is at most
            // m_MaxGroupID.
            bool bo = Config.f_toopenup != 0;
            if (m_GroupData.groupID <= CSingleton<ClientClothGroups>.Singleton.m_MaxGroupID)
            {
                bo = true;
            }
            
            return bo;
        }
    }
}
