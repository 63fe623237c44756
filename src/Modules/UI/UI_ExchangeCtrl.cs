/*
 * Lists the merge cards that can be exchanged and are not yet unlocked, and sends an exchange
 * request when a cell is clicked. When the server confirms through the OnBeautifyExchangeSuc
 * event, the exchanged cell is hidden and the others refresh. The matching card of a
 * UI_DecorateNewCtrl on the same GameObject is then unlocked. The listener is added in Awake and
 * removed in OnDestroy with the same method.
 */
using Common.Messenger;
using UnityEngine;
using JallaRa.Network.Utility;
using System.Collections.Generic;
using ClientData;
using System.Linq;
using System;

namespace Modules.UI
{
    public class UI_ExchangeCtrl : UI_BaseWidget, UI_CellExchangeItem.IHandler
    {
        [SerializeField] private UIGrid m_ItemGrid;
        [SerializeField] private UI_CellExchangeItem m_Cell;
        [SerializeField] private UIScrollView m_ScrollView;
        
        [SerializeField] private GameObject m_ExchangeTag;
        private List<UI_CellExchangeItem> m_CellExchangeList = new List<UI_CellExchangeItem>();
        /// <summary>
        /// Merges whose m_isExchange flag is set and whose m_MergeId is not yet unlocked for
        /// CardMerge; filled once in Awake.
        /// </summary>
        private List<ExchangeData> m_CanExchangeList = new List<ExchangeData>();
        public void Awake()
        {
            Messenger<ushort>.AddListener("OnBeautifyExchangeSuc", BeautifyExchangeRes);

            foreach (var item in CSingleton<ClientData.ClientPlayer>.Singleton.GetAllMerge)
            {
                if(item.Value.m_isExchange && !CSingleton<ClientData.ClientPlayer>.Singleton.isUnlock(JallaRa.EBeautifySetting.CardMerge, item.Value.m_MergeId))
                {
                    m_CanExchangeList.Add(item.Value);
                }
            }

            for (int i = 0; i < m_CanExchangeList.Count; ++i)
            {
                UI_CellExchangeItem widget;

                // m_CellExchangeList is empty when Awake runs, so each entry gets a new clone
                // under the grid.
                if (i < m_CellExchangeList.Count)
                {
                    widget = m_CellExchangeList[i];
                }
                else
                {
                    widget = m_Cell.Instantiate(m_ItemGrid.transform);
                }

                widget.Init(m_CanExchangeList[i], this);
                widget.Show = true;

                widget.name = m_CanExchangeList[i].m_MergeId.ToString();
                m_CellExchangeList.Add(widget);
            }

            m_ItemGrid.Reposition();
        }

        private void Start()
        {
            // The tag is shown only when at least one merge was exchangeable at Awake; exchanges
            // made later do not update it.
            bool hasExchangeCount = m_CanExchangeList.Count > 0;
            m_ExchangeTag.SetActive(hasExchangeCount);
        }

        public void OnClickExchange(UI_CellExchangeItem w)
        {
            if (w != null)
            {
                // The merge id is narrowed to ushort for the request.
                ushort exchangeID = (ushort)(w.Data.m_MergeId);
                CSingleton<ClientData.ClientPlayer>.Singleton.SendMsgBeautifyExchange(exchangeID);
            }
        }

        private void BeautifyExchangeRes(ushort exchangeID)
        {
            // Hides the cell whose merge id matches the confirmed exchange and refreshes the rest,
            // then lays out the grid and disables it before resetting the scroll position.
            for (int i = 0; i < m_CellExchangeList.Count; ++i)
            {
                if (m_CellExchangeList[i].Data.m_MergeId == exchangeID)
                {
                    m_CellExchangeList[i].Show = false;
                }
                else
                {
                    m_CellExchangeList[i].RefreshUI();
                }
            }

            m_ItemGrid.Reposition();
            m_ItemGrid.enabled = false;
            m_ScrollView.ResetPosition();

            // The exchanged id is compared with card f_Index values. The first card that matches
            // is unlocked and recorded in the player's unlocks. Nothing happens when this
            // GameObject has no UI_DecorateNewCtrl.
            UI_DecorateNewCtrl decorateCtrl = this.gameObject.GetComponent<UI_DecorateNewCtrl>();
            if (decorateCtrl != null)
            {
                for (int i = 0; i < decorateCtrl.AllCard.Count; ++i)
                {
                    if (decorateCtrl.AllCard[i].Config.f_Index == exchangeID)
                    {
                        decorateCtrl.AllCard[i].Unlock();
                        CSingleton<ClientData.ClientPlayer>.Singleton.AddUnlockBeautify((byte)decorateCtrl.AllCard[i].type, (ushort)decorateCtrl.AllCard[i].Config.f_Index);
                        break;
                    }
                }
            }

            UIMessageMgr.ShowMessageTips(Localization.Get("兑换成功"));
        }

        private void OnDestroy()
        {
            Messenger<ushort>.RemoveListener("OnBeautifyExchangeSuc",BeautifyExchangeRes);
        }
    }
}
