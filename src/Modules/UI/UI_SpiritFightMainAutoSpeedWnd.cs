/*
 * Drives the auto-battle and speed buttons of the spirit fight screen. Clicks only send requests
 * to ClientSpirit with the team and role IDs. The button sprite, rotation and speed label change
 * when the matching sync message arrives, and those handlers also store the local auto and speed
 * state that the next click builds on. Each show resets the display to manual at speed 1, and the
 * four listeners added in RegisterMessage are removed in RemoveMessage, so the two lists must stay
 * in step.
 */
using ClientData;
using UnityEngine;
using Common.Messenger;
using JallaRa.Network.Utility;
namespace Modules.UI
{
    public class UI_SpiritFightMainAutoSpeedWnd : UIWndBase
    {
        [SerializeField] private UIPanel m_Panel;
        [SerializeField] private UISprite m_BtnAuto;
        [SerializeField] private UISprite m_BtnSpeed;

        [SerializeField] private UI_Spirit_Battle_Auto_Rotate autoRotato;
        [SerializeField] private UILabel m_LblSpeed;

        /// <summary>
        /// Last speed set by a sync message or by a click; a click flips it between 1 and 2.
        /// </summary>
        private byte m_CurSpeed;
        private bool m_bAuto;

        /// <summary>
        /// Set by the self-die message; while true, the auto button only shows a tip.
        /// </summary>
        private bool isSelfDie;

        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_spirit_new, UIFlag.ui_spirit_fight_main_auto_speed);
        }
        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_spirit_fight_main_auto_speed;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_BtnAuto.gameObject).onClick = OnClickAuto;
            UIEventListener.Get(this.m_BtnSpeed.gameObject).onClick = OnClickSpeed;

            SafeArea.AddComponent(transform.Find("Panel/LeftBottom"), ESafeArea.Left);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<byte>.AddListener("Str_SpriteSyncGameSpeed", SyncGameSpeed);
            Messenger<bool>.AddListener("Str_SpriteSyncAutoGame", SyncAutoGame);
            Messenger<int>.AddListener("Str_SpriteShowAutoSpeedWnd", ShowAutoSpeedWnd);
            Messenger<bool>.AddListener("Str_OnSpriteFightIsSelfDie", IsSelfDie);

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<byte>.RemoveListener("Str_SpriteSyncGameSpeed", SyncGameSpeed);
            Messenger<bool>.RemoveListener("Str_SpriteSyncAutoGame", SyncAutoGame);
            Messenger<int>.RemoveListener("Str_SpriteShowAutoSpeedWnd", ShowAutoSpeedWnd);
            Messenger<bool>.RemoveListener("Str_OnSpriteFightIsSelfDie", IsSelfDie);
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            this.SyncAutoGame(false);
            this.SyncGameSpeed(1);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        private void ShowAutoSpeedWnd(int depth)
        {
            // Panel depth comes from the message, so the panel can be layered against other
            // windows.
            m_Panel.depth = depth;
        }

        private void OnClickAuto(GameObject go)
        {
            if (!isSelfDie)
            {
                // Requests the opposite of the current auto state; m_bAuto itself changes only
                // when the sync message comes back.
                CSingleton<ClientSpirit>.Singleton.PVPSpriteAutoGame(
                CSingleton<ClientSpirit>.Singleton.spriteTeamInfo.m_nID,
                CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID,
                !this.m_bAuto);
            }
            else
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您已战败，无法进行操作"));
            }
        }

        private void OnClickSpeed(GameObject go)
        {
            // Stored before the server confirms: 1 becomes 2, and 2 or any other value becomes 1.
            this.m_CurSpeed = (byte)((this.m_CurSpeed == 1) ? 2 : 1);
            CSingleton<ClientSpirit>.Singleton.PVPSpriteSetGameSpeed(CSingleton<ClientSpirit>.Singleton.spriteTeamInfo.m_nID, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, this.m_CurSpeed);
        }

        private void SyncAutoGame(bool auto)
        {
            this.m_bAuto = auto;
            this.m_BtnAuto.spriteName = auto ? "btn_auto_battle" : "btn_manual_battle";
            // The rotate component runs only in auto mode.
            this.autoRotato.enabled = auto;
        }

        private void SyncGameSpeed(byte speed)
        {
            this.m_CurSpeed = speed;
            // A speed of 2 shows as x2.
            this.m_LblSpeed.text = string.Format("x{0}", this.m_CurSpeed.ToString());
        }

        private void IsSelfDie(bool isDie)
        {
            isSelfDie = isDie;
            // A dead player's auto button is tinted black.
            m_BtnAuto.color = isDie ? Color.black : Color.white;
        }

    }
}
