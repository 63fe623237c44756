/*
 * Shows the server list in a recycling scroll view and closes it when a server is picked. Start
 * sizes the list from the client's server data and binds item initialization. It then loads the
 * row prefab through a coroutine run on the shared UICoroutine behaviour. Each prepared row's
 * UI_Cell_ServerRow is kept in m_PhotoRowList and given its index range when the row initializes.
 * Closing, by button or by the OnServerSelect message, broadcasts the NONE login state. The
 * listener added in Start is removed in OnDestroy, along with the loaded asset.
 */
using ClientData;

namespace Modules.UI
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Common.Messenger;
    using JallaRa.Network.Utility;

    public class UI_SelectServerCtrl : MonoBehaviour
    {
        [SerializeField]
        private UIWrapContentHelper m_UIWrapContentHelper = null;

        [SerializeField]
        private UIButton m_ButtonClose = null;

        private List<UI_Cell_ServerRow> m_PhotoRowList = new List<UI_Cell_ServerRow>();

        private Common.NGUIAssetItem m_asset;
        /// <summary>
        /// Replaced in Start by the actual server count.
        /// </summary>
        private int m_maxServerItemCount = 2;
        private void Start()
        {
            m_maxServerItemCount = ClientServer.Singleton.GetServerData().Count; 

            m_UIWrapContentHelper.onInitItem = OnInitializeItem;
            UICoroutine.uiCoroutine.StartCoroutine(OnShowPhotoItemsAsync());

            EventDelegate.Add(m_ButtonClose.onClick, CloseClick);

            AddMessenger();
        }


        private void AddMessenger()
        {
            Common.Messenger.Messenger<ClientData.ServerData>.AddListener("OnServerSelect", OnServerSelect);
        }
        private void RemoveMessenger()
        {
            Common.Messenger.Messenger<ClientData.ServerData>.RemoveListener("OnServerSelect", OnServerSelect);
        }


        /// <summary>
        /// wrapIndex selects the row script prepared for that cell, so m_PhotoRowList must be in
        /// the same order as the cells returned by PrepareCell.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_PhotoRowList[wrapIndex].InitData(minIndex,maxIndex,m_maxServerItemCount);
        }
        private IEnumerator OnShowPhotoItemsAsync()
        {
            // The prefab is loaded and cells are prepared only once per helper; the row scripts
            // are collected when the load callback runs.
            if (!m_UIWrapContentHelper.WasInitPrefab)
            {
                m_asset = (new Common.NGUIAssetItem(UIFlag.ui_login, "ui_cell_serverrow"));

                m_asset.Load(() =>
                {
                    var go = (GameObject)m_asset.Prefab;
                    List<GameObject> tempList = m_UIWrapContentHelper.PrepareCell(go);
                    for (int i = 0; i < tempList.Count; i++)
                    {
                        UI_Cell_ServerRow tempScript = tempList[i].GetComponent<UI_Cell_ServerRow>();
                        if (null != tempScript)
                        {
                            m_PhotoRowList.Add(tempScript);
                        }
                    }

                });
            }

            // Waits one frame before sizing the list and resetting the panel.
            yield return null;

            ShowCurrentTypeItem(true);
        }

        private void ShowCurrentTypeItem(bool isResetPanel)
        {
            m_UIWrapContentHelper.SetItemRange(m_maxServerItemCount);
            if (isResetPanel)
            {
                m_UIWrapContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                m_UIWrapContentHelper.UpdateAllItem();
            }
        }

        private void CloseClick()
        {
            // Closing happens only through this NONE login-state broadcast; this script never
            // deactivates itself.
            Common.Messenger.Messenger<LoginWndState>.Broadcast("OnLoginStateChange", LoginWndState.NONE);
        }

        private void OnServerSelect(ServerData _data)
        {
            CloseClick();
        }


        private void OnDestroy()
        {
            // Pairs with AddMessenger so the destroyed object no longer receives OnServerSelect.
            RemoveMessenger();

            if (m_asset != null)
            {
                m_asset.Destroy();
                m_asset = null;
            }
        }
    }
}
