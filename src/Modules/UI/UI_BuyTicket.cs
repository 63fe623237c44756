/*
 * Shows a window of up to three travel tickets for a scene and closes it with an animation.
 * InitTickets builds ticket items from the scene's pay config into m_PrefabList, and OnHideWnd
 * releases them. The close button and the "Str_UseTicketRes" message both run the same animated
 * close.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using System.Linq;
using AnimationOrTween;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_BuyTicket : UIWndBase
    {
        #region V

        [SerializeField]
        private GameObject BtnClose;

        [SerializeField]
        private UI_TravelWorld_Ticket prefab;

        [SerializeField]
        private Transform Grid;

        [SerializeField]
        private BackAndForthWindow m_anim;
        [SerializeField]
        private UISprite Mask;

        [SerializeField]
        private Transform Wnd;

        [SerializeField]
        private UILabel Title;
        [SerializeField]
        private UILabel Tip;
        #endregion

        /// <summary>
        /// UI注册消息
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // A ticket-use result closes the window the same way the close button does, through
            // the hide animation.
            Messenger.AddListener("Str_UseTicketRes", OnCloseHandler);
        }

        /// <summary>
        /// UI移除消息
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("Str_UseTicketRes", OnCloseHandler);
        }

        /// <summary>
        /// UI标识
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_buyticket;
        }

        /// <summary>
        /// UI加载的时候
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnClose).onClick = go => { OnCloseHandler(); };
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            // Each showing starts the panel at a scale of 0.1 with the mask fully transparent, and
            // these are set before the base show runs.
            Wnd.localScale = new Vector3(0.1f, 0.1f, 1f);
            Mask.color = new Color(1, 1, 1, 0);
            base.OnShowWnd(wndData);
            Title.text = Localization.Get("旅游购票");
            Tip.text = Localization.Get("PS：购买旅游票进入场景，樱桃币收益可增加20%。");
        }

        public void InitTickets(uint sceneID)
        {
            // The serialized prefab is only a template for Instantiate, so it stays hidden and
            // only its copies are visible.
            prefab.Show = false;
            if (Config_t_scene_pay.Singleton.ConfigDict.ContainsKey(sceneID))
            {
                var tickets = GameHelper.ParseRewards(Config_t_scene_pay.Singleton.ConfigDict[sceneID].f_AdmissionTickets);
                // Caps the shown tickets at three: five parsed rewards give three items, and two
                // give two.
                var count = tickets.Count < 3 ? tickets.Count : 3;
                for (int i = 0; i < count; i++)
                {
                    var item = prefab.Instantiate<UI_TravelWorld_Ticket>(Grid);
                    item.gameObject.SetActive(true);
                    m_PrefabList.Add(item);
                    // Each item gets its reward, its slot index and the scene ID. Keeping it in
                    // m_PrefabList lets OnHideWnd release it later.
                    item.Reset(tickets[i], i, sceneID);
                }
                Grid.GetComponent<UIGrid>().Reposition();
            }
            else
                Debug.LogError("Config_t_scene_pay dot config id:" + sceneID);
        }
        /// <summary>
        /// UI关闭的时候
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Every ticket created by InitTickets is hidden and the list is emptied, so the next
            // InitTickets starts with no items.
            foreach (var it in m_PrefabList)
            {
                it.HideUI();
            }
            m_PrefabList.Clear();
        }
        private List<UI_TravelWorld_Ticket> m_PrefabList = new List<UI_TravelWorld_Ticket>();
        private void OnCloseHandler()
        {
            // The window is removed through UIManager only in the OnHide callback, after the
            // back-and-forth animation hides it.
            m_anim.Hide();
            m_anim.OnHide = () =>
            {
                UIManager.HideUIWnd(m_UIID);
            };
        }
    }
}
