/*
 * Shows a game's name, description and optional time text in an info panel, and its help button
 * opens the help window on the Church help page.
 */
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{    
    /// <summary>
    /// 玩法互动界面，游戏说明
    /// </summary>
    public class UI_DILandGameInfo : MonoBehaviour
    {
        #region Variables
        #region Constant Values
        #endregion
        #region Variables
        [SerializeField]
        private GameObject m_btnHelp;
        [SerializeField]
        private UILabel m_labTime;
        [SerializeField]
        private UILabel m_labDescribe;
        [SerializeField]
        private UILabel m_labName;
        #endregion
        #endregion
        #region Unity API
        void Start()
        {
            #region UIEvent
            UIEventListener.Get(m_btnHelp).onClick = OnHelpClick;
            #endregion
        }
        #endregion
        #region Public Interface
        /// <summary>
        /// Omitting time leaves the time label empty, so text from an earlier call doesn't stay.
        /// </summary>
        public void Init(string des,string name, string time="")
        {
            m_labDescribe.text = des;
            m_labName.text = name;
            m_labTime.text = time;
        }
        #endregion
        #region UIEvent
        void OnHelpClick(GameObject go)
        {
            // Opens help with HelpType.Church and no return window.
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Church, UIFlag.none);
        }
        #endregion
    }
}
