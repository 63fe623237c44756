/*
 * Password prompt for entering a locked room. Prepare stores the target room, role and home flag
 * and clears the input. Confirm checks the typed password and passes everything to
 * m_LobbyWnd.EnterRoom. Cancel or the back button clears the stored target. Both paths close the
 * prompt.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_EnterRoomPwd : MonoBehaviour
    {
        [SerializeField] private GameObject m_GoBackBtn;
        [SerializeField] private GameObject m_ConfirmBtn;
        [SerializeField] private GameObject m_CancelBtn;
        [SerializeField] private UIInput m_InputPwd;
        private uint m_RoomId;
        private uint m_RoleId;
        private bool m_IsHome;
        /// <summary>
        /// Must be assigned before confirm is clicked, because OnClickConfirmBtn calls it without a
        /// null check.
        /// </summary>
        public IRoomFun m_LobbyWnd;

        void Awake()
        {
            UIEventListener.Get(m_GoBackBtn).onClick = OnClickCancelBtn;
            UIEventListener.Get(m_CancelBtn).onClick = OnClickCancelBtn;
            UIEventListener.Get(m_ConfirmBtn).onClick = OnClickConfirmBtn;
        }

        void OnClickConfirmBtn(GameObject go)
        {
            // A password containing Chinese characters is rejected before the empty check runs.
            if (!Common.CommonFunc.HasChinese(m_InputPwd.value))
            {
                if (string.IsNullOrEmpty(m_InputPwd.value))
                {
                    // An empty input shows the incorrect-password tip, and the prompt stays open.
                    UIMessageMgr.ShowMessageTips(Localization.Get(JallaRa.EEnterRoomRes.EEnterRoomRes_IncorrectPassword.ToString()));
                    return;
                }
                string pwd = m_InputPwd.value;
                // The room id and password are copied to locals and the stored values cleared
                // before EnterRoom runs, so a second confirm cannot reuse them.
                uint roomId = m_RoomId;
                m_RoomId = 0;
                m_InputPwd.value = "";
                m_LobbyWnd.EnterRoom(roomId, pwd, m_RoleId, m_IsHome);
                m_RoleId = 0;
                gameObject.SetActive(false);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Login_ChinesePwd"));
            }
        }

        void OnClickCancelBtn(GameObject go)
        {
            m_RoomId = 0;
            m_RoleId = 0;
            m_IsHome = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Call before showing the prompt; it does not activate the game object itself.
        /// </summary>
        public void Prepare(uint roomId, uint roleId, bool isHome)
        {
            m_InputPwd.value = "";
            m_RoomId = roomId;
            m_RoleId = roleId;
            m_IsHome = isHome;
        }
    }
}
