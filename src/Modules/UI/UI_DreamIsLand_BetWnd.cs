/*
 * Runs the guessing window of a betting round. On show it reads the current config row and asks
 * the server for bet info. OnBetInfoRes then fills the three outcome buttons, the chip buttons and
 * the shared player and own-chip data, and starts a countdown to the round's close time. The
 * player picks a chip tier first and then an outcome, and both are handed to the tip panel.
 * Bet-success, result and animation-finished events from the shared ClientDreamIsLand object
 * either update totals or switch to a next-round countdown, which asks for bet info again once the
 * next start time is reached.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine.Video;
using Common.Messenger;
using ClientData;

namespace Modules.UI
{
    public class UI_DreamIsLand_BetWnd : UIWndBase
    {
        //装饰图
        [SerializeField]
        UISprite spr_decorate = null;
        //游戏下注倒计时闹钟
        [SerializeField]
        GameObject spr_alarm = null;
        //返回按钮
        [SerializeField]
        GameObject btn_back = null;
        //帮助按钮
        [SerializeField]
        GameObject btn_help = null;
        //记录按钮
        [SerializeField]
        GameObject btn_record = null;
        //排行榜按钮
        [SerializeField]
        GameObject btn_rank = null;
        //竞猜选择
        [SerializeField]
        DreamIsLand_BegItem[] btn_class = null;
        //下注档位选择
        [SerializeField]
        DreamIsLand_JettonItem[] btn_jetton = null;
        //预计产出提示
        [SerializeField]
        UILabel lb_tips = null;
        //中间正能量展示
        [SerializeField]
        DreamIsLand_BeticonItem iconItem = null;
        //客户端倒计时时间
        [SerializeField]
        UILabel lb_countDown = null;
        //客户端局尾全服运算中提示
        [SerializeField]
        UILabel lb_over = null;
        //下轮开始时间及提示
        [SerializeField]
        UILabel lb_NextCount = null;
        //标题
        [SerializeField]
        UILabel lb_Title = null;
        //没有开启时间提示
        [SerializeField]
        GameObject m_Bet = null;
        //结算中标识
        [SerializeField]
        GameObject spr_mark = null;
        //竞猜前一轮结果展示
        [SerializeField]
        DreamIsLand_BeticonItem m_preIcon = null;

        //游戏内其他界面
        [Header("Panel_Others")]
        //全服正能量背景动画
        [SerializeField]
        GameObject ob_players = null;
        //投注界面
        [SerializeField]
        GameObject panel_bet = null;
        //下注引导界面
        [SerializeField]
        UI_DreamIsLand_BetTip panel_tip = null;
        //下注记录界面
        [SerializeField]
        GameObject panel_record = null;
        //下注动画界面
        [SerializeField]
        UI_DreamisLand_BetAnim panel_anim = null;

        //是否参与活动页
        bool m_isOpen = false;
        //档位下注选择
        ClientData.ClientDreamIsLand.EBetJetton curBetJetton = ClientData.ClientDreamIsLand.EBetJetton.None;
        //结果下注选择
        ClientData.ClientDreamIsLand.EBetType curBetClass = ClientData.ClientDreamIsLand.EBetType.None;
        //读配置表
        Item_t_partyisland_bet openItem = null;
        //是否显示引导
        bool isNotRemind = false;
        //活动期数
        int m_index = 0;
        //下期内容显示
        string str_nextTime = null;
        //下期时间
        DateTime m_nextstart;
        string savekeyRemind = "BetRemindFlag";
        uint myRoleID = 0;//自己的ID
        bool hasJetton = false;
        //竞猜开启时间
        double m_countDown = 0;
        //竞猜闭幕时间
        DateTime m_startTime = default(DateTime);

        // 设置窗口标识
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_dreamisland_bet;
        }

        /// <summary>
        /// All outcome buttons share one handler, and so do all chip buttons. The handlers tell the
        /// buttons apart by parsing the GameObject name, so each button's name must be its integer
        /// value.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btn_back).onClick = OnClickBack;
            UIEventListener.Get(btn_record).onClick = OnClickRecord;
            UIEventListener.Get(btn_rank).onClick = OnClickRank;
            UIEventListener.Get(btn_help).onClick = OnClickHelp;

            for (int i = 0; i < btn_class.Length; i++)
            {
                UIEventListener.Get(btn_class[i].gameObject).onClick = OnClickBetClass;
            }

            for (int i = 0; i < btn_jetton.Length; i++)
            {
                UIEventListener.Get(btn_jetton[i].gameObject).onClick = OnClickBetJetton;
            }

            CSingleton<ClientDreamIsLand>.Singleton.isMarqueeEnter = false;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            openItem = Config_t_partyisland_bet.Singleton.GetCurConfig();

            // With no current config row there is no round to show: the bet panel is hidden and
            // only the ranking window opens.
            if (openItem == null)
            {
                RequestRank(false);
                return;
            }

            // isOpen reports whether a round is running and outputs m_index, which picks both the
            // request below and the time pair read later through GetDateTimes.
            m_isOpen = openItem.isOpen(out m_index);

            // The reply comes back through OnGuessBetInfoRes and is handled by OnBetInfoRes.
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandGetGuessBetInfo(m_index);
            SafeAreaShow();
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Stops the 0.2-second close countdown so it does not keep ticking while the window is
            // hidden.
            if (IsInvoking("InvokeCountTimes"))
            {
                CancelInvoke("InvokeCountTimes");
            }
        }

        public override void RegisterMessage()
        {
            // Every handler added here is removed in RemoveMessage. The two lists must match, or
            // the window keeps receiving singleton events after it is removed.
            base.RegisterMessage();
            CSingleton<ClientDreamIsLand>.Singleton.OnGuessBetInfoRes += OnBetInfoRes;
            CSingleton<ClientDreamIsLand>.Singleton.OnBetSuccessRes += OnJettonSuc;
            CSingleton<ClientDreamIsLand>.Singleton.OnAnimFinish += OnShowNextBet;
            CSingleton<ClientDreamIsLand>.Singleton.OnGuessResultRes += OnResultRes;
            CSingleton<ClientDreamIsLand>.Singleton.OnCloseBetWnd += CloseBet;
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            CSingleton<ClientDreamIsLand>.Singleton.OnGuessBetInfoRes -= OnBetInfoRes;
            CSingleton<ClientDreamIsLand>.Singleton.OnBetSuccessRes -= OnJettonSuc;
            CSingleton<ClientDreamIsLand>.Singleton.OnAnimFinish -= OnShowNextBet;
            CSingleton<ClientDreamIsLand>.Singleton.OnGuessResultRes -= OnResultRes;
            CSingleton<ClientDreamIsLand>.Singleton.OnCloseBetWnd -= CloseBet;
        }

        // 公告页安全区域
        void SafeAreaShow()
        {
            SafeArea.AddComponent(transform.Find("Panel_10-11/Anchor_TR"), ESafeArea.Right, null, false, ESafeAreaOffset.All);
            SafeArea.AddComponent(transform.Find("Panel_10-11/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        //返回
        void OnClickBack(GameObject btn)
        {
            // Random.Range with int bounds leaves out the upper bound, so the animation argument
            // is 1, 2 or 3.
            CSingleton<ClientDreamIsLand>.Singleton.OnAnimationPlay?.Invoke(true, UnityEngine.Random.Range(1, 4));
            Close();
        }

        //战绩
        void OnClickRecord(GameObject btn)
        {
            panel_record.SetActive(true);
            CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandGetGuessRecord();

        }

        //排行
        void OnClickRank(GameObject btn)
        {
            RequestRank(true);
        }

        //下注筹码点击
        void OnClickBetJetton(GameObject btn)
        {
            // The button name is parsed as the tier index, e.g. a button named 2 selects tier 2
            // and btn_jetton[2]. A name that is not a number makes int.Parse throw.
            var index = (ClientDreamIsLand.EBetJetton)int.Parse(btn.name);

            // Any non-negative current tier counts as a selection, so its highlight is cleared
            // before the new choice is applied.
            if (curBetJetton >= 0)
            {
                btn_jetton[(int)curBetJetton].ShowSelect(false);
            }
            // Clicking the tier that is already selected deselects it and leaves no highlight.
            if (curBetJetton.Equals(index))
            {
                curBetJetton = ClientDreamIsLand.EBetJetton.None;
            }
            else
            {
                curBetJetton = index;
                btn_jetton[(int)index].ShowSelect(!curBetClass.Equals(index));
            }

        }

        //帮助点击
        void OnClickHelp(GameObject btn)
        {
            var betAct_conf = Config_t_partyisland_bet_activity.Singleton.GetConfigByID(openItem.f_ActivityID);
            UIManager.ShowUISync(UIFlag.ui_function_help, (ushort)betAct_conf.f_GameText);
        }

        //下注点击
        void OnClickBetClass(GameObject btn)
        {
            // The outcome choice is ignored while no round is open, and it is refused until a chip
            // tier has been picked.
            if (!m_isOpen)
                return;
            if (curBetJetton < 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("请先选择一个下注档位！"));
                return;
            }
            if (curBetClass >= 0)
            {
                // Outcome values 1 to 3 map to buttons 0 to 2, e.g. outcome 3 clears btn_class[2].
                var index = (((int)curBetClass - 1) % 3);
                btn_class[index].ShowSelect(false);
            }
            curBetClass = (ClientDreamIsLand.EBetType)int.Parse(btn.name);
            btn_class[(int)curBetClass - 1].ShowSelect(true);
            // The tip panel receives the tier index, the outcome value and the config row for the
            // chosen bet.
            panel_tip.InitTip((int)curBetJetton, (int)curBetClass, openItem);
        }

        //返回下注信息
        void OnBetInfoRes(GameMsg_S2C_DreamIsland_GetGuessBetInfoRes msg)
        {
            // A reply ends any next-round countdown, so the repeated requests sent by
            // InvokeNextCountDown stop once info arrives.
            if (IsInvoking("InvokeNextCountDown"))
            {
                CancelInvoke("InvokeNextCountDown");
            }
            myRoleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            CSingleton<ClientDreamIsLand>.Singleton.OpenConfigType = (int)openItem.f_BetType;
            lb_tips.text = string.Format(Localization.Get("先选{0}档位，再选结果下注"), openItem.BetType);
            lb_Title.text = string.Format(Localization.Get("{0}场"), openItem.BetType);
            Dictionary<uint, int> myJetton = new Dictionary<uint, int>();
            ShowOpenTime(msg.m_bOpen);
            // The decoration sprite name is built from the bet type, e.g. type 2 gives spr_dir2.
            spr_decorate.spriteName = "spr_dir" + ((int)openItem.f_BetType);
            // myJetton is still empty at this point, so each outcome button starts with its server
            // total and an own amount of 0. The own amounts are set further down, once they have
            // been counted.
            btn_class[0].InitBegItem(msg.m_nTuanziAllAmount, (myJetton.ContainsKey(1)) ? myJetton[1] : 0, 1);
            btn_class[1].InitBegItem(msg.m_nDrawAllAmount, (myJetton.ContainsKey(2)) ? myJetton[2] : 0, 2);
            btn_class[2].InitBegItem(msg.m_nSongZiAllAmount, (myJetton.ContainsKey(3)) ? myJetton[3] : 0, 3);
            Debug.Log($"收到服务端消息，团子总数量{msg.m_nTuanziAllAmount}，平局总投注数量{msg.m_nDrawAllAmount}，松子总投注数量{msg.m_nSongZiAllAmount}");
            if (msg.m_bOpen)
            {
                for (int i = 0; i < btn_jetton.Length; i++)
                {
                    // Each chip button takes its amount from the config by position, and its label
                    // from the bet type cast to EBetConsumeType.
                    btn_jetton[i].InitJetton(openItem.GetJettonNum(i), ((ClientDreamIsLand.EBetConsumeType)(int)openItem.f_BetType).ToString());
                }
                //统计全服玩家下注筹码数
                List<ClientDreamIsLand.BetPlayerInfo> infoList = new List<ClientData.ClientDreamIsLand.BetPlayerInfo>();
                List<uint> playerList = new List<uint>();
                Dictionary<uint, DreamIslandGuessBetRole> myTempjetton = new Dictionary<uint, DreamIslandGuessBetRole>();
                // m_mapBetNum is walked per outcome, and its inner map is keyed by role ID. For
                // the local role the amounts are summed per outcome and the entry is kept in
                // myTempjetton. playerList records each role only once across all outcomes, so
                // infoList has no repeats.
                foreach (var item in msg.m_mapBetNum)
                {
                    UInt32 myBetCount = 0;
                    foreach (var item1 in item.Value.m_mapJettonInfo)
                    {
                        if (item1.Key == myRoleID)
                        {
                            myBetCount += item1.Value.m_nAmount;
                            myTempjetton.Add((uint)item.Key, item1.Value);
                            hasJetton = true;
                        }
                        if (playerList.Contains(item1.Key))
                            continue;
                        ClientDreamIsLand.BetPlayerInfo info = new ClientDreamIsLand.BetPlayerInfo { m_roleID = (int)item1.Key, m_name = item1.Value.m_strName};
                        playerList.Add(item1.Key);
                        infoList.Add(info);
                    }
                    // Every outcome visited gets an entry here, 0 when the local role placed
                    // nothing on it.
                    myJetton.Add((UInt32)item.Key, (int)myBetCount);
                }
                // Shared data is stored before each event fires, so listeners read the new lists.
                CSingleton<ClientDreamIsLand>.Singleton.MyBetJetton = myTempjetton;
                CSingleton<ClientDreamIsLand>.Singleton.OnCreateJettons?.Invoke();
                CSingleton<ClientDreamIsLand>.Singleton.BetPlayerInfoList = infoList;
                CSingleton<ClientDreamIsLand>.Singleton.OnBetPlayerInfo?.Invoke();
                //收到服务器时间和提示时间的比较结算
                m_startTime = openItem.GetDateTimes(m_index)[1];
                var distanceTime = (m_startTime - CSingleton<ClientPlayer>.Singleton.CurDtServerTime).TotalSeconds;
                JettonCountDown(distanceTime);
                // The own totals, keyed by outcome 1 to 3, go to buttons 0 to 2.
                btn_class[0].SetMyCount(myJetton.ContainsKey(1) == true ? myJetton[1] : 0);
                btn_class[2].SetMyCount(myJetton.ContainsKey(3) == true ? myJetton[3] : 0);
                btn_class[1].SetMyCount(myJetton.ContainsKey(2) == true ? myJetton[2] : 0);
            }
            else//没开启
            {
                // With no open round, the last round's result is shown and the next-round
                // countdown starts. This is the same path the animation-finished event takes.
                OnShowNextBet(msg.m_lastRoundInfo.m_nResult);
            }
        }

        void OnJettonSuc(GameMsg_S2C_DreamIsland_GuessGambleRes res)
        {
            hasJetton = true;
            UInt32 allAmount = 0;
            // m_nResult 1 to 3 picks that outcome's new server total. Any other value logs an
            // error and uses 0.
            switch (res.m_nResult)
            {
                case 1: allAmount = res.m_nTuanziAllAmount; break;
                case 2: allAmount = res.m_nDrawAllAmount; break;
                case 3: allAmount = res.m_nSongZiAllAmount; break;
                default:
                    allAmount = 0;
                    Debug.LogError($"res.m_nResult==0");
                    break;
            }
            Debug.Log($"收到服务端投注成功的消息，我投注的结果为{res.m_nResult},团子总数为{res.m_nTuanziAllAmount}，平局总数为{res.m_nDrawAllAmount},松子总数为{res.m_nSongZiAllAmount}");
            // The button index is the outcome minus one. The local amount added is count times
            // chip size, e.g. 2 chips of 100 add 200.
            btn_class[(int)(res.m_nResult - 1)].OpenBeg((int)allAmount, (int)(res.m_nCount * res.m_nBetJetton));
            AddMyJetton(res.m_nBetJetton, res.m_nCount);
        }

        //开奖播放结束
        void OnResultRes(int res,uint count)
        {
            // Once a result arrives the next-round countdown stops. A new one is started from
            // OnShowNextBet.
            if (IsInvoking("InvokeNextCountDown"))
            {
                CancelInvoke("InvokeNextCountDown");
            }
        }

        /// <summary>
        /// Marks the round as over, shows the result on every outcome button, clears the settling
        /// mark and starts the wait for the next round.
        /// </summary>
        void OnShowNextBet(int res)
        {
            lb_countDown.gameObject.SetActive(true);
            lb_countDown.text = Localization.Get("本轮已结束");
            lb_over.gameObject.SetActive(false);
            for (int i = 0; i < btn_class.Length; i++)
            {
                btn_class[i].ShowResult(res);
            }
            spr_mark.SetActive(false);
            NextBetCountDown();
        }

        void CloseBet()
        {
            Close();
            CSingleton<ClientDreamIsLand>.Singleton.OnAnimationPlay?.Invoke(true, UnityEngine.Random.Range(1, 4));
        }

        #region

        //投注倒计时
        void JettonCountDown(double seconds)
        {
            // Clears both selections, so a new round starts with no tier or outcome picked.
            ResetData();
            m_countDown = seconds;
            spr_alarm.SetActive(true);
            // The first tick runs at once and recomputes m_countDown from server time, so the
            // value passed in only matters until then. Ticks repeat every 0.2 s.
            InvokeRepeating("InvokeCountTimes", 0.0f, 0.2f);
        }

        void InvokeCountTimes()
        {
            // The remaining time is worked out fresh on each tick from m_startTime, so late ticks
            // do not add up to drift.
            m_countDown = (m_startTime - CSingleton<ClientPlayer>.Singleton.CurDtServerTime).TotalSeconds;
            lb_countDown.text = m_countDown.ToString();
            // The post-decrement compares the value from before the subtraction, so the countdown
            // ends once less than one second is left, e.g. 0.6 s remaining switches to the
            // settling view.
            if ((m_countDown--) < 1)
            {
                CancelInvoke("InvokeCountTimes");
                Debug.Log($"客户端判断倒计时结束，此时服务端时间为: {CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Year}/{CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Month}/{CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Day} " +
                           $"{CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Hour}:{CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Minute}:{CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Second}");
                ShowIsCalculating();
            }
        }

        //下一轮倒计时
        void NextBetCountDown()
        {
            // Checks again whether a round is open and which index applies, then swaps the panels
            // to match.
            m_isOpen = openItem.isOpen(out m_index);
            ShowOpenTime(m_isOpen);
            // A null time pair means there is no later round. The label then shows the ended text
            // and no countdown starts.
            if (openItem.GetDateTimes(m_index) != null)
            {
                var nextEnd = openItem.GetDateTimes(m_index)[0];
            }
            else
            {
                lb_NextCount.text = Localization.Get("本期活动已结束");
                return;
            }
            // Element 0 of the pair is the next start time.
            m_nextstart = openItem.GetDateTimes(m_index)[0];

            // The format string is localized once and reused on every tick.
            if (string.IsNullOrEmpty(str_nextTime))
                str_nextTime = Localization.Get("距离下一轮开启还有：{0}小时{1}分{2}秒");
            // Ticks every second until OnBetInfoRes or OnResultRes cancels it.
            InvokeRepeating("InvokeNextCountDown", 0f, 1f);
        }

        void InvokeNextCountDown()
        {
            var time = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            // Hours, Minutes and Seconds are the TimeSpan components, e.g. 1 h 5 min 9 s left
            // formats as 1, 5, 9.
            lb_NextCount.text = string.Format(str_nextTime,
                                              (m_nextstart - time).Hours,
                                              (m_nextstart - time).Minutes,
                                              (m_nextstart - time).Seconds
                                              );
            // Once the start time is reached, a fresh request is sent on each tick until the reply
            // handler cancels this repeat.
            if ((m_nextstart - time).TotalSeconds <= 0)
            {
                m_isOpen = openItem.isOpen(out m_index);
                CSingleton<ClientDreamIsLand>.Singleton.SendDreamIslandGetGuessBetInfo(m_index);
            }
        }

        void AddMyJetton(ushort betJetton,uint count)
        {
            Dictionary<uint, DreamIslandGuessBetRole> myJetton = CSingleton<ClientDreamIsLand>.Singleton.MyBetJetton;
            // The chip size is turned into its tier index, and that tier is recorded as used by
            // the local role. Only the key matters; newly added tiers get a null value.
            uint key = (uint)openItem.GetJettonIndex(betJetton);
            if (!myJetton.ContainsKey(key))
            {
                myJetton.Add(key, null);
            }
            // The dictionary is changed in place and then assigned back to the shared property.
            CSingleton<ClientDreamIsLand>.Singleton.MyBetJetton = myJetton;
        }

        /// <summary>
        /// Runs when the close countdown ends: the settling text and mark replace the countdown and
        /// alarm until OnShowNextBet hides the mark.
        /// </summary>
        void ShowIsCalculating()
        {
            lb_over.gameObject.SetActive(true);
            lb_countDown.gameObject.SetActive(false);
            spr_alarm.SetActive(false);
            spr_mark.SetActive(true);
        }
        #endregion
        //是否开启
        void ShowOpenTime(bool isOpen)
        {
            // An open round shows the bet area and the player background and hides the next-round
            // label. A closed round does the reverse.
            lb_NextCount.gameObject.SetActive(!isOpen);
            m_Bet.SetActive(isOpen);
            ob_players.SetActive(isOpen);
        }


        //竞猜排行榜
        void RequestRank(bool isBetOpen = true)
        {
            // false also hides the bet panel, which is the case used when no config row exists.
            // The same flag is passed on to the ranking window.
            panel_bet.SetActive(isBetOpen);
            UIManager.ShowUISync(UIFlag.ui_dream_is_land, UIFlag.ui_dreamisland_bet_rank, UIFlag.none, false, isBetOpen, UIFlag.none);
        }

        void ResetData()
        {
            curBetJetton = ClientData.ClientDreamIsLand.EBetJetton.None;
            curBetClass = ClientData.ClientDreamIsLand.EBetType.None;
        }
    }
}
