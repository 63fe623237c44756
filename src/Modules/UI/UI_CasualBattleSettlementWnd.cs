/*
 * Fills the casual-battle team settlement screen and then offers the reward card flip. ShowInfo
 * writes the score, level sprite and win/lose, and shows the share window and the S-perfect effect
 * only for a winning S result in Common or StarBoss games. It hides every dancer slot, initializes
 * one per settled player, then plays the character animation. Both ShowInfo and the reward message
 * schedule CreateRandomRewardWnd two seconds later, which opens the reward window only when reward
 * data exists and is non-empty.
 */
using UnityEngine;
using ClientData;
using Dance;
using UIAnimation;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 休闲竞技:双人组队结算面板
    /// </summary>
    public class UI_CasualBattleSettlementWnd : UI_SettlementWnd
    {
        [SerializeField]
        private UILabel m_Score;

        #region 生命周期与调用顺序

        /// <summary>
        /// 提供UIID
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_casual_battle_settlement;
        }

        /// <summary>
        /// 允许子类进行本地消息的注册
        /// </summary>
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener(ClientData.ClientCasualBattle.str_CallRewardRes, RewardRes);
        }

        /// <summary>
        /// 允许子类进行本地消息的移除
        /// </summary>
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener(ClientData.ClientCasualBattle.str_CallRewardRes, RewardRes);
        }

        /// <summary>
        /// 展示UI面板信息
        /// </summary>
        protected override void ShowInfo()
        {
            // Without settlement data, nothing is filled and no reward window is scheduled.
            if (m_SettlementInfo == null) return;

            m_Score.text = m_SettlementInfo.myScore.ToString();
            if (m_SettlementInfo.isWin && m_SettlementInfo.selfLv == eSettlementLevel.S)
            {
                if (Common.AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.Common || Common.AppInterface.DanceModule.DanceLogic.Type == eDanceGameType.StarBoss)
                {
                    UI_CommonShareWnd.CreateUI(UIID, null, null, false, null, false, null);

                    ShowSPerfect();
                }
            }

            m_SelfLevelSp.spriteName = m_SettlementInfo.selfLv.ToString();
            m_WinLoseSp.spriteName = m_SettlementInfo.isWin ? "win" : "lose";

            //隐藏双方的舞者，动画播完之后逐一显示
            if (m_DancersArray != null)
            {
                for (int i = 0; i < m_DancersArray.Length; i++)
                {
                    m_DancersArray[i].SetActive(false);
                }
                // Slots are filled in player-list order, so m_DancersArray needs at least as many
                // entries as listPlayer has; the dancers stay hidden at this point.
                for (int i = 0; i < m_SettlementInfo.listPlayer.Count; i++)
                {
                    if (null != m_DancersArray[i])
                    {
                        UI_SettlementCellInfo cellInfo = m_DancersArray[i].GetComponent<UI_SettlementCellInfo>();
                        if (null != cellInfo)
                        {
                            cellInfo.InitInfo(m_SettlementInfo.listPlayer[i], m_SettlementInfo.isCoupleDance);
                        }
                    }
                }
            }

            PlayChaAnim();
            RewardRes();
        }

        void RewardRes()        
        {
            // Invoke finds the method by its name string, so renaming CreateRandomRewardWnd stops
            // this call from reaching it without any compile error. Each call schedules one more
            // run.
            Invoke("CreateRandomRewardWnd", 2f);//显示S的时间2s
        }

        void CreateRandomRewardWnd()
        {
            // If the reward data has not arrived yet, nothing is shown; a later reward message
            // schedules another attempt.
            if (CSingleton<ClientCasualBattle>.Singleton.EndGameReward == null)
            {
                Debug.Log("No info received");
                return;
            }
            // An empty reward list means no flips remain today, which is shown as a tip instead of
            // opening the window.
            if (CSingleton<ClientCasualBattle>.Singleton.EndGameReward.m_Rewards.Count <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您今日的翻牌次数已用完"));
                return;
            }
            UI_Match_RewardWnd.Create();
        }

        #endregion
    }
}
