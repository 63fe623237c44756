/*
 * Runs a menu window with buttons that open the quiz competition or the tile-matching game, and a
 * close button; the third game button only writes a log line.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_EntertainmentWarWnd : UI_AutoSortDepthWnd
    {
        [SerializeField] private GameObject m_btnDaTi;  //答题竞赛
        [SerializeField] private GameObject m_btnZhaoNiMei;  //找你没
        [SerializeField] private GameObject m_btnLianLianKan;  //连连看
        [SerializeField] private GameObject m_btnClose;

        /// <summary>
        /// Opens this window through the UI manager with no extra data.
        /// </summary>
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_entertainment_war, null);
        }

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_entertainment_war; }
        }

        protected override void Awake()
        {
            base.Awake();

            UIEventListener.Get(m_btnDaTi).onClick = OnClickDaTi;
            UIEventListener.Get(m_btnZhaoNiMei).onClick = OnClickZhaoNiMei;
            UIEventListener.Get(m_btnLianLianKan).onClick = OnClickLianLianKan;
            UIEventListener.Get(m_btnClose).onClick = OnClickClose;
        }

        private void OnClickClose(GameObject go)
        {
            Close();
        }

        //连连看
        private void OnClickLianLianKan(GameObject go)
        {
            // The game window is opened with this window named as its parent in the `ShowUISync`
            // call.
            UI_LianLianKanWnd.Create();
        }

        //找你没
        private void OnClickZhaoNiMei(GameObject go)
        {
            Debug.Log("zhao ni mei");
        }

        //答题竞赛
        private void OnClickDaTi(GameObject go)
        {
            UI_AnswerCompetePrepareWnd.Create();
        }
    }
}
