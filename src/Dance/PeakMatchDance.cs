/*
 * Provides the shared base for the peak-match dance modes and the score helpers they use.
 * GetLevelScore picks a per-star total-score array and a settlement-level percentage based on the
 * performance's music mode, then scales the total by that percentage. Each percent getter reads
 * one config section string per grade, and DecodePercent takes the first integer from it. At
 * runtime, Start clears team colours and stores the song info, and RegisterMessenger and
 * RemoveMessenger attach and detach the end-of-dance result listener. OnDanceEnd asks the room to
 * wait for the end, and GoBack returns to the world map and reopens the peak-match room window.
 */
using Dance.MusicTool;
using Modules.UI;
using Room;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Dance
{
    public abstract class PeakMatchDance : BaseDance
    {
        /// <summary>
        /// Each subclass reports this total from its own note or arrow controller.
        /// </summary>
        protected abstract uint TotalComboCount { get; }

        /// <summary>
        /// NotifyEndDancing sets this to the latest result list delivered by the room's
        /// end-of-dancing message.
        /// </summary>
        private List<DancingResult> m_listResult = null;
        private MusicData m_musicData;
        protected UI_StarlightTheatreSongInfoWidget.Content SongInfoContent;
        private ClientData.CreateRoomType nextRoomType = ClientData.CreateRoomType.Normal;

        /// <summary>
        /// Example: star 3 with an S percent of 90 reads arrScore[2], and if that value is 12345
        /// the result is 12345*90/100 = 1111050/100 = 11110, because integer division drops the
        /// fraction.
        /// </summary>
        public static int GetLevelScore(ClientData.eSettlementLevel level, Item_t_perform_music performMusic,
            MusicData musicData)
        {
            int performStart = performMusic.f_MusicStar;
            int[] arrScore;
            int percent;
            // Modes 1, 2, 3, 4 and 6 each pair a score array from musicData with the matching
            // percent getter, and mode 5 or any other value throws.
            switch (performMusic.f_MusicMode)
            {
                case 1: // 泡泡
                    arrScore = musicData.TotalScoreBubble;
                    percent = GetBubbleScoreLevelPercent(level);
                    break;
                case 2: // 听招
                    arrScore = musicData.TotalScoreAudition;
                    percent = GetAuditionScoreLevelPercent(level);
                    break;
                case 3: // 动听
                    arrScore = musicData.TotalScoreDynamic;
                    percent = GetDynamicScoreLevelPercent(level);
                    break;
                case 4: // 滑轨
                    arrScore = musicData.TotalScoreTrack;
                    percent = GetTrackScoreLevelPercent(level);
                    break;
                case  6: // GALSAVAN
                    arrScore = musicData.TotalScoreGALSAVAN;
                    percent = GetGALSAVANScoreLevelPercent(level);
                    break;
               
                default:
                    throw new System.InvalidOperationException("Unknown music mode: " + performMusic.f_MusicMode);
            }

            // Star ratings count from 1, so star 1 reads element 0.
            int index = performStart - 1;
            // When the star is past the end of the array, the method logs the index and the length
            // and returns 1 instead of a scaled score.
            if (index < arrScore.Length)
            {
                // Multiplying before dividing keeps the whole-number percentage exact, and the
                // result is truncated toward zero.
                return arrScore[index]*percent/100;
            }
            Debug.LogError(string.Format("index >= totalScore.Length, index: {0}, total score length: {1}", index, arrScore.Length));
            return 1;
        }

        /// <summary>
        /// Maps grades S through D to the bubble config sections. None, Max and any value outside
        /// the named cases throw, so callers must pass a real grade.
        /// </summary>
        public static int GetBubbleScoreLevelPercent(ClientData.eSettlementLevel level)
        {
            string percentStr;
            switch (level)
            {
                case ClientData.eSettlementLevel.S:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_SEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.A:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_AEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.B:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_BEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.C:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_CEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.D:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_DEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.None:
                case ClientData.eSettlementLevel.Max:
                    throw new System.InvalidOperationException("Unexpected eSettlementLevel: " + level);
                default:
                    throw new System.InvalidOperationException("Unknown eSettlementLevel: " + level);
            }
            return DecodePercent(percentStr);
        }

        /// <summary>
        /// Uses the same grade mapping as the bubble getter but reads the Trajectory sections, and
        /// GetLevelScore selects it for mode 4.
        /// </summary>
        public static int GetTrackScoreLevelPercent(ClientData.eSettlementLevel level)
        {
            string percentStr;
            switch (level)
            {
                case ClientData.eSettlementLevel.S:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_TrajectorySEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.A:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryAEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.B:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryBEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.C:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryCEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.D:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_TrajectoryDEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.None:
                case ClientData.eSettlementLevel.Max:
                    throw new System.InvalidOperationException("Unexpected eSettlementLevel: " + level);
                default:
                    throw new System.InvalidOperationException("Unknown eSettlementLevel: " + level);
            }
            return DecodePercent(percentStr);
        }
        
        /// <summary>
        /// Reads the V-prefixed sections, and GetLevelScore selects it for mode 6.
        /// </summary>
        public static int GetGALSAVANScoreLevelPercent(ClientData.eSettlementLevel level)
        {
            string percentStr;
            switch (level)
            {
                case ClientData.eSettlementLevel.S:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_VSEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.A:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_VAEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.B:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_VBEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.C:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_VCEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.D:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_VDEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.None:
                case ClientData.eSettlementLevel.Max:
                    throw new System.InvalidOperationException("Unexpected eSettlementLevel: " + level);
                default:
                    throw new System.InvalidOperationException("Unknown eSettlementLevel: " + level);
            }
            return DecodePercent(percentStr);
        }
        
        /// <summary>
        /// Reads the AU-prefixed sections, and GetLevelScore selects it for mode 2.
        /// </summary>
        public static int GetAuditionScoreLevelPercent(ClientData.eSettlementLevel level)
        {
            string percentStr;
            switch (level)
            {
                case ClientData.eSettlementLevel.S:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_AUSEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.A:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_AUAEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.B:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_AUBEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.C:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_AUCEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.D:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_AUDEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.None:
                case ClientData.eSettlementLevel.Max:
                    throw new System.InvalidOperationException("Unexpected eSettlementLevel: " + level);
                default:
                    throw new System.InvalidOperationException("Unknown eSettlementLevel: " + level);
            }
            return DecodePercent(percentStr);
        }
        
        /// <summary>
        /// Reads the Dynamic sections, and GetLevelScore selects it for mode 3.
        /// </summary>
        public static int GetDynamicScoreLevelPercent(ClientData.eSettlementLevel level)
        {
            string percentStr;
            switch (level)
            {
                case ClientData.eSettlementLevel.S:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_DynamicSEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.A:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_DynamicAEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.B:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_DynamicBEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.C:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_DynamicCEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.D:
                    percentStr = Config_t_settlement_coefficient.Singleton.Config.f_DynamicDEvaluateSection;
                    break;
                case ClientData.eSettlementLevel.None:
                case ClientData.eSettlementLevel.Max:
                    throw new System.InvalidOperationException("Unexpected eSettlementLevel: " + level);
                default:
                    throw new System.InvalidOperationException("Unknown eSettlementLevel: " + level);
            }
            return DecodePercent(percentStr);
        }

        /// <summary>
        /// Only the first integer parsed from the section string is used, and any further values in
        /// it are ignored here.
        /// </summary>
        private static int DecodePercent(string str)
        {
            return GameHelper.ParseIntArray(str)[0];
        }

        public PeakMatchDance(eDanceGameMode danceMode) : base(danceMode)
        {
        }

        public override void Start(DanceParameter param)
        {
            // Every incoming player's team colour is reset to none before base.Start receives the
            // parameter.
            if (param != null && param.DancePlayerDataList != null)
            {
                for (int i = 0; i < param.DancePlayerDataList.Count; i++)
                {
                    param.DancePlayerDataList[i].TeamColor = ERoomTeamColor.ERoomTeamColor_None;
                }
            }
            base.Start(param);
            // This is assigned after base.Start returns, and the subclasses later pass danceType
            // to ShowUIAsync when they open the dance window.
            danceType = eDanceGameType.PeakMatch;
            // ExtraData has to carry the song info content, because the explicit cast throws
            // InvalidCastException for any other type.
            SongInfoContent = (UI_StarlightTheatreSongInfoWidget.Content) param.ExtraData;
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // The method group NotifyEndDancing produces a delegate equal to the one built in
            // RemoveMessenger, which lets RemoveListener find and detach it.
            Messenger<List<DancingResult>>.AddListener(ClientData.ClientRoom.str_NotifyEndDancing, NotifyEndDancing);
        }
        
        private void NotifyEndDancing(List<DancingResult> listResult)
        {
            m_listResult = listResult;
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            Messenger<List<DancingResult>>.RemoveListener(ClientData.ClientRoom.str_NotifyEndDancing, NotifyEndDancing);
        }

        protected override void SendPreparingProgress(float rate, bool autoClose = true)
        {
            // Each progress update shows the loading window at the given rate with true as the
            // second argument, and autoClose is not passed on.
            UIMessageMgr.ShowLoadingWnd(rate, true);
        }

        protected void OnDanceEnd()
        {
            // Each subclass calls this from Update behind its own once-only flag.
            CSingleton<ClientData.ClientRoom>.Singleton.SendMsgWaitToEnd();
        }

        protected override void GoBack()
        {
            // BackToSongWnd is the callback that runs after the world UI has loaded from the
            // dance.
            CSingleton<GameLogic>.Singleton.LoadWorldUIFromDance(true, BackToSongWnd);
        }
        
        private void BackToSongWnd()
        {
            Modules.UI.WorldMapView.OpenBuilding(Modules.UI.WorldMapView.BuildingType.DanceHall);
            // After the dance hall building opens, ui_select_room is shown together with
            // ui_peak_match.
            UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_peak_match, UIFlag.none, false, 1);
        }
    }
}
