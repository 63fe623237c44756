/*
 * Drives the waiting step of a firework team match. StartState subscribes to team updates from the
 * shared ClientDreamIsLand object, shows the matching panel and renders the cached team. Each
 * update goes through TeamInfo, which for the team owner arms a start button once two members are
 * present and the configured wait has passed. A server result flag or a third member moves on
 * through TurnToNext. ResetState undoes StartState: it removes the subscription, stops both
 * repeating timers and clears the shared team data.
 */
using System;
using UnityEngine;
using Common;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class FireworkWaiting : IFireworkBase
    {
        [SerializeField]
        GameObject m_FireMatching = null;//匹配界面
        [SerializeField]
        GameObject btn_QuitTeam;//退出队伍
        [SerializeField]
        GameObject btn_InviteOthers;//邀请其他玩家
        [SerializeField]
        GameObject btn_InviteGray;//邀请其他玩家-灰
        [SerializeField]
        GameObject btn_StartFirework;//开始打上
        [SerializeField]
        GameObject lab_Tip;//等待队友中...只要是为了扩大倒计时以防烧开始
        [SerializeField]
        UILabel lab_Timer = null;

        bool isClose = true;
        uint m_currentMatchNum = 0;//当前匹配队员数量
        int m_InviteTimmer = 0;
        DateTime buildTime;
        bool canCheck = false;

        void Awake()
        {
            UIEventListener.Get(btn_QuitTeam).onClick = OnClickQuit;
            UIEventListener.Get(btn_InviteOthers).onClick = OnClickInvite;
            UIEventListener.Get(btn_StartFirework).onClick = OnClickStart;
        }

        public override void StartState(EDreamIslandInviteType type)
        {
            // isClose guards the start, so starting again while already running does not add a
            // second team subscription.
            if (!isClose)
                return;
            CSingleton<ClientDreamIsLand>.Singleton.NotifyFireWorkTeam += NotifyTeam;
            base.StartState(type);
            isClose = false;
            SetStep(this);
            m_FireMatching.SetActive(true);
            btn_StartFirework.SetActive(false);
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkMatching?.Invoke();
            TeamInfo(CSingleton<ClientDreamIsLand>.Singleton.Firework, false);
        }

        public override void ResetState()
        {
            btn_StartFirework.SetActive(false);
            m_FireMatching.SetActive(false);
            m_InviteTimmer = 0;
            m_currentMatchNum = 0;
            ShowlableBright(true);
            if (IsInvoking("CountDownInviting"))
                CancelInvoke("CountDownInviting");
            if (IsInvoking("CountDownStart"))
                CancelInvoke("CountDownStart");
            CSingleton<ClientDreamIsLand>.Singleton.NotifyFireWorkTeam -= NotifyTeam;
            isClose = true;
            CSingleton<ClientDreamIsLand>.Singleton.TeamResult = false;
            CSingleton<ClientDreamIsLand>.Singleton.Firework = null;
        }

        //退出队伍
        void OnClickQuit(GameObject btn)
        {
            // The match message is sent only from the dialog's confirm callback, with true and the
            // current invite type.
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("确认取消匹配吗？"), () =>
            {
                CSingleton<ClientDreamIsLand>.Singleton.SendFireworkMatch(true, m_selectInviteType);
            });
        }

        //邀请
        void OnClickInvite(GameObject btn)
        {
            ShowlableBright(false);
            // Inviting has a 30-second cooldown: the bright button is swapped for the grey one and
            // the timer label is shown.
            m_InviteTimmer = 30;
            CSingleton<ClientDreamIsLand>.Singleton.SendMsgDreamIslandInvitePlayer(m_selectInviteType);
            // This check stops a second click during the cooldown from starting a second repeating
            // timer.
            if (!IsInvoking("CountDownInviting"))
            {
                InvokeRepeating("CountDownInviting", 0f, 1f);
            }
        }

        //开始点击
        void OnClickStart(GameObject btn)
        {
            // Starting needs at least two members. The pending start countdown is cancelled
            // because the step is being left.
            if (m_currentMatchNum < 2)
                return;
            TurnToNext();
            if (IsInvoking("CountDownStart"))
            {
                CancelInvoke("CountDownStart");
            }
        }

        //更新队伍
        void NotifyTeam(GameMsg_S2C_DreamIsland_NotifyFireWorkTeam res)
        {
            if (res.m_fireWork == null)
                return;
            TeamInfo(res.m_fireWork, res.m_bResult);
        }

        void TeamInfo(DreamIslandLuckyFireWork Firework, bool result)
        {
            if (Firework == null)
            {
                return;
            }
            DateTime serverBuildTime = CommonFunc.ConvertIntDateTime(Firework.m_nBuildTime);
            // The start button unlocks at the server build time plus the wait time from the first
            // config row, e.g. build time T with a wait of 60 gives T + 60 s.
            buildTime = serverBuildTime.AddSeconds(Config_t_partyisland_firework.Singleton.Array[0].f_WaitTime);
            // Team size is the number of role-score entries.
            m_currentMatchNum = (uint)Firework.m_mapRoleScore.Count;
            // Only the owner runs the start-button logic; other members wait for the next step.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID == Firework.m_nOwnerID)
            {
                CheckTeammateCount();
            }
            // A true result or a full team of three moves straight to the next step, whoever the
            // owner is.
            if (result || m_currentMatchNum == 3)
                TurnToNext();
        }

        void CheckTeammateCount()
        {
            // CountDownStart reads canCheck on each tick and stops itself when it is false.
            canCheck = m_currentMatchNum < 3;
            // Exactly two members start a once-per-second check after 1 s. One or three members
            // hide the start button and stop any running check.
            if (m_currentMatchNum == 2)
            {
                InvokeRepeating("CountDownStart", 1f, 1f);
                return;
            }
            btn_StartFirework.SetActive(false);
            if (IsInvoking("CountDownStart"))
                CancelInvoke("CountDownStart");
        }

        void ShowlableBright(bool isBright)
        {
            btn_InviteOthers.gameObject.SetActive(isBright);
            btn_InviteGray.gameObject.SetActive(!isBright);
            lab_Timer.gameObject.SetActive(!isBright);
        }

        void CountDownInviting()
        {
            // The first tick runs at once and shows 30. The counter then falls each second, so the
            // label shows 30 down to 1 before the invite button comes back.
            lab_Timer.text = string.Format(Localization.Get("下次邀请：{0}s"), m_InviteTimmer);
            m_InviteTimmer--;
            if (m_InviteTimmer <= 0)
            {
                CancelInvoke("CountDownInviting");
                ShowlableBright(true);
            }
        }

        void CountDownStart()
        {
            if (canCheck == false)
            {
                CancelInvoke("CountDownStart");
                return;
            }
            // Once server time reaches buildTime the check stops and the owner sees the start
            // button.
            if ((buildTime - CSingleton<ClientPlayer>.Singleton.CurDtServerTime).TotalSeconds <= 0)
            {
                CancelInvoke("CountDownStart");
                btn_StartFirework.SetActive(true);
            }
        }

        void TurnToNext()
        {
            // isClose is set so StartState can run again, and the shared team result flag is
            // cleared.
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkNext?.Invoke();
            isClose = true;
            CSingleton<ClientDreamIsLand>.Singleton.TeamResult = false;
        }
    }
}
