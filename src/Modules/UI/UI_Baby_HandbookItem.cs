/*
 * Shows one baby-travel handbook entry as a tile whose look and click behaviour depend on its
 * EBabyHandbookState. Init stores the item ID and callback and sets the state through Refresh;
 * Start then loads the icon and wires the click. Clicking a finished entry claims its reward from
 * the server, and a successful reply moves the tile to the rewarded state. Clicking a rewarded
 * entry shows the item's info.
 */
namespace Modules.UI
{
    using ClientData;
    using Common;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using JallaRa;
    using JallaRa.Network.Utility;

    public class UI_Baby_HandbookItem : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_unlockImage;
        [SerializeField]
        private UITexture m_handbookImage;
        [SerializeField]
        private GameObject m_redPoint;
        private uint m_itemId;
        private EBabyHandbookState m_state;
        /// <summary>
        /// Invoked with the item ID on every click, whatever the state.
        /// </summary>
        private System.Action<uint> OnClickSelfCallback;
        private MainImageAssetItem m_assetImage;

        /// <summary>
        /// Start reads m_state, so Init has to run before Unity calls Start; entries still in the
        /// Init state load no icon and keep the lock image.
        /// </summary>
        private void Start()
        {
            if (this.m_state != EBabyHandbookState.EBabyHandbookState_Init)
            {
                this.m_assetImage = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(Config_t_item.Singleton.GetConfig(this.m_itemId)), true, false);
                this.m_assetImage.Load(() => this.m_handbookImage.mainTexture = this.m_assetImage.TexObject);
            }
            // Only the Finished and Rewarded states trigger an action here; the owner's callback
            // below runs in every state.
            UIEventListener.Get(base.gameObject).onClick = delegate (GameObject go) {
                if (this.m_state == EBabyHandbookState.EBabyHandbookState_Finished)
                {
                    CSingleton<ClientBaby>.Singleton.GetHandbookReward(this.m_itemId, new Action<GameMsg_S2C_BabyHandbookRewardRes>(this.OnGetRewardSuc));
                }
                else if (this.m_state == EBabyHandbookState.EBabyHandbookState_Rewarded)
                {
                    UIManager.ShowUISync(UIFlag.ui_item_info, ClientItemData.CreateItem(this.m_itemId));
                }
                if (this.OnClickSelfCallback != null)
                {
                    this.OnClickSelfCallback(this.m_itemId);
                }
            };
        }

        private void OnDestroy()
        {
            if (this.m_assetImage != null)
            {
                this.m_assetImage.Destroy();
                this.m_assetImage = null;
                // The texture reference is cleared along with the asset it came from.
                this.m_handbookImage.mainTexture = null;
            }
        }

        private void OnGetRewardSuc(GameMsg_S2C_BabyHandbookRewardRes res)
        {
            // Hides the waiting indicator before handling the reply.
            UIMessageMgr.ShowMsgWait(false, "");
            if (res.code == 0)
            {
                // On success, the rewards are parsed from this item's f_RewardOfLight in the
                // handbook config and shown in the reward window.
                List<RewardItemElem> objs = GameHelper.ParseRewardItems(Config_t_baby_travel_handbook.Singleton.GetConfig(this.m_itemId).f_RewardOfLight);
                UIManager.ShowUISync(UIFlag.ui_item_reward, objs);
                // Switching to Rewarded means a second click opens the item info instead of
                // claiming again.
                this.Refresh(EBabyHandbookState.EBabyHandbookState_Rewarded);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(res.code.ToString());
            }
        }

        public void Init(uint itemId, EBabyHandbookState state, System.Action<uint> callback)
        {
            this.m_itemId = itemId;
            this.OnClickSelfCallback = callback;
            this.Refresh(state);
            // Sets the local position to (1, 1, 1) and activates the tile.
            base.transform.localPosition = Vector3.one;
            base.gameObject.SetActive(true);
        }

        public void Refresh(EBabyHandbookState state)
        {
            // Init shows the lock with no red point, Finished shows the red point for an unclaimed
            // reward, and any other state shows neither.
            this.m_state = state;
            if (state == EBabyHandbookState.EBabyHandbookState_Init)
            {
                this.m_redPoint.SetActive(false);
                this.m_unlockImage.SetActive(true);
            }
            else if (state == EBabyHandbookState.EBabyHandbookState_Finished)
            {
                this.m_redPoint.SetActive(true);
                this.m_unlockImage.SetActive(false);
            }
            else
            {
                this.m_redPoint.SetActive(false);
                this.m_unlockImage.SetActive(false);
            }
        }
    }
}
