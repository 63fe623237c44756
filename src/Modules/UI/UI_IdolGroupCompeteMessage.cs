/*
 * Popup listing one or two playoff battle records, passed as a list of IdolBattleHistory in the
 * window data; a click anywhere on the window hides both panels and closes it.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_IdolGroupCompeteMessage : UIWndBase
    {
        [SerializeField]
        private UI_IdolGroupPlayoffMessage m_leftGroupMessage;
        [SerializeField]
        private UI_IdolGroupPlayoffMessage m_rightGroupMessage;


        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_groupcompetemessage;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(gameObject).onClick = OnClickCloseCompeteMessagePanel;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            List<JallaRa.IdolBattleHistory> show_data = wndData.ExData as List<JallaRa.IdolBattleHistory>;
            // A null, mistyped or empty list leaves both panels as they were.
            if(show_data != null && show_data.Count > 0)
            {
                // Exactly two records fill both panels; any other count, such as one or three,
                // shows only the first record, hides the right panel and centres the left one.
                if (show_data.Count == 2)
                {
                    m_leftGroupMessage.Init(show_data[0]);
                    m_rightGroupMessage.Init(show_data[1]);
                }
                else
                {
                    m_leftGroupMessage.Init(show_data[0]);
                    m_rightGroupMessage.gameObject.SetActive(false);
                    m_leftGroupMessage.transform.localPosition = Vector3.zero;                    
                }

            }
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// Both panels are hidden before Close so they start hidden on the next showing.
        /// </summary>
        void OnClickCloseCompeteMessagePanel(GameObject go)
        {
            m_leftGroupMessage.Hide();
            m_rightGroupMessage.Hide();
            Close();
        }
    }
}
