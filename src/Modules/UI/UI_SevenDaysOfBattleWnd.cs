/*
 * Seven-day battle window. It wires closing, keeps the activity quest list from ClientTask, and on
 * each show sets the background, asks the server for the activity data and draws every task cell
 * from that list. A successful reward-claim reply opens the item reward window and redraws the
 * cells; an error code is shown as a localized message box.
 */
using ClientData;
using Common.Messenger;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SevenDaysOfBattleWnd : UIWndBase, ILittleRedPointable
    {
        [SerializeField]
        private UITextureEx m_TexBg;

        [SerializeField]
        private GameObject btn_Close;

        [SerializeField]
        private UI_SevenDaysTaskCell_new[] cell_TaskList;

        //七日大作战区域
        private List<ClientQuestData> sevenFightQuestList = new List<ClientQuestData>();

        #region 基本部分

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(btn_Close).onClick = OnClickClose;
            // Fetched once at awake; LoadTask and its callers read only this field afterwards.
            sevenFightQuestList = CSingleton<ClientTask>.Singleton.SevenDaysActivityQuestList;
            UnityEngine.Debug.Log(sevenFightQuestList.Count);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_seven_days_of_battle;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_TexBg.SetMainTexture("UI_BG/", "Seven_Days_BG");
            CSingleton<ClientSevenDays>.Singleton.SendGetActivitySevenFight();
            // The cells are drawn from the list as it stands when the window shows, right after
            // the request is sent.
            LoadTask(sevenFightQuestList.Count);
        }

        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIFlag.ui_seven_days_of_battle);
        }

        public override void RegisterMessage()
        {
            Messenger<GameMsg_S2C_ActivitySevenFightRewardRes>.AddListener("SubmitSevenDayFightDateRes", ShowReward);
        }

        public override void RemoveMessage()
        {
            Messenger<GameMsg_S2C_ActivitySevenFightRewardRes>.RemoveListener("SubmitSevenDayFightDateRes", ShowReward);
        }

        #endregion

        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return null;
        }

        /// <summary>
        /// 加载任务
        /// </summary>
        private void LoadTask(int count)
        {
            //七点大作战插入
            for (uint i = 0, len = (uint)cell_TaskList.Length; i < len; i++)
            {
                // Cell i shows the config with ID i + 1, so the first cell uses config 1.
                cell_TaskList[i].SetInfo(Config_t_activity_7day_fight.Singleton.GetConfig(i + 1));
                // Example: with 7 cells and count 3, cells 0–2 are active and cells 3–6 get the
                // grey overlay with the reward shown as unreceived.
                cell_TaskList[i].Show(i < count);
                if (i < count)
                {
                    // Completed makes the cell claimable and shows its red point, Accepted lets a
                    // click open the preview, and HasReward shows the received mark. Both callers
                    // pass the list's own Count.
                    cell_TaskList[i].isClickable = sevenFightQuestList[(int)i].EState == eQuestState.eQuestState_Completed;
                    cell_TaskList[i].isShowPerview = sevenFightQuestList[(int)i].EState == eQuestState.eQuestState_Accepted;
                    cell_TaskList[i].ShowReward(sevenFightQuestList[(int)i].EState == eQuestState.eQuestState_HasReward);
                    cell_TaskList[i].ShowRedPoint(sevenFightQuestList[(int)i].EState == eQuestState.eQuestState_Completed);
                }
                else
                {
                    cell_TaskList[i].ShowReward(false);
                }
            }
        }

        #region 显示奖励

        private void ShowReward(GameMsg_S2C_ActivitySevenFightRewardRes ret)
        {
            UnityEngine.Debug.Log("七点大作战返回码:" + ret.m_nMsgCode);
            if (ret.m_nMsgCode == 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, ret.m_listItems);
                LoadTask(sevenFightQuestList.Count);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(ret.m_nMsgCode.ToString()));
            }
        }

        #endregion
    }
}
