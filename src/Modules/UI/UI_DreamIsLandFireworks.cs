/*
 * Runs the dream island fireworks match. The player picks a normal or luxury firework, pays the
 * configured price and is matched with others. The player then watches a staged show and ends with
 * a gem reward window or a fail panel. Server messages arrive as events on ClientDreamIsLand and
 * drive each step, and OnNotifyFireWorkTeam stores the team message in m_battleReusltData for the
 * show stages and the result code to read. The show runs on one counter, m_curEventIndex, which
 * walks first the IFireworkBase components and then the per-frame stages in m_eventList; only
 * NextEvent moves it forward. Closing the reward window or the fail panel puts the view back on
 * cost selection for another round.
 */
using UnityEngine;
using System.Collections;
using Common.Messenger;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using System;
using Common;

namespace Modules.UI
{
    public class UI_DreamIsLandFireworks : UIWndBase
    {
        [SerializeField] GameObject m_ImageBg;//背景
        [SerializeField] GameObject m_BtnEnableSpeaker;//派对音效
        [SerializeField] GameObject m_BtnEnableMicrophone;//语音
        [SerializeField] UISprite m_SprEnableSpeaker;//派对音效
        [SerializeField] UISprite m_SprEnableMicrophone;//语音
        [SerializeField] GameObject m_BtnClose;//关闭按钮
        [SerializeField] GameObject m_BtnHelp;//帮助按钮
        /// <summary>
        /// Opens the lottery. PlayFireworksEffect hides this button while a show runs, and
        /// OnItemRewardWndClose shows it again.
        /// </summary>
        [SerializeField] GameObject m_BtnLuck;
        /// <summary>
        /// OnShowWnd shows this button only when CheckFireworkOpen hands back a previous
        /// opening-time config.
        /// </summary>
        [SerializeField] GameObject m_BtnLastLuck;

        [SerializeField] GameObject m_NodeFireCost;//选择节点
        [SerializeField] GameObject m_BtnNoramlFire;//普通烟花
        [SerializeField] UILabel m_NoramlCostLabel;//普通花费
        [SerializeField] UISprite m_NoramlCostSpirit;//花费货币
        [SerializeField] GameObject m_BtnGrandFire;//至尊烟花
        [SerializeField] UILabel m_GrandCostLabel;//至尊花费
        [SerializeField] UISprite m_GrandCostSprite;//至尊花费货币
        [SerializeField] UILabel m_matchTipsLabel;//交互文本

        [SerializeField] GameObject m_NodeFireObj;//点击放烟花节点
        [SerializeField] UISlider m_FireIngSlider;//等待放烟花进度条
        [SerializeField] UILabel m_WaitFireLabel;//等待放烟花文本
        [SerializeField] GameObject m_StartFireNode;
        [SerializeField] GameObject m_StartFireSprite;

        [SerializeField] GameObject m_NodeFireResultObj;//烟花结果节点
        /// <summary>
        /// Slot 0 always holds the local player. The other score entries fill slots 1 and up in map
        /// order, so the list needs one slot for each entry in the team score map.
        /// </summary>
        [SerializeField] List<UI_DreamIsLandFirePlayerResultInfo> m_FireResultPlayerInfo;//烟花玩家结果信息列表
        [SerializeField] Transform m_EffectObjParent;
        [SerializeField] GameObject m_NodeFailPanel;
        [SerializeField] GameObject m_NodeFailClose;
        [SerializeField] GameObject m_TitleLabel;
        [SerializeField] UITexture m_rewardBg;
        /// <summary>
        /// These components run the opening phases of each show, in list order. InitEvent starts
        /// element 0, and each NextEvent call resets the current component and starts the next one.
        /// </summary>
        [SerializeField] List<IFireworkBase> m_fireworkList;

        /// <summary>
        /// Shows the configured opening times when a firework button is pressed outside an open
        /// period.
        /// </summary>
        [SerializeField] FireworkOpenMessage FireOpenNode;

        /// <summary>
        /// Set by the two firework buttons or by accepted invite data. It chooses the normal or
        /// luxury price for the cost check and for all three gem formulas, and it is passed to each
        /// firework component's StartState.
        /// </summary>
        [HideInInspector] public EDreamIslandInviteType m_selectInviteType;

        /// <summary>
        /// OnShowWnd overwrites this with the dream island window's current setting, so the initial
        /// true only holds until the window is shown.
        /// </summary>
        bool m_EnableMicrophone = true;
        GameObject m_FireworksEffect001;
        EffectAssetItem m_FireworksEffect001Assset;
        GameObject m_FireworksEffect002;
        EffectAssetItem m_FireworksEffect002Assset;
        /// <summary>
        /// Must equal the number of LoadEffect calls in LoadFireworkdEffect. LoadEffectBack hides
        /// the wait indicator only when the completed count reaches this value, so the indicator
        /// stays up if the two drift apart.
        /// </summary>
        uint m_totalEffectCount = 2;

        MainImageAssetItem m_imageAsset;
        bool m_EnableSpeaker;
        /// <summary>
        /// The per-frame stages that follow the firework components. InitEvent rebuilds the list
        /// each round, and NextEvent copies one entry into m_curUpdate.
        /// </summary>
        List<System.Action> m_eventList = new List<System.Action>();
        /// <summary>
        /// A value of -1 means no show. Values below m_fireworkList.Count select a firework
        /// component, and higher values minus that count select an entry of m_eventList.
        /// </summary>
        int m_curEventIndex = -1;
        /// <summary>
        /// Set when PlayFireworksEffect broadcasts OnSetLuckFireWorksCamere. Every teardown path
        /// checks it, broadcasts the matching reset once and then clears it.
        /// </summary>
        bool isSetLuckCamera = false;
        bool isCurOpen = false;
        bool m_NeedAddPlayerSelf = false;
        /// <summary>
        /// True from InitDefalutValue until ShowResult, MatchFail, a confirmed leave or OnHideWnd.
        /// While it is true, later team notifications and PlayFireworkEffect messages do not
        /// restart the show, and the close button only hides the firework view.
        /// </summary>
        private bool m_InFireworksTeam = false;
        public bool InFireworksTeam
        {
            get { return m_InFireworksTeam; }
            set { m_InFireworksTeam = value; }
        }
        Item_t_partyisland_firework_opentime m_LastConfig;
        /// <summary>
        /// InitCostData replaces this default with the configured f_MatchTime.
        /// </summary>
        float m_totalWaitTime = 20f;//暂时为20秒
        uint m_loadEffectCompleteCount = 0;//资源加载完成数量
        /// <summary>
        /// The stage that Update calls every frame. Only NextEvent sets it, taking it from
        /// m_eventList, and it is cleared when a round is torn down.
        /// </summary>
        System.Action m_curUpdate;

        /// <summary>
        /// The firework component that is running now. While it is non-null, Update skips
        /// m_curUpdate, so the components and the frame stages never run together.
        /// </summary>
        IFireworkBase firework;
        #region 匹配等待
        bool m_waitOtherPlayer = false;
        float m_waitTime;
        /// <summary>
        /// The number of entries in the last team score map, empty seats (key 0) included. It is
        /// passed to OnFireworkTeamChange.
        /// </summary>
        uint m_currentMatchNum;
        #endregion

        #region 匹配完成开始放烟花
        /// <summary>
        /// Grows by Time.deltaTime inside ShowMatchFinsh. A value of exactly 0 marks that stage's
        /// first frame.
        /// </summary>
        float m_matchFinshiShowTime = 0;
        const float m_m_matchFinshiShowTotalTime = 2;
        bool m_playStartEffectIng = false;
        #endregion

        #region 放烟花
        /// <summary>
        /// Timeline of PlayFireworksEffect in seconds: setup on the first frame, the firework
        /// effect shown from 1 s, and the camera switch and next stage from 2 s. ShowStartEffect
        /// also uses the 1 s value as its NextEvent delay.
        /// </summary>
        const float m_fireDefaultTotalTime = 1;
        const float m_fireShowTotalTime = 2;
        float m_fireTime;
        bool m_showFireIng = false;
        #endregion

        #region 放烟花
        /// <summary>
        /// Accumulated time in PlayFireworksSetOffEffect. The stage moves on once this reaches 3
        /// seconds.
        /// </summary>
        float m_fireSetOffEffectTime = 0;
        const float m_fireSetOffEffectTotalTime = 3;
        #endregion

        bool m_showResultIng = false;
        /// <summary>
        /// The latest team message from the server. ShowMatchFinsh reads the owner from it,
        /// ShowStartEffect waits for its result flag, and SetPlayerReusltInfo builds the result
        /// from it; ShowReulstPanel, MatchFail and OnShowWnd clear it.
        /// </summary>
        GameMsg_S2C_DreamIsland_NotifyFireWorkTeam m_battleReusltData;
        /// <summary>
        /// The size of the score map taken from the first result message in a row.
        /// VictoryGemAwardNum uses it for the reward of a single winner.
        /// </summary>
        private int teamCount;
        /// <summary>
        /// Flips between true and false on consecutive result messages. Only a result message that
        /// arrives while this is false refreshes teamCount.
        /// </summary>
        bool hasResult;
        private int getGemNum;
        /// <summary>
        /// SetPlayerReusltInfo fills these two fields. ShowReulstPanel reads them 3 seconds later
        /// to choose between the reward window and the fail panel.
        /// </summary>
        private List<uint> winerIDs;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_fireworks;
        }

        public override void InitWndOnAwake()
        {
            // Runs once for the window. Buttons are bound here, and the background texture is
            // assigned only after its load completes.
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickClose;
            UIEventListener.Get(m_BtnHelp).onClick = OnClickHelp;
            UIEventListener.Get(m_BtnEnableMicrophone).onClick = OnClickBtnEnableMicrophone;
            UIEventListener.Get(m_BtnEnableSpeaker).onClick = OnClickBtnEnableSpeaker;
            UIEventListener.Get(m_BtnLuck).onClick = OnClickLuck;
            UIEventListener.Get(m_BtnLastLuck).onClick = OnClickLastLuck;
            UIEventListener.Get(m_BtnNoramlFire).onClick = OnClickNoramlFire;
            UIEventListener.Get(m_BtnGrandFire).onClick = OnClickGrandFire;
            UIEventListener.Get(m_NodeFailClose).onClick = OnClickFailPanel;

            m_imageAsset = new MainImageAssetItem("UI_BG/", "reward_lowbg", true);
            m_imageAsset.Load(() =>
            {
                m_rewardBg.mainTexture = m_imageAsset.TexObject;

            });

            // Keeps the left and right anchor groups out of the screen's unsafe edges.
            SafeArea.AddComponent(transform.Find("Panel_15/Anchor_TL"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel_15/Anchor_R"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel_15/Anchor_TR"), ESafeArea.Right);

            // Hides the voice buttons from the start when ZegoManager reports that voice must be
            // closed; OnItemRewardWndClose repeats this check for later rounds.
            HideMicrophoe();
        }

        public override void RegisterMessage()
        {
            // RemoveMessage mirrors each subscription here, so keep the two lists in step when
            // adding an event.
            base.RegisterMessage();
            //领取奖励关闭 内嵌组队界面
            Messenger.AddListener("ItemRewardWndClose", OnItemRewardWndClose);
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.NotifyFireWorkTeam += OnNotifyFireWorkTeam;
            Messenger.AddListener("PlayFireworkEffect", OnPlayFireworkEffect);
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.RespondInviteRes += RespondInviteRes;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.FireStartRes += OnFireStartRes;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkSliderValue += SetSliderValue;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkMatching += MatchWaiting;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkMatchFail += MatchFail;
            // The firework components finish their phase through this ClientDreamIsLand event,
            // which moves the show along in NextEvent.
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkNext += NextEvent;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnInviteClose += InviteToOtherAndCloseWnd;

        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("ItemRewardWndClose", OnItemRewardWndClose);
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.NotifyFireWorkTeam -= OnNotifyFireWorkTeam;
            Messenger.RemoveListener("PlayFireworkEffect", OnPlayFireworkEffect);
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.RespondInviteRes -= RespondInviteRes;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.FireStartRes -= OnFireStartRes;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkSliderValue -= SetSliderValue;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkMatching -= MatchWaiting;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkMatchFail -= MatchFail;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkNext -= NextEvent;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnInviteClose -= InviteToOtherAndCloseWnd;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Resets per-round state before anything can react to a server event for the new
            // round.
            m_NeedAddPlayerSelf = false;
            InFireworksTeam = false;
            m_battleReusltData = null;

            // Shows a wait indicator until both fireworks effects have loaded.
            LoadFireworkdEffect();

            // Puts the local player into slot 0 and the prices onto the two buttons.
            AddPlayerSelf();
            InitCostData();

            Messenger<bool>.Broadcast("IsOpenFirework", true);

            var vTemp = UIManager.GetUIWnd(UIFlag.ui_dream_is_land) as UI_DreamIsLandWnd;

            // Takes the voice and speaker states from the dream island window so both windows show
            // the same icons.
            m_EnableMicrophone = vTemp.GetEnableMicrophone();
            if (m_EnableMicrophone)
                m_SprEnableMicrophone.spriteName = "Open_Microphone";
            else
                m_SprEnableMicrophone.spriteName = "Close_Microphone";
            m_SprEnableMicrophone.MakePixelPerfect();

            m_EnableSpeaker = vTemp.GetEnableSpeaker();
            if (m_EnableSpeaker)
                m_SprEnableSpeaker.spriteName = "Open_Speaker";
            else
                m_SprEnableSpeaker.spriteName = "Close_Speaker";
            m_SprEnableSpeaker.MakePixelPerfect();

            // Opening with invite data accepts that invite at once, and the server's answer
            // returns through RespondInviteRes. The chosen type also selects the price used later.
            if (wndData.ExData != null)
            {
                var inviteNow = wndData.ExData as DreamIslandFireworksInviteData;
                if (inviteNow!=null)
                {
                    m_selectInviteType = inviteNow.type;
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandRespondInvite(m_selectInviteType, inviteNow.roleId,true);
                }
            }

            // This call writes both fields: isCurOpen here, and m_LastConfig, which decides
            // whether the last-lottery button is shown.
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.CheckFireworkOpen(out m_LastConfig, out isCurOpen);
            m_BtnLastLuck.SetActive(m_LastConfig != null);
        }

        private void AddPlayerSelf()
        {
            // Slot 0 always holds the local player. RefreshPlayerInfoShow skips the local role so
            // that it does not claim another slot.
            var roleInfo = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireMatchSuccessInfo?.Invoke(0, roleInfo);
        }
        private void InitCostData()
        {
            // Only row 0 of the firework table is read, here and in every other method of this
            // window.
            Item_t_partyisland_firework mTable = Config_t_partyisland_firework.Singleton.Array[0];

            GameHelper.RewardItem normalCost = GameHelper.ParseReward(mTable.f_NormalPrice);
            GameHelper.RewardItem grandCost = GameHelper.ParseReward(mTable.f_LuxuryPrice);
            //匹配时间
            m_totalWaitTime = mTable.f_MatchTime;
            //普通烟花匹配
            m_NoramlCostSpirit.spriteName = GameHelper.GetConsumeSpriteName((Config_t_consume.eConsumeItemType)normalCost.ItemID);
            m_GrandCostSprite.spriteName = GameHelper.GetConsumeSpriteName((Config_t_consume.eConsumeItemType)grandCost.ItemID);
            // Both labels use the same localized format, filled with the count parsed from each
            // price entry.
            m_NoramlCostLabel.text = string.Format(Localization.Get("消耗：{0}"), normalCost.ItemCount);
            m_GrandCostLabel.text = string.Format(Localization.Get("消耗：{0}"), grandCost.ItemCount);
        }

        void LoadFireworkdEffect()
        {
            m_loadEffectCompleteCount = 0;
            // Both loads below report back through LoadEffectBack, in either order.
            UIMessageMgr.ShowMsgWait(true,"");

            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI_DreamIsLand, "UIFX_menghuandao_fireworks_001", m_EffectObjParent, true,
                new Vector3(203, 134, 0), (effectAsset, obj) =>
                {
                    m_FireworksEffect001Assset = effectAsset;
                    m_FireworksEffect001 = obj;

                    NGUITools.SetChildLayer(obj.transform, this.gameObject.layer);

                    // Each effect stays hidden under m_EffectObjParent until PlayBombEffect turns
                    // it on.
                    obj.SetActive(false);
                    LoadEffectBack();
                });

            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI_DreamIsLand, "UIFX_menghuandao_fireworks_002", m_EffectObjParent, true,
                new Vector3(0, 176, 0), (effectAsset, obj) =>
                {
                    m_FireworksEffect002Assset = effectAsset;
                    m_FireworksEffect002 = obj;

                    NGUITools.SetChildLayer(obj.transform, this.gameObject.layer);
                    obj.SetActive(false);

                    LoadEffectBack();
                });
        }

        void LoadEffectBack()
        {
            // The counter is reset on every show, so the check below only counts callbacks from
            // the current load.
            m_loadEffectCompleteCount++;
            if (m_loadEffectCompleteCount == m_totalEffectCount)
            {
                UIMessageMgr.ShowMsgWait(false, "");
            }
        }

        public override void OnHideWnd()
        {
            // Every firework component gets ResetState, so none of them carries a running state
            // into the next showing.
            for (int i = 0; i < m_fireworkList.Count; i++)
            {
                m_fireworkList[i].ResetState();
            }
            if (isSetLuckCamera)
            {
                Messenger.Broadcast("OnResetLuckFireWorksCamere");
            }
            isSetLuckCamera = false;
            // Clearing the stage stops Update from running the show while the window is hidden.
            m_curUpdate = null;
            Messenger<bool>.Broadcast("IsOpenFirework", false);
            // Releases the two effects loaded in OnShowWnd; the next show loads them again.
            GameHelper.UnLoadEffect(m_FireworksEffect001Assset, m_FireworksEffect001);
            GameHelper.UnLoadEffect(m_FireworksEffect002Assset, m_FireworksEffect002);
            InFireworksTeam = false;
            base.OnHideWnd();
            if (m_imageAsset != null)
            {
                m_imageAsset.Destroy();
                m_imageAsset = null;
            }
        }

        //语言开关
        void OnClickBtnEnableMicrophone(GameObject go)
        {
            // The flag is toggled first, and then the icon, ZegoManager and the OnEnableMicrophone
            // listeners all get the new value.
            m_EnableMicrophone = !m_EnableMicrophone;
            if (m_EnableMicrophone)
                m_SprEnableMicrophone.spriteName = "Open_Microphone";
            else
                m_SprEnableMicrophone.spriteName = "Close_Microphone";
            m_SprEnableMicrophone.MakePixelPerfect();
            ZegoManager.instance.EnableMicrophone(m_EnableMicrophone);

            Messenger<bool>.Broadcast("OnEnableMicrophone", m_EnableMicrophone);
        }
        //音效开关
        void OnClickBtnEnableSpeaker(GameObject go)
        {
            // Same order as the microphone toggle: flag, icon, ZegoManager, then the
            // OnEnableSpeaker broadcast.
            m_EnableSpeaker = !m_EnableSpeaker;
            if (m_EnableSpeaker)
                m_SprEnableSpeaker.spriteName = "Open_Speaker";
            else
                m_SprEnableSpeaker.spriteName = "Close_Speaker";
            m_SprEnableSpeaker.MakePixelPerfect();
            ZegoManager.instance.EnableSpeaker(m_EnableSpeaker);

            Messenger<bool>.Broadcast("OnEnableSpeaker", m_EnableSpeaker);
        }


        void OnClickLuck(GameObject go)
        {
            UI_LuckyLottery.Create();
        }

        void OnClickLastLuck(GameObject btn)
        {
            UIManager.ShowUISync(UIFlag.ui_luckylottery, UIFlag.ui_luckylottery, UIFlag.none, false, true);
        }


        //点击普通烟花
        void OnClickNoramlFire(GameObject go)
        {
            // Stops here when fireworks are not open; isOpenFirework has already shown the opening
            // times where that applies.
            if (!isOpenFirework())
            {
                return;
            }
            m_selectInviteType = EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal;

            CheckFireCost();

        }
        //点击至尊烟花
        void OnClickGrandFire(GameObject go)
        {
            if (!isOpenFirework())
            {
                return;
            }
            m_selectInviteType = EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury;
            CheckFireCost();
        }

        bool isOpenFirework()
        {
            bool isCurOpen;
            bool rval = CSingleton<ClientData.ClientDreamIsLand>.Singleton.CheckFireworkOpen(out m_LastConfig, out isCurOpen);
            // The opening-times message appears only when the check fails and isCurOpen comes back
            // true; any other failed check returns silently.
            if (!rval&&isCurOpen)
            {
                FireOpenNode.ShowMessage(CSingleton<ClientData.ClientDreamIsLand>.Singleton.curConfig.F_OpenTimes);
            }
            return rval;
        }

        /// <summary>
        /// Rereads both prices from config row 0 and keeps the one that matches m_selectInviteType.
        /// </summary>
        void CheckFireCost()
        {
            Item_t_partyisland_firework mTable = Config_t_partyisland_firework.Singleton.Array[0];

            GameHelper.RewardItem normalCost = GameHelper.ParseReward(mTable.f_NormalPrice);
            GameHelper.RewardItem grandCost = GameHelper.ParseReward(mTable.f_LuxuryPrice);

            uint ItemID = m_selectInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal ? normalCost.ItemID : grandCost.ItemID;
            int cost = (m_selectInviteType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal ? normalCost.ItemCount : grandCost.ItemCount);
            MallCurrencyType malltCurrencyType = MallCurrencyType.Min;
            // Price item ids 1, 2 and 3 become gold, pt and gem currency. Any other id stays
            // MallCurrencyType.Min.
            if (ItemID == 1)
            {
                malltCurrencyType = MallCurrencyType.MallCurrencyType_Gold;
            }
            else if (ItemID == 2)
            {
                malltCurrencyType = MallCurrencyType.MallCurrencyType_Pt;
            }
            else if (ItemID == 3)
            {
                malltCurrencyType = MallCurrencyType.MallCurrencyType_Gem;
            }

            // Stops without sending a match request when the player cannot afford the price.
            if (!CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnoughAndTurnBuy(malltCurrencyType, (uint)cost, false)) return;

            m_NeedAddPlayerSelf = true;
            // The server answers through OnFireworkMatching (MatchWaiting), OnFireworkMatchFail or
            // NotifyFireWorkTeam.
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendFireworkMatch(false, m_selectInviteType);
        }


        void OnPlayFireworkEffect()
        {
            // Starts the show only when no show is running, so this message cannot restart one
            // mid-way.
            if (!InFireworksTeam)
                StartPlayEffect();
        }

        void StartPlayEffect()
        {
            // InitDefalutValue must run before InitEvent: it sets the index to -1 and InitEvent
            // raises it to 0 for the first firework component.
            InitDefalutValue();
            InitEvent();

            //点击领取关闭
            var itemRewardWnd = UIManager.GetUIWnd(UIFlag.ui_item_reward) as UI_ItemRewardWnd;
            // Closing a reward window left from the last round ends this method, so the fail-panel
            // check below is skipped in that case.
            if (itemRewardWnd != null)
            {
                itemRewardWnd.Close();
                return;
            }

            //点击关闭
            if (m_NodeFailPanel.activeSelf)
            {
                // Closing the fail panel runs the same view reset that the reward window close
                // triggers.
                OnClickFailPanel(null);
            }
        }

        /// <summary>
        /// Any events and pending NextEvent invokes left from an earlier round are dropped first.
        /// Otherwise a queued Invoke could advance the new sequence. A result still on screen is
        /// hidden and its pending result panel dropped.
        /// </summary>
        void InitEvent()
        {
            //清空事件列表
            CancelInvoke("ShowReulstPanel");
            // The result slots from a previous round are hidden before the new sequence starts.
            m_NodeFireResultObj.SetActive(false);
            if (m_eventList.Count != 0)
            {
                m_eventList.Clear();
                CancelInvoke("NextEvent");
                if (isSetLuckCamera)
                {
                    Messenger.Broadcast("OnResetLuckFireWorksCamere");
                }
            }

            //自增值
            m_curEventIndex++;

            //添加匹配完成事件
            m_eventList.Add(new Action(ShowMatchFinsh));
            //添加匹配完成倒计时过渡动画事件
            m_eventList.Add(new Action(ShowStartEffect));
            // 添加烟花特效事件
            m_eventList.Add(new Action(PlayFireworksEffect));
            //烟花爆炸动画过程中  播放烟花爆炸的特效
            m_eventList.Add(new Action(PlayFireworksSetOffEffect));
            //添加显示烟花结果的事件
            m_eventList.Add(new Action(ShowResult));

            // The index raised above is now 0, so element 0 of m_fireworkList runs first.
            // NextEvent continues from here, and only afterwards does it reach the five stages
            // above, in the order they were added.
            firework = m_fireworkList[0];
            firework.StartState(m_selectInviteType);
        }

        void InitDefalutValue()
        {
            m_curUpdate = null;

            // Marks the player as in a show, which blocks later restarts until the result is shown
            // or the round is left.
            InFireworksTeam = true;
            //匹配等待过程
            m_waitOtherPlayer = false;
            m_waitTime = 0;

            //匹配完成开始放烟花
            m_matchFinshiShowTime = 0;
            m_playStartEffectIng = false;

            //放烟花过程
            m_fireTime = 0;
            m_showFireIng = false;

            //放烟花爆炸过程
            m_fireSetOffEffectTime = 0;
            //烟花结果过程
            m_showResultIng = false;

            // InitEvent raises this to 0 right after; a value of -1 means no show is running.
            m_curEventIndex = -1;
        }

        void Update()
        {
            // The running firework component controls timing, so frame stages wait until NextEvent
            // clears it.
            if (firework != null)
            {
                return;
            }
            if (m_curUpdate != null)
            {
                m_curUpdate();
            }
        }

        /// <summary>
        /// Runs on the component completion event, as a timed Invoke and from the stages
        /// themselves. Example with two components: indices 0 and 1 run components. Index 2 maps to
        /// m_eventList[0], ShowMatchFinsh, and index 6 to ShowResult; index 7 would set the stage
        /// to null.
        /// </summary>
        void NextEvent()
        {
            if (firework != null)
            {
                // The finishing component is reset before the next one starts, so at most one
                // component is active at a time.
                firework.ResetState();
            }
            m_curEventIndex++;
            if (m_curEventIndex < m_fireworkList.Count)
            {
                firework = m_fireworkList[m_curEventIndex];
                firework.StartState(m_selectInviteType);
            }
            else
            {
                int index = m_curEventIndex - m_fireworkList.Count;
                // Clearing the component lets Update run the chosen stage from the next frame on.
                firework = null;
                if (m_eventList.Count > index)
                {
                    m_curUpdate = m_eventList[index];
                }
                else
                {
                    m_curUpdate = null;
                }
            }
        }

        private void SetSliderValue(float value)
        {
            m_FireIngSlider.value = value;
        }

        void MatchFail()
        {
            // After a failed match the player is sent back to cost selection: the wait slider is
            // hidden, the team is left on the server and the running component is reset.
            m_currentMatchNum = 0;
            //打开挑选界面并且取消等待等待
            m_NodeFireCost.SetActive(true);
            m_FireIngSlider.gameObject.SetActive(false);

            CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandFireWorkExit();

            firework.ResetState();
            firework = null;
            m_curUpdate = null;
            InFireworksTeam = false;
            m_battleReusltData = null;
            // Empties the team slots and puts the local player back into slot 0.
            ShowPlayerSelf();
        }

        private void ShowPlayerSelf()
        {
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkMatchPlayerIdleInfo?.Invoke();
            var roleInfo = CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireMatchSuccessInfo?.Invoke(0, roleInfo);
        }

        private void MatchWaiting()
        {
            //取消挑选界面
            m_NodeFireCost.SetActive(false);
            m_NeedAddPlayerSelf = false;
        }


        private void OnFireStartRes(uint code)
        {
            // The code is used as a localization key, and closing the message box closes this
            // window.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(code + ""), () => { Close(); }, null);
        }

        #region 开场动画处理  如果服务器通知 烟花移动 则移动 否则播放烟花自动放的动画
        //              显示移动动画
        //              显示默认动画
        //              显示烟花放置动画
        //              显示烟花动画消失
        #region 匹配完成
        void ShowMatchFinsh()
        {
            // Called every frame for 2 seconds, so the hide call below repeats each frame. The
            // first frame, when the time is still 0, fills the slider and shows the matched text.
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkHide?.Invoke(true);
            if (m_matchFinshiShowTime < 2)
            {
                if (m_matchFinshiShowTime == 0)
                {
                    m_FireIngSlider.gameObject.SetActive(true);
                    m_WaitFireLabel.text = Localization.Get("匹配完成");
                    m_FireIngSlider.value = 1;
                    // Only the firework owner asks the server to start, so each team sends a
                    // single start request.
                    if (m_battleReusltData != null && CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID == m_battleReusltData.m_fireWork.m_nOwnerID)
                    {
                        CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandFireWorkStart();
                    }
                }
                // When the accumulated time reaches 2 seconds the next frame takes the else branch
                // and moves on. The literal 2 here matches m_m_matchFinshiShowTotalTime.
                m_matchFinshiShowTime += Time.deltaTime;
            }
            else
            {
                NextEvent();
            }

        }

        /// <summary>
        /// 倒计时过渡动画
        /// </summary>
        void ShowStartEffect()
        {
            // Runs every frame with no effect until a team message with m_bResult true has
            // arrived, so the show waits here for the server's result.
            if (m_battleReusltData == null || m_battleReusltData.m_bResult == false)
            {
                return;
            }
            m_currentMatchNum = 0;

            // Runs once per round. m_playStartEffectIng also makes the close button ask for
            // confirmation, and it stays set until OnItemRewardWndClose.
            if (m_playStartEffectIng == false)
            {
                m_playStartEffectIng = true;
                m_StartFireSprite.transform.localScale = Vector3.zero;
                m_StartFireNode.gameObject.SetActive(true);

                m_BtnEnableSpeaker.SetActive(false);
                m_BtnEnableMicrophone.SetActive(false);

                // The sprite grows from zero to 1.2 in 0.5 seconds, then StartFirePlayBack settles
                // it to 1 in 0.1 seconds.
                UITweener tweenScale = TweenScale.Begin(m_StartFireSprite.gameObject, 0.5f, Vector3.one * 1.2f);
                tweenScale.method = UITweener.Method.EaseIn;
                tweenScale.AddOnFinished(StartFirePlayBack);
                // This stage moves on by timer after 1 second rather than by frame count.
                Invoke("NextEvent", m_fireDefaultTotalTime);
            }
        }

        void StartFirePlayBack()
        {
            TweenScale.Begin(m_StartFireSprite.gameObject, 0.1f, Vector3.one);
        }
        #endregion

        #region 放烟花动画
        /// <summary>
        /// 添加放烟花动画
        /// </summary>
        void PlayFireworksEffect()
        {
            // The first frame, when the time is exactly 0, hides the countdown, the slider, the
            // lottery button and the player info. The fireworks effect is shown once between 1 and
            // 2 seconds; at 2 seconds the camera is switched and the show moves on.
            if (m_fireTime == 0)
            {
                m_StartFireNode.gameObject.SetActive(false);
                m_FireIngSlider.gameObject.SetActive(false);
                m_BtnLuck.gameObject.SetActive(false);
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkPlayerInfoShow?.Invoke(false);
            }
            else if (m_fireTime >= m_fireDefaultTotalTime)
            {
                if (m_fireTime < m_fireShowTotalTime)
                {
                    if (!m_showFireIng)
                    {
                        m_showFireIng = true;
                        CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworksEffectShow(true);
                    }
                }
                else
                {
                    Messenger.Broadcast("OnSetLuckFireWorksCamere");
                    // Records the camera switch so that every teardown path can broadcast the
                    // matching reset.
                    isSetLuckCamera = true;

                    m_ImageBg.SetActive(false);
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkPlayerInfoShow?.Invoke(false);
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkShow?.Invoke(false);
                    NextEvent();
                }
            }
            // Time is added after the checks, so the first call always sees 0.
            m_fireTime += Time.deltaTime;
        }
        #endregion

        /// <summary>
        /// 烟花爆炸动画过程中  播放烟花爆炸的特效
        /// </summary>
        private void PlayFireworksSetOffEffect()
        {
            // The first frame hides the firework effect shown by the previous stage and starts the
            // two burst effects. The stage lasts 3 seconds.
            if (m_fireSetOffEffectTime == 0)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworksEffectShow(false);
                PlayFireworksOjbEffect();
            }
            else if (m_fireSetOffEffectTime >= m_fireSetOffEffectTotalTime)
            {
                NextEvent();
            }
            m_fireSetOffEffectTime += Time.deltaTime;
        }

        /// <summary>
        /// 结果
        /// </summary>
        void ShowResult()
        {
            // ShowResult stays the active stage after this, but the flag makes every later call do
            // nothing.
            if (m_showResultIng == false)
            {
                m_showResultIng = true;
                m_NodeFireResultObj.SetActive(true);
                SetPlayerReusltInfo();
                // The player counts as out of the team from here on, so a new notification or
                // invite can start the next round.
                InFireworksTeam = false;
                // The result slots stay on screen for 3 seconds before the reward window or the
                // fail panel opens.
                Invoke("ShowReulstPanel", 3);
            }
        }

        void ShowReulstPanel()
        {
            m_NodeFireResultObj.SetActive(false);
            // A player whose role id is in winerIDs gets a reward window with item 3 and the
            // computed gem count; any other player gets the fail panel.
            if (winerIDs.Contains(CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID))
            {
                //胜利者
                List<RewardItemElem> rewards = new List<RewardItemElem>();
                rewards.Add(new RewardItemElem() { m_nItemID = 3, m_nCount = (uint)getGemNum, m_nMatune = 0 });
                UI_ItemRewardWnd.Create(rewards);
            }
            else
            {
                m_NodeFailPanel.SetActive(true);
                TweenPosition.Begin(m_TitleLabel, 0.3f, new Vector3(0, 14f, 0));
            }
            m_battleReusltData = null;
            // Clears the round's data. m_curUpdate still points at ShowResult, but that stage
            // stays idle until InitDefalutValue resets the flag.
            m_curEventIndex = -1;
        }
        #endregion

        void OnNotifyFireWorkTeam(GameMsg_S2C_DreamIsland_NotifyFireWorkTeam res)
        {
            // Every team message replaces the stored one, so the stages always read the latest
            // server state.
            m_battleReusltData = res;

            if (res.m_fireWork != null)
            {
                RefreshPlayerInfoShow(res);
            }
            // The first notification that arrives outside a running show starts the sequence;
            // later ones only update the data and the slots.
            if (!InFireworksTeam)
            {
                StartPlayEffect();
            }
            if (res.m_bResult && !hasResult)
            {
                // Example: a result with three scored roles sets teamCount to 3. A second result
                // message right after that only resets hasResult and leaves teamCount unchanged.
                teamCount = res.m_fireWork.m_mapRoleScore.Count;
                hasResult = true;
            }
            else
                hasResult = false;
        }


        #region 界面刷新

        #region 玩家匹配信息

        /// <summary>
        /// 刷新玩家匹配信息
        /// </summary>
        private void RefreshPlayerInfoShow(GameMsg_S2C_DreamIsland_NotifyFireWorkTeam res)
        {
            // Slots 1 and 2 take the other players in map order, and slot 0 stays with the local
            // player. A key of 0 is an empty seat and shows a waiting slot at the current index
            // without moving it on.
            int index = 1;//从1开始
            m_currentMatchNum = 0;
            foreach (var one in res.m_fireWork.m_mapRoleScore)
            {
                if (one.Key != 0)
                {
                    if (one.Key != CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                    {
                        CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireMatchSuccessResInfo?.Invoke(index, one.Key, one.Value);
                        index++;
                    }
                }
                else
                {
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkWaitMatchInfo?.Invoke(index);
                }
                // Counts every entry, empty seats and the local player included.
                m_currentMatchNum++;
            }
            // Example: map {self, A}. A takes slot 1 and index becomes 2, so slot 2 shows waiting,
            // and the team count sent is 2.
            if (index < 3)
            {
                for (int i = index; i < 3; i++)
                {
                    CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkWaitMatchInfo?.Invoke(i);
                }
            }

            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkTeamChange?.Invoke(m_currentMatchNum);
        }


        #endregion

        #endregion

        #region 填写烟花奖励结算结果




        /// <summary>
        /// 关闭失败界面
        /// </summary>
        /// <param name="go"></param>
        void OnClickFailPanel(GameObject go)
        {

            // The fail panel ends the round through the same reset as closing the reward window.
            m_NodeFailPanel.SetActive(false);
            OnItemRewardWndClose();
        }

        /// <summary>
        /// Runs on ItemRewardWndClose and after the fail panel. It restores the background and the
        /// camera, hides the result slots, and shows cost selection and the idle team slots again.
        /// </summary>
        void OnItemRewardWndClose()
        {
            //视图相关
            m_ImageBg.SetActive(true);
            if (isSetLuckCamera)
            {
                Messenger.Broadcast("OnResetLuckFireWorksCamere");
            }
            isSetLuckCamera = false;
            //界面显示刷新
            SetPlayerReusltShow(false);
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkSprite?.Invoke(EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal);

            m_BtnLuck.SetActive(true);
            
            m_NodeFireCost.SetActive(true);
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkMatchPlayerIdleInfo?.Invoke();
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkShow?.Invoke(true);

            // Voice buttons hidden by ShowStartEffect come back only when ZegoManager does not
            // require voice to be closed.
            if (ZegoManager.instance.CheckNeedCloseZego())
            {
                m_BtnEnableSpeaker.SetActive(false);
                m_BtnEnableMicrophone.SetActive(false);
            }
            else
            {
                m_BtnEnableSpeaker.SetActive(true);
                m_BtnEnableMicrophone.SetActive(true);
            }
            // Moves the title back to the start point that ShowReulstPanel's tween slides away
            // from.
            m_TitleLabel.transform.localPosition = new Vector3(-934f, 14f, 0f);

            AddPlayerSelf();
            // Turns off the leave confirmation of the close button for the next round.
            m_playStartEffectIng = false;
            CSingleton<ClientData.ClientDreamIsLand>.Singleton.Firework = null;
        }

        //隐藏麦克风
        void HideMicrophoe()
        {
            // The same ZegoManager check decides voice button visibility in OnItemRewardWndClose.
            if (ZegoManager.instance.CheckNeedCloseZego())
            {
                m_BtnEnableMicrophone.gameObject.SetActive(false);
                m_BtnEnableSpeaker.gameObject.SetActive(false);
            }
        }

        #region 烟花绽放


        /// <summary>
        /// 播放烟花盒子特效
        /// </summary>
        void PlayFireworksOjbEffect()
        {
            // Starts the burst sequence without blocking the stage, which keeps counting its 3
            // seconds.
            GameDefine.Mono.StartCoroutine(PlayBombEffect());
        }

        /// <summary>
        /// 播放两个烟花，并渐隐
        /// </summary>
        IEnumerator PlayBombEffect()
        {
            var room = Common.AppInterface.RoomModule.GetRoom() as Room.DreamIsLandRoom;
            // Turning each effect off and then on again restarts it from the start; the second
            // effect starts 0.5 seconds after the first.
            m_FireworksEffect001.SetActive(false);
            m_FireworksEffect001.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            m_FireworksEffect002.SetActive(false);
            m_FireworksEffect002.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            // The sound plays 0.8 seconds after the first effect starts.
            room.PlayEffectAudio(room.GetAudioName(12));
        }
        #endregion
        /// <summary>
        /// Handles a draw, where the server reports winner 0. It assumes winerIDs arrives empty, so
        /// that position i in winerIDs lines up with the i-th key of the score map.
        /// </summary>
        void DogfallJudged(out int getGemNum, ref List<uint> winerIDs)
        {
            var dic = m_battleReusltData.m_fireWork.m_mapRoleScore;
            foreach (var item in dic.Keys)
            {
                winerIDs.Add(item);
            }
            ///平局计算 大于两人 
            if (dic.Count == 2)
            {
                // With exactly two players both stay winners and each gets the plain draw amount.
                getGemNum = DogfallGemAwardNum(2);
            }
            else
            {
                var list = new List<uint>();
                var index = 0;//最少分数的索引
                bool isAllEqual = true;
                // Collects the scores in key order, notes whether they are all equal and keeps the
                // index of the first lowest score, since only a strictly lower score replaces it.
                for (int i = 0; i < dic.Count; i++)
                {
                    list.Add(dic[winerIDs[i]].m_nScore);

                    if (i - 1 >= 0 && isAllEqual)
                        isAllEqual = list[i] == list[i - 1];

                    index = list[i] < list[index] ? i : index;
                }
                // All equal: everyone wins the draw amount computed with 3. Otherwise the split
                // amount applies and the lowest player is removed. Example: scores A=5, B=8, C=5
                // remove only A, so B and C win.
                getGemNum = isAllEqual ? DogfallGemAwardNum(3) : VictoryDogfallGemAwardNum(3, 2);
                if (!isAllEqual)
                {
                    var removeIndex = winerIDs[index];
                    winerIDs.Remove(removeIndex);
                }
            }
        }
        /// <summary>
        /// Runs once from ShowResult. It decides the winners and the gem amount, then fills slot 0
        /// with the local player and the following slots with the rest, staggered by 0.5 seconds.
        /// </summary>
        void SetPlayerReusltInfo()
        {
            if (m_battleReusltData == null)
                return;
            float time = 0;
            winerIDs = new List<uint>();
            getGemNum = 0;
            // Winner 0 means a draw and goes through DogfallJudged. Otherwise the single winner
            // gets the amount for the full team.
            if (m_battleReusltData.m_fireWork.m_nWinner == 0)
            {
                DogfallJudged(out getGemNum, ref winerIDs);
            }
            else
            {
                winerIDs.Add(m_battleReusltData.m_fireWork.m_nWinner);
                getGemNum = VictoryGemAwardNum(teamCount);
            }
            int index = 1;
            if (m_battleReusltData == null)
                return;

            uint index1 = 0;
            // Finds the local role among the score keys. If it is not there, index1 stays 0 and
            // key 0 is looked up instead.
            foreach (var item in m_battleReusltData.m_fireWork.m_mapRoleScore)
            {
                if (item.Key == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
                {
                    index1 = item.Key;
                    break;
                }
            }
            var result = m_battleReusltData.m_fireWork.m_mapRoleScore[index1];
            // The local entry is removed from the server message's own map, so the loop below
            // fills slots from 1 with the other players only.
            m_battleReusltData.m_fireWork.m_mapRoleScore.Remove(index1);
            m_FireResultPlayerInfo[0].Init(time, getGemNum, index1, result, winerIDs);

            // Start times: slot 0 at 0 s, slot 1 at 0.5 s, slot 2 at 1.0 s.
            time += 0.5f;
            foreach (var item in m_battleReusltData.m_fireWork.m_mapRoleScore)
            {
                m_FireResultPlayerInfo[index].Init(time, getGemNum, item.Key, item.Value, winerIDs);
                time += 0.5f;
                index++;
            }
        }


        /// <summary>
        /// 显示或隐藏玩家结果信息
        /// </summary>
        /// <param name="show"></param>
        void SetPlayerReusltShow(bool show)
        {
            // Each result slot gets the same show or hide value.
            foreach (var item in m_FireResultPlayerInfo)
            {
                item.SetReslutShow(show);
            }
        }
        #endregion

        #region 计算获得的珍珠（获得钻石）数量
        #region 领取钻石数量
        /// <summary>
        /// 胜利者获得珍珠数量
        /// 通过配置计算获得的珍珠数量,
        /// 计算公式：（现价*竞技人数*比例）（计算结果向上取整）
        /// </summary>
        /// <returns>The gem count.</returns>
        private int VictoryGemAwardNum(int teamCount)
        {
            Item_t_partyisland_firework mTable = Config_t_partyisland_firework.Singleton.Array[0];
            GameHelper.RewardItem price;
            if (m_selectInviteType != EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal)
            {
                price = GameHelper.ParseReward(mTable.f_LuxuryPrice); //奢华烟花价格
            }
            else
            {
                price = GameHelper.ParseReward(mTable.f_NormalPrice); //普通烟花价格
            }
            // The price count times the team size times the share left after f_EndTicketRatio1
            // percent, rounded up. Example: price 10, 3 players, ratio 15 gives 10*3*85/100 =
            // 25.5, so 26.
            return (int)Math.Ceiling((price.ItemCount * teamCount * (100 - mTable.f_EndTicketRatio1)) / 100f);
        }

        /// <summary>
        /// 计算平局时,获胜人员获得的珍珠数量
        /// （现价*竞技人数*比例）/2（计算结果向上取整）
        /// </summary>
        /// <param name="teamCount"></param>
        /// <returns></returns>
        private int VictoryDogfallGemAwardNum(int teamCount, int winCount)
        {
            Item_t_partyisland_firework mTable = Config_t_partyisland_firework.Singleton.Array[0];
            GameHelper.RewardItem price;
            if (m_selectInviteType != EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal)
            {
                price = GameHelper.ParseReward(mTable.f_LuxuryPrice); //奢华烟花价格
            }
            else
            {
                price = GameHelper.ParseReward(mTable.f_NormalPrice); //普通烟花价格
            }
            // The same pool as a single win but with f_EndTicketRatio2, halved for the two draw
            // winners. Example: price 10, team 3, ratio 10 gives 2700/100/2 = 13.5, so 14.
            return (int)Math.Ceiling((price.ItemCount * teamCount * (100 - mTable.f_EndTicketRatio2)) / 100f / 2);
        }

        /// <summary>
        /// 平局时，失败人员获得的珍珠
        /// 平局时失败者获得的砖石与胜利者一致
        /// </summary>
        /// <returns>The gem count.</returns>
        private int DogfallGemAwardNum(int teamCount)
        {
            Item_t_partyisland_firework mTable = Config_t_partyisland_firework.Singleton.Array[0];
            GameHelper.RewardItem price;
            if (m_selectInviteType != EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal)
            {
                price = GameHelper.ParseReward(mTable.f_LuxuryPrice); //奢华烟花价格
            }
            else
            {
                price = GameHelper.ParseReward(mTable.f_NormalPrice); //普通烟花价格
            }
            // Multiplying and then dividing by teamCount cancels out, so this is the price minus
            // f_EndTicketRatio3 percent. Example: price 10, ratio 20 gives 8.
            return (int)Math.Ceiling((price.ItemCount * teamCount * (100 - mTable.f_EndTicketRatio3)) / 100f / teamCount);
        }
        #endregion
        #endregion

        #region 帮助
        void OnClickHelp(GameObject btn)
        {
            Item_t_partyisland_firework mTable = Config_t_partyisland_firework.Singleton.Array[0];
            // Opens the shared help window with the text id configured in row 0.
            UIManager.ShowUISync(UIFlag.ui_function_help, (ushort)mTable.f_GameText);
        }
        #endregion

        void OnClickClose(GameObject btn)
        {
            // The countdown has started, so leaving needs confirmation. A confirmed leave tells
            // the server and closes the window.
            if (m_playStartEffectIng)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认离开队列吗？"),
                    () =>
                    {
                        InFireworksTeam = false;
                        CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandFireWorkExit();
                        Close();
                    }, null, null);
                return;
            }
            // While still matching, close only hides the firework view and sends the team count
            // again; the window stays open.
            if (InFireworksTeam)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkHide?.Invoke(false);
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkTeamChange?.Invoke(m_currentMatchNum);
                return;
            }
            Close();
        }

        void InviteToOtherAndCloseWnd(EDreamIslandInviteType showType)
        {
            // Firework invites are ignored here. Any other invite type follows the same rules as
            // the close button.
            if (showType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury
                || showType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal) return;
            if (m_playStartEffectIng)
            {
                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认离开队列吗？"),
                    () =>
                    {
                        InFireworksTeam = false;
                        CSingleton<ClientData.ClientDreamIsLand>.Singleton.SendDreamIslandFireWorkExit();
                        Close();
                    }, null, null);
                return;
            }
            if (InFireworksTeam)
            {
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkHide?.Invoke(false);
                CSingleton<ClientData.ClientDreamIsLand>.Singleton.OnFireworkTeamChange?.Invoke(m_currentMatchNum);
                return;
            }
            Close();
        }

        private void RespondInviteRes(GameMsg_S2C_DreamIsland_RespondInviteRes res)
        {
            Debug.Log(res.m_bResult);
            // Only firework invite answers matter. An accepted answer starts the show unless one
            // is already running, and a rejected answer closes the window.
            EDreamIslandInviteType showType = (EDreamIslandInviteType)res.m_nType;
            if (showType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkLuxury
                || showType == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal)
            {
                if (res.m_bResult && !InFireworksTeam)
                {
                    StartPlayEffect();
                    return;
                }
                else if (!res.m_bResult)
                {
                    Close();
                }
            }
        }
    }

}
