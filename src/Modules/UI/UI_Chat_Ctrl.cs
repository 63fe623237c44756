/*
 * Provides the standalone chat window, a UI_WorldChat_Ctrl registered under ui_chat_ctrl.
 * CreateView opens it only when it is not already showing. While the dance ball room is open, the
 * optimize button reports and broadcasts the reflection setting instead of its base action, and
 * hiding the window turns reflection off.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{

    /// <summary>
    /// 聊天专门窗口
    /// </summary>
    public class UI_Chat_Ctrl : UI_WorldChat_Ctrl
    {

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_chat_ctrl;
        }

        public static void CreateView(ChatCtrlExtend extend = null)
        {
            if (!UIManager.IsUIShowing(UIFlag.ui_chat_ctrl))
            {
                // Shown synchronously alongside ui_world, with the optional extend value passed
                // through.
                UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_chat_ctrl, UIFlag.none, false, extend);
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Pins the bottom-left and top-right anchors inside the screen safe area on their
            // respective sides.
            SafeArea.AddComponent(transform.Find("Panel_12/Anchor_BL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_12/Anchor_TR"), ESafeArea.Right);
        }


        protected override void OnClickBtnOptimize(GameObject go)
        {
            if (UIManager.IsUIShowing(UIFlag.ui_dance_ball_room))
            {
                // The flag is not toggled here. Its current value picks the tip and the button
                // sprite and is broadcast, and the base optimize behaviour is skipped.
                if (JallaRa.Network.Utility.CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("开启场景倒影"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("关闭场景倒影"));
                }
                // 切换显示开启关闭
                btnOptimize.spriteName = JallaRa.Network.Utility.CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection ? "btn_optimize_on" : "btn_optimize_off";
                Common.Messenger.Messenger<bool>.Broadcast("str_SwithDanceBallReflection", JallaRa.Network.Utility.CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection);
                return;
            }
            base.OnClickBtnOptimize(go);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // 退出大厅时，自动关闭倒影开关
            if (UIManager.IsUIShowing(UIFlag.ui_dance_ball_room))
            {
                // Runs after the base hide, and only resets reflection while the dance ball room
                // is showing.
                JallaRa.Network.Utility.CSingleton<ClientDanceBall>.Singleton.isTurnOnDancePartyReflection = false;
            }
        }
    }


}
