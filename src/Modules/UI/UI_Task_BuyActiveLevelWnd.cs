/*
 * Lets the player pick how many activity levels to buy, using a stepped slider or held plus and
 * minus buttons, and then sends the purchase. Opening the window records the current level and the
 * maximum level that can be bought, and sizes the slider so that each step is one level. Every
 * slider change recomputes the amount, the price, the target level and the rewards unlocked
 * between the current and target level. The reward list feeds a wrap-content helper whose row
 * cells are prepared at start and filled by index range. A buy click sends the amount, and the
 * registered response message shows a success tip and closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_Task_BuyActiveLevelWnd : UI_PopupWnd
    {
        [SerializeField] private UITextureEx m_Bg;
        [SerializeField] private UISlider m_Slider;
        [SerializeField] private UILabel m_Slider_Count;
        [SerializeField] private UILabel m_TotalPrice;

        [SerializeField] private UILabel m_AimActiveLevel;

        [SerializeField] private GameObject btn_Minus;
        [SerializeField] private GameObject btn_Plus;

        [SerializeField] private UIWrapContentHelper m_WrapContentHelp;

        [SerializeField] private GameObject m_Row;

        [SerializeField] private GameObject m_BuyActivePoint;

        /// <summary>
        /// Row components collected once from the cells prepared from m_Row, looked up by the
        /// helper's wrapIndex in OnInitializeItem.
        /// </summary>
        private List<UI_Cell_Task_RewardItem_Row> rowList = new List<UI_Cell_Task_RewardItem_Row>();
        /// <summary>
        /// Rewards for the levels the slider currently covers; rebuilt on every slider change and
        /// shared with each row along with an index range.
        /// </summary>
        private List<RewardItemElem> rewardList = new List<RewardItemElem>();

        /// <summary>
        /// Iterators for the hold-to-repeat loops; a fresh one is made on every press and every
        /// release.
        /// </summary>
        private IEnumerator startPlus;
        private IEnumerator startMinus;

        private ClientData.Sex_Type playerGender;

        /// <summary>
        /// True while the button is held; each repeat loop runs only while its flag is true, so
        /// clearing it on release ends the loop after its current wait.
        /// </summary>
        private bool isPressPlus;
        private bool isPressMinus;

        /// <summary>
        /// Monthly activity ID captured on show; config rows with another f_ActivityNum are ignored
        /// when rewards are listed.
        /// </summary>
        uint activityNum;
        uint maxActiveLevelCanBuy;
        /// <summary>
        /// Level captured on show; listed rewards start from the stage just above it.
        /// </summary>
        private uint currentActiveLevel;

        /// <summary>
        /// currentActiveLevel + buyActiveAmount, the inclusive upper stage of the rewards shown.
        /// </summary>
        private uint aimActiveLevel;

        //The number of Active Level to be bought
        private uint buyActiveAmount;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_task_buyactivelevelwnd;
        }

        public override void InitWndOnAwake()
        {
            //必须要调用！
            base.InitWndOnAwake();

            UIEventListener.Get(m_BuyActivePoint).onClick = OnClickBuyActivePoint;
        }


        public override void RegisterMessage()
        {
            base.RegisterMessage();
            // OnBuyActivePointRes handles m_BuyActivenessRes; RemoveMessage drops the same
            // listener.
            Messenger.AddListener("m_BuyActivenessRes",OnBuyActivePointRes);
        }


        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger.RemoveListener("m_BuyActivenessRes",OnBuyActivePointRes);
        }


        public override void OnShowWnd(UIWndData wndData)
        {
            //必须要调用！
            base.OnShowWnd(wndData);


            playerGender = ClientData.ClientPlayer.Singleton.RoleInfo.RoleSex;

            // Reading .Value requires a monthly activity ID to be present; the ID filters the
            // reward rows below.
            activityNum = ClientData.ClientTask.Singleton.GetMonthlyTaskActivityID().Value;
            currentActiveLevel = (uint)ClientData.ClientTask.Singleton.activeLevel;

            maxActiveLevelCanBuy = (uint)ClientData.ClientTask.Singleton.GetMaxActiveLevelCanBuy();
            // With only one level left to buy there is a single choice, so dragging the slider is
            // disabled.
            if (currentActiveLevel == maxActiveLevelCanBuy - 1)
            {
                m_Slider.GetComponent<BoxCollider>().enabled = false;
            }

            // 按下和长按时的处理
            UIEventListener.Get(btn_Minus).onPress = OnPressMinus;
            UIEventListener.Get(btn_Plus).onPress = OnPressPlus;

            // The slider gets max − current + 1 steps so that each step is one level: current 3
            // and max 8 give 6 steps at 0, 0.2 … 1, and the start value 0.2 selects one level.
            EventDelegate.Add(m_Slider.onChange, OnChangeSlider);

            // 表示可以升级的最多次数，就是分为了多少段
            m_Slider.numberOfSteps = (int)(maxActiveLevelCanBuy - currentActiveLevel) + 1;

            // 对slider进行赋值，默认值需要进行一次初始化
            m_Slider.value = 1f / (m_Slider.numberOfSteps - 1);


            // Row cells call back here to receive their slice of rewardList.
            m_WrapContentHelp.onInitItem = OnInitializeItem;
        }

        /// <summary>
        /// 长按按下的方向为±
        /// </summary>
        /// <param name="go"></param>
        /// <param name="isPress"></param>
        private void OnPressMinus(GameObject go, bool isPress)
        {
            isPressMinus = isPress;

            // A new iterator is made on every call; on release the running loop stops because
            // isPressMinus is now false.
            startMinus = Minus();

            if (isPressMinus)
            {
                StartCoroutine(startMinus);
            }
            else
            {
                StopCoroutine(startMinus);
            }
        }

        private void OnPressPlus(GameObject go, bool isPress)
        {
            isPressPlus = isPress;

            startPlus = Plus();

            if (isPressPlus)
            {
                StartCoroutine(startPlus);
            }
            else
            {
                StopCoroutine(startPlus);
            }
        }

        /// <summary>
        /// Moves the slider up one step per tick while plus is held, and the ticks speed up. Seven
        /// ticks 0.3 s apart bring timer to 2.1 s, after which the gap is 0.2 s. Past 2.8, 3.5, 4
        /// and 4.5 s the gap drops to 0.1, 0.05, 0.02 and 0.001 s, because the later checks
        /// override the earlier ones.
        /// </summary>
        IEnumerator Plus()
        {
            float timer = 0f;
            float gap = 0.3f;
            while (isPressPlus)
            {
                yield return new WaitForSeconds(gap);

                timer += gap;

                if (timer > 2f)
                {
                    gap = 0.2f;
                }

                if (timer > 2.8)
                {
                    gap = 0.1f;
                }

                if (timer > 3.5)
                {
                    gap = 0.05f;
                }

                if (timer > 4f)
                {
                    gap = 0.02f;
                }

                if (timer > 4.5)
                {
                    gap = 0.001f;
                }
                
                // 变化度为1每次

                if (m_Slider.value == 0f)
                {
                    m_Slider.value = 1;
                }
                else
                {
                    // Converts value to a step count, adds one and converts back, e.g. 0.4 with 5
                    // levels becomes (2+1)/5 = 0.6.
                    m_Slider.value = (m_Slider.value * (m_Slider.numberOfSteps - 1) + 1) / (m_Slider.numberOfSteps - 1);
                }
            }

            isPressPlus = false;
        }

        /// <summary>
        /// Counterpart of Plus that steps down one level per tick on the same accelerating
        /// schedule; at 0 the value stays 0.
        /// </summary>
        IEnumerator Minus()
        {
            float timer = 0f;
            float gap = 0.3f;
            while (isPressMinus)
            {
                yield return new WaitForSeconds(gap);

                timer += gap;


                if (timer > 2f)
                {
                    gap = 0.2f;
                }

                if (timer > 2.8)
                {
                    gap = 0.1f;
                }

                if (timer > 3.5)
                {
                    gap = 0.05f;
                }

                if (timer > 4f)
                {
                    gap = 0.02f;
                }

                if (timer > 4.5)
                {
                    gap = 0.001f;
                }
                
                // 变化度为1每次

                if (m_Slider.value == 0)
                {
                    m_Slider.value = 0;
                }
                else
                {
                    // Converts to a step count, subtracts one and converts back, e.g. 0.6 with 5
                    // levels becomes (3−1)/5 = 0.4.
                    m_Slider.value = (m_Slider.value * (m_Slider.numberOfSteps - 1) - 1) / (m_Slider.numberOfSteps - 1);
                }
            }

            isPressMinus = false;
        }

        /// <summary>
        /// Rebuilds the amount, price, target level and reward list from the slider value whenever
        /// it changes, whether by drag, button or code.
        /// </summary>
        private void OnChangeSlider()
        {
            // Cleared first so that rewards from the previous position don't pile up.
            rewardList.Clear();

            // Position 0 would mean buying nothing, so it is pushed up one step; the smallest
            // purchase is one level.
            if (m_Slider.value == 0)
            {
                m_Slider.value = 1f / (m_Slider.numberOfSteps - 1);
            }

            if (m_Slider.value == 0)
            {
                buyActiveAmount = 1;
            }
            else
            {
                // value*levels gives the level count, e.g. 0.6 with 5 levels is 3; rounding
                // absorbs float error near a whole number.
                buyActiveAmount = (uint)Mathf.RoundToInt(m_Slider.value * (m_Slider.numberOfSteps - 1));
            }


            m_Slider_Count.text = string.Format(Localization.Get("[3C7ACF]购买[-][F55A8E] {0}活跃度[-]"), buyActiveAmount)
                .ToString();

            // The price grows linearly: 3 levels at a unit price of 50 show 150.
            m_TotalPrice.text = (buyActiveAmount * ClientData.ClientTask.Singleton.GetEachActiveLevelPrice()).ToString();


            // Current level 3 plus 2 bought gives 5, so reward stages 4 and 5 are listed.
            aimActiveLevel = currentActiveLevel + buyActiveAmount;

            m_AimActiveLevel.text = string.Format(
                Localization.Get("[3C7ACF]升至[-][F55A8E]{0}活跃度, [-][3C7ACF]即可解锁以下奖励[-]"),
                aimActiveLevel.ToString()).ToString();

            IEnumerable<string> maleRewardItemListStr;

            // Selects stages strictly above the current level, up to and including the target, for
            // this month's activity; gender picks the M or WM column. The query reads the fields
            // when ToList enumerates it below, so it uses this call's aimActiveLevel.
            if (playerGender == ClientData.Sex_Type.MALE)
            {
                maleRewardItemListStr =
                    from s in Config_t_quest_monthly.Singleton.Array
                    where s.f_ActivityStage > currentActiveLevel && s.f_ActivityStage <= aimActiveLevel &&
                          s.f_ActivityNum == activityNum
                    select s.f_RewardM;
            }
            else
            {
                maleRewardItemListStr =
                    from s in Config_t_quest_monthly.Singleton.Array
                    where s.f_ActivityStage > currentActiveLevel && s.f_ActivityStage <= aimActiveLevel &&
                          s.f_ActivityNum == activityNum
                    select s.f_RewardWM;
                
                foreach (var VARIABLE in maleRewardItemListStr.ToList())
                {
                    Debug.Log(VARIABLE);
                }
            }


            foreach (var rewardStr in maleRewardItemListStr.ToList())
            {
                // Rows with an empty reward string add nothing.
                if (rewardStr != "")
                {
                    RewardItemElem reward = new RewardItemElem(rewardStr);
                    rewardList.Add(reward);
                }
            }


            //判断是否有黄金奖励
            if (ClientData.ClientTask.Singleton.isGoldenRewardActive())
            {
                // Golden rewards for the same stage range are appended only when the golden track
                // is active, with the same gender choice.
                IEnumerable<string> maleGoldenItemListStr;
                if (playerGender == ClientData.Sex_Type.MALE)
                {
                    maleGoldenItemListStr =
                        from s in Config_t_quest_monthly.Singleton.Array
                        where s.f_ActivityStage > currentActiveLevel && s.f_ActivityStage <= aimActiveLevel &&
                              s.f_ActivityNum == activityNum
                        select s.f_GoldRewardM;
                }
                else
                {
                    maleGoldenItemListStr =
                        from s in Config_t_quest_monthly.Singleton.Array
                        where s.f_ActivityStage > currentActiveLevel && s.f_ActivityStage <= aimActiveLevel &&
                              s.f_ActivityNum == activityNum
                        select s.f_GoldRewardWM;
                }

                foreach (var rewardStr in maleGoldenItemListStr.ToList())
                {
                    if (rewardStr != "")
                    {
                        RewardItemElem reward = new RewardItemElem(rewardStr);
                        rewardList.Add(reward);
                    }
                }
            }


            //判断是否有双倍卡奖励
            if (ClientData.ClientTask.Singleton.isDoubleCardRewardActive())
            {
                // Double-card rewards follow the same range and gender rules and are appended
                // after the golden ones.
                IEnumerable<string> maleDoubleCardItemListStr;
                
                
                if (playerGender == ClientData.Sex_Type.MALE)
                {
                    maleDoubleCardItemListStr =
                        from s in Config_t_quest_monthly.Singleton.Array
                        where s.f_ActivityStage > currentActiveLevel && s.f_ActivityStage <= aimActiveLevel &&
                              s.f_ActivityNum == activityNum
                        select s.f_DoubleCardRewardM;
                }
                else
                {
                    maleDoubleCardItemListStr =
                        from s in Config_t_quest_monthly.Singleton.Array
                        where s.f_ActivityStage > currentActiveLevel && s.f_ActivityStage <= aimActiveLevel &&
                              s.f_ActivityNum == activityNum
                        select s.f_DoubleCardRewardWM;
                }

                foreach (var rewardStr in maleDoubleCardItemListStr.ToList())
                {
                    if (rewardStr != "")
                    {
                        RewardItemElem reward = new RewardItemElem(rewardStr);
                        rewardList.Add(reward);
                    }
                }
            }

            // The list returned by RedoRewardElementList replaces rewardList, and the helper is
            // then resized to its count and reset.
            rewardList = ClientData.ClientItem.RedoRewardElementList(ref rewardList);

            m_WrapContentHelp.SetItemRange(rewardList.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }

        /// <summary>
        /// When IsBuyActiveness returns true, only the once-a-month tip is shown; otherwise a wait
        /// indicator appears and the chosen amount is sent.
        /// </summary>
        private void OnClickBuyActivePoint(GameObject go)
        {
            //购买活跃度
            if (ClientData.ClientTask.Singleton.IsBuyActiveness())
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("每月只可购买1次活跃度！"));
            }
            else
            {
                UIMessageMgr.ShowMsgWait(true);
                ClientData.ClientTask.Singleton.SendMsgBuyActiveness(buyActiveAmount);
            }
        }
        
        
        
        /// <summary>
        /// Handler for the buy response: shows a success tip and hides this window.
        /// </summary>
        private void OnBuyActivePointRes()
        {
            UIMessageMgr.ShowMessageTips(Localization.Get("购买成功"));
            UIManager.HideUIWnd(UIFlag.ui_task_buyactivelevelwnd);
        }

        /// <summary>
        /// Prepares the row cells only when WasInitPrefab is false, and stores each row component
        /// in rowList in the order PrepareCell returns them, so rowList[wrapIndex] matches the
        /// helper's cells.
        /// </summary>
        public override void InitWndOnStart()
        {
            m_Bg.SetMainTexture("CommonTex/", "panel_bg_new_big", true, false, false);

            if (!m_WrapContentHelp.WasInitPrefab)
            {
                List<GameObject> go = m_WrapContentHelp.PrepareCell(m_Row);
                for (int i = 0; i < go.Count; i++)
                {
                    UI_Cell_Task_RewardItem_Row rowItem = go[i].GetComponent<UI_Cell_Task_RewardItem_Row>();

                    rowList.Add(rowItem);
                }
            }

            m_WrapContentHelp.SetItemRange(rewardList.Count);
            m_WrapContentHelp.ResetPanelAndClildPos();
        }


        /// <summary>
        /// Gives row wrapIndex the shared rewardList and the index range minIndex..maxIndex it
        /// should show.
        /// </summary>
        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            rowList[wrapIndex].InitData(minIndex, maxIndex, rewardList, this);
        }
    }
}
