/*
 * Drives the idol competition window, which has two panels: a sign-up panel and a competition
 * panel with the ranking. OnShowWnd picks the panel from the shared ClientIdol competition phase.
 * Broadcast messages registered in RegisterMessage drive refreshes, button state and the start of
 * a dance. currentCompeteType records which phase the window last drew. It is compared with
 * ClientIdol's phase when fresh competition data arrives, so the window can move from sign-up to
 * competing to ended without being reopened. After a dance, ClientIdol's isDanceEndToCompetePanel
 * flag starts a refetch, and the finish or failure handler clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using Dance;
using JallaRa;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_IdolCompeteWnd : UIWndBase
    {
        [SerializeField]
        private UITexture m_panelBG;
        [SerializeField]
        private GameObject m_btnBack;
        [SerializeField]
        private GameObject m_panelSignUp;
        [SerializeField]
        private UI_IdolSoundItem[] m_signUpSoundItemArray;
        [SerializeField]
        private UI_LabelCountDown m_labelSignUpTimeTip;
        [SerializeField]
        private GameObject m_btnSignUp;
        [SerializeField]
        private GameObject m_btnHaveSignUp;
        [SerializeField]
        private GameObject m_btnCantSignUp;
        [SerializeField]
        private GameObject m_panelCompete;
        [SerializeField]
        private UI_IdolSoundItem[] m_competeSoundItemArray;
        [SerializeField]
        private GameObject m_rankItemPrefab;
        [SerializeField]
        private UIGrid m_rankListRoot;
        [SerializeField]
        private GameObject m_mineGroupMessage;
        [SerializeField]
        private UITexture m_textureMineIcon;
        [SerializeField]
        private UILabel m_labelMineName;
        [SerializeField]
        private UILabel m_labelMineCharm;
        [SerializeField]
        private UILabel m_labelMineCall;
        [SerializeField]
        private UILabel m_labelMineNum;
        [SerializeField]
        private GameObject m_btnReward;
        [SerializeField]
        private UISprite m_btnDebuff;
        [SerializeField]
        private UILabel m_mineGroupNotSignUp;
        [SerializeField]
        private UI_LabelCountDown m_labelCompeteTimeTip;
        [SerializeField]
        private GameObject m_panelRewardPreview;
        [SerializeField]
        private GameObject m_prefabRewardItem;
        [SerializeField]
        private Transform m_rootRewardPreview;
        [SerializeField]
        private GameObject m_btnCloseRewardPanel;

        /// <summary>
        /// Background texture loader. It is created on show and destroyed on hide, so the texture
        /// is held only while the window is visible.
        /// </summary>
        private Common.MainImageAssetItem m_bgAssetItem;
        /// <summary>
        /// The phase this window last drew. It can lag behind ClientIdol.competeType until
        /// OnGetCompeteMessageFinish brings the two into line.
        /// </summary>
        private IdolCompeteType currentCompeteType;
        /// <summary>
        /// Filled on the first opening of the reward preview and then kept. Its being non-null is
        /// what stops the preview rows from being built twice.
        /// </summary>
        private List<Item_t_teambattle_reward> m_rewardPreviewList;
        /// <summary>
        /// Rank rows keyed by group index 1..16. Redraws of the competition panel reuse these rows
        /// instead of creating new ones. The dictionary is replaced with an empty one on each show.
        /// </summary>
        private Dictionary<int, UI_IdolRankItem> m_rankItemDic;
        /// <summary>
        /// Level-lock config that sets the sign-up level. If it is null, clicking sign-up does
        /// nothing.
        /// </summary>
        private Item_t_levellock levelConfig;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_compete;
        }

        /// <summary>
        /// 初始化界面 绑定事件
        /// </summary>
        public override void InitWndOnAwake()
        {
            // The base setup runs first, and then each button is wired to its handler.
            base.InitWndOnAwake();
            UIEventListener.Get(m_btnBack).onClick = OnClickGoBack;
            UIEventListener.Get(m_btnSignUp).onClick = OnClickSignUp;
            UIEventListener.Get(m_btnReward).onClick = OnClickRewardPreview;
            UIEventListener.Get(m_btnCloseRewardPanel).onClick = OnClickCloseRewardPanel;
            UIEventListener.Get(m_btnDebuff.cachedGameObject).onClick = OnClickBtnShowDebuffTips;

            // Applies left safe-area handling to the top-left anchor of the embedded currency bar.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_37/Anchor_TL"), ESafeArea.Left);
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // Each listener added here has a matching RemoveListener in RemoveMessage. A handler
            // added without its removal would keep firing after the window is torn down.
            Messenger<uint>.AddListener("msg_idolSignUpCompeteFinish", OnSignUpCompeteFinish);
            Messenger<uint>.AddListener("msg_idolStartCompeteFinish", OnStartCompeteFinish);
            Messenger<ERequestToStartRes>.AddListener(ClientRoom.str_CallbackRequestToStartRes, OnStartDanceRes);
            Messenger.AddListener("msg_idolGetCompeteMessageFinish", OnGetCompeteMessageFinish);
            Messenger.AddListener("msg_idolGetCompeteMessageFailed", OnGetCompeteMessageFailed);
            Messenger.AddListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.AddListener("msg_idolBecomeNewLeader", OnBecomeNewLeader);
            Messenger<List<IdolBattleHistory>>.AddListener("msg_idolSearchBattleGroupMessageFinish", OnShowGroupBattleMessage);
        }

        /// <summary>
        /// 移除事件
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<uint>.RemoveListener("msg_idolSignUpCompeteFinish", OnSignUpCompeteFinish);
            Messenger<uint>.RemoveListener("msg_idolStartCompeteFinish", OnStartCompeteFinish);
            Messenger<ERequestToStartRes>.RemoveListener(ClientRoom.str_CallbackRequestToStartRes, OnStartDanceRes);
            Messenger.RemoveListener("msg_idolGetCompeteMessageFinish", OnGetCompeteMessageFinish);
            Messenger.RemoveListener("msg_idolBeRemovedGroup", MineBeRemovedGroup);
            Messenger.RemoveListener("msg_idolBecomeNewLeader", OnBecomeNewLeader);
            Messenger<List<IdolBattleHistory>>.RemoveListener("msg_idolSearchBattleGroupMessageFinish", OnShowGroupBattleMessage);
            Messenger.RemoveListener("msg_idolGetCompeteMessageFailed", OnGetCompeteMessageFailed);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // The config is fetched again on every show rather than cached once.
            levelConfig = Config_t_levellock.Singleton.GetConfig(998);
            // The background loads only if nothing is already loaded. Its callback assigns the
            // texture after the asynchronous load has completed.
            if (m_bgAssetItem == null)
            {
                m_bgAssetItem = new Common.MainImageAssetItem("UI_BG/", "BG_Common");
                m_bgAssetItem.Load(() => { m_panelBG.mainTexture = m_bgAssetItem.TexObject; });
            }
            m_rankItemDic = new Dictionary<int, UI_IdolRankItem>();

            // Any phase other than SignUp, such as Compete or CompeteEnd, opens the competition
            // panel.
            if(CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp)
            {
                ShowSignUpPanel();
            }
            else
            {
                ShowCompetePanel();
            }

            // Hides the gather window while this one is showing. OnHideWnd shows it again only
            // when that window was the one opened before this.
            UIManager.GetUIWnd(UIFlag.ui_bulim_gather).CachedGameObject.SetActive(false);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // The texture is detached from the panel before the asset is destroyed, and the field
            // is nulled so the next show reloads it.
            if (m_bgAssetItem != null)
            {
                m_panelBG.mainTexture = null;
                m_bgAssetItem.Destroy();
                m_bgAssetItem = null;
            }
            if(PreUIID== UIFlag.ui_bulim_gather)
            {
                UIManager.GetUIWnd(UIFlag.ui_bulim_gather).CachedGameObject.SetActive(true);
            }
            // Both sound-item arrays are cleaned on hide, whichever panel was visible.
            foreach (var soundItem in m_competeSoundItemArray)
            {
                soundItem.Clean();
            }
            foreach (var soundItem in m_signUpSoundItemArray)
            {
                soundItem.Clean();
            }
        }

        private void OnClickGoBack(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// 刷新报名按钮状态
        /// </summary>
        /// <param name="isSignUp"></param>
        private void RefreshSignUpBtnState(bool isSignUp)
        {
            // Exactly one of the three buttons ends up active. The button is "signed up" when
            // already joined, "sign up" for a leader who has not joined, and "can't sign up" for
            // anyone else.
            if (isSignUp)
            {
                m_btnSignUp.SetActive(false);
                m_btnHaveSignUp.SetActive(true);
                m_btnCantSignUp.SetActive(false);
            }
            else
            {
                if (CSingleton<ClientIdol>.Singleton.isLeader)
                {
                    m_btnCantSignUp.SetActive(false);
                    m_btnSignUp.SetActive(true);
                    m_btnHaveSignUp.SetActive(false);
                }
                else
                {
                    m_btnCantSignUp.SetActive(true);
                    m_btnSignUp.SetActive(false);
                    m_btnHaveSignUp.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 收到通知自己团队被移除
        /// </summary>
        private void MineBeRemovedGroup()
        {
            // In the sign-up phase the buttons are reset as if the group had not joined. During
            // the competition the group summary is replaced by the "not signed up" text, and the
            // sound items' buttons are hidden.
            if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp)
            {
                RefreshSignUpBtnState(false);
            }
            else
            {
                ShowMyGroupRankMessage(false);
                foreach (var soundItem in m_competeSoundItemArray)
                {
                    soundItem.HideBtn();
                }
            }
        }

        /// <summary>
        /// 成为新团长
        /// </summary>
        private void OnBecomeNewLeader()
        {
            // Only the sign-up buttons depend on leadership, so nothing is redrawn in other
            // phases.
            if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.SignUp)
            {
                RefreshSignUpBtnState(CSingleton<ClientIdol>.Singleton.isJoinCompete);
            }
        }

        /// <summary>
        /// 显示我的公会成绩
        /// </summary>
        /// <param name="isSignUp"></param>
        private void ShowMyGroupRankMessage(bool isSignUp)
        {
            // The summary appears only if the group has joined and ClientIdol holds the group's
            // competition data. If either is missing, control falls through to the text for "not
            // signed up" or "no group".
            if (isSignUp)
            {
                m_mineGroupMessage.SetActive(true);
                // Tapping the summary asks for this group's battle details. The reply arrives as
                // msg_idolSearchBattleGroupMessageFinish.
                UIEventListener.Get(m_mineGroupMessage).onClick = ShowMineScoreMessage;
                m_mineGroupNotSignUp.cachedGameObject.SetActive(false);
                IdolBattleGroupInfo groupMessage = CSingleton<ClientIdol>.Singleton.mineCompeteGroupMessage;
                if(groupMessage!=null)
                {
                    CSingleton<ClientIdol>.Singleton.SetGroupLogo(m_textureMineIcon, CSingleton<ClientIdol>.Singleton.groupInfo.isCustomLogo, CSingleton<ClientIdol>.Singleton.mineGroupId, true);
                    m_labelMineName.text = groupMessage.groupName;
                    m_labelMineCharm.text = string.Format(Localization.Get("IdolAllCharmScore"), groupMessage.totalCharm);
                    m_labelMineCall.text = string.Format(Localization.Get("IdolAllCallScore"), groupMessage.totalScore);
                    m_labelMineNum.text = CSingleton<ClientIdol>.Singleton.mineGroupCompeteRank.ToString();
                    string btnNameStr=string.Empty;
                    // IsConsecutiveWin returns the debuff sprite name through the ref string. The
                    // debuff button is shown only when that call returns true.
                    if(CSingleton<ClientIdol>.Singleton.IsConsecutiveWin(groupMessage.groupId,ref btnNameStr))
                    {
                        m_btnDebuff.cachedGameObject.SetActive(true);
                        m_btnDebuff.spriteName = btnNameStr;
                    }
                    else
                    {
                        m_btnDebuff.cachedGameObject.SetActive(false);
                    }
                    // This return skips the fallback below, which would otherwise hide the summary
                    // that was just filled.
                    return;
                }
            }
            m_mineGroupMessage.SetActive(false);
            m_mineGroupNotSignUp.cachedGameObject.SetActive(true);
            // The fallback text tells apart a player who has a group that has not signed up and a
            // player who has no group at all.
            if(CSingleton<ClientIdol>.Singleton.IsHadGroup)
            {
                m_mineGroupNotSignUp.text = Localization.Get("IdolCompeteNotSignUp");
            }     
            else
            {
                m_mineGroupNotSignUp.text = Localization.Get("IdolCompeteNoGroup");
            }
        }

        /// <summary>
        /// 报名按钮点击
        /// </summary>
        /// <param name="go"></param>
        private void OnClickSignUp(GameObject go)
        {
            if (null == levelConfig)
            {
                return;
            }
            // The level is compared to f_UnlockLevel inclusively. With an unlock level of 20, a
            // level-20 player can sign up and a level-19 player gets the message box.
            if(CSingleton<ClientPlayer>.Singleton.RoleInfo.Level >= levelConfig.f_UnlockLevel)
            {
                CSingleton<ClientIdol>.Singleton.SendMsgSignUpCompeteMessage();
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("{0}级才能参加偶像大选（完成活跃任务，可快速提升等级）"), levelConfig.f_UnlockLevel));
            }
        }

        /// <summary>
        /// 报名结果返回
        /// </summary>
        /// <param name="code"></param>
        private void OnSignUpCompeteFinish(uint code)
        {
            // A non-zero server code is used directly as a message-tip id. Zero means success,
            // which switches the buttons to the signed-up state.
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById("IdolSignUpSuccess");
                RefreshSignUpBtnState(true);
            }
        }

        /// <summary>
        /// 开始比赛 (测试用的）
        /// </summary>
        /// <param name="code"></param>
        private void OnStartCompeteFinish(uint code)
        {
            // Only a failure code produces feedback. A zero code does nothing here.
            if (code != 0)
            {
                UIMessageMgr.ShowMessageTipsById(code.ToString());
            }
        }

        /// <summary>
        /// 查看我的公会的积分详情
        /// </summary>
        /// <param name="go"></param>
        private void ShowMineScoreMessage(GameObject go)
        {
            // The request carries only this player's group, for the weed-out stage.
            List<uint> list = new List<uint>();
            list.Add(CSingleton<ClientIdol>.Singleton.mineGroupId);
            CSingleton<ClientIdol>.Singleton.SendMsgSearchBattleGroupMessage(list, EIdolBattleStage.EIdolBattleStage_WeedOut);
        }

        /// <summary>
        /// 显示报名界面
        /// </summary>
        private void ShowSignUpPanel()
        {
            currentCompeteType = IdolCompeteType.SignUp;
            m_panelSignUp.SetActive(true);
            m_panelCompete.SetActive(false);
            // The countdown shows the time remaining that ClientIdol holds for the current phase.
            m_labelSignUpTimeTip.Show(Localization.Get("IdolSignUpTip"), CSingleton<ClientIdol>.Singleton.remainTime, true);
            RefreshSignUpBtnState(CSingleton<ClientIdol>.Singleton.isJoinCompete);
            // Music entries fill the sound items in order. Entries beyond the array length are
            // skipped. Items with no matching entry are not initialized again.
            int temp = 0;
            foreach (var music in CSingleton<ClientIdol>.Singleton.competeMusicList)
            {
                if (temp < m_signUpSoundItemArray.Length)
                {
                    m_signUpSoundItemArray[temp].Init(music);
                    temp += 1;
                }
            }

        }

        private void ShowCompetePanel()
        {
            currentCompeteType = IdolCompeteType.Compete;
            m_panelSignUp.SetActive(false);
            m_panelCompete.SetActive(true);
            ShowMyGroupRankMessage(CSingleton<ClientIdol>.Singleton.isJoinCompete);
            int temp = 0;
            foreach (var music in CSingleton<ClientIdol>.Singleton.competeMusicList)
            {
                if (temp < m_competeSoundItemArray.Length)
                {
                    m_competeSoundItemArray[temp].Init(music);
                    temp += 1;
                }
            }
            // Group keys are tried from 1 to 16, and only the keys present in competeGroupDic get
            // a row. An existing row is refreshed in place; otherwise one is created from the
            // prefab under the grid.
            for (byte i = 1; i <= 16; i++)
            {
                if (CSingleton<ClientIdol>.Singleton.competeGroupDic.ContainsKey(i))
                {
                    UI_IdolRankItem groupCompeteRankItem;
                    if(m_rankItemDic.ContainsKey(i))
                    {
                        groupCompeteRankItem = m_rankItemDic[i];
                    }
                    else
                    {
                        GameObject group = GameObject.Instantiate(m_rankItemPrefab);
                        group.transform.SetParent(m_rankListRoot.transform);
                        // The position and scale are reset after reparenting so that the grid's
                        // Reposition can lay the rows out from a known state.
                        group.transform.localPosition = Vector3.zero;
                        group.transform.localScale = Vector3.one;
                        group.SetActive(true);
                        groupCompeteRankItem = group.GetComponent<UI_IdolRankItem>();
                        m_rankItemDic.Add(i, groupCompeteRankItem);
                    }
                    groupCompeteRankItem.Init(i,CSingleton<ClientIdol>.Singleton.competeGroupDic[i]);
                }
            }
            // Reposition runs once after all rows are added or updated, so the grid order follows
            // the rows now present.
            m_rankListRoot.Reposition();

            RefreshCompeteUI();

            // After returning from a dance, the scores are fetched again. The wait indicator stays
            // up until OnGetCompeteMessageFinish or OnGetCompeteMessageFailed clears the flag.
            if (CSingleton<ClientIdol>.Singleton.isDanceEndToCompetePanel)
            {
                OnRefreshCompeteMessage();
            }
        }

        /// <summary>
        /// 刷新比赛后台的UI
        /// </summary>
        private void RefreshCompeteUI()
        {
            // When the phase is not Compete, the ended-phase countdown text is used, and every
            // sound-item button is hidden so that no more dances can start.
            if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Compete)
            {
                m_labelCompeteTimeTip.Show(Localization.Get("IdolCompeteTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true);
            }
            else
            {
                m_labelCompeteTimeTip.Show(Localization.Get("IdolCompeteEndTimeTip"), CSingleton<ClientIdol>.Singleton.remainTime, true);
                foreach (var soundItem in m_competeSoundItemArray)
                {
                    soundItem.HideBtn();
                }
            }
        }

        /// <summary>
        /// 开启奖励预览面板
        /// </summary>
        /// <param name="go"></param>
        private void OnClickRewardPreview(GameObject go)
        {
            // The panel is shown on every click, but the rows are built only once. Each row sits
            // 60 units below the one before, starting at y = 150: row 0 is at 150, row 1 at 90 and
            // row 2 at 30.
            m_panelRewardPreview.SetActive(true);
            if (m_rewardPreviewList == null)
            {
                m_rewardPreviewList = CSingleton<ClientIdol>.Singleton.GetRewardPreviewList(IdolCompeteType.Compete);
                for (int i = 0; i < m_rewardPreviewList.Count; i++)
                {
                    GameObject item = GameObject.Instantiate(m_prefabRewardItem);
                    item.transform.SetParent(m_rootRewardPreview);
                    item.transform.localPosition = new Vector3(0, 150 - i * 60, 0);
                    item.transform.localScale = Vector3.one;
                    item.SetActive(true);
                    item.GetComponent<UI_IdolRewardPreviewItem>().Init(m_rewardPreviewList[i]);
                }
            }
        }

        /// <summary>
        /// 关闭奖励预览面板
        /// </summary>
        /// <param name="go"></param>
        private void OnClickCloseRewardPanel(GameObject go)
        {
            m_panelRewardPreview.SetActive(false);
        }
        void OnShowGroupBattleMessage(List<IdolBattleHistory> list)
        {
            // An empty or null history does nothing. Otherwise the group-message window opens with
            // this window as its parent and the list as its data.
            if (list != null && list.Count > 0)
            {
                UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_groupcompetemessage, UIID, false, list);
            }
        }

        /// <summary>
        /// 询问服务器要最新积分信息
        /// </summary>
        private void OnRefreshCompeteMessage()
        {
            // The wait indicator is shown before the request is sent. The finish or failure
            // handler hides it again.
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientIdol>.Singleton.SendMsgGetCompeteMessage();
        }

        /// <summary>
        /// 询问最新积分信息完毕
        /// </summary>
        private void OnGetCompeteMessageFinish()
        {
            // After a dance, the flag is cleared and the wait indicator is hidden. The panel is
            // then redrawn if the phase is Compete or CompeteEnd. Otherwise a sign-up view that
            // now sees Compete switches panels, and a competing view that now sees CompeteEnd only
            // changes its countdown text and hides its buttons.
            if (CSingleton<ClientIdol>.Singleton.isDanceEndToCompetePanel)
            {
                CSingleton<ClientIdol>.Singleton.isDanceEndToCompetePanel = false;
                UIMessageMgr.ShowMsgWait(false, "");
                if (CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Compete || CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.CompeteEnd)
                {
                    ShowCompetePanel();
                }
            }
            else if (currentCompeteType == IdolCompeteType.SignUp && CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.Compete)
            {
                ShowCompetePanel();
            }
            else if (currentCompeteType == IdolCompeteType.Compete && CSingleton<ClientIdol>.Singleton.competeType == IdolCompeteType.CompeteEnd)
            {
                currentCompeteType = IdolCompeteType.CompeteEnd;
                RefreshCompeteUI();
            }
            // Any phase outside SignUp, Compete and CompeteEnd means the competition is over. The
            // window shows a tip and closes, and this check runs after the branches above.
            if (CSingleton<ClientIdol>.Singleton.competeType != IdolCompeteType.SignUp
                && CSingleton<ClientIdol>.Singleton.competeType != IdolCompeteType.Compete
                && CSingleton<ClientIdol>.Singleton.competeType != IdolCompeteType.CompeteEnd)
            {
                UIMessageMgr.ShowMessageTipsById("IdolCompeteEndTip");
                Close();
            }
        }

        /// <summary>
        /// 询问最新积分信息失败
        /// </summary>
        private void OnGetCompeteMessageFailed()
        {
            // The flag is cleared only in the post-dance case, so the next show does not refetch.
            // The window closes whether or not that case applied.
            if (CSingleton<ClientIdol>.Singleton.isDanceEndToCompetePanel)
            {
                CSingleton<ClientIdol>.Singleton.isDanceEndToCompetePanel = false;
                UIMessageMgr.ShowMsgWait(false, "");
            }
            Close();
            UIMessageMgr.ShowMessageTipsById("IdolGetCompeteMessageFailed");
        }

        /// <summary>
        /// 开始
        /// </summary>
        /// <param name="res"></param>
        private void OnStartDanceRes(ERequestToStartRes res)
        {
            // Responses other than success are ignored. On success, the dance parameters come from
            // the room's current choices of song, scene, difficulty and mode, with this player's
            // room data as the only dancer.
            if (res == ERequestToStartRes.ERequestToStartRes_Success)
            {
                eDanceGameMode gameMode = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode;
                DanceParameter danceParameter = new DanceParameter();
                danceParameter.MusicID = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId;
                danceParameter.StageName = Config_t_scene.Singleton.GetConfig((uint)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSceneId).f_Resources;
                danceParameter.difficulty = (int)CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel;
                danceParameter.gameType = eDanceGameType.IdolCompete;
                danceParameter.DancePlayerDataList.Clear();
                RoomPlayerData roomPlayerData = CSingleton<ClientRoom>.Singleton.GetSelfRoomData();
                danceParameter.DancePlayerDataList.Add(roomPlayerData);
                // The same room data is stored as meInfo before the dance starts.
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.meInfo = roomPlayerData;
                Common.AppInterface.DanceModule.StartDance(gameMode, danceParameter);
                // Background music stops only after StartDance has been called.
                AudioManager.Stop(eAudioChannel.BGM);
            }
        }

        /// <summary>
        /// 显示debuff说明UI
        /// </summary>
        /// <param name="go"></param>
        private void OnClickBtnShowDebuffTips(GameObject go)
        {
            // The tips are keyed by this group's id, so nothing is shown until the group's
            // competition data has loaded.
            if (CSingleton<ClientIdol>.Singleton.mineCompeteGroupMessage != null)
            {
                CSingleton<ClientIdol>.Singleton.ShowDebuffTipsUI(CSingleton<ClientIdol>.Singleton.mineCompeteGroupMessage.groupId);
            }
        }
    }
}
