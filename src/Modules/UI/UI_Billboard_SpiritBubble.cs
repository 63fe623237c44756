/*
 * Shows an icon bubble over the leading spirit, one request at a time: while a bubble is visible,
 * new requests wait in a FIFO queue, and HideAndCheck hides the current one and shows the next.
 * ClientSpirit's refresh event turns on or off a 35-second repeat that shows a random spirit food.
 * A bubble with an item id hides itself after 5 seconds. Clicking a bubble with an item opens the
 * feeding window; clicking one without an item asks the server for the carry-skill reward.
 */
using Analysis;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Billboard_SpiritBubble : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private GameObject btnGet;

        private GameObject m_Obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                    m_Obj = base.gameObject;

                return m_Obj;
            }
        }

        /// <summary>
        /// Zero marks a reward bubble. Any other value is the food item shown, and it changes both
        /// the click action and the auto-hide.
        /// </summary>
        private uint m_itemid = 0;
        private UIFollow3DPosition followPos;
        public UIFollow3DPosition FollowPos
        {
            get
            {
                if (null == followPos)
                {
                    followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
                    followPos.isAutoScale = true;
                }

                return followPos;
            }
        }
        
        private void Awake()
        {
            UIEventListener.Get(btnGet).onClick = OnClickBubbleUI;
            ClientSpirit.Singleton.OnRefreshUIBubble += isInvokeBubbleRepeat;
            Messenger.AddListener("OnSpiritChangeCarriedSucceed", OnSpiritChangeCarriedSucceed);
        }
        /// <summary>
        /// One queued bubble request, kept until the current bubble hides.
        /// </summary>
        private class SpiritBubbleInfo
        {
            public string iconName; //要显示的物品名字;
            public uint itemid;     //物品/技能的ID;

            public SpiritBubbleInfo(string name, uint id)
            {
                iconName = name;
                itemid = id;
            }        
        }
        private Queue<SpiritBubbleInfo> waitQueue = new Queue<SpiritBubbleInfo>();

        /// <summary>
        /// Stays true from Show until HideAndCheck, and decides whether Show displays or queues.
        /// </summary>
        private bool isShow = false;   //气泡是否显示;

        /// <summary>
        /// For example, Show(A) then Show(B) displays A and queues B; when A hides, HideAndCheck
        /// shows B.
        /// </summary>
        public void Show(string iconName,uint itemid = 0)
        {
            if (isShow)
            {
                SpiritBubbleInfo info = new SpiritBubbleInfo(iconName, itemid);
                waitQueue.Enqueue(info);
                return;
            }
            
            isShow = true;
            cachedGameObject.SetActive(true);
            // The previous icon asset is released before the new one loads. The texture is
            // assigned only when the load callback runs.
            ClearTxIcon();
            iconAsset = new MainImageAssetItem("ItemIcon/", iconName, true, false);
            iconAsset.Load(() =>
            {
                txIcon.mainTexture = iconAsset.TexObject;
            });

            followPos.QuickUpdate();
            m_itemid = itemid;
            if (m_itemid != 0)
            {
                // Only item bubbles time out. A reward bubble stays until it is clicked or the
                // refresh is switched off.
                Invoke("HideAndCheck", 5.0f);
            }
        }

        /// <summary>
        /// True starts the repeat, with its first food bubble 35 seconds later, unless one is
        /// already running. False cancels the repeat and hides the current bubble, which also shows
        /// anything still queued.
        /// </summary>
        private void isInvokeBubbleRepeat(bool isInvoke)
        {
            // Nothing starts while FollowPos was never resolved.
            if (followPos == null)
                return;
            if (isInvoke)
            {
                if (!IsInvoking("OnRefreshBubble"))
                {
                    InvokeRepeating("OnRefreshBubble", 35.0f, 35.0f);
                    return;
                }
            }
            else
            {
                if (IsInvoking("OnRefreshBubble"))
                {
                    CancelInvoke("OnRefreshBubble");
                }
                HideAndCheck();
            }
        }

        /// <summary>
        /// Stops the food repeat and clears the bubble only when no spirit is carried any more.
        /// </summary>
        private void OnSpiritChangeCarriedSucceed()
        {//切换携带精灵成功后发送的消息;
            if (CSingleton<ClientSpirit>.Singleton.LeadingSpirit == null)
            {
                if (IsInvoking("OnRefreshBubble"))
                {
                    CancelInvoke("OnRefreshBubble");
                }
                HideAndCheck();
            }
        }

        #region Event

        private void OnClickBubbleUI(GameObject go)
        {
            if (m_itemid != 0)
            {
                var spiritFeedingData = new UI_SpiritFeedWnd.SpiritFeedingExData();
                spiritFeedingData.isFold = true;
                spiritFeedingData.spiritStrID = CSingleton<ClientSpirit>.Singleton.LeadingSpirit.SingleID;
                UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_feed, UIFlag.ui_spirit,false, spiritFeedingData);
                return;
            }
            
            // 发送获取进食的消息
            CSingleton<ClientSpirit>.Singleton.SendMsgGetCarrySkillReward();
            HideAndCheck();
            return;
        }

        /// <summary>
        /// System.Random.Next excludes the upper bound, so with 3 foods the index is 0 to 2. The
        /// chosen id is looked up for its icon and passed on as the item id, so the bubble times
        /// out and opens feeding when clicked.
        /// </summary>
        private void OnRefreshBubble()
        {
            uint[] spiritsFood = ClientSpirit.Singleton.SpiritFoods;
            System.Random ran = new System.Random();
            uint RandKey = spiritsFood[ran.Next(0, spiritsFood.Length)];
            Item_t_item foodItem = Config_t_item.Singleton.GetConfig(RandKey);
            Show(foodItem.f_IconName, RandKey);
        }

        #endregion

        private MainImageAssetItem iconAsset;
        /// <summary>
        /// isShow is cleared before the dequeued request is shown, so Show displays it instead of
        /// queueing it again.
        /// </summary>
        private void HideAndCheck()
        {
            isShow = false;
            cachedGameObject.SetActive(false);
            if (waitQueue.Count != 0)
            {
                SpiritBubbleInfo info = waitQueue.Dequeue();
                Show(info.iconName,info.itemid);
            }
        }

        private void OnDestroy()
        {
            ClearTxIcon();
            ClientSpirit.Singleton.OnRefreshUIBubble -= isInvokeBubbleRepeat;
            Messenger.RemoveListener("OnSpiritChangeCarriedSucceed", OnSpiritChangeCarriedSucceed);
        }

        /// <summary>
        /// The texture is cleared only when an asset was loaded, so calling this twice does nothing
        /// the second time.
        /// </summary>
        private void ClearTxIcon()
        {
            if (iconAsset != null)
            {
                iconAsset.Destroy();
                iconAsset = null;
                txIcon.mainTexture = null;
            }
        }
    }
}
