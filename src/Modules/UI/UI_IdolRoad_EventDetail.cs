/*
 * Read-only detail popup for one idol-road event, chosen by an event id passed as window data. It
 * shows the event's name, description, entry requirements, clear condition and reward preview,
 * using the same rules as the city event window but with no action buttons. The static
 * GetTotalScore turns loaded music data, a play mode and a difficulty into a chart total; both
 * event windows use it to compute the required score.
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
    public class UI_IdolRoad_EventDetail : UI_PopupWnd
    {
        [SerializeField]
        UITexture BgTexture;
        MainImageAssetItem BgAsset;
        [SerializeField]
        UI_Idol_GoodItemDrop RewardPrefab;
        [SerializeField]
        UIGrid Grid;
        [SerializeField]
        UILabel Title;
        [SerializeField]
        UILabel EventName;
        [SerializeField]
        UILabel EventDesc;
        [SerializeField]
        UILabel RequireDesc;
        [SerializeField]
        UILabel Content3;

        [SerializeField]
        UILabel RewardPrevious;

        /// <summary>
        /// Collects the reward cells added under Grid by createRewardUI.
        /// </summary>
        List<UI_Idol_GoodItemDrop> itemList = new List<UI_Idol_GoodItemDrop>();
        Item_t_idolroad_level Config;

        int curStep;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_event_detail;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            if (BgAsset == null)
            {
                BgAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd");
                BgAsset.Load(() =>
                {
                    BgTexture.mainTexture = BgAsset.TexObject;
                });
            }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if(wndData != null && wndData.ExData != null)
            {
                // ExData must be a boxed uint; an unboxing cast from any other boxed type, int
                // included, throws InvalidCastException.
                uint eventId = (uint)wndData.ExData;
                Item_t_idolroad_event item = Config_t_idolroad_event.Singleton.GetItemById(eventId);

                EventName.text = item.f_Event_Name;
                EventDesc.text = item.f_Event_Desc;

                Title.text = item.f_Event_Name;
                string fmt = Localization.Get("参与人数：至少{0}人");
                string fmt2 = Localization.Get("偶像等级：{0}{1}级(当前{2}级)");
                StringBuilder builder = new StringBuilder();
                // For group events, the average is the members' summed idol level divided by their
                // count using integer division; solo events show the player's own level.
                if (item.f_Event_Type == 0)
                {
                    builder.Append(string.Format(fmt, item.f_PeopleNum));
                    builder.Append("\n");

                    int avg = 0;
                    List<ClientIdolMemberInfo> memberList = CSingleton<ClientData.ClientIdol>.Singleton.groupInfo.GetMemberList();
                    for (int i = 0, max = memberList.Count; i < max; i++)
                    {
                        avg += memberList[i].idolLevel;
                    }
                    builder.Append(string.Format(fmt2, Localization.Get("平均"), item.f_IdolLevel_Ave, avg / memberList.Count));
                }
                else if (item.f_Event_Type == 1)
                {
                    builder.Append(string.Format(fmt2, "", item.f_IdolLevel_Ave, CSingleton<ClientIdol>.Singleton.roleInfo.idolLevel));
                }

                RequireDesc.text = builder.ToString();

                // The clear-condition text appears only after the music data finishes loading, and
                // only if the event has a music id above 0.
                if(item.f_Event_Type == 0)
                {
                    int count = 0;
                    if (item.f_MusicID > 0)
                    {
                        BaseDance.LoadMusicData(item.f_MusicID, (MusicDataAssetItem asset, Dance.MusicTool.MusicData musicData) =>
                        {
                            Item_t_perform_music Item = new Item_t_perform_music();
                            Item.f_MusicStar = (byte)item.f_Difficulty;
                            Item.f_MusicMode = (byte)item.f_Pattern;

                            count = GetTotalScore(musicData, Item.f_MusicMode, Item.f_MusicStar);
                            // Integer math: a chart total of 800 with f_Scores 75 gives 800 * 75 /
                            // 100 = 600.
                            Content3.text = string.Format(Localization.Get("总打Call数≥{0}"), count * item.f_Scores / 100);
                        });
                    }
                }
                // Only the first special-drop reward is added, and only while activity config 50
                // is open at the current server time.
                Item_t_activity activity = Config_t_activity.Singleton.GetConfig(50u);
                if (activity != null && activity.IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime))
                {
                    List<GameHelper.RewardItem> rewardList = GameHelper.ParseRewards(Config_t_drop.Singleton.GetConfig(item.f_SpecialDrop).f_ItemId);
                    if (rewardList.Count > 0)
                    {
                        createRewardUI(rewardList[0], true);
                    }
                }
                
                // A done event previews its normal rewards; an undone one previews its first-clear
                // list when that list is non-empty.
                if(CSingleton<ClientIdol>.Singleton.HasDoneEvent(item.f_EventID))
                {
                    RewardPrevious.text = Localization.Get("奖励预览");
                    createRewardUI(item.RewardList, false);
                }
                else if (item.FirstRewardList.Count > 0)
                {
                    RewardPrevious.text = Localization.Get("奖励预览（首次）");
                    createRewardUI(item.FirstRewardList, false);
                }
                else
                {
                    RewardPrevious.text = Localization.Get("奖励预览");
                    createRewardUI(item.RewardList, false);
                }

                Grid.Reposition();
            }
        }

        /// <summary>
        /// Only the background is released here; no event texture or timer is in use.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (BgAsset != null)
            {
                BgAsset.Destroy();
                BgTexture.mainTexture = null;
            }
        }
        void createRewardUI(List<GameHelper.RewardItem> rewardList, bool showTag)
        {
            for (int i = 0, max = rewardList.Count; i < max; i++)
            {
                createRewardUI(rewardList[i], showTag);
            }
        }

        void createRewardUI(GameHelper.RewardItem reward, bool showTag)
        {
            GameObject go = NGUITools.AddChild(Grid.gameObject, RewardPrefab.gameObject);
            UI_Idol_GoodItemDrop script = go.GetComponent<UI_Idol_GoodItemDrop>();
            script.ShowItem(reward.ItemID, reward.ItemCount, reward.HoldTime, !showTag, false, false, false);
            itemList.Add(script);
            script.ShowActivityTag(showTag);
            go.SetActive(true);
        }

        /// <summary>
        /// The difficulty arrives as a 1-based star count and becomes a 0-based array index: 3
        /// selects element 2, and 0 stays at 0. The mode then picks the array: 1 bubble, 2
        /// audition, 3 dynamic, 4 track. For example, mode 2 with difficulty 3 returns
        /// TotalScoreAudition[2].
        /// </summary>
        public static int GetTotalScore(Dance.MusicTool.MusicData Data, byte f_MusicMode, byte difficuty)
        {
            if (difficuty > 0)
            {
                difficuty = (byte)(difficuty - 1);
            }

            int totalScore = 0;

            switch (f_MusicMode)
            {
                case 1:
                    totalScore = Data.TotalScoreBubble[difficuty];
                    break;
                case 2:
                    totalScore = Data.TotalScoreAudition[difficuty];
                    break;
                case 3:
                    totalScore = Data.TotalScoreDynamic[difficuty];
                    break;
                case 4:
                    totalScore = Data.TotalScoreTrack[difficuty];
                    break;
                default:
                    // Any other mode value stops the caller with an exception instead of returning
                    // a total.
                    throw new InvalidOperationException("Unknown music mode: " + f_MusicMode);
            }

            return totalScore;
        }

    }
}
