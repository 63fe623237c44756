/*
 * Keeps the client's view of the dance group war. OnGetDCWInfo copies each server sync into
 * private fields, builds the member contribution ranking and the theme attribute bonuses, then
 * broadcasts refresh events. The stage, countdown and sign-up checks all choose the active war
 * config with GetDCWConfig and compare the server time with the '|'-separated time strings in it.
 * Two rank lists are fetched on demand and cached until ClearData. Request methods send through
 * ClientHandle and, from the response code, either update fields or show a localised message.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Common.Messenger;
using static Common.AppInterface;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    /// <summary>
    /// Reached as ClientDanceCompany.Singleton. PlayerContributeInfo.Contribute reads CurDCScore
    /// through it, so contribution percentages follow the latest sync.
    /// </summary>
    public class ClientDanceCompany : CSingleton<ClientDanceCompany>, IClentDataProcesser
    {
        /// <summary>
        /// Broadcast with no argument at the end of OnGetDCWInfo, once every field has been copied,
        /// so listeners read the new values.
        /// </summary>
        public static string RefreshDCWInfo = "RefreshDCWInfo";

        // 舞团赛通知 - 舞团任务相关, 切记 - 只有更新舞团赛任务的时候才发通知
        public static string RefreshDCWTask = "RefreshDCWTask";

        // 舞团赛通知 - 每日更新舞团赛任务的时候才发通知
        public static string RefreshDCWTask_NewDay = "RefreshDCWTask_NewDay";

        /// <summary>
        /// True when the synced group info carries a nonzero group ID. A successful sign-up
        /// response also sets it, before the follow-up sync arrives.
        /// </summary>
        bool isSignUp;
        uint dcwID;
        uint performNumber; //本日剩余演出次数
        uint performNumberId; //演出次数物品ID
        uint atmosphere; //当前氛围值
        uint atmosphereID; //氛围值物品ID
        uint curDCRank; //当前舞团排名
        uint curDCScore; //本舞团当前总分
        uint disPreviousRankingDCScore; //距离上一名总分差距
        uint disPreviousRankingPlayerScore; //距离上一名个人总分差距
        /// <summary>
        /// Computed locally in OnGetDCWInfo rather than sent by the server. It keeps its earlier
        /// value when the local player is first in the ranking or not listed.
        /// </summary>
        uint disPreviousRankingPCScore; //距离上一名贡献值差距
        uint curPersonalScore; //个人当前总分
        uint curPersonalScoreRank; //个人总分排名
        uint curPersonalReward; //个人已领取当前最高积分奖励Id
        /// <summary>
        /// Rebuilt on every sync from the theme config. GetAllGorgeous_Bonus reads it, so it is
        /// null until the first OnGetDCWInfo has run.
        /// </summary>
        Dictionary<int, int> attBouns; //本周主题属性-Key属性类型，Value属性数值
        /// <summary>
        /// Set from the theme row of the active war config on each sync.
        /// </summary>
        public string ThemeName;
        public bool IsSignUp => isSignUp;
        public uint DCWID => dcwID;
        public uint PerformNumber => performNumber;
        public uint Atmosphere => atmosphere;
        public uint CurDCRank => curDCRank;
        public uint CurDCScore => curDCScore;
        public uint DisPreviousRankingDCScore => disPreviousRankingDCScore;
        public uint DisPreviousRankingPlayerScore => disPreviousRankingPlayerScore;
        public uint DisPreviousRankingPCScore => disPreviousRankingPCScore;
        public uint CurPersonalScore => curPersonalScore;
        public uint CurPersonalScoreRank => curPersonalScoreRank;
        public uint CurPersonalReward => curPersonalReward;
        public Dictionary<int, int> AttBouns => attBouns;
        /// <summary>
        /// Rebuilt on each sync. It holds only roles that are still members of the current group,
        /// ordered highest score first.
        /// </summary>
        List<PlayerContributeInfo> playerContributeRanklist; //舞团成员贡献排行榜

        //是否可以补充演出次数
        public bool CanSupplementPerformNumber()
        {
            int i;

            // Any perform quest that is accepted or completed counts. An empty quest list gives
            // false.
            List<ClientQuestData> questList = ClientTask.Singleton.DanceCompanyWarDayQuest_Perform;
            for (i = 0; i < questList.Count; i++)
            {
                if (questList[i].EState == eQuestState.eQuestState_Completed || questList[i].EState == eQuestState.eQuestState_Accepted)
                    return true;
            }

            return false;
        }

        //是否可以进入舞团战房间
        public bool CanEnterDCWRoom()
        {
            //比赛时间内
            if (GetCurDCWStageType() != DCWStageType.EDanceGroupFightState_Match)
            {
                // The checks run in a fixed order and only the first failing one shows its tip:
                // match stage, group membership, sign-up, then remaining performances.
                UIMessageMgr.ShowMessageTips(Localization.Get("不在比赛时间内"));
                return false;
            }

            //已加入舞团
            if (!ClientDanceRegiment.Singleton.IsJoinDanceGroup)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您尚未加入舞团"));
                return false;
            }

            //舞团已报名
            if (!IsSignUp)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您所在舞团尚未报名舞团战"));
                return false;
            }

            //剩余演出次数
            if (PerformNumber <= 0)
            {
                // performNumber is unsigned, so the test above only matches zero. The tip then
                // depends on whether a perform quest can still add tries.
                if (CanSupplementPerformNumber())
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("本日演出次数已用尽，可完成舞团战演出任务补充次数哦"));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("本日演出次数已用尽，明天再来吧"));
                }
                return false;
            }

            return true;
        }

        //距离下一阶段个人积分
        public int DisNextStageScore()
        {
            // Walks the reward table in stored order and returns the gap to the first score above
            // the current one. With scores 100, 300 and 600 and 250 points it returns 50; at or
            // above every score it returns -1.
            Item_t_dancecompany_war_reward[] array = Config_t_dancecompany_war_reward.Singleton.Array;
            for (int i = 0, length = array.Length; i < length; i++)
            {
                if (curPersonalScore < array[i].f_Score)
                {
                    return (int)(array[i].f_Score - curPersonalScore);
                }
            }
            return -1;
        }

        //氛围值百分比
        public int AtmospherePercentage()
        {
            // Only the first constant row is used. The ratio is truncated to an int, so 450
            // atmosphere against a maximum of 1000 gives 45.
            Item_t_dancecompany_war_constant temp = Config_t_dancecompany_war_constant.Singleton.Array[0];
            int atmospherePercentage = (int)(Atmosphere / (float)temp.f_AtmValueMax * 100);

            return atmospherePercentage;
        }

        //氛围值增加贡献度
        public int BonusByAtmosphere()
        {
            int atmospherePercentage = AtmospherePercentage();
            Item_t_dancecompany_war_constant temp = Config_t_dancecompany_war_constant.Singleton.Array[0];
            // Thresholds and bonuses are parallel '|' lists, read from the highest index down so
            // the last threshold reached wins. With stages 0|30|60|90, buffs 0|5|10|20 and 45
            // percent, the scan passes 90 and 60, then matches 30 and returns 5.
            string[] atmosphereStage = temp.f_AtmValueStage.Split('|');
            string[] atmosphereAddition = temp.f_AtmValueBuff.Split('|');

            for (int i = atmosphereStage.Length - 1; i >= 0; i--)
            {
                if (atmospherePercentage >= int.Parse(atmosphereStage[i]))
                {
                    // A reached threshold that has no bonus at the same index ends the search with
                    // 0, without trying lower thresholds.
                    if (i >= atmosphereAddition.Length)
                        break;
                    return int.Parse(atmosphereAddition[i]);
                }
            }
            return 0;
        }

        public void RegisterMessage()
        {
            // OnGetDCWInfo fills most war fields and is registered here as the handler for the
            // sync message.
            ClientHandle.RegMsgDanceGroupFightGetInfo(OnGetDCWInfo);
        }

        public void RemoveMessage()
        {
            // Undoes RegisterMessage by registering null in place of OnGetDCWInfo.
            ClientHandle.RegMsgDanceGroupFightGetInfo(null);
        }

        public void ClearData()
        {
            // Nulling the two rank caches makes the next GetDCRanklist or GetPlayerRanklist call
            // ask the server again. The copied war fields keep their values.
            dcRanklistInfo = null;
            playerRanklist = null;
            DCWInfo = null;
        }

        public void Update()
        {
        }

        public List<PlayerContributeInfo> PlayerContributeRanklist => playerContributeRanklist;
        GameMsg_S2C_DanceGroupFight_SyncInfo DCWInfo;
        List<DCWRank_DanceGroupListInfo> dcRanklistInfo; //舞团贡献排行榜
        List<CRankRowInfo> playerRanklist; //成员贡献排行榜

        /// <summary>
        /// Sends an empty request. The answer arrives through OnGetDCWInfo, as registered in
        /// RegisterMessage.
        /// </summary>
        public void GetDCWInfo()
        {
            GameMsg_C2S_DanceGroupFight_GetInfo msg = new GameMsg_C2S_DanceGroupFight_GetInfo();
            ClientHandle.SendMsgDanceGroupFightGetInfo(msg);
        }

        void OnGetDCWInfo(GameMsg_S2C_DanceGroupFight_SyncInfo res)
        {
            // The whole message is kept. Its three parts below supply the war ID, the group fields
            // and the role fields.
            DCWInfo = res;
            DanceGroupFightInfo DCWFightInfo = DCWInfo.m_fightInfo;              //DCWID
            DanceGroupFightGroupInfo DCWGroupInfo = DCWInfo.m_fightGroupInfo;   //舞团积分、报名与否、当前氛围值
            DanceGroupFightRole DCWPlayerInfo = DCWInfo.m_fightRoleInfo;        //演出次数、个人积分、已领取最高奖励

            dcwID = DCWFightInfo.m_nFightID;
            curDCRank = DCWInfo.m_nGroupRank;
            curDCScore = DCWGroupInfo.m_nScore;
            // A group ID of 0 in the group info is read as not signed up.
            isSignUp = (DCWGroupInfo.m_nGroupID == 0) ? false : true;
            performNumber = DCWPlayerInfo.m_nGameNum;
            atmosphere = DCWGroupInfo.m_nAtmosphere;
            disPreviousRankingDCScore = DCWInfo.m_nGroupDiffScore;
            curPersonalScore = DCWPlayerInfo.m_nScore;
            curPersonalReward = DCWPlayerInfo.m_nMaxReward;

            Dictionary<uint, uint> playerScoreList = DCWGroupInfo.m_mapRoleScore;
            DanceGroupInfo DCInfo = ClientDanceRegiment.Singleton.CurrDanceGroupInfo;

            //舞团成员贡献值排行榜
            playerContributeRanklist = new List<PlayerContributeInfo>();
            // Each role-score entry becomes a ranking row only if that role is found in the
            // current group; other entries are dropped. Because this reads CurrDanceGroupInfo,
            // group data must already be synced.
            foreach (KeyValuePair<uint, uint> node in playerScoreList)
            {
                PlayerContributeInfo info = new PlayerContributeInfo();

                info.PlayerID = node.Key;
                info.PlayerScore = node.Value;
                info.DanceGroupMemberInfo = DCInfo.GetMember(info.PlayerID);
                if (info.DanceGroupMemberInfo != null)
                {
                    playerContributeRanklist.Add(info);
                }

            }
            // Orders rows by score, highest first.
            playerContributeRanklist.Sort((PlayerContributeInfo a, PlayerContributeInfo b) =>
            {
                return (int)(b.PlayerScore - a.PlayerScore);
            });
            // Finds the local player and stores the gap to the row above. With scores 900, 700 and
            // 650 and the player third, the gap is 50. When the player is first or absent, the
            // earlier gap is left unchanged.
            for (int i = 0; i < playerContributeRanklist.Count; i++)
            {
                if (playerContributeRanklist[i].PlayerID == ClientPlayer.Singleton.RoleInfo.RoleID)
                {
                    if (i != 0)
                    {
                        disPreviousRankingPCScore = playerContributeRanklist[i - 1].PlayerScore - playerContributeRanklist[i].PlayerScore;
                    }
                    break;
                }
            }

            //当前舞团战配置
            Item_t_dancecompany_war config = GetDCWConfig();

            //当前舞团战主题
            Item_t_dancecompany_war_theme themeConfig = Config_t_dancecompany_war_theme.Singleton.GetConfig(config.f_ThemeId);
            // The theme row is looked up by the theme ID of the config that GetDCWConfig picks for
            // the current server time.
            ThemeName = themeConfig.f_themeName;
            string[] attributes = themeConfig.f_Attribute.Split('|');
            string[] attributesBuff = themeConfig.f_AttributeBuff.Split('|');

            // Attribute types and bonus values are parallel '|' lists paired by index, and extra
            // entries on the longer side are ignored. For example, 3|5 with 10|20|30 gives {3:10,
            // 5:20}. A repeated type throws from Dictionary.Add.
            attBouns = new Dictionary<int, int>();
            for (var i = 0; i < attributes.Length && i < attributesBuff.Length; i++)
            {
                attBouns.Add(int.Parse(attributes[i]), int.Parse(attributesBuff[i]));
            }


            //常量
            Item_t_dancecompany_war_constant constant = Config_t_dancecompany_war_constant.Singleton.Array[0];
            // Item IDs for performances and atmosphere come from the first constant row.
            performNumberId = constant.f_PerformId;
            atmosphereID = constant.f_AtmosphereId;

            //广播
            Messenger.Broadcast(RefreshDCWInfo);
            // Both events fire on every sync, after all fields are set.
            Messenger.Broadcast(RefreshDCWTask_NewDay);
        }

        /// <summary>
        /// Picks the config whose start time (the part of f_StartTime before '|') was the most
        /// recent to pass; before the second config starts, it returns the first. The search relies
        /// on rows being ordered by start. With starts on days 1, 8 and 15 and now on day 10, the
        /// loop at i = 2 returns the second config.
        /// </summary>
        public Item_t_dancecompany_war GetDCWConfig() //获得当前舞团战配置
        {
            Item_t_dancecompany_war[] configs = Config_t_dancecompany_war.Singleton.Array;
            DateTime now = ClientPlayer.Singleton.CurDtServerTime;

            //只有一条配置，返回第一条
            if (configs.Length == 1)
                return configs[0];

            DateTime secondTime = DateTime.Parse(configs[1].f_StartTime.Split('|')[0]);
            if (configs.Length == 2)
            {
                if (now < secondTime)
                    return configs[0];
                return configs[1];
            }


            DateTime finalTime = DateTime.Parse(configs[configs.Length - 1].f_StartTime.Split('|')[0]);
            if (now < secondTime)
                return configs[0];
            // At or after the last start, the last config stays active with no upper bound.
            if (now >= finalTime)
                return configs[configs.Length - 1];
            for (int i = 2; i < configs.Length; i++)
            {
                DateTime thisTime = DateTime.Parse(configs[i].f_StartTime.Split('|')[0]);
                DateTime lastTime = DateTime.Parse(configs[i - 1].f_StartTime.Split('|')[0]);

                if (now < thisTime && now >= lastTime)
                    return configs[i - 1];
            }
            // Reached only when no pair of neighbouring starts brackets the current time.
            return null;
        }

        public DCWStageType GetCurDCWStageType() //获得当前阶段
        {
            DateTime now = ClientPlayer.Singleton.CurDtServerTime;
            Item_t_dancecompany_war config = GetDCWConfig();

            // Inside [s, e] the stage follows three end points in turn: sign-up (second part of
            // f_StartTime), preheat and game. Only the second parts of f_PreTime and f_GameTime
            // are read, so each stage begins where the previous one ends. Outside [s, e] the
            // result is End.
            string[] startTime = config.f_StartTime.Split('|');
            string[] preTime = config.f_PreTime.Split('|');
            string[] gameTime = config.f_GameTime.Split('|');
            DateTime s = DateTime.Parse(startTime[0]);
            DateTime a = DateTime.Parse(startTime[1]);
            DateTime p = DateTime.Parse(preTime[1]);
            DateTime g = DateTime.Parse(gameTime[1]);
            DateTime e = DateTime.Parse(config.f_EndTime);
            // Every bound belongs to the earlier stage: when now equals the preheat end p, the
            // result is Preheat, not Match.
            if (now >= s && now <= e)
            {
                if (now <= a)
                    return DCWStageType.EDanceGroupFightState_Apply;
                else if (now <= p)
                    return DCWStageType.EDanceGroupFightState_Preheat;
                else if (now <= g)
                    return DCWStageType.EDanceGroupFightState_Match;
                else
                    return DCWStageType.EDanceGroupFightState_Settle;
            }
            return DCWStageType.EDanceGroupFightState_End;
        }

        public string GetDownTimeText(DCWStageType dCWStage) //不同阶段按钮的显示文本不同
        {
            if (dCWStage == DCWStageType.EDanceGroupFightState_Apply)
            {
                return Localization.Get("当前为报名阶段\n剩余时间：");
            }
            else if (dCWStage == DCWStageType.EDanceGroupFightState_Preheat)
            {
                return Localization.Get("当前为预热阶段\n剩余时间：");

            }
            else if (dCWStage == DCWStageType.EDanceGroupFightState_Match)
            {
                return Localization.Get("当前为比赛阶段\n剩余时间：");

            }
            else if (dCWStage == DCWStageType.EDanceGroupFightState_Settle)
            {
                return Localization.Get("当前为结算阶段\n剩余时间：");

            }
            else
            {
                // Every stage other than the four active ones, End included, gets the not-open
                // text.
                return Localization.Get("暂未开启");
            }
        }

        /// <summary>
        /// Uses the same end points as GetCurDCWStageType, so passing the current stage gives the
        /// time left in it.
        /// </summary>
        public TimeSpan GetCountDown(DCWStageType dCWStage) //计算不同阶段剩余时间
        {
            DateTime now = ClientPlayer.Singleton.CurDtServerTime;
            Item_t_dancecompany_war config = GetDCWConfig();

            // For End or any other stage, end keeps the default minimum DateTime and the span
            // comes out negative.
            DateTime end = new DateTime();

            if (dCWStage == DCWStageType.EDanceGroupFightState_Apply)
            {
                string[] startTime = config.f_StartTime.Split('|');
                end = DateTime.Parse(startTime[1]);
            }
            else if (dCWStage == DCWStageType.EDanceGroupFightState_Preheat)
            {
                string[] preTime = config.f_PreTime.Split('|');
                end = DateTime.Parse(preTime[1]);
            }
            else if (dCWStage == DCWStageType.EDanceGroupFightState_Match)
            {
                string[] gameTime = config.f_GameTime.Split('|');
                end = DateTime.Parse(gameTime[1]);
            }
            else if (dCWStage == DCWStageType.EDanceGroupFightState_Settle)
            {
                end = DateTime.Parse(config.f_EndTime);
            }

            TimeSpan countDown = end - now;
            return countDown;
        }

        /// <summary>
        /// For each equipped cloth, adds magnificence × (100 + theme bonus) / 100 × coefficient /
        /// 100, then truncates once at the end. Magnificence 200 with a 20 bonus and a coefficient
        /// of 50 adds 120. Clothes without an equip config add nothing.
        /// </summary>
        public int GetAllGorgeous_Bonus() //已装备服装总加成值
        {
            float returnValue = 0.0f;
            int number = Config_t_dancecompany_war_constant.Singleton.Array[0].f_LuxuryCoefficient;
            List<ClientItemData> arr = CSingleton<ClientClothGroups>.Singleton.GetCurrentEquipedCloth();
            for (int i = 0; i < arr.Count; i++)
            {
                Item_t_equip config = Config_t_equip.Singleton.GetConfig(arr[i].ItemID);
                int clothGorgeous = (int)arr[i].ClothStarMagnificence;
                if (config != null)
                {
                    int clothBouns = 0;
                    // Each '|' attribute of the cloth that is also a theme attribute adds its
                    // bonus. attBouns must exist, so a sync must have run first.
                    if (!string.IsNullOrEmpty(config.f_Attribute))
                    {
                        string[] item = config.f_Attribute.Split('|');
                        for (int j = 0; j < item.Length; j++)
                        {
                            //针对配置，只有特定属性才发生作用
                            var f = int.Parse(item[j]);
                            if (attBouns.ContainsKey(f))
                            {
                                clothBouns += attBouns[f];
                            }
                        }
                    }
                    returnValue += (clothGorgeous * (100 + clothBouns) / 100f) * (number / 100f);
                }
            }

            return (int)returnValue;
        }

        public void SendMsgDCWApply(Callback callback = null)
        {
            // Checks run in order: already signed up, sign-up window, leader. Each failure shows a
            // tip and sends nothing.
            if (isSignUp)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("舞团已经报名"));
                return;
            }

            DateTime now = ClientPlayer.Singleton.CurDtServerTime;
            Item_t_dancecompany_war config = GetDCWConfig();
            string[] startTime = config.f_StartTime.Split('|');
            DateTime s = DateTime.Parse(startTime[0]);
            DateTime e = DateTime.Parse(startTime[1]);
            // The sign-up window is inclusive at both ends.
            if (now < s || now > e)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("不在报名时间内"));
                return;
            }

            if (!ClientDanceRegiment.Singleton.IsLeader)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("舞团团长方可为舞团报名哦"));
                return;
            }

            GameMsg_C2S_DanceGroupFight_Apply msg = new GameMsg_C2S_DanceGroupFight_Apply();
            ClientHandle.SendMsgDanceGroupFightApply(msg, (GameMsg_S2C_DanceGroupFight_ApplyRes res) =>
            {
                // Code 0 means success: the flag is set at once, a full sync is requested and the
                // caller's callback runs. Any other code is shown as a localised message keyed by
                // the number.
                if (res.m_nMsgCode == 0)
                {
                    isSignUp = true;
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("报名成功！"));
                    GetDCWInfo();
                    callback?.Invoke();
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
                }
            });
        }

        public void SendMsgSubmitQuest(uint questId)
        {
            ClientTask.Singleton.SendMsgSubmitQuest(questId);
            // The wait indicator is shown here and is not hidden anywhere in this class.
            UIMessageMgr.ShowMsgWait(true);
        }

        //领取个人积分奖励
        public void SendMsgGetPersonalScoreReward()
        {
            // The indicator stays up until GetPersonalScoreRewardRes hides it on either outcome.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DanceGroupFight_PersonalScoreReward msg = new GameMsg_C2S_DanceGroupFight_PersonalScoreReward();
            ClientHandle.SendMsgDanceGroupFightPersonalScoreReward(msg, GetPersonalScoreRewardRes);
        }
        void GetPersonalScoreRewardRes(GameMsg_S2C_DanceGroupFight_PersonalScoreRewardRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            else
            {
                // On success the highest claimed reward ID comes from the response, the reward
                // items are shown in the reward window, and the event lets views refresh.
                curPersonalReward = res.m_nMaxRewardID;
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_society, res.m_listItem);
                Messenger.Broadcast(MessengerEventDef.GetPersonalScoreRewardRes);
            }
        }

        //技能升级
        public void SendMsgUpgradeSkill(byte skillType)
        {
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_DanceGroupFight_UpgradeSkill msg = new GameMsg_C2S_DanceGroupFight_UpgradeSkill();
            msg.m_nType = skillType;
            ClientHandle.SendMsgDanceGroupFightUpgradeSkill(msg, UpgradeSkillRes);
        }
        void UpgradeSkillRes(GameMsg_S2C_DanceGroupFight_UpgradeSkillRes res)
        {
            UIMessageMgr.ShowMsgWait(false);
            if (res.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(res.m_nMsgCode.ToString()));
            }
            else
            {
                // The new skill ID is the next-level config of the skill stored under that type,
                // so the type key must already exist in DanceCompanySkill.
                Item_t_dance_skill config = Config_t_dance_skill.Singleton.GetNextLevelConfig(ClientPlayer.Singleton.RoleInfo.DanceCompanySkill[res.m_nType]);
                ClientPlayer.Singleton.RoleInfo.DanceCompanySkill[res.m_nType] = config.f_SkillID;
                Messenger<byte>.Broadcast(MessengerEventDef.UpgradeSkillRes, res.m_nType);

            }
        }

        //舞团排行榜 - 获取
        public void GetDCRanklist(Common.Messenger.Callback<List<DCWRank_DanceGroupListInfo>> callback = null)
        {
            // The list is fetched once (top 50) and then served from memory until ClearData. The
            // callback runs in both cases, later when a fetch is needed.
            if (dcRanklistInfo == null)
            {
                UIMessageMgr.ShowMsgWait(true);
                GameMsg_C2S_DanceGroupFight_GroupRankList msg = new GameMsg_C2S_DanceGroupFight_GroupRankList();
                msg.m_nCount = 50;
                ClientHandle.SendMsgDanceGroupFightGroupRankList(msg, (GameMsg_S2C_DanceGroupFight_GroupRankListRes res) =>
                {
                    UIMessageMgr.ShowMsgWait(false);
                    dcRanklistInfo = res.listInfo;
                    callback?.Invoke(dcRanklistInfo);
                });
            }
            else
            {
                callback?.Invoke(dcRanklistInfo);
            }
        }

        //舞团成员排行榜 - 获取
        public void GetPlayerRanklist(Common.Messenger.Callback<List<CRankRowInfo>> callback = null)
        {
            // Cached the same way as the group ranking. The response also sets the personal rank
            // and the gap to the player above.
            if (playerRanklist == null)
            {
                UIMessageMgr.ShowMsgWait(true);
                GameMsg_C2S_DanceGroupFight_RoleRankList msg = new GameMsg_C2S_DanceGroupFight_RoleRankList();
                msg.m_nCount = 50;
                ClientHandle.SendMsgDanceGroupFightRoleRankList(msg, (GameMsg_S2C_DanceGroupFight_RoleRankListRes res) =>
                {
                    UIMessageMgr.ShowMsgWait(false);
                    List<CRankRowInfo> arr = res.m_listInfo;
                    playerRanklist = arr;
                    curPersonalScoreRank = res.m_nMyRank;
                    disPreviousRankingPlayerScore = res.m_nLastDiffscore;
                    callback?.Invoke(playerRanklist);
                });
            }
            else
            {
                callback?.Invoke(playerRanklist);
            }
        }
    }

    /// <summary>
    /// One row of the contribution ranking built in OnGetDCWInfo.
    /// </summary>
    public class PlayerContributeInfo
    {
        public uint PlayerID;
        public uint PlayerScore;
        public string Contribute
        {
            get
            {
                // Gives the share of the group total with two decimals: 250 of 1000 gives 25.00. A
                // zero total gives 0.00 instead of dividing.
                if (ClientDanceCompany.Singleton.CurDCScore > 0)
                    return (PlayerScore / (double)ClientDanceCompany.Singleton.CurDCScore * 100).ToString("F2");
                return "0.00";
            }
        }
        /// <summary>
        /// Member entry looked up in the current group. Rows without one are never added to the
        /// ranking.
        /// </summary>
        public DanceGroupMember DanceGroupMemberInfo;
    }
}
