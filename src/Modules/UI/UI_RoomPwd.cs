/*
 * Password prompt for entering a locked room. Prepare stores the room id and clears the input.
 * Confirm checks the typed password and passes it, with the room id, to m_LobbyWnd.EnterRoom, then
 * hides the prompt.
 */
using UnityEngine;
using JallaRa;
using Common;

namespace Modules.UI
{
    public class UI_RoomPwd : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_GoBackBtn;
        [SerializeField]
        private GameObject m_ConfirmBtn;
        [SerializeField]
        private GameObject m_CancelBtn;

        [SerializeField]
        private UIInput m_InputPwd;

        private uint m_RoomId;
        /// <summary>
        /// Must be set by the owner before confirm is clicked, since OnClickConfirmBtn calls it
        /// directly.
        /// </summary>
        public ILobbyFun m_LobbyWnd;

        void Awake()
        {
            // The back button and the cancel button share one handler.
            UIEventListener.Get(m_GoBackBtn).onClick = OnClickCancelBtn;
            UIEventListener.Get(m_CancelBtn).onClick = OnClickCancelBtn;
            UIEventListener.Get(m_ConfirmBtn).onClick = OnClickConfirmBtn;
        }

        void OnClickConfirmBtn(GameObject go)
        {
            // Passwords containing Chinese characters are refused with a tip. Empty ones show the
            // incorrect-password message, and the prompt stays open in both cases.
            if (!CommonFunc.HasChinese(m_InputPwd.value))
            {
                if (string.IsNullOrEmpty(m_InputPwd.value))
                {
                    UIMessageMgr.ShowMessageTips(EEnterRoomRes.EEnterRoomRes_IncorrectPassword.ToString());
                    return;
                }

                // The id and input are copied and cleared before the lobby call, so the prompt
                // holds no stale state after it hides.
                string pwd = m_InputPwd.value;
                uint roomId = m_RoomId;
                m_RoomId = 0;
                m_InputPwd.value = "";
                m_LobbyWnd.EnterRoom(roomId, pwd);
                this.gameObject.SetActive(false);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("Login_ChinesePwd"));
            }
        }

        void OnClickCancelBtn(GameObject go)
        {
            m_RoomId = 0;
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Call before showing the prompt. It clears any earlier input and sets which room the
        /// password is for.
        /// </summary>
        public void Prepare(uint roomId)
        {
            m_InputPwd.value = "";
            m_RoomId = roomId;
        }
    }
}
