/*
 * Break-up confirmation dialog: the player retypes a random four-character code, and the client
 * then checks the relationship state. When the couple is hosting the current wedding room, it asks
 * for a second confirmation before sending the separation request. On success, local couple data
 * is cleared, listeners are told the baby can no longer be carried in the room, and an optional
 * IHandler passed as ExData is notified.
 */
using UnityEngine;
using System;
using Common;
using ClientData;
using Room;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_ConfirmBreakUpWnd : UI_VagueBackgroundWnd {
        [SerializeField]
        UILabel m_labelCode;
        [SerializeField]
        UIInput m_input;
        [SerializeField]
        UILabel m_identifyCode;
        [SerializeField]
        GameObject m_button;

        string m_code;
        IHandler m_handler;

        /// <summary>
        /// Builds the code one character at a time; each character is a digit or an uppercase
        /// letter, chosen with about even odds by a random float in [0,1]. UI_ConfirmBreakMarriage
        /// uses it as well.
        /// </summary>
        public static string GenerateValidateCode (int len) {
            string code = "";
            for (int i = 0; i < len; i++) {
                char d;
                if (UnityEngine.Random.Range(0f, 1.0f) > 0.5f) {
                    d = char.Parse(UnityEngine.Random.Range(0, 9) + "");
                } else {
                    var _26char = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    var index = UnityEngine.Random.Range(0, _26char.Length - 1);
                    d = _26char[index];
                }
                code += "" + d;
            }
            return code;
        }

        protected override UIFlag UIFlag {
            get { return UIFlag.ui_confirm_break_up; }
        }

        public override void InitWndOnStart () {
            base.InitWndOnStart();
            UIEventListener.Get(m_button).onClick = ClickConfirm;
        }

        public override void OnShowWnd (UIWndData wndData) {
            // The `as` cast leaves m_handler null when ExData is absent or not an IHandler, and
            // BreakUp then skips the callback.
            m_handler = wndData.ExData as IHandler;
            base.OnShowWnd(wndData);
            ResetValidateCode();
            m_input.value = "";
        }

        void ResetValidateCode () {
            m_code = GenerateValidateCode(4);
            // The [b] prefix is NGUI markup that renders the code bold; it is not part of m_code,
            // so it plays no part in the comparison.
            m_labelCode.text = "[b]" + m_code;
        }

        void ClickConfirm (GameObject go) {
            if (m_input.value.ToLowerInvariant() != m_code.ToLowerInvariant()) {
                UIMessageMgr.ShowMessageTips(Localization.Get("验证码不正确"));
                ResetValidateCode();
            } else if (CSingleton<ClientCouple>.Singleton.Single) {
                UIMessageMgr.ShowMessageTips(Localization.Get("你正处于单身状态"));
            } else if (Common.AppInterface.RoomModule.GetRoom() != null && Common.AppInterface.RoomModule.GetRoom().EModel == eRoomModel.MarryRoom) {
                var allroles = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.AllPlayer;
                bool isHost = false;
                // isHost becomes true only when a player flagged as host is either this player or
                // the partner; in that case breaking up closes their own wedding room, so a
                // confirmation is asked first.
                for (int i = 0; i < allroles.Count; i++) {
                    if (allroles[i].isHost) {
                        if (allroles[i].roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID
                            || allroles[i].roleId == CSingleton<ClientCouple>.Singleton.CoupleId) {
                            isHost = true;
                            break;
                        }
                    }
                }

                if (isHost)
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("您当前还没有完成婚礼，现在分手婚房将会强制关闭，是否继续？"), () => {
                        BreakUp();
                    });
                else
                    BreakUp();
            } else {
                BreakUp();
            }
        }

        void BreakUp () {
            UIMessageMgr.ShowMsgWait(true);
            // The wait indicator stays up until one of the two callbacks runs; both hide it and
            // close the window before reporting.
            Common.AppInterface.ClientHandle.SendMsg_Couple_CoupleSeparateRequest(CSingleton<ClientCouple>.Singleton.CoupleId,
                s => {
                    UIMessageMgr.ShowMsgWait(false);
                    CloseWindow();
                    UIMessageMgr.ShowMessageTips(Localization.Get("分手成功！"));
                    CSingleton<ClientCouple>.Singleton.ClearCouple();

                    Messenger<bool>.Broadcast(MessengerEventDef.Baby_IsCanCarryInRoom, false);

                    if (m_handler != null) {
                        m_handler.OnBreakUp();
                    }
                },
                f => {
                    UIMessageMgr.ShowMsgWait(false);
                    CloseWindow();
                    UIMessageMgr.ShowMessageTips(Localization.Get(f.m_strError));
                });
        }

        public interface IHandler {
            void OnBreakUp ();
        }
    }
}
