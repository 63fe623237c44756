/*
 * Shows the weekly idol throne. On show it requests champion data from the server. When
 * "GetThroneChampionInfoRes" arrives, a coroutine loads a 3D throne stage, hides the world window
 * it was opened from, fills the title and period labels, and places worship buttons over the
 * stage's chairs. ReadyShow is false from the request until that coroutine finishes. A worship
 * click sends a request through ClientIdol, and the "WorshipChampionRes" reply either shows
 * rewards and refreshes the buttons or shows the error code. Hiding the window restores the world
 * view and destroys the stage controller.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    /// <summary>
    ///  偶像王座界面
    /// </summary>
    public sealed class UI_IdolThroneWnd : UIWndBase
    {
#pragma warning disable 649
        #region 编辑器变量

        [SerializeField]
        GameObject closeBtn;                                        // 关闭按钮

        [SerializeField]
        UILabel groupNameLbl;                                       // 组合名

        [SerializeField]
        UILabel throneTimeLbl;                                      // 周期时间

        [SerializeField]
        UILabel noThroneLbl;                                        // 无冠军提示

        [SerializeField]
        GameObject nodeThrone;                                      // 无冠军提示节点

        [SerializeField]
        UIGrid btnsGrid;                                            // 点赞按钮列表

        [SerializeField]
        IdolThroneBtnsItemCtrl[] throneBtnsArray;                                // 点赞按钮数组
        #endregion

#pragma warning restore 649

        /// <summary>
        /// 扩展信息
        /// </summary>
        private ExtendThroneWnd CurrExtend;

        #region 初始化

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_idol_throne;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;

            Transform CurCurrencyAcchor;
            List<string> deviceStringPaths;
            
            CurCurrencyAcchor = transform.Find("Panel_19/Acchor_TL");
            SafeArea.AddComponent(CurCurrencyAcchor, ESafeArea.Left);

            CurCurrencyAcchor = transform.Find("UI_CommonCurrency/Panel_20/Anchor_TR");
            deviceStringPaths = new List<string> {"CurrencyRoot/Sprite_TopCurrencyBG" };
            SafeArea.AddComponent(CurCurrencyAcchor, ESafeArea.Right, deviceStringPaths);
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger.AddListener("GetThroneChampionInfoRes", GetThroneChampionInfoRes);
            Messenger<GameMsg_S2C_Idol_WorshipRes>.AddListener("WorshipChampionRes", WorshipRoleRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("GetThroneChampionInfoRes", GetThroneChampionInfoRes);
            Messenger<GameMsg_S2C_Idol_WorshipRes>.RemoveListener("WorshipChampionRes", WorshipRoleRes);
        }

        public override void OnShowWnd(UIWndData wndData = null)
        {
            base.OnShowWnd(wndData);

            // The loading bar is set to 50 and then to 100 one second later, regardless of when
            // the server replies.
            UICoroutine.uiCoroutine.StartCoroutine(ShowWaiting());

            if (wndData != null && wndData.ExData != null)
            {
                CurrExtend = (wndData.ExData as ExtendThroneWnd);
            }
            // ReadyShow stays false until InitData has finished building the stage and labels.
            ReadyShow = false;
            ClientIdol.Singleton.SendMsgGetThroneChampionInfo();
            UIMessageMgr.ShowMsgWait(true);
        }

        IEnumerator ShowWaiting()
        {
            UIMessageMgr.ShowLoadingWnd(50, true);
            yield return new WaitForSeconds(1);
            UIMessageMgr.ShowLoadingWnd(100, true);
        }

        /// <summary>
        /// Runs when champion info arrives; the stage is built in a coroutine because it waits for
        /// model loading.
        /// </summary>
        void GetThroneChampionInfoRes()
        {
            UIMessageMgr.ShowMsgWait(false);
            UICoroutine.uiCoroutine.StartCoroutine(InitData());
          
        }


        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Restores the world window that InitData hid, then destroys the throne stage.
            SetPreWndStatus(true);
            Common.AppInterface.GUIModule.DestroyIdolStageCtrl();
        }


        /// <summary>
        /// 设置前置的界面
        /// </summary>
        /// <param name="active"></param>
        void SetPreWndStatus(bool active)
        {
            // Only a window opened from the world map hides or restores anything, and then the
            // world UI root and the world map controller are toggled together.
            if (CurrExtend != null)
            {
                if (CurrExtend.preWnd == UIFlag.ui_world)
                {
                    UIWndBase wnd = UIManager.GetUIWnd(UIFlag.ui_world);
                    if (wnd != null)
                    {
                        wnd.SetActiveByRoot(active);
                    }
                    Common.AppInterface.GUIModule.WorldMapCtrl.SetActive(active);
                }
            }
        }

        IEnumerator InitData()
        {
            // 清除界面
            SetPreWndStatus(false);

            // 加载模型
            ParamIdolStage paramIdolStage = new ParamIdolStage("OuXiangWangZuo", IdolStageType.IdolThrone);
            Common.AppInterface.GUIModule.IdolStageCtrlStart(paramIdolStage);
            // Waits one frame at a time until the stage reports all models loaded, so chair
            // positions are read only after loading.
            while (!Common.AppInterface.GUIModule.GetIdolStageCtrl().IsLoadAllModelFinished)
            {
                yield return null;
            }

            // 初始化静态数据
            if (ClientIdol.Singleton.throneInfo != null)
            {
                // Status 0 and status 2 show the no-champion node with a placeholder title, each
                // with its own tip text, while status 1 shows the champion group's name. Any other
                // value leaves the title empty and the node hidden.
                nodeThrone.SetActive(false);

                string titleStr = "";
                if (ClientIdol.Singleton.throneInfo.m_Status == 0)
                {
                    titleStr = string.Format(Localization.Get("IdolThroneTitle"), "???");
                    noThroneLbl.text = Localization.Get("本周未产生冠军组合");
                    nodeThrone.SetActive(true);

                }
                else if (ClientIdol.Singleton.throneInfo.m_Status == 1)
                {
                    titleStr = string.Format(Localization.Get("IdolThroneTitle"), ClientIdol.Singleton.throneInfo.m_groupInfo.groupName);
                }
                else if (ClientIdol.Singleton.throneInfo.m_Status == 2)
                {
                    titleStr = string.Format(Localization.Get("IdolThroneTitle"), "???");
                    noThroneLbl.text = Localization.Get("本周冠军组合已被解散");
                    nodeThrone.SetActive(true);

                }

                groupNameLbl.text = titleStr;

                throneTimeLbl.text = ClientIdol.Singleton.GetCurrWeekSeequallyonRange();

                Camera camera = UICamera.FindCameraForLayer(gameObject.layer).cachedCamera;
                // Chair numbers start at 1, so button i sits over chair i + 1. The chair's screen
                // position is turned into a UI world point, flattened to z 0 and lowered by 0.05
                // so the button sits slightly below the chair.
                for (int i = 0, count = throneBtnsArray.Length; i < count; i++)
                {
                    var screenPos = Common.AppInterface.GUIModule.GetThroneChairScreenPos(i + 1);
                    var worldPos = camera.ScreenToWorldPoint(screenPos);
                    worldPos.z = 0;
                    worldPos.y -= 0.05f;

                    throneBtnsArray[i].transform.position = worldPos;
                    // Every button is hidden here, and RefreshAllWorshipBtn shows one only for
                    // each entry in the throne button list.
                    throneBtnsArray[i].Hide();
                }

                RefreshAllWorshipBtn();
            }


            ReadyShow = true;
        }


        void RefreshAllWorshipBtn()
        {
            // The throne info list must not be longer than throneBtnsArray; buttons past the
            // list's length stay hidden.
            for (int i = 0, count = ClientIdol.Singleton.throneInfo.m_ListIdolThroneBtnsItem.Count; i < count; i++)
            {
                throneBtnsArray[i].Show(ClientIdol.Singleton.throneInfo.m_ListIdolThroneBtnsItem[i], this);
            }
        }

        public override void OnReadShow()
        {
            base.OnReadShow();
        }

        #endregion

        #region 界面响应操作

        void OnClickCloseBtn(GameObject go)
        {
            Close();
            // Besides closing, reactivates the current room window if there is one.
            UIWndBase wnd = CommonFunJump.Singleton.GetCurrentRoomUIWnd();
            if (wnd != null)
            {
                wnd.SetActiveByRoot(true);
            }
        }

        /// <summary>
        /// 膜拜
        /// </summary>
        /// <param name="roleId"></param>
        public void WorshipRole(uint roleId)
        {
            // Worshipping oneself is refused with a tip, and no request is sent.
            if (roleId == ClientPlayer.Singleton.RoleInfo.RoleID)
            {
                UIMessageMgr.ShowMessageTipsById(Localization.Get("不能自己膜拜自己哦!"));
                return;
            }
            UIMessageMgr.ShowMsgWait(true);
            ClientIdol.Singleton.SendMsgWorshipChampion(roleId);
        }

        void WorshipRoleRes(GameMsg_S2C_Idol_WorshipRes msg)
        {
            // Code 0 shows the reward window and refreshes the buttons; any other code is shown as
            // a tip id. The wait indicator is cleared in both cases.
            if (msg.m_nMsgCode == 0)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, msg.m_RewardLsit);
                RefreshAllWorshipBtn();
            }
            else
            {
                UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
            }
            UIMessageMgr.ShowMsgWait(false);
        }

        #endregion
    }
}
