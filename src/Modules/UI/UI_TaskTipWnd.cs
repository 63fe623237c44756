/*
 * Shows a short slide-in tip for a quest, with a claim button and a close button. CreateTaskTipWnd
 * opens it only when no blocking window, scene type, novice guide or new-guide state applies.
 * OnShowWnd then reads the quest from the window data and plays the tween. A button click, or
 * about four seconds without one, reverses the tween and closes the window a second later.
 * Claiming sends a submit request, and the SubmitQuestRes listener shows the rewards or an error
 * for the matching quest.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 任务提示结果界面
    /// </summary>
    public class UI_TaskTipWnd : UIWndBase
    {
        //内容
        [SerializeField]
        private UILabel m_Label_Task;
        //领取按钮
        [SerializeField]
        private GameObject m_Btn_Sure;
        //关闭按钮
        [SerializeField]
        private GameObject m_Btn_Close;
        // tween
        [SerializeField]
        private TweenPosition t;
        // 图标
        [SerializeField]
        private UISprite m_Sprite_Task;
        private ClientQuestData data;
        private bool isClick;
        private float timer;

        /// <summary>
        /// Each check returns without opening the window. A room whose scene config has type 2 also
        /// blocks it.
        /// </summary>
        public static void CreateTaskTipWnd(ClientQuestData data)
        {
            //部分界面下不显示
            if (UIManager.IsUIShowing(UIFlag.ui_tasktipwnd) || UIManager.IsUIShowing(UIFlag.ui_task))
            {
                return;
            }
            if (CSingleton<ClientRoom>.Singleton.CurrRoomInfo != null && CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId != 0)
            {
                int sceneid = CSingleton<ClientRoom>.Singleton.CurrRoomInfo.roomSceneId;
                var sceneCfg = Config_t_scene.Singleton.GetConfig((uint)sceneid);
                if (sceneCfg.f_SceneType == 2u)
                {

                    return;
                }
            }

            if (UIManager.IsUIShowing(UIFlag.ui_dance))
            {
                return;
            }
            if (NoviceGuide.IsRunning)
            {
                return;
            }
            if (CSingleton<ClientRoom>.Singleton.IsNewGuid)
            {
                return;
            }
            // The quest is passed as the extra data that OnShowWnd reads back.
            UIManager.ShowUISync(UIFlag.common, UIFlag.ui_tasktipwnd, UIFlag.none, false, data, UIFlag.none);
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Sure).onClick = OnClickSure;
            UIEventListener.Get(m_Btn_Close).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Without extra data the data field keeps its earlier value.
            if (wndData != null && wndData.ExData != null)
            {
                data = (ClientQuestData)wndData.ExData;
            }
            ShowMessage();
            //播放动画
            t.PlayForward();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_SubmitQuestRes>.AddListener("SubmitQuestRes", OnGetRewardRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_SubmitQuestRes>.RemoveListener("SubmitQuestRes", OnGetRewardRes);
        }
        /// <summary>
        /// Auto-dismiss uses the same close path as the buttons. Setting isClick stops it from
        /// repeating every frame and also stops it after a button click.
        /// </summary>
        void Update()
        {
            timer += Time.deltaTime;
            if (!isClick && timer >= 4)
            {

               isClick = true;
                //反转动画
                t.PlayReverse();
                Invoke("Close", 1f);
            }
        }
        //显示内容
        private void ShowMessage()
        {
            if (data != null)
            {
                m_Label_Task.text = data.ConfigData.f_TaskName;
                m_Sprite_Task.spriteName = data.ConfigData.f_TaskIcon.ToString();
            }
        }
        
        /// <summary>
        /// Close is delayed one second so the reversed tween can play. The submit is sent at once,
        /// and the wait indicator stays up until OnGetRewardRes clears it.
        /// </summary>
        private void OnClickSure(GameObject go)
        {
            isClick = true;
            //反转动画
            t.PlayReverse();
            Invoke("Close", 1f);
            if (data != null)
            {
                CSingleton<ClientTask>.Singleton.SendMsgSubmitQuest(data.QuestID);
                UIMessageMgr.ShowMsgWait(true, "");
            }
            
        }

        private void OnClickClose(GameObject go)
        {
            isClick = true;
            //反转动画
            t.PlayReverse();
            Invoke("Close", 1f);
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// The wait indicator is cleared for every response, but only a response for this window's
        /// quest changes the UI. Code 0 shows the rewards for the player's sex; any other code is
        /// shown as a localized message keyed by the code number.
        /// </summary>
        private void OnGetRewardRes(GameMsg_S2C_SubmitQuestRes msg)
        {
            UIMessageMgr.ShowMsgWait(false, "");
            if (data.QuestID == msg.m_nQuestID)
            {
                if (msg.m_nMsgCode == 0)
                {
                    Item_t_quest configData = Config_t_quest.Singleton.GetConfig(msg.m_nQuestID);
                    var rewarditems = GameHelper.ParseRewardItems(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? configData.f_MaleReward : configData.f_FemaleReward);
                    UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.none, rewarditems, UIFlag.none);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
                }
            }

        }
        /// <summary>
        /// The flag by which UIManager identifies this window; it is the same flag used in
        /// CreateTaskTipWnd.
        /// </summary>
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_tasktipwnd;
        }
    }
}
