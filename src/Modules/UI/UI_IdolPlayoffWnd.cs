/*
 * Drives the idol playoff bracket screen. On show it loads the background and line textures, hides
 * the gather window, and redraws the title, countdown, bracket icons and start button from the
 * shared ClientIdol singleton. Messenger events registered in RegisterMessage feed results back
 * in: refreshed compete data either closes the window or redraws it, a successful playoff start
 * enters the playoff room, and a two-entry battle history opens the group detail window. Each
 * bracket group is placed by AnalyzeRankMessage, which recurses from the stage the group reached
 * down to the round of sixteen. Hiding releases both textures and shows the gather window again
 * when it was the previous window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_IdolPlayoffWnd : UIWndBase
    {
        [SerializeField] private UITexture m_textureBG;
        [SerializeField] private UITexture m_textureLeftLine;
        [SerializeField] private UITexture m_textureRightLine;
        [SerializeField] private GameObject m_btnBack;
        [SerializeField] private UILabel m_labelTitle;
        [SerializeField] private UI_LabelCountDown m_labelTime;
        [SerializeField] private GameObject m_btnReward;
        [SerializeField] private GameObject m_btnStart;
        [SerializeField] private UILabel m_labelCount;
        [SerializeField] private UI_IdolCompeteGroupIconManager m_iconManager;
        [SerializeField] private GameObject m_panelRewardPreview;
        [SerializeField] private GameObject m_prefabRewardItem;
        [SerializeField] private Transform m_rootRewardPreview;
        [SerializeField] private GameObject m_btnCloseRewardPanel;
        /// <summary>
        /// Reward rows are fetched on the first preview click; once this is non-null, later clicks
        /// only reopen the panel and never instantiate rows again.
        /// </summary>
        private List<Item_t_teambattle_reward> m_rewardPreviewList;

        /// <summary>
        /// Null means the background texture is not loaded; OnShowWnd creates and loads it, and
        /// OnHideWnd destroys it and resets it to null so the next show loads it again.
        /// </summary>
        private Common.MainImageAssetItem m_bgAssetItem;
        /// <summary>
        /// One line texture is shared by the left and right line widgets, with the same
        /// null-means-unloaded lifecycle as m_bgAssetItem.
        /// </summary>
        private Common.MainImageAssetItem m_lineAssetItem;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_playoff;
        }

        /// <summary>
        /// Each button's onClick is assigned here; assigning replaces any earlier delegate on that
        /// listener rather than adding another.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnBack).onClick = OnClickGoBack;
            UIEventListener.Get(m_btnReward).onClick = OnClickRewardPreview;
            UIEventListener.Get(m_btnStart).onClick = OnClickStart;
            UIEventListener.Get(m_btnCloseRewardPanel).onClick = OnClickCloseRewardPanel;
        }

        /// <summary>
        /// Every listener added here is removed in RemoveMessage with the same message name and
        /// handler; a renamed message must change in both places or the old handler stays
        /// subscribed.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger.AddListener("msg_idolGetCompeteMessageFinish", OnGetCompeteMessageFinish);
            Common.Messenger.Messenger.AddListener("msg_idolGetCompeteMessageFailed", OnGetCompeteMessageFailed);
            Common.Messenger.Messenger<uint>.AddListener("msg_idolStartPlayoffFinish", OnStartPlayoffFinish);
            Common.Messenger.Messenger<List<JallaRa.IdolBattleHistory>>.AddListener("msg_idolSearchBattleGroupMessageFinish", OnShowGroupBattleMessage);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener("msg_idolGetCompeteMessageFinish", OnGetCompeteMessageFinish);
            Common.Messenger.Messenger<uint>.RemoveListener("msg_idolStartPlayoffFinish", OnStartPlayoffFinish);
            Common.Messenger.Messenger<List<JallaRa.IdolBattleHistory>>.RemoveListener("msg_idolSearchBattleGroupMessageFinish", OnShowGroupBattleMessage);
            Common.Messenger.Messenger.RemoveListener("msg_idolGetCompeteMessageFailed", OnGetCompeteMessageFailed);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Loading is skipped when the item already exists, so a second show without a hide in
            // between does not load the texture twice; the texture is assigned when Load invokes
            // the callback.
            if (m_bgAssetItem == null)
            {
                m_bgAssetItem = new Common.MainImageAssetItem("UI_BG/", "IdolCompeteBg", true, false);
                m_bgAssetItem.Load(() => { m_textureBG.mainTexture = m_bgAssetItem.TexObject; });
            }

            if (m_lineAssetItem == null)
            {
                m_lineAssetItem = new Common.MainImageAssetItem("UI_BG/", "IdolCompeteLine", true, false);
                m_lineAssetItem.Load(() =>
                {
                    m_textureLeftLine.mainTexture = m_lineAssetItem.TexObject;
                    m_textureRightLine.mainTexture = m_lineAssetItem.TexObject;
                });
            }

            // The gather window is hidden every time this window shows, but OnHideWnd shows it
            // again only when it was the previous window.
            UIManager.GetUIWnd(UIFlag.ui_bulim_gather).CachedGameObject.SetActive(false);

            // The screen is first drawn from data ClientIdol already holds; after a dance the data
            // is then requested again, and OnGetCompeteMessageFinish handles the reply.
            RefreshUIMessage();
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isDanceEndToCompetePanel)
            {
                OnRefreshCompeteMessage();
            }
        }

        /// <summary>
        /// Redraws the title and countdown, then places every playoff group on the bracket. A
        /// group's list position is the bracket index that AnalyzeRankMessage maps to icon slots.
        /// The start button is updated last because RefreshStartBtn queries m_iconManager.
        /// </summary>
        private void RefreshUIMessage()
        {
            RefreshTitle();
            for (int i = 0, cnt = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.playoffGroupList.Count; i < cnt; i++)
            {
                AnalyzeRankMessage(i, JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.playoffGroupList[i],
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.playoffGroupList[i].stage);
            }

            RefreshStartBtn();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            if (m_bgAssetItem != null)
            {
                // Texture references are cleared before Destroy so the widgets do not keep
                // pointing at the released texture.
                m_textureBG.mainTexture = null;
                m_bgAssetItem.Destroy();
                m_bgAssetItem = null;
            }

            if (m_lineAssetItem != null)
            {
                m_textureLeftLine.mainTexture = null;
                m_textureRightLine.mainTexture = null;
                m_lineAssetItem.Destroy();
                m_lineAssetItem = null;
            }

            if (PreUIID == UIFlag.ui_bulim_gather)
            {
                UIManager.GetUIWnd(UIFlag.ui_bulim_gather).CachedGameObject.SetActive(true);
            }
        }

        private void OnClickGoBack(GameObject go)
        {
            Close();
        }

        private void OnClickRewardPreview(GameObject go)
        {
            m_panelRewardPreview.SetActive(true);

            // The playoff reward list is read and its rows instantiated only on the first click;
            // the list is never cleared, so the rows persist across hides.
            if (m_rewardPreviewList == null)
            {
                m_rewardPreviewList = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.GetRewardPreviewList(ClientData.IdolCompeteType.Playoff);
                for (int i = 0; i < m_rewardPreviewList.Count; i++)
                {
                    GameObject obj = Object.Instantiate(m_prefabRewardItem);
                    obj.transform.SetParent(m_rootRewardPreview);
                    // Rows stack downward 60 units apart, starting at y = 150: row 0 sits at 150,
                    // row 1 at 90 and row 3 at -30.
                    obj.transform.localPosition = new Vector3(0, 150 - i * 60, 0);
                    obj.transform.localScale = Vector3.one;
                    obj.SetActive(true);
                    obj.GetComponent<UI_IdolRewardPreviewItem>().Init(m_rewardPreviewList[i]);
                }
            }
        }

        private void OnClickCloseRewardPanel(GameObject go)
        {
            m_panelRewardPreview.SetActive(false);
        }

        private void OnClickStart(GameObject go)
        {
            // This only sends the request; the result arrives as msg_idolStartPlayoffFinish and
            // OnStartPlayoffFinish handles it.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgStartPlayoffMessage();
        }

        /// <summary>
        /// A non-zero code is shown as a tip whose id is the code's text, so code 5 looks up tip
        /// "5"; zero enters the playoff room.
        /// </summary>
        private void OnStartPlayoffFinish(uint code)
        {
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
                return;
            }

            Room.RoomParam roomParam = new Room.RoomParam();
            roomParam.m_StageName = "IdoDance_Waiting";
            // This window's id is passed to UI_WorldWnd.SetNeedOpenUI before the room switch.
            UI_WorldWnd.SetNeedOpenUI(UIID);
            Common.AppInterface.RoomModule.EnterRoom(Room.eRoomModel.IdolPlayoffRoom,roomParam);
        }

        /// <summary>
        /// Shows the wait overlay before the request. Both reply handlers hide it only while
        /// isDanceEndToCompetePanel is set, which is the only case that calls this method here.
        /// </summary>
        private void OnRefreshCompeteMessage()
        {
            UIMessageMgr.ShowMsgWait(true, "");
            JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SendMsgGetCompeteMessage();
        }

        /// <summary>
        /// Handles two cases. A reply to the post-dance refresh only clears the flag, hides the
        /// wait overlay and refreshes the start button. Any other reply closes the window when
        /// competeType is SignUp, Compete or CompeteCancel, and otherwise redraws everything.
        /// </summary>
        private void OnGetCompeteMessageFinish()
        {
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isDanceEndToCompetePanel)
            {
                // Clearing the flag here sends later replies down the normal path below.
                JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isDanceEndToCompetePanel = false;
                UIMessageMgr.ShowMsgWait(false, "");
                RefreshStartBtn();
                return;
            }

            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.SignUp
                || JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.Compete
                || JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.competeType == ClientData.IdolCompeteType.CompeteCancel)
            {
                Close();
            }
            else
            {
                RefreshUIMessage();
            }
        }

        /// <summary>
        /// A failure always closes the window and shows a tip; the flag and the wait overlay are
        /// reset only when the request came from the post-dance refresh.
        /// </summary>
        private void OnGetCompeteMessageFailed()
        {
            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isDanceEndToCompetePanel)
            {
                JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isDanceEndToCompetePanel = false;
                UIMessageMgr.ShowMsgWait(false, "");
            }
            Close();
            UIMessageMgr.ShowMessageTipsById("IdolGetCompeteMessageFailed");
        }

        private void RefreshTitle()
        {
            // Compete types not listed here leave the title text as it was.
            switch (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.competeType)
            {
                case ClientData.IdolCompeteType.Playoff_8:
                    m_labelTitle.text = Localization.Get("IdolPlayoff_8");
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_8:
                    m_labelTitle.text = Localization.Get("IdolPlayoffEnd_8");
                    break;
                case ClientData.IdolCompeteType.Playoff_4:
                    m_labelTitle.text = Localization.Get("IdolPlayoff_4");
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_4:
                    m_labelTitle.text = Localization.Get("IdolPlayoffEnd_4");
                    break;
                case ClientData.IdolCompeteType.Playoff_2:
                    m_labelTitle.text = Localization.Get("IdolPlayoff_2");
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_2:
                    m_labelTitle.text = Localization.Get("IdolPlayoffEnd_2");
                    break;
                case ClientData.IdolCompeteType.Playoff_1:
                    m_labelTitle.text = Localization.Get("IdolPlayoff_1");
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd_1:
                    m_labelTitle.text = Localization.Get("IdolPlayoffEnd_1");
                    break;
                case ClientData.IdolCompeteType.PlayoffEnd:
                    m_labelTitle.text = Localization.Get("IdolPlayoffEnd");
                    break;
            }
            // The countdown starts from remainTime and shows three two-digit fields separated by
            // colons.
            m_labelTime.Show("{0:D2}:{1:D2}:{2:D2}", JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.remainTime, true);
        }

        /// <summary>
        /// Start is enabled only when ClientIdol allows competing, the icon manager reports a
        /// match, and the playoff count is not 3. In every other case the button gets the
        /// s_sprite_1 sprite and its collider is disabled, so clicks are ignored.
        /// </summary>
        private void RefreshStartBtn()
        {
            bool isCanCompete = true;

            if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.isCanCompete)
            {
                // With no match, the allowed state is turned off on the shared ClientIdol object
                // and the IdolNoMatch hint is stored; the else branch below then shows that hint
                // in the count label.
                if (!m_iconManager.IsHaveMatch())
                {
                    isCanCompete = false;
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.SetCantCompete();
                    JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.cantCompeteHint = Localization.Get("IdolNoMatch");
                }
            }
            else
            {
                isCanCompete = false;
            }

            if (isCanCompete)
            {
                // GetPlayoffCount is formatted into the IdolPlayoffCount text and checked again
                // below; at exactly 3 the count still shows but the button is disabled.
                m_labelCount.text = string.Format(Localization.Get("IdolPlayoffCount"), JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.GetPlayoffCount());

                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.GetPlayoffCount() == 3)
                {
                    m_btnStart.GetComponent<UISprite>().spriteName = "new/s_sprite_1";
                    m_btnStart.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    m_btnStart.GetComponent<UISprite>().spriteName = "new/bg_btn_1"; 
                    m_btnStart.GetComponent<BoxCollider>().enabled = true;
                }
            }
            else
            {
                m_btnStart.GetComponent<UISprite>().spriteName = "new/s_sprite_1"; 
                m_btnStart.GetComponent<BoxCollider>().enabled = false;
                m_labelCount.text = JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.cantCompeteHint;
            }
        }

        private void OnShowGroupBattleMessage(List<JallaRa.IdolBattleHistory> list)
        {
            // Only a list of exactly two histories opens the detail window, passed as window data
            // with this window as the one to return to; null or any other size is ignored without
            // feedback.
            if (list != null && list.Count == 2)
            {
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_groupcompetemessage, UIID, false, list);
            }
        }

        /// <summary>
        /// Sets the group's icon for the stage it reached, then recurses one stage lower until the
        /// round of sixteen, so a Champion group gets icons in all five rounds. The index is the
        /// group's position among the sixteen starting groups. A stage outside the five handled
        /// ones sets nothing.
        /// </summary>
        private void AnalyzeRankMessage(int index, ClientData.ClientIdolPlayoffGroupInfo info, JallaRa.EIdolBattleStage stage)
        {
            if (stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Sixteen)
            {
                m_iconManager.SetGroupIcon_16(index, info);
            }
            else if (stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Eight)
            {
                // The eight-stage slot works out to 2*(index/4) + index%2: index 0→0, 1→1, 2→0,
                // 3→1, 6→2, 9→5 and 14→6. Correcting index/2 by one puts indices 0 and 2 on slot 0
                // and indices 1 and 3 on slot 1.
                int i = index / 2;
                if (index % 2 == 0)
                {
                    if (i % 2 == 1)
                    {
                        i--;
                    }
                }
                else
                {
                    if (i % 2 == 0)
                    {
                        i++;
                    }
                }
                m_iconManager.SetGroupIcon_8(i, info);
                AnalyzeRankMessage(index, info, JallaRa.EIdolBattleStage.EIdolBattleStage_Sixteen);
            }
            else if (stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Four)
            {
                // The four-stage slot comes from parity and half: even below 8 → 0, odd below 8 →
                // 1, even from 8 → 2, odd from 8 → 3. For example, index 5 → 1 and index 10 → 2.
                int i = 0;
                if (index % 2 == 1)
                {
                    if (index < 8)
                    {
                        i = 1;
                    }
                    else 
                    {
                        i = 3;
                    }
                }
                else if (index > 7)
                {
                    i = 2;
                }
                m_iconManager.SetGroupIcon_4(i, info);
                AnalyzeRankMessage(index, info, JallaRa.EIdolBattleStage.EIdolBattleStage_Eight);
            }
            else if (stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Two)
            {
                // The final slot is the index parity: even → 0, odd → 1.
                int i = 0;
                if (index % 2 == 1)
                {
                    i = 1;
                }
                m_iconManager.SetGroupIcon_2(i, info);
                AnalyzeRankMessage(index, info, JallaRa.EIdolBattleStage.EIdolBattleStage_Four);
            }
            else if (stage == JallaRa.EIdolBattleStage.EIdolBattleStage_Champion)
            {
                m_iconManager.SetGroupIcon_1(info);
                AnalyzeRankMessage(index, info, JallaRa.EIdolBattleStage.EIdolBattleStage_Two);
            }
        }
    }
}
