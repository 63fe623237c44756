/*
 * Drives the account panel. Awake hides the binding section, wires three buttons and subscribes to
 * two messenger events. OnDestroy removes those two subscriptions under the same keys, so the
 * pairs must stay matched. Start loads the background texture once. Each OnEnable and each
 * binding-success message re-apply the logout section's visibility from isAccountBinding and then
 * lay out the grid again. The buttons open the logout or reward-preview window or write a log
 * line, and the reward message opens the item reward window with an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UIAcountCtrl : MonoBehaviour
    {
        [SerializeField] private GameObject m_BtnLogout;
        [SerializeField] private GameObject btn_AccountBinding_RewardPerview;
        [SerializeField] private UIGrid m_Grid;
        [SerializeField] private GameObject root_Logout;
        [SerializeField] private GameObject root_AccountBinding;
        [SerializeField] private GameObject btn_AcountBinding;
        [SerializeField] private UITextureEx   tex;

        /// <summary>
        /// Fixed at true, so every call to SetLogoutRootState from this class shows root_Logout.
        /// </summary>
        private bool isAccountBinding => true;

        public void Awake()
        {
            root_AccountBinding.SetActive(false);
            m_Grid.Reposition();
            
            UIEventListener.Get(m_BtnLogout).onClick = OnLogoutClick;
            UIEventListener.Get(btn_AccountBinding_RewardPerview).onClick = OnClickAccountBindingRewardPerview;
            UIEventListener.Get(btn_AcountBinding).onClick = onClickAccountBinding;
            // These keys must match the RemoveListener calls in OnDestroy exactly, or the handlers
            // stay registered after this object is gone.
            Common.Messenger.Messenger.AddListener("Str_OnGetAccountBindingSuccessfullyRes", OnGetRewardRes);
            Common.Messenger.Messenger.AddListener("Str_OnGAccountBindingSuccessRes", OnAccountBindingRes);
        }

        private void Start()
        {
            tex.SetMainTexture("Personal/Account/", "Bg_AccountBinding", true, true, false);
        }

        public void OnEnable()
        {
            // The grid gets both a flagged reposition and an immediate one placed after the
            // visibility change, so the layout reflects whether root_Logout is shown.
            m_Grid.repositionNow = true;
            SetLogoutRootState(isAccountBinding);
            m_Grid.Reposition();
        }

        public void InitInfo()
        {
        }

        private void OnLogoutClick(GameObject go)
        {
            UI_LogoutWnd.Create();
        }

        private void onClickAccountBinding(GameObject go)
        {
            Debug.Log("Start Binding Account ...");
        }

        private void OnClickAccountBindingRewardPerview(GameObject go)
        {
            UI_AccountBinding_RewardPerviewWnd.Create();
        }

        private void OnGetRewardRes()
        {
            UI_ItemRewardWnd.Create(new List<JallaRa.RewardItemElem>(), UIFlag.none);
        }

        private void OnAccountBindingRes()
        {
            SetLogoutRootState(isAccountBinding);
        }

        private void SetLogoutRootState(bool state)
        {
            root_Logout.SetActive(state);
        }
        private void OnDestroy()
        {
            Common.Messenger.Messenger.RemoveListener("Str_OnGetAccountBindingSuccessfullyRes", OnGetRewardRes);
            Common.Messenger.Messenger.RemoveListener("Str_OnGAccountBindingSuccessRes", OnAccountBindingRes);
        }
    }
}
