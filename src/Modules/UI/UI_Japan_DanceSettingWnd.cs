/*
 * Shows a popup for picking a difficulty and then asks the server to start a dance at a given
 * position. CreateUI passes the position as the window's extra data, and OnShowWnd reads it back.
 * Child toggles set the difficulty from their object names, and OK picks a random music id and
 * sends the start message.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_Japan_DanceSettingWnd : UI_PopupWnd
    {
        /// <summary>
        /// Replaced by a random pick on every OK, so this starting value is never sent.
        /// </summary>
        private uint randomMusicID = 10097;
        private int chooseDiff = 1; // 简单为1，普通为2，困难为3
        private byte choosePos; // 选择的跳舞位置

        public static void CreateUI(byte pos)
        {
            UIManager.ShowUISync(UIFlag.ui_travel_world, UIFlag.ui_japan_dancesetting, UIFlag.none, false, pos);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_japan_dancesetting;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Binds every child toggle, inactive ones included; each lambda captures the toggle of
            // its own loop pass.
            foreach (UIToggle toggle in GetComponentsInChildren<UIToggle>(true)) EventDelegate.Add(toggle.onChange, () => ChangeDiff(toggle));
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // ExData must hold a boxed byte, which CreateUI supplies; unboxing any other type
            // throws.
            choosePos = (byte)wndData.ExData;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        protected override void OnClickBtnOk(GameObject go)
        {
            base.OnClickBtnOk(go);

            randomMusicID = Config_t_music.Singleton.RandomJapanMusic();
            // The first argument is true only for difficulty 4; chooseDiff keeps the last choice
            // across openings of the window.
            CSingleton<ClientWorld>.Singleton.SendMsgBeginTaikoDance(chooseDiff == 4, randomMusicID, chooseDiff, choosePos);
        }

        protected override void OnClickBtnTopClose(GameObject go)
        {
            base.OnClickBtnTopClose(go);
        }

        protected override void OnClickCannel(GameObject go)
        {
            base.OnClickCannel(go);
        }

        public void ChangeDiff(UIToggle toggle)
        {
            if (toggle.value)
            {
                int id = 0;
                // A toggle named "3" selects 3; a name that is not a number, or an uncheck event,
                // leaves chooseDiff unchanged.
                if (int.TryParse(toggle.name, out id))
                {
                    chooseDiff = id;
                }
            }
        }
    }
}
