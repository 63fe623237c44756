/*
 * Shows one event of an idol-road level (the level object arrives as window data) and lets the
 * player act on it. OnShowWnd counts how many of the level's events are already done and uses that
 * count to choose curStep. It then fills the labels, requirements and reward cells from that
 * event. RefreshStartUI, OnStartClick and EnterIdolWaitRoom all read Config.EventList[curStep], so
 * they rely on OnShowWnd having set both values first. Messenger events refresh the start area,
 * close the window after a reward is claimed, or enter the waiting room. A one-second repeating
 * invoke keeps the countdown label current for timed events.
 */
using System.Collections.Generic; using GameHelper = JallaRa.GameHelper;
using System.Text;
using UnityEngine;
using ClientData;
using System;
using JallaRa.Network.Utility;
using Common;
using Dance;

namespace Modules.UI
{
    public class UI_IdolRoad_CityEventWnd : UI_PopupWnd
    {
        [SerializeField]
        UITexture BgTexture;
        /// <summary>
        /// Created and loaded once in InitWndOnAwake; OnHideWnd destroys it and clears the texture.
        /// </summary>
        MainImageAssetItem BgAsset;
        [SerializeField]
        UITexture EventTexture;
        /// <summary>
        /// A new asset is created on every show from the chosen event's resource name, and
        /// OnHideWnd releases it.
        /// </summary>
        MainImageAssetItem EventTextureAsset;
        [SerializeField]
        UILabel Title;
        [SerializeField]
        UISprite BtnStart;

        [SerializeField]
        GameObject BtnGetReward;

        [SerializeField]
        UILabel TimeDownLabel;

        [SerializeField]
        UIScrollView ScrollView;
        [SerializeField]
        UI_Idol_GoodItemDrop RewardPrefab;
        [SerializeField]
        UIGrid Grid;

        /// <summary>
        /// Step indicators; RefreshFinishdEventCount turns on the first N of them, where N is the
        /// number of finished events.
        /// </summary>
        [SerializeField]
        UIToggle[] FootToggleArray;

        [SerializeField]
        UILabel EventName;
        [SerializeField]
        UILabel EventDesc;

        [SerializeField]
        UILabel Require;
        [SerializeField]
        UILabel RequireDesc;
        [SerializeField]
        UILabel Title3;
        [SerializeField]
        UILabel Content3;
        [SerializeField]
        UILabel RewardPrevious;

        /// <summary>
        /// Holds every reward cell created by createRewardUI; each cell is parented under Grid.
        /// </summary>
        List<UI_Idol_GoodItemDrop> itemList = new List<UI_Idol_GoodItemDrop>();
        /// <summary>
        /// Reused by refreshTimeLabel every second and emptied before each use.
        /// </summary>
        StringBuilder builder = new StringBuilder();

        /// <summary>
        /// The level passed as ExData; it stays null until OnShowWnd receives data.
        /// </summary>
        Item_t_idolroad_level Config;

        /// <summary>
        /// Index into Config.EventList of the event this window currently shows.
        /// </summary>
        int curStep;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_cityevent;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (BgAsset == null)
            {
                BgAsset = new MainImageAssetItem("UI_BG/", "IdolBottomBg");
                BgAsset.Load(() =>
                {
                    BgTexture.mainTexture = BgAsset.TexObject;
                });
            }

            UIEventListener.Get(BtnStart.gameObject).onClick = (GameObject go) =>
            {
                OnStartClick();
            };

            UIEventListener.Get(BtnGetReward).onClick = OnGetRewardClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Nothing is refreshed without data, and the `as` cast yields null if ExData is not a
            // level.
            if(wndData != null && wndData.ExData != null)
            {
                Config = wndData.ExData as Item_t_idolroad_level;

                List<Item_t_idolroad_event> cfgList = Config.EventList;
                // curStep starts as the number of done events, which is also the index of the next
                // event: with two of three done, curStep = 2 and EventList[2] is shown.
                curStep = 0;
                for (int i = 0; i < cfgList.Count; i++)
                {
                    if(JallaRa.Network.Utility.CSingleton<ClientData.ClientIdol>.Singleton.HasDoneEvent(cfgList[i].f_EventID))
                    {
                        curStep++;
                    }
                }
                // The indicators use the raw done count, before curStep may be remapped below.
                RefreshFinishdEventCount(curStep);

                // When all three are done, index 3 would be past the list, so curStep moves to the
                // last event of type 0, because later matches overwrite earlier ones. If no event
                // has type 0, it stays at 3.
                if (curStep == 3)
                {
                    for (int i = 0; i < cfgList.Count; i++)
                    {
                        if(cfgList[i].f_Event_Type == 0)
                        {
                            curStep = i;
                        }
                    }
                }
                
                Item_t_idolroad_event Config2 = cfgList[curStep];
                //更新数据
                EventName.text = Config2.f_Event_Name;
                EventDesc.text = Config2.f_Event_Desc;

                Title.text = Config2.f_Event_Name;
                string fmt = Localization.Get("参与人数：至少{0}人");
                string fmt2 = Localization.Get("偶像等级：{0}{1}级(当前{2}级)");
                StringBuilder builder = new StringBuilder();
                // Type 0 is the group event: one line shows the required head count and another
                // the group's average idol level. The sum is divided by the member count using
                // integer division, so levels 10, 12 and 15 give 37 / 3 = 12.
                if (Config2.f_Event_Type == 0)
                {
                    BtnStart.spriteName = "enter_room";
                    builder.Append(string.Format(fmt, Config2.f_PeopleNum));
                    builder.Append("\n");

                    int avg = 0;
                    List<ClientIdolMemberInfo> memberList = CSingleton<ClientData.ClientIdol>.Singleton.groupInfo.GetMemberList();
                    for (int i = 0, max = memberList.Count; i < max; i++)
                    {
                        avg += memberList[i].idolLevel;
                    }
                    builder.Append(string.Format(fmt2, Localization.Get("平均"), Config2.f_IdolLevel_Ave, avg / memberList.Count));
                }
                else if (Config2.f_Event_Type == 1)
                {
                    // Type 1 uses the player's own idol level, with an empty prefix in place of
                    // the "average" word.
                    BtnStart.spriteName = "speedup";
                    builder.Append(string.Format(fmt2, "", Config2.f_IdolLevel_Ave, CSingleton<ClientIdol>.Singleton.roleInfo.idolLevel));
                }
                RequireDesc.text = builder.ToString();

                // Must run after Config and curStep are set, because it reads the current event
                // from them.
                RefreshStartUI();

                EventTextureAsset = new MainImageAssetItem("IdolRoad/", Config2.f_EventRes);
                EventTextureAsset.Load(() =>
                {
                    EventTexture.mainTexture = EventTextureAsset.TexObject;
                });

                // The special-drop reward appears only while the activity config with id 50 is
                // open at the current server time. Only the first parsed reward is shown, and it
                // is marked with the activity tag.
                Item_t_activity activity = Config_t_activity.Singleton.GetConfig(50u);
                if (activity != null && activity.IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime))
                {
                    List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(Config_t_drop.Singleton.GetConfig(Config2.f_SpecialDrop).f_ItemId);
                    if (rewardList.Count > 0)
                    {
                        createRewardUI(rewardList[0],true);
                    }
                }
                
                // A done event previews its normal rewards. An undone event previews its
                // first-clear list if that list is non-empty, and otherwise its normal rewards.
                if(CSingleton<ClientIdol>.Singleton.HasDoneEvent(Config2.f_EventID))
                {
                    RewardPrevious.text = Localization.Get("奖励预览");
                    createRewardUI(Config2.RewardList,false);

                }
                else if (Config2.FirstRewardList.Count> 0)
                {
                    RewardPrevious.text = Localization.Get("奖励预览（首次）");
                    createRewardUI(Config2.FirstRewardList,false);
                }
                else
                {
                    RewardPrevious.text = Localization.Get("奖励预览");
                    createRewardUI(Config2.RewardList, false);
                }

                // Runs once after every cell is added, so the grid lays out all of them together.
                Grid.Reposition();
            }
        }

        

        /// <summary>
        /// Releases both textures and stops any running countdown.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }
            if (EventTextureAsset != null)
            {
                EventTextureAsset.Destroy();
                EventTexture.mainTexture = null;
            }

            if(IsInvoking("refreshTimeLabel"))
            {
                CancelInvoke("refreshTimeLabel");
            }
        }

        /// <summary>
        /// Three events are registered by string key; RemoveMessage removes the same keys and
        /// handlers, and the two methods must stay in step.
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger.AddListener("Str_RefreshIdolEventStartUI", RefreshStartUI);
            Common.Messenger.Messenger.AddListener("Str_GetIdolEventRewardSuccess", GetIdolEventRewardSuccess);
            Common.Messenger.Messenger.AddListener("Str_EnterIdolDanceRoom", EnterIdolWaitRoom);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger.RemoveListener("Str_RefreshIdolEventStartUI", RefreshStartUI);
            Common.Messenger.Messenger.RemoveListener("Str_GetIdolEventRewardSuccess", GetIdolEventRewardSuccess);
            Common.Messenger.Messenger.RemoveListener("Str_EnterIdolDanceRoom", EnterIdolWaitRoom);
        }

        void GetIdolEventRewardSuccess()
        {
            CloseWnd();
        }

        /// <summary>
        /// Sets the idol-road window to reopen on return to the world, then enters the idol-road
        /// waiting room. The waiting stage name and the current event id are passed in the room
        /// parameters.
        /// </summary>
        void EnterIdolWaitRoom()
        {
            UI_WorldWnd.SetNeedOpenUI(UIFlag.ui_idol_road);
            Room.RoomParam curRoomParam = new Room.RoomParam();
            curRoomParam.m_StageName = "IdoDance_Waiting";
            curRoomParam.extend = new Room.RoomParamExtend();
            curRoomParam.extend.extend = Config.EventList[curStep].f_EventID;

            Common.AppInterface.RoomModule.EnterRoom(Room.eRoomModel.IdolRoadWaitRoom, curRoomParam);
        }

        /// <summary>
        /// The reward button starts hidden; only a timed event whose end time has passed shows it
        /// again.
        /// </summary>
        void RefreshStartUI()
        {
            BtnGetReward.SetActive(false);
            Item_t_idolroad_event Config2 = Config.EventList[curStep];
            // For a group event, the clear condition fills in asynchronously once the music data
            // loads, and only when the event has a music id above 0.
            if (Config2.f_Event_Type == 0 )
            {
                TimeDownLabel.gameObject.SetActive(true);
                TimeDownLabel.text = Localization.Get("进入房间");
                Title3.text = Localization.Get("通关条件");
                int count = 0;
                if(Config2.f_MusicID > 0)
                {
                    BaseDance.LoadMusicData(Config2.f_MusicID, (MusicDataAssetItem asset, Dance.MusicTool.MusicData musicData) =>
                    {
                        Item_t_perform_music item = new Item_t_perform_music();
                        // The temporary music item only carries difficulty and pattern, narrowed
                        // to bytes, into GetTotalScore.
                        item.f_MusicStar = (byte)Config2.f_Difficulty;
                        item.f_MusicMode = (byte)Config2.f_Pattern;

                        count = UI_IdolRoad_EventDetail.GetTotalScore(musicData, item.f_MusicMode, item.f_MusicStar);
                        // The threshold is a percentage of the chart total, using integer math: a
                        // total of 1200 with f_Scores 80 gives 1200 * 80 / 100 = 960.
                        Content3.text = string.Format(Localization.Get("总打Call数≥{0}"),count* Config2.f_Scores/100);
                    });
                }

            }
            else 
            {
                Title3.text = Localization.Get("演出时间");
                Content3.text = Config2.f_Hours.ToString() + Localization.Get("小时");
                // A positive event id means a timed show is running. While server time has not
                // passed its end time, the countdown runs; after that, the start button is swapped
                // for the reward button.
                if (CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_nEventID > 0)
                {
                    if (CSingleton<ClientPlayer>.Singleton.SavedServerTime <= CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_nTime)
                    {
                        TimeDownLabel.gameObject.SetActive(true);
                        // Calls refreshTimeLabel immediately and then once per second until
                        // CancelInvoke stops it.
                        InvokeRepeating("refreshTimeLabel", 0, 1);
                    }
                    else
                    {
                        BtnStart.gameObject.SetActive(false);
                        TimeDownLabel.gameObject.SetActive(false);
                        BtnGetReward.SetActive(true);
                        
                    }
                }
                else
                {
                    TimeDownLabel.gameObject.SetActive(false);
                }
            }
            
        }

        /// <summary>
        /// Remaining seconds are the end time minus saved server time. Once this reaches zero, the
        /// timer stops and RefreshStartUI switches the buttons. The value is formatted as HH:MM:SS,
        /// so 3725 becomes 01:02:05; hours are not wrapped, so 90000 becomes 25:00:00.
        /// </summary>
        void refreshTimeLabel()
        {
            long time = CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_nTime - CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            if (time <= 0 && IsInvoking("refreshTimeLabel"))
            {
                CancelInvoke("refreshTimeLabel");
                RefreshStartUI();
            }
            builder.Remove(0, builder.Length);
            builder.Append(string.Format("{0:D2}:", time / 3600));
            time = time % 3600;
            builder.Append(string.Format("{0:D2}:", time / 60));
            time = time % 60;
            builder.Append(string.Format("{0:D2}", time));
            TimeDownLabel.text = builder.ToString();

        }

        /// <summary>
        /// Adds one cell per reward, in list order.
        /// </summary>
        void createRewardUI(List<GameHelper.RewardItem> rewardList,bool showTag)
        {
            for (int i = 0, max = rewardList.Count; i < max; i++)
            {
                createRewardUI(rewardList[i],showTag);
            }
        }

        /// <summary>
        /// Clones the prefab under Grid. The count is shown only for untagged cells, so the
        /// activity drop hides its count.
        /// </summary>
        void createRewardUI(GameHelper.RewardItem reward,bool showTag)
        {
            GameObject go = NGUITools.AddChild(Grid.gameObject, RewardPrefab.gameObject);
            UI_Idol_GoodItemDrop script = go.GetComponent<UI_Idol_GoodItemDrop>();
            script.ShowItem(reward.ItemID, reward.ItemCount, reward.HoldTime, !showTag, false, false, false);
            itemList.Add(script);
            script.ShowActivityTag(showTag);
            go.SetActive(true);
        }

        /// <summary>
        /// Does nothing until a level is set. A group event needs daily points left over before the
        /// enter-room request is sent. A timed event opens the speed-up window, passing the event
        /// id, while a show is running. Otherwise it checks daily points and the player's idol
        /// level against f_IdolLevel_Ave before sending the request.
        /// </summary>
        void OnStartClick()
        {
            if (Config != null)
            {
                Item_t_idolroad_event Config2 = Config.EventList[curStep];
                if (Config2.f_Event_Type == 0)
                {
                    if(CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint == 0)
                    {
                        UIMessageMgr.ShowMessageTips(Localization.Get("你的偶像正能量不足"));
                        return;
                    }
                    CSingleton<ClientIdol>.Singleton.SendMsgIdolEnterRoom(Config2.f_EventID);
                }
                else if (Config2.f_Event_Type == 1)
                {
                    if (CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_nEventID > 0 && CSingleton<ClientPlayer>.Singleton.SavedServerTime <= CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_nTime)
                    {
                        UIManager.ShowUISync(UIFlag.ui_idol, UIFlag.ui_idol_speedup, UIID, false, Config2.f_EventID, UIFlag.none);
                    }
                    else
                    {
                        if (CSingleton<ClientIdol>.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint == 0)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("你的偶像正能量不足"));
                            return;
                        }

                        if (CSingleton<ClientIdol>.Singleton.roleInfo.idolLevel < Config2.f_IdolLevel_Ave)
                        {
                            UIMessageMgr.ShowMessageTips(Localization.Get("偶像等级不足"));
                            return;
                        }

                        CSingleton<ClientIdol>.Singleton.SendMsgIdolEnterRoom(Config2.f_EventID);
                    }
                }
            }
        }

        private void OnGetRewardClick(GameObject go)
        {
            CSingleton<ClientIdol>.Singleton.SendMsgGetIdolEventReward();
        }
        

        /// <summary>
        /// Clamps the count to 3, then turns toggle i on when i &lt; value, so 2 lights the first
        /// two. The loop runs over Config.EventIDList.Count, so FootToggleArray needs at least that
        /// many entries.
        /// </summary>
        public void RefreshFinishdEventCount(int value)
        {
            if(value > 3)
            {
                value = 3;
            }
            for (int i = 0; i < Config.EventIDList.Count; i++)
            {
                FootToggleArray[i].value = i< value;
            }
        }

    }
}
