/*
 * Lists pending friend applications in a recycled scroll list, next to a model panel that shows
 * the selected applicant. Show activates the panel, subscribes to the accept and refuse results,
 * and creates the cell pool once. It then waits a frame and calls GetData, which reads and sorts
 * the application list, picks a default selection, and refreshes cells, buttons and model. Cell
 * clicks and the bulk buttons send requests through ClientFriend. The answers come back as
 * messages that clear the selection if it was the handled role and rebuild the view with GetData.
 * Hide undoes Show's subscriptions and resets the selection.
 */
using Common;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Society_Verify : MonoBehaviour
    {

        [SerializeField]
        GameObject m_Root;
        [SerializeField]
        GameObject m_BtnAgreeAll;
        [SerializeField]
        GameObject m_BtnRejectAll;
        [SerializeField]
        GameObject m_NoFriend;
        [SerializeField]
        GameObject m_Prefab_Cell;
        [SerializeField]
        UIWrapContentHelper m_CellContent;
        [SerializeField]
        UI_Society_Model m_ModelCtrl;
        [SerializeField]
        UITexture m_textureDabai;
        [SerializeField]
        GameObject m_line;
        [SerializeField]
        GameObject m_bg;

        /// <summary>
        /// Pool of cell components created from the prefab, indexed by wrap index rather than data
        /// index.
        /// </summary>
        List<UI_Cell_FriendApply> m_ListCell = new List<UI_Cell_FriendApply>();
        /// <summary>
        /// 0 means nothing is selected; GetData then picks the first application.
        /// </summary>
        private uint m_CurrentSelectRoleID;
        List<FriendInfo> m_ListInfo = new List<FriendInfo>();
        private int m_NowInfoCount;
        /// <summary>
        /// Tracks whether the message listeners are registered, so repeated Show or Hide calls add
        /// or remove them only once.
        /// </summary>
        bool isShow;
        FriendInfo m_TempFriendInfo;
        MainImageAssetItem m_imageAsset;
        void Awake()
        {
            UIEventListener.Get(m_BtnAgreeAll).onClick = OnClickBtnAgreeAll;
            UIEventListener.Get(m_BtnRejectAll).onClick = OnClickBtnRejectAll;
            m_CellContent.onInitItem = OnInitializeItem;
            // Background texture is loaded once here and released in OnDestroy.
            m_imageAsset = new MainImageAssetItem("UI_BG/", "dabai_xiaohuli_1", true, false);
            m_imageAsset.Load(() =>
            {
                m_textureDabai.mainTexture = m_imageAsset.TexObject;
            });
        }

        void OnDestroy()
        {
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
        }

        void RegisterMessage()
        {
            if (!isShow)
            {
                isShow = true;
                Messenger<bool, uint, string>.AddListener("OnFriendRefuseApplyRes", OnFriendRefuseApplyRes);
                Messenger<uint>.AddListener("OnFriendAcceptApplySuc", OnFriendAgreeFriendApplySuc);
                Messenger.AddListener("OnFriendAcceptApplyAll", OnFriendAgreeFriendApplyAll);
            }
        }

        void RemoveMessage()
        {
            if (isShow)
            {
                isShow = false;
                Messenger<bool, uint, string>.RemoveListener("OnFriendRefuseApplyRes", OnFriendRefuseApplyRes);
                Messenger<uint>.RemoveListener("OnFriendAcceptApplySuc", OnFriendAgreeFriendApplySuc);
                Messenger.RemoveListener("OnFriendAcceptApplyAll", OnFriendAgreeFriendApplyAll);
            }
        }

        public IEnumerator Show()
        {
            m_Root.SetActive(true);
            m_ModelCtrl.ShowUI();
            RegisterMessage();
            //设置cell数量
            if (!m_CellContent.WasInitPrefab)
            {
                // The pool is built only on the first Show; later Shows reuse the same cells.
                List<GameObject> list = m_CellContent.PrepareCell(m_Prefab_Cell);
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    UI_Cell_FriendApply cell = list[i].GetComponent<UI_Cell_FriendApply>();
                    m_ListCell.Add(cell);
                    cell.cachedGameObject.SetActive(false);
                }
            }
            // One frame passes between preparing the cells and filling them.
            yield return null;
            GetData();
        }
        void GetData(bool isResetPanel=false)
        {
            m_ListInfo = CSingleton<ClientFriend>.Singleton.ListFriendApply;
            // Sorting happens before the default selection, so the first entry after sorting is
            // the one chosen.
            m_ListInfo.Sort(FriendInfoRules.sortRule);
            m_NowInfoCount = m_ListInfo.Count;
            if (m_CurrentSelectRoleID == 0 && m_NowInfoCount > 0)
            {
                m_CurrentSelectRoleID = m_ListInfo[0].RoleID;
            }
            m_CellContent.SetItemRange(m_NowInfoCount);
            // Every call in this class uses the default false, which only repositions the children
            // and keeps the scroll panel where it is.
            if (isResetPanel)
            {
                m_CellContent.ResetPanelAndClildPos();
            }
            else
            {
                m_CellContent.ResetChildPositions();
            }
            //模型
            if (m_NowInfoCount == 0)
            {
                // With no applications, the empty hint shows and the model, bulk buttons and
                // decorations are hidden.
                m_NoFriend.SetActive(true);
                m_ModelCtrl.HideModel();
                m_BtnAgreeAll.SetActive(false);
                m_BtnRejectAll.SetActive(false);
                m_line.SetActive(false);
                m_bg.SetActive(false);
            }
            else
            {
                m_NoFriend.SetActive(false);
                m_BtnAgreeAll.SetActive(true);
                m_BtnRejectAll.SetActive(true);
                m_line.SetActive(true);
                m_bg.SetActive(true);
                // The model is requested again on every refresh; UI_Society_Model returns early if
                // the same role is still displayed.
                ShowModel();
            }
        }
        void ShowModel()
        {
            StartCoroutine(m_ModelCtrl.ShowModel(m_CurrentSelectRoleID));
        }


        public void Hide()
        {
            if (m_Root.activeSelf)
            {
                m_Root.SetActive(false);
            }
            // Selection and the temporary info are cleared so the next Show starts from the first
            // application.
            m_TempFriendInfo = null;
            m_CurrentSelectRoleID = 0;
            m_ListInfo.Clear();
            m_ModelCtrl.HideModel();
            RemoveMessage();
            for (int i = 0, max = m_ListCell.Count; i < max; i++)
            {
                m_ListCell[i].Hide();
            }
        }

        public bool IsSelected(uint roleId)
        {
            return m_CurrentSelectRoleID.Equals(roleId);
        }

        #region wrapContent
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex serves as the data index: cells past the end of the data are hidden, and
            // the others get that application.
            if (minIndex >= m_NowInfoCount)
            {
                m_ListCell[wrapIndex].Hide();
            }
            else
            {
                m_ListCell[wrapIndex].Show(m_ListInfo[minIndex], this);
            }
        }

        #endregion
        #region 点击好友cell按钮

        public void CellClickAgreeApply(FriendInfo info)
        {
            m_TempFriendInfo = info;
            // The result comes back later through the "OnFriendAcceptApplySuc" message.
            CSingleton<ClientFriend>.Singleton.FriendAcceptApply(info.RoleID);
        }

        public void CellClickFriendRefuse(FriendInfo info)
        {
            m_TempFriendInfo = info;
            // The result comes back through "OnFriendRefuseApplyRes" with a success flag, the role
            // and an error key.
            CSingleton<ClientFriend>.Singleton.FriendRefuseApply(info.RoleID);
        }

        public void CellClickSelected(uint roleId)
        {
            // Clicking the role that is already selected does nothing; otherwise the model
            // switches and every cell refreshes its highlight.
            if (m_CurrentSelectRoleID != roleId)
            {
                m_CurrentSelectRoleID = roleId;
                ShowModel();
                for (int i = 0, max = m_ListCell.Count; i < max; i++)
                {
                    m_ListCell[i].UpdateSelected();
                }
            }
        }
        #endregion


        #region 点击
        void OnClickBtnAgreeAll(GameObject go)
        {
            CSingleton<ClientFriend>.Singleton.FriendAcceptAll(true);
        }
        void OnClickBtnRejectAll(GameObject go)
        {
            // The reject-all button sends the same bulk request as agree-all, with false.
            CSingleton<ClientFriend>.Singleton.FriendAcceptAll(false);
        }
        #endregion

        #region  接收消息

        void OnFriendRefuseApplyRes(bool isOK, uint roleID, string strError)
        {
            if (!isOK)
            {
                // On failure, the error string is used as a localization key in an OK-only box;
                // the list is refreshed either way.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(strError), null, null);
            }
            m_TempFriendInfo = null;
            // If the handled role was selected, the selection is cleared so GetData selects the
            // new first entry.
            if (m_CurrentSelectRoleID == roleID)
            {
                m_CurrentSelectRoleID = 0;
            }
            GetData();
        }
        void OnFriendAgreeFriendApplySuc(uint roleID)
        {
            if (m_CurrentSelectRoleID.Equals(roleID))
            {
                m_CurrentSelectRoleID = 0;
            }
            GetData();
            m_TempFriendInfo = null;
        }
        void OnFriendAgreeFriendApplyAll()
        {
            // After accepting all, the selection is reset before the refresh.
            m_CurrentSelectRoleID = 0;
            GetData();
            m_TempFriendInfo = null;
        }
        #endregion
    }

}
