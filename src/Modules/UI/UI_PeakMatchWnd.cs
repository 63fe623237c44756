/*
 * Drives the peak-match window, which is built from the current summit-duel config entry and the
 * static state in ClientPeakMatch. On show it reads that entry, lists its songs over several
 * frames, requests rank data for the selected song and loads a background image. Rank data comes
 * back through the "RefreshPeakMatchRank" message, which refreshes the player's own rank, the top
 * three and a recycled, wrapped rank list. Selecting a song or dragging the rank list past either
 * end requests ranks again, the drag first moving ClientPeakMatch.currPage. A song's enter button
 * asks the server to start, and on a zero code starts a dance in a random scene using the
 * peak-match variant of the mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_PeakMatchWnd : UIWndBase
    {
        /// <summary>
        /// 进入游戏回调
        /// </summary>
        public Action<uint, Dance.eDanceGameMode, ClientData.SongLevel> OnClickGoDance;

        /// <summary>
        /// These fields, up to m_SpriteBG, are not set in the inspector but looked up by name from
        /// the GameObjectContainer in InitWndOnAwake.
        /// </summary>
        [Header("背景标题")]
        private UILabel m_LabelTitle;
        private UITexture m_TexBg;
        private UILabel m_LabelTime; //时间
        private GameObject m_BtnClose; //关闭
        private GameObject m_BtnDetail; //详情
        
        [Header("歌曲Item相关")]
        private GameObject m_MusicItem;
        private UIGrid m_GridMusic;
        private UIScrollView m_UIScrollView;
        
        [Header("前三名相关")]
        private List<UI_Cell_PlayerRankItem> m_TopThree;
        
        [Header("玩家排名相关")]
        private GameObject m_PlayRankItem;
        private GameObject m_UILabelNullData;
        private UIScrollBar m_ScrollBarRank;
        private UIScrollView m_ScrollViewPlayRank;
        /// <summary>
        /// Recycles a fixed set of rank cells; OnInitializeRankItem uses the wrap index to pick a
        /// cell from m_PlayerRankItemLst.
        /// </summary>
        private UIWrapContentHelper m_ContentHelper;

        [Header("自己的信息")]
        private UILabel m_LabelSelfRank;
        private UILabel m_LabelSelfSorce;
        private GameObject m_BtnExchange;  //兑换

        [Header("奖励相关")]
        private GameObject m_BtnReward;  //奖励
        private GameObject m_PanelReward;
        private GameObject m_RewardItem;
        private UIGrid m_GridReward;
        private GameObject m_BtnCloseReward;

        private UITextureEx m_SpriteBG;
        /// <summary>
        /// m_MusicIdLst and m_MusicModeLst are read with the same index in ShowMusicItem, so the
        /// mode list must be at least as long as the id list.
        /// </summary>
        private List<uint> m_MusicIdLst;
        private List<int> m_MusicModeLst;
        private List<UI_Cell_MatchMusicItem> m_MusicItemLst;
        /// <summary>
        /// The highlighted song cell; it is set while the list is built and swapped in
        /// OnClickMusicItemEvent.
        /// </summary>
        private UI_Cell_MatchMusicItem m_SelectMusicItem;
        /// <summary>
        /// Song whose ranks are requested on selection and on every page change.
        /// </summary>
        private uint m_CurrMusicId; //当前点击的歌曲ID
        /// <summary>
        /// Lets a drag-finished event with no matching start be ignored.
        /// </summary>
        private bool m_IsDraging;//是否在拖拽
        private Vector3 m_DragOriginPos; //拖拽开始位置
        private Vector3 m_DragEndPos; //拖拽结束位置

        /// <summary>
        /// Filled once from the wrap helper's prepared cells, so list index equals wrap index.
        /// </summary>
        private List<UI_Cell_PlayerRankItem> m_PlayerRankItemLst;
        private List<UI_Cell_RankRewardItem> m_RankRewardItemLst;

        private MainImageAssetItem m_ImageBg;

        /// <summary>
        /// Set by ShowActivityTime and then read for the song and mode lists.
        /// </summary>
        private Item_t_summit_duel m_CurrSummitItem; //当前巅峰对决活动

        private GameObjectContainer m_Container;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_peak_match;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            m_Container = GetComponent<GameObjectContainer>();
            m_LabelTitle = m_Container.GetComponent<UILabel>("m_LabelTitle");
            m_TexBg = m_Container.GetComponent<UITexture>("m_TexBg");
            m_LabelTime = m_Container.GetComponent<UILabel>("m_LabelTime");
            m_BtnClose = m_Container.GetGameObj("m_BtnClose");
            m_BtnDetail = m_Container.GetGameObj("m_BtnDetail");
            
            m_MusicItem = m_Container.GetGameObj("m_MusicItem");
            m_GridMusic = m_Container.GetComponent<UIGrid>("m_GridMusic");
            m_UIScrollView = m_Container.GetComponent<UIScrollView>("m_UiScrollView");
            
            // The three podium objects get their rank-cell component at runtime.
            UI_Cell_PlayerRankItem topOne = m_Container.GetGameObj("m_TopOne").AddComponent<UI_Cell_PlayerRankItem>();
            UI_Cell_PlayerRankItem topTwo = m_Container.GetGameObj("m_TopTwo").AddComponent<UI_Cell_PlayerRankItem>();
            UI_Cell_PlayerRankItem topThree = m_Container.GetGameObj("m_TopThree").AddComponent<UI_Cell_PlayerRankItem>();
            m_TopThree = new List<UI_Cell_PlayerRankItem>() {topOne, topTwo, topThree};
            
            m_PlayRankItem = m_Container.GetGameObj("m_PlayRankItem");
            m_UILabelNullData = m_Container.GetGameObj("m_UILabelNullData");
            m_ScrollBarRank = m_Container.GetComponent<UIScrollBar>("m_ScrollBarRank");
            m_ScrollViewPlayRank = m_Container.GetComponent<UIScrollView>("m_ScrollViewPlayRank");
            m_ContentHelper = m_Container.GetComponent<UIWrapContentHelper>("m_ContentHelper");
            
            m_LabelSelfRank = m_Container.GetComponent<UILabel>("m_LabelSelfRank");
            m_LabelSelfSorce = m_Container.GetComponent<UILabel>("m_LabelSelfSorce");
            m_BtnExchange = m_Container.GetGameObj("m_BtnExchange");
            
            m_BtnReward = m_Container.GetGameObj("m_BtnReward");
            m_PanelReward = m_Container.GetGameObj("m_PanelReward");
            m_RewardItem = m_Container.GetGameObj("m_RewardItem");
            m_GridReward = m_Container.GetComponent<UIGrid>("m_GridReward");
            m_BtnCloseReward = m_Container.GetGameObj("m_BtnCloseReward");

            m_SpriteBG = m_Container.GetComponent<UITextureEx>("m_SpriteBG");

            UIEventListener.Get(m_BtnClose).onClick = OnClickCloseEvent;
            UIEventListener.Get(m_BtnDetail).onClick = OnClickDetailEvent;
            
            // The wrap helper calls back for each visible cell as the list scrolls or is reset.
            m_ContentHelper.onInitItem = OnInitializeRankItem;
            m_ScrollViewPlayRank.onDragStarted = OnDragStartPlayRankEvent;
            m_ScrollViewPlayRank.onDragFinished = OnDragFinishedPlayRankEvent;
            UIEventListener.Get(m_BtnExchange).onClick = OnClickExchangeEvent;
            UIEventListener.Get(m_BtnReward).onClick = OnClickRankRewardEvent;
            UIEventListener.Get(m_BtnCloseReward).onClick = OnClickCloseRankRewardEvent;
            
            // The message has no payload; the handler reads everything from ClientPeakMatch.
            Messenger.AddListener("RefreshPeakMatchRank", OnGetRankDataCallBack);
            
            // Keeps the music panel, rank panel and currency anchor clear of the screen's unsafe
            // edges.
            SafeArea.AddComponent(transform.Find("panel_SelecRoom/Center/MusicPanel"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("panel_SelecRoom/Center/RankPanel"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_20/Anchor_CL"),ESafeArea.Left );
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Messenger.RemoveListener("RefreshPeakMatchRank", OnGetRankDataCallBack);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_SpriteBG.SetMainTexture("CommonTex", "panel_bg_new_big", true);
            // A null wndData counts as a plain button entry; otherwise ExData must hold an
            // EnterPeakMachType.
            EnterPeakMachType openType = EnterPeakMachType.BtnEnter;
            if (wndData != null)
            {
                openType = (EnterPeakMachType) wndData.ExData;
            }
            
            // Must run before the two list reads below, because it sets m_CurrSummitItem.
            ShowActivityTime();
            m_LabelTitle.text = Localization.Get("巅峰对决");
            
            m_MusicIdLst = Config_t_summit_duel.Singleton.GetMusicIdLst(m_CurrSummitItem);
            m_MusicModeLst = Config_t_summit_duel.Singleton.GetMusicModeLst(m_CurrSummitItem);
            // A button entry selects the first song, and an empty list throws here; other entry
            // types restore ClientPeakMatch.currEnterMusicId.
            m_CurrMusicId = openType == EnterPeakMachType.BtnEnter ? m_MusicIdLst[0] : ClientPeakMatch.currEnterMusicId;
            
            // Song cells are built one per frame, while the rank request below goes out in this
            // frame without waiting for them.
            UICoroutine.uiCoroutine.StartCoroutine(ShowMusicItem(openType));
            ClientPeakMatch.SendMsgGetMusicRankData(m_CurrMusicId);

            // The image arrives asynchronously; the asset is kept in m_ImageBg and its texture
            // goes on m_TexBg.
            GameHelper.LoadImage("UI_BG/", "Bg_PeakMatch", (resultAsset) =>
            {
                m_ImageBg = resultAsset;
                m_TexBg.mainTexture = m_ImageBg.TexObject;
            });
            
            // Reassigned on every show, replacing any handler set from outside.
            OnClickGoDance = OnClickPeackMatchGoDance;
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void OnClickPeackMatchGoDance(uint musicID, Dance.eDanceGameMode mode, ClientData.SongLevel songLevel)
        {
            // Turns a base mode into its peak-match variant, for example Track to PeakMatchTrack,
            // and passes peak-match modes through unchanged; any other mode is logged and falls
            // back to PeakMatchBubble.
            Dance.eDanceGameMode danceMode;
            switch (mode)
            {
                case Dance.eDanceGameMode.Bubble:
                    danceMode = Dance.eDanceGameMode.PeakMatchBubble;
                    break;
                
                case Dance.eDanceGameMode.Audition:
                    danceMode = Dance.eDanceGameMode.PeakMatchAudition;
                    break;
                
                case Dance.eDanceGameMode.Dynamic:
                    danceMode = Dance.eDanceGameMode.PeakMatchDynamic;
                    break;
                
                case Dance.eDanceGameMode.Track:
                    danceMode = Dance.eDanceGameMode.PeakMatchTrack;
                    break;
                
                case Dance.eDanceGameMode.GALSAVAN:
                    danceMode = Dance.eDanceGameMode.PeakMatchGALSAVAN;
                    break;
                
                case Dance.eDanceGameMode.PeakMatchBubble:
                case Dance.eDanceGameMode.PeakMatchAudition:
                case Dance.eDanceGameMode.PeakMatchDynamic:
                case Dance.eDanceGameMode.PeakMatchTrack:
                case Dance.eDanceGameMode.PeakMatchGALSAVAN:
                    danceMode = mode;
                    break;
                
                default:
                    Debug.LogError("Unexpected mode: "+ mode);
                    danceMode = Dance.eDanceGameMode.PeakMatchBubble;
                    break;
            }
            
            StartDance(musicID, danceMode, songLevel);
        }
        
        private void StartDance(uint musicID, Dance.eDanceGameMode mode, ClientData.SongLevel songLevel) 
        { 
            // Stage name and camera effects come from a scene drawn at random.
            var scene = GetScene();
            var parameter = new Dance.DanceParameter()
            {
                MusicID = musicID,
                StageName = scene.f_Resources,
                CameraEffects = scene.f_CameraEffects,
                difficulty = (byte)songLevel,
                gameType = Dance.eDanceGameType.Common,
                ExtraData = null
            };
            // Cleared first, so the local player's room data is the only entry.
            parameter.DancePlayerDataList.Clear();
            parameter.DancePlayerDataList.Add(ClientData.ClientRoom.Singleton.GetSelfRoomData());
            // Records the chosen song on the current room info before the dance starts.
            ClientData.ClientRoom.Singleton.CurrRoomInfo.chooseSongId = musicID;
            
            AppInterface.DanceModule.StartDance(mode, parameter);
            AudioManager.Stop(eAudioChannel.BGM);
        }
        
        /// <summary>
        /// 获取舞台随机场景
        /// </summary>
        private Item_t_scene GetScene()
        {
            // Collects only scenes whose f_SceneType is 2.
            var list = new List<Item_t_scene>();
            foreach (var item in Config_t_scene.Singleton.configDic)
            {
                if (item.Value.f_SceneType == 2)
                {
                    list.Add(item.Value);
                }
            }
            
            // Range excludes its upper bound, so with 4 candidates the index is 0 to 3; with no
            // candidates it is 0 and list[0] throws.
            var index = UnityEngine.Random.Range(0, list.Count); //保证会随机取到[min,max)之间的一个值
            var randomScene = list[index];
            return randomScene;
        }

        /// <summary>
        /// 显示活动时间
        /// </summary>
        private void ShowActivityTime()
        {
            var summitDuelId = ClientPeakMatch.summitDuelId;
            // The dictionary indexer throws if the current summit-duel id has no config entry.
            m_CurrSummitItem = Config_t_summit_duel.Singleton.configDic[summitDuelId];
            
            // Parse uses the current culture; the "yyy" specifier prints a four-digit year in
            // full.
            var startDate = DateTime.Parse(m_CurrSummitItem.StartingTime).ToString("yyy-MM-dd");
            var endDate = DateTime.Parse(m_CurrSummitItem.EndingTime).ToString("yyy-MM-dd");
            m_LabelTime.text = string.Format(Localization.Get("本期时间:{0}-{1}"), startDate, endDate);
        }

        /// <summary>
        /// 显示歌曲列表
        /// </summary>
        private IEnumerator ShowMusicItem(EnterPeakMachType openType)
        {
            // Song cells persist across shows; existing ones are reused by index and new ones are
            // cloned from m_MusicItem under the grid.
            if (m_MusicItemLst == null)
            {
                m_MusicItemLst = new List<UI_Cell_MatchMusicItem>();
            }
            
            for (int i = 0; i < m_MusicIdLst.Count; i++)
            {
                UI_Cell_MatchMusicItem item;
                if (i < m_MusicItemLst.Count)
                {
                    item = m_MusicItemLst[i];
                }
                else
                {
                    var go = NGUITools.AddChild(m_GridMusic.gameObject, m_MusicItem);
                    item = go.AddComponent<UI_Cell_MatchMusicItem>();
                    m_MusicItemLst.Add(item);
                }

                // A button entry selects index 0; otherwise the cell whose id matches
                // currEnterMusicId is selected, and if none matches m_SelectMusicItem keeps its
                // previous value.
                bool isSelect;
                if (openType == EnterPeakMachType.BtnEnter)
                {
                    isSelect = i == 0;
                }
                else
                {
                    isSelect = ClientPeakMatch.currEnterMusicId == m_MusicIdLst[i];
                }
                item.Init(m_MusicIdLst[i], (Dance.eDanceGameMode)m_MusicModeLst[i], isSelect, OnClickMusicItemEvent, OnClickEnterItemEvent);
                if (isSelect)
                {
                    m_SelectMusicItem = item;
                }
                // Yields after each cell, so the grid is repositioned only once every cell is in
                // place.
                yield return null;
            }
        
            m_GridMusic.Reposition();
        }

        /// <summary>
        /// 显示前三名
        /// </summary>
        private void ShowTopThreeView()
        {
            // The podium updates only on page 0; on later pages it keeps what it last showed.
            if (ClientPeakMatch.currPage != 0)
            {
                return;
            }

            var lst = ClientPeakMatch.topThreeDataLst;
            for (int i = 0; i < m_TopThree.Count; i++)
            {
                // With 2 entries, slots 0 and 1 get data and slot 2 gets null.
                if (i < lst.Count)
                {
                    m_TopThree[i].Show(lst[i], OnClickOtherInfoEvent);
                }
                else
                {
                    m_TopThree[i].Show(null, OnClickOtherInfoEvent);
                }
            }
        }

        /// <summary>
        /// 显示排行面板
        /// </summary>
        private IEnumerator ShowRankPanel(bool isResetPanel)
        {
            // The wait overlay stays up until the end of this coroutine.
            UIMessageMgr.ShowMsgWait(true);
            if (m_PlayerRankItemLst == null)
            {
                m_PlayerRankItemLst = new List<UI_Cell_PlayerRankItem>();
            }

            // Cells are prepared only while the helper reports that its prefab is not initialized;
            // each one gets a rank-cell component in wrap order.
            if (!m_ContentHelper.WasInitPrefab)
            {
                var goArray = m_ContentHelper.PrepareCell(m_PlayRankItem);
                for (int i = 0, count = goArray.Count; i < count; ++i)
                {
                    var item = goArray[i].AddComponent<UI_Cell_PlayerRankItem>();
                    m_PlayerRankItemLst.Add(item);
                }
            }
            // Waits a frame so newly prepared cells exist before the range and positions are set.
            yield return null;
        
            var dataCount = ClientPeakMatch.currPankItemDataLst.Count;
            // An empty page shows the no-data label, and the scroll bar returns to 0 before the
            // item range is set to the data count.
            m_UILabelNullData.SetActive(dataCount == 0);
            m_ContentHelper.SetScrollBarValue(0);
            m_ContentHelper.SetItemRange(dataCount);
            
            // The only call shown passes true, resetting both the panel and the child positions.
            if (isResetPanel)
            {
                m_ContentHelper.ResetPanelAndClildPos();
            }
            else
            {
                m_ContentHelper.ResetChildPositions();
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        /// <summary>
        /// 显示自己排名转态
        /// </summary>
        private void ShowSelfRankInfo()
        {
            // A zero rank or score means none yet and shows a localized placeholder instead of the
            // number.
            m_LabelSelfRank.text = ClientPeakMatch.myRank == 0 ? Localization.Get("暂无") : $"{ClientPeakMatch.myRank}";
            m_LabelSelfSorce.text = ClientPeakMatch.mySorceValue == 0 ? Localization.Get("暂无") : $"{ClientPeakMatch.mySorceValue}";
        }

        /// <summary>
        /// 显示奖励列表
        /// </summary>
        private IEnumerator ShowRankRewardPanel()
        {
            if (m_RankRewardItemLst == null)
            {
                m_RankRewardItemLst = new List<UI_Cell_RankRewardItem>();
            }

            // One cell per row of Config_t_summit_duel_rank, reused when the panel reopens and
            // built one per frame.
            for (int i = 0; i < Config_t_summit_duel_rank.Singleton.Array.Length; i++)
            {
                UI_Cell_RankRewardItem item;
                if (i < m_RankRewardItemLst.Count)
                {
                    item = m_RankRewardItemLst[i];
                }
                else
                {
                    var go = NGUITools.AddChild(m_GridReward.gameObject, m_RewardItem);
                    item = go.AddComponent<UI_Cell_RankRewardItem>();
                    m_RankRewardItemLst.Add(item);
                }

                item.gameObject.SetActive(true);
                item.Init(Config_t_summit_duel_rank.Singleton.Array[i]);
                yield return null;
            }
            m_GridReward.Reposition();
        }

        /// <summary>
        /// Refreshes the player's own info, then the podium, then the list.
        /// </summary>
        private void OnGetRankDataCallBack()
        {
            ShowSelfRankInfo();
            ShowTopThreeView();
            UICoroutine.uiCoroutine.StartCoroutine(ShowRankPanel(true));
        }
        
        private void OnClickCloseEvent(GameObject go)
        {
            Close();
        }
        
        private void OnClickDetailEvent(GameObject go)
        {
            // Opens the help window on its duel section.
            UIManager.ShowUISync(UIFlag.ui_help, UIFlag.ui_help, UIFlag.none, false, HelpType.Duel);
        }

        private void OnClickMusicItemEvent(UI_Cell_MatchMusicItem item, GameObject go)
        {
            // Clicking the song already selected sends no duplicate request.
            if (m_CurrMusicId == item.m_MusicId)
            {
                return;
            }
            
            m_CurrMusicId = item.m_MusicId;

            // Relies on m_SelectMusicItem having been set while the song list was built.
            m_SelectMusicItem.SetSelectState(false);
            m_SelectMusicItem = item;
            m_SelectMusicItem.SetSelectState(true);
        
            // The reply arrives later through the "RefreshPeakMatchRank" message.
            ClientPeakMatch.SendMsgGetMusicRankData(m_CurrMusicId);
        }

        //进入游戏
        private void OnClickEnterItemEvent(UI_Cell_MatchMusicItem item, GameObject go)
        {
            // The server must accept the start first; a code of 0 proceeds, and any other code is
            // shown as the localized text keyed by that code.
            ClientPeakMatch.SendMsgSummitDuel_StartMusic(item.m_MusicId, (msgcode) =>
            {
                if (msgcode == 0)
                {
                    // Goes through OnClickGoDance, which OnShowWnd points at
                    // OnClickPeackMatchGoDance.
                    OnClickGoDance?.Invoke(item.m_MusicId, item.m_musicMode, item.m_SongLevel);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()));
                }
            });
        }

        /// <summary>
        /// minIndex is the data index and wrapIndex picks the recycled cell; with 45 entries, a
        /// cell asked for index 47 is hidden.
        /// </summary>
        private void OnInitializeRankItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            var dataLst = ClientPeakMatch.currPankItemDataLst;
            var count = dataLst.Count;
            if (minIndex >= count)
            {
                m_PlayerRankItemLst[wrapIndex].Hide();
                return;
            }

            m_PlayerRankItemLst[wrapIndex].Show(dataLst[minIndex], OnClickOtherInfoEvent);
        }
        
        /// <summary>
        /// 开始拖动
        /// </summary>
        private void OnDragStartPlayRankEvent()
        {
            // The list's local position at drag start is compared with its position when the drag
            // ends.
            m_DragOriginPos = m_ScrollViewPlayRank.transform.localPosition;
            m_IsDraging = true;
        }

        /// <summary>
        /// 结束拖动
        /// </summary>
        private void OnDragFinishedPlayRankEvent()
        {
            if (!m_IsDraging)
            {
                return;
            }
            m_IsDraging = false;
        
            m_DragEndPos = m_ScrollViewPlayRank.transform.localPosition;
            // At the top (scroll bar 0.08 or less), a y drop of more than 0.2 means a previous
            // page; for example, 100 to 99.5 drops 0.5, so currPage goes down, clamped at 0.
            if (m_ScrollBarRank.value <= 0.08f)
            {
                if (m_DragOriginPos.y - m_DragEndPos.y > 0.2f)
                {
                    ClientPeakMatch.currPage -= 1;
                    if (ClientPeakMatch.currPage <= 0)
                    {
                        ClientPeakMatch.currPage = 0;
                    }
                
                    // Sent even when clamping leaves the page unchanged, which reloads the same
                    // page.
                    ClientPeakMatch.SendMsgGetMusicRankData(m_CurrMusicId);
                }
            }
            else if (m_ScrollBarRank.value >= 0.95f)
            {
                if (m_DragOriginPos.y - m_DragEndPos.y < 0.2f)
                {
                    ClientPeakMatch.currPage += 1;
                    if (ClientPeakMatch.currPage >= ClientPeakMatch.totalPages)
                    {
                        ClientPeakMatch.currPage = ClientPeakMatch.totalPages - 1;
                    }
                
                    ClientPeakMatch.SendMsgGetMusicRankData(m_CurrMusicId);
                }
            }
        }
    
        /// <summary>
        /// 点击玩家头像查看玩家信息
        /// </summary>
        private void OnClickOtherInfoEvent(UI_Cell_PlayerRankItem item, GameObject go)
        {
            // A zero role id is ignored.
            if (item.m_RoleID == 0)
            {
                return;
            }
            
            // Players on the local blacklist get a tip instead of an info window.
            if (ClientFriend.Singleton.IsInBlackList(item.m_RoleID))
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("该玩家在您的黑名单中"));
                return;
            }

            UI_OtherPlayerInfoNewWnd.Create(UIFlag.none, item.m_RoleID);
        }
        
        private void OnClickRankRewardEvent(GameObject go)
        {
            // The panel appears first, and its rows then fill in over the following frames.
            m_PanelReward.SetActive(true);
            UICoroutine.uiCoroutine.StartCoroutine(ShowRankRewardPanel());
        }
        
        private void OnClickCloseRankRewardEvent(GameObject go)
        {
            m_PanelReward.SetActive(false);
        }
        
        private void OnClickExchangeEvent(GameObject go)
        {
            // Opens the bag window on its exchange list.
            UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_exchange_list);
        }
    }
}
