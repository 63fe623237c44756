/*
 * Drives one cell of an activity exchange list. ShowUI takes an exchange config row and a handler,
 * picks the reward by the player's sex, parses the required material, loads both icons and fills
 * the labels, the limit counter and the exchanged flag. The remaining count is the config limit
 * minus the count stored in ClientActivity's record for this activity type and entry ID, clamped
 * at zero. Clicks go to the IHandler, which also decides the try-on flag and which cell is being
 * exchanged; RefreshSelectionState uses that to move widgets and show the exchange button. Awake
 * must run before ShowUI so the widget references exist.
 */
using Common; using GameHelper = JallaRa.GameHelper;
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_ExchangeCell : MonoBehaviour
    {
        /// <summary>
        /// Callbacks for clicks and for state the cell cannot decide alone: whether the reward is
        /// being tried on, and which cell is selected for exchange. GetExchangingCell is compared
        /// by reference with this cell.
        /// </summary>
        public interface IHandler
        {
            void OnClickExchange(UI_ExchangeCell self);
            void OnClickObj(UI_ExchangeCell self);
            bool IsTryOn(ClientData.ClientItemData item);
            UI_ExchangeCell GetExchangingCell();
        }

        UITexture m_TxIcon;
        UILabel m_LabelName;
        UILabel m_LabelTimeliness;
        /// <summary>
        /// 物品兑换限制次数
        /// </summary>
        UILabel m_LabelLimitCount;
        GameObject m_limitCountTran;
        UITexture m_iconMat;
        UILabel m_LabelMatCount;
        UISprite m_objMatBg;
        GameObject m_btnExchange;
        GameObject m_btnTips;
        GameObject m_EquipedFlag;
        UISprite m_spriteItemLevel;
        UILabel m_LabelRewardCount;
        GameObject m_LabelRewardObj;
        GameObject m_exchangeFlag;
        IHandler m_handler;

        public Item_t_activity_exchange Config { get { return m_config; } }
        Item_t_activity_exchange m_config;

        public ClientData.ClientItemData RewardItem { get { return m_rewardItem; } }
        ClientData.ClientItemData m_rewardItem;
        Item_t_item m_rewardItemConfig;

        JallaRa.RewardItemElem m_matItem;
        Item_t_item m_matItemConfig;

        /// <summary>
        /// Kept across ShowUI calls so that a reused cell reloads an icon only when its name
        /// changes; OnDestroy releases both.
        /// </summary>
        MainImageAssetItem m_assetIcon;
        MainImageAssetItem m_assetMatIcon;


        /// <summary>
        /// Finds each widget by name in the GameObjectContainer on this object. It binds the
        /// exchange button, the tips button and a click anywhere on the cell itself.
        /// </summary>
        void Awake()
        {
            GameObjectContainer container = gameObject.GetComponent<GameObjectContainer>();
            m_TxIcon = container.GetComponent<UITexture>("txIcon");
            m_LabelName = container.GetComponent<UILabel>("labelName");
            m_LabelTimeliness = container.GetComponent<UILabel>("labelTime");
            m_LabelLimitCount = container.GetComponent<UILabel>("limitCount");
            m_limitCountTran = container.GetGameObj("limitCountTran");

            m_iconMat = container.GetComponent<UITexture>("iconMat");
            m_LabelMatCount = container.GetComponent<UILabel>("matCount");
            m_objMatBg = container.GetComponent<UISprite>("matBg");
            m_btnExchange = container.GetGameObj("btnExchange");
            m_btnTips = container.GetGameObj("btnTips");
            m_EquipedFlag = container.GetGameObj("equiped");
            m_spriteItemLevel = container.GetComponent<UISprite>("itemLevel");
            m_LabelRewardCount = container.GetComponent<UILabel>("rewardCount");
            m_LabelRewardObj = container.GetGameObj("labelRewardObj");
            m_exchangeFlag = container.GetGameObj("exchangeFlag");
            UIEventListener.Get(m_btnExchange).onClick = OnClickExchange;
            UIEventListener.Get(m_btnTips).onClick = OnClickTips;
            UIEventListener.Get(gameObject).onClick = OnClickObj;
        }

        void OnClickExchange(GameObject go)
        {
            // A limit of 0 skips this check. Only a positive limit that is used up blocks the
            // handler; for example, limit 3 with 3 exchanged gives 0 left and an OK-only message
            // instead.
            int leftCount = GetLeftExchangeCount();
            if (m_config.f_LimitNum > 0 && leftCount <= 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("该物品兑换次数已达上限"), null, null);
                return;
            }

            // Without a handler the click does nothing.
            m_handler?.OnClickExchange(this);
        }

        void OnClickTips(GameObject go)
        {
            // Shows item info for the reward chosen for the player's sex.
            UI_ItemInfoWnd.Create(RewardItem, null);
        }

        void OnClickObj(GameObject go)
        {
            m_handler?.OnClickObj(this);
        }

        public void ShowUI(Item_t_activity_exchange config, IHandler handler)
        {
            // Stored first because GetLeftExchangeCount and RefreshSelectionState, called below,
            // read them.
            m_config = config;
            m_handler = handler;
            // Sex 0 picks the male reward; a null reward is logged and the cell is hidden.
            m_rewardItem = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? GameHelper.ParseClientItemData(m_config.f_RewardMale) : GameHelper.ParseClientItemData(m_config.f_RewardFemale);
            if (m_rewardItem == null)
            {
                Debug.Log(string.Format("reward is null {0}", m_config.f_ID));
                HideUI();
                return;
            }
            m_rewardItemConfig = Config_t_item.Singleton.GetConfig(m_rewardItem.ItemID);
            m_matItem = GameHelper.ParseRewardItem(m_config.f_MaterialNeed);
            m_matItemConfig = Config_t_item.Singleton.GetConfig(m_matItem.m_nItemID);
            // Reactivated here because an earlier call or the row's HideAll may have hidden this
            // reused cell.
            gameObject.SetActive(true);

            LoadIcon();
            m_LabelName.text = m_rewardItemConfig.f_Name;
            m_LabelTimeliness.text = CommonFunc.GetMatureDaysStr(m_rewardItem.MatureTimestamp);

            ResetLimitCount();

            LoadMatIcon();

            m_LabelMatCount.text = m_matItem.m_nCount.ToString();
            RefreshSelectionState();
            // The sprite name comes from the reward's label type; for example, type 3 gives
            // "itemLevelNew_3".
            m_spriteItemLevel.spriteName = "itemLevelNew_" + m_rewardItem.ConfigData.f_LabelType.ToString();

            m_LabelRewardCount.text = m_rewardItem.Count.ToString();

            // Runs last because RefreshSelectionState turns the exchange button on for the
            // selected cell, and this call must be able to turn it off again when the limit is
            // used up.
            ResetExchangeFlag();
        }

        /// <summary>
        /// The flag shows only when a positive limit has no exchanges left. This method can only
        /// hide the exchange button; showing it again is left to RefreshSelectionState.
        /// </summary>
        public void ResetExchangeFlag()
        {
            if (m_config.f_LimitNum > 0)
            {
                m_exchangeFlag.SetActive(GetLeftExchangeCount() <= 0);
            }
            else
            {
                m_exchangeFlag.SetActive(false);
            }

            if (m_exchangeFlag.activeSelf)
            {
                m_btnExchange.SetActive(false);
            }
        }

        public void ResetLimitCount()
        {
            // Any nonzero limit shows the counter as left/limit; for example, limit 5 with 2
            // exchanged shows "3/5".
            bool active = m_config.f_LimitNum != 0;
            m_limitCountTran.gameObject.SetActive(active);
            if (active)
            {
                int left = GetLeftExchangeCount();
                m_LabelLimitCount.text = string.Format("{0}/{1}", left, m_config.f_LimitNum);
            }
        }

        /// <summary>
        /// Records are grouped by activity type (f_Type) and then keyed by entry ID (f_ID), both
        /// cast to ushort. A missing dictionary, a missing type record or a missing entry each give
        /// 0, because a failed TryGetValue leaves count at its default.
        /// </summary>
        byte GetExchangedCount()
        {
            if (CSingleton<ClientActivity>.Singleton.ActivityExchangeDict == null)
            {
                return 0; ;
            }
            JallaRa.ActivityExchange record;
            CSingleton<ClientActivity>.Singleton.ActivityExchangeDict.TryGetValue((ushort)m_config.f_Type, out record);
            if (record != null)
            {
                record.m_mapRecord.TryGetValue((ushort)m_config.f_ID, out var count);
                return count;
            }

            return 0; ;
        }

        /// <summary>
        /// Subtracts in int so that a stored count above the limit goes negative and is clamped;
        /// for example, limit 2 with 3 exchanged gives -1, then 0. With limit 0 the result is
        /// always 0, which is why callers test f_LimitNum first.
        /// </summary>
        int GetLeftExchangeCount()
        {
            byte exchanged = GetExchangedCount();
            int result = (int)m_config.f_LimitNum - exchanged;
            if (result < 0)
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Does nothing until ShowUI has found a reward. The selected cell moves the material icon,
        /// limit counter and reward count up, hides the name and shows the exchange button. Other
        /// cells return to the lower positions with the name visible.
        /// </summary>
        public void RefreshSelectionState()
        {
            if (RewardItem == null)
            {
                return;
            }

            gameObject.SetActive(true);

            bool tryOn = m_handler != null ? m_handler.IsTryOn(RewardItem) : false;
            m_EquipedFlag.SetActive(tryOn);
            bool exchaning = m_handler != null ? m_handler.GetExchangingCell() == this : false;
            // Label types 0 and 1 share "s_rate_0"; higher types use their own sprite, for example
            // type 4 gives "s_rate_4".
            if (RewardItem.ConfigData.f_LabelType > 1)
            {
                m_objMatBg.spriteName = string.Format("s_rate_{0}", RewardItem.ConfigData.f_LabelType);

            }
            else
            {
                m_objMatBg.spriteName = "s_rate_0";
            }
            m_iconMat.transform.localPosition = exchaning ? new Vector3(-28, -32) : new Vector3(-28, -59.3f);
            m_limitCountTran.transform.localPosition = exchaning ? new Vector3(-77.4f, -4f) : new Vector3(-77.4f, -13.6f);
            m_btnExchange.SetActive(exchaning);

            m_LabelName.gameObject.SetActive(!exchaning);

            m_LabelRewardObj.transform.localPosition = exchaning ? new Vector3(32.6f, -4.3f) : new Vector3(32.6f, -13.6f);
        }

        /// <summary>
        /// Keeps the loaded asset if the icon name is unchanged; otherwise it destroys the asset
        /// and starts a new load. The texture is set in the load callback, so the icon appears only
        /// once loading finishes.
        /// </summary>
        void LoadIcon()
        {
            string nameTemp = CSingleton<ClientItem>.Singleton.GetItemIconName(m_rewardItemConfig);
            if (m_assetIcon != null && m_assetIcon.Name != nameTemp)
            {
                m_assetIcon.Destroy();
                m_assetIcon = null;
            }
            if (m_assetIcon == null)
            {
                m_assetIcon = new MainImageAssetItem("ItemIcon/", nameTemp, true, false);
                m_assetIcon.Load(() =>
                {
                    m_TxIcon.mainTexture = m_assetIcon.TexObject;
                });
            }

        }

        /// <summary>
        /// Same reuse rule as LoadIcon, applied to the material icon.
        /// </summary>
        void LoadMatIcon()
        {
            string nameTemp = CSingleton<ClientItem>.Singleton.GetItemIconName(m_matItemConfig);
            if (m_assetMatIcon != null && m_assetMatIcon.Name != nameTemp)
            {
                m_assetMatIcon.Destroy();
                m_assetMatIcon = null;
            }
            if (m_assetMatIcon == null)
            {
                m_assetMatIcon = new MainImageAssetItem("ItemIcon/", nameTemp, true, false);
                m_assetMatIcon.Load(() =>
                {
                    m_iconMat.mainTexture = m_assetMatIcon.TexObject;
                });
            }
        }


        /// <summary>
        /// Only deactivates the cell. The stored config, reward and icon assets stay until the next
        /// ShowUI or OnDestroy.
        /// </summary>
        public void HideUI()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Releases the asset handles this cell created so that they are not left loaded after the
        /// cell is gone.
        /// </summary>
        void OnDestroy()
        {
            if (m_assetIcon != null)
            {
                m_assetIcon.Destroy();
                m_assetIcon = null;
            }
            if (m_assetMatIcon != null)
            {
                m_assetMatIcon.Destroy();
                m_assetMatIcon = null;
            }
        }
    }

}
