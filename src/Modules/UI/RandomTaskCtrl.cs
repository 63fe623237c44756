/*
 * Fills and controls the random-quest panel. It reads the current random quest list from the
 * ClientTask singleton and lays out pooled quest cells through a wrap-content helper; when no
 * quests are shown it offers a reset or shows a tip instead. ChooseHandle is the entry point, and
 * it stores the task window that the cells and the free-refresh path call into. A reset checks and
 * spends gems, clears the local list and sends a request. The "RandQuestRes" reply, listened for
 * from Awake, then shows the quest root again or shows a tip for the error code.
 */
using UnityEngine;
using System;
using ClientData;
using Common;
using System.Collections.Generic;
using JallaRa;

namespace Modules.UI
{
    public class RandomTaskCtrl : MonoBehaviour
    {
        GameObject                          obj;
        /// <summary>
        /// Quests shown in the wrap list. OnInitializeItem reads it by data index.
        /// </summary>
        List<ClientQuestData>               CurrRandomTaskList = new List<ClientQuestData>();
        /// <summary>
        /// Cell controllers, in the order PrepareCell returned their objects. OnInitializeItem
        /// looks them up by wrapIndex, so it relies on that order.
        /// </summary>
        List<UI_Cell_CoupleQuest>           CurrRandomTaskCtrlList = new List<UI_Cell_CoupleQuest>();       //ctrl只会隐藏或者出现，不会重新生成
        List<ClientQuestData>               CurrRandomDataList = new List<ClientQuestData>();


        [SerializeField]
        GameObject                          root;
        [SerializeField]
        UIWrapContentHelper                 wrapContent;
        [SerializeField]
        GameObject                          cellPrefab;

        [SerializeField]
        UILabel                             lblLeftResetTimesLbl;
        [SerializeField]
        GameObject                          nodeReset;
        [SerializeField]
        UILabel                             lblCostDia;
        [SerializeField]
        GameObject                          lblTips;
        [SerializeField]
        GameObject                          btnReset;



        UI_TaskWndNew                       taskWnd;
        /// <summary>
        /// Number of quests the wrap list shows, taken from the quest list count in ChooseHandle.
        /// </summary>
        int                                 nowActiveCount = 0;

        bool isClickReset = false; //是否按下重置按钮

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }


        void Awake()
        {
            // The listener added here is removed again in OnDestroy.
            UIEventListener.Get(btnReset).onClick = ClickResetBtn;
            Common.Messenger.Messenger<GameMsg_S2C_RandQuestRes>.AddListener("RandQuestRes", RefreshRandTaskRes);
            // The wrap helper calls OnInitializeItem whenever a cell needs data for a list index.
            wrapContent.onInitItem = OnInitializeItem;
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                Debug.Log(JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.RandQuestList.Count);
            }
        }

        /// <summary>
        /// 收起随机任务栏
        /// </summary>
        public void HidePanel()
        {
            cachedGameObject.SetActive(false);
        }

        void ClickResetBtn(GameObject go)
        {
            // The gem check uses the same reset cost that ChooseHandle shows on the cost label.
            // Without enough gems, nothing is cleared or sent.
            if (!JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.CheckCurrencyEnough(MallCurrencyType.MallCurrencyType_Gem, (uint)JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.ResetRandQuestCostDemCount))
            {
                UIMessageMgr.ShowMessageTipsById("RefreshRandQuest_GemNotEnough");
                return;
            }

            // The local list is emptied before the request goes out. The wait indicator shown next
            // is hidden again in RefreshRandTaskRes.
            JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.ClearRandQuestList();
            JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.SendMsgRandQuest();
            UIMessageMgr.ShowMsgWait(true, "");
        }


        public void ChooseHandle(UI_TaskWndNew wnd)
        {
            cachedGameObject.SetActive(true);
            taskWnd = wnd;
            CurrRandomTaskList = JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.RandQuestList;
            nowActiveCount = CurrRandomTaskList.Count;
            // With at least one quest, the list root is shown and laid out on the shared UI
            // coroutine runner, with the panel position reset.
            if (nowActiveCount > 0)
            {
                root.SetActive(true);
                nodeReset.SetActive(false);
                lblTips.SetActive(false);
                UICoroutine.uiCoroutine.StartCoroutine(RefreshTaskList(true));
            }

            cachedGameObject.SetActive(true);
            CurrRandomDataList = JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.RandQuestList;

            this.taskWnd = wnd;
            // This branch also runs when quests exist but all have given their rewards. In that
            // case the no-free-count path hides the root that was just shown.
            if (CurrRandomDataList.Count <= 0 || JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.IsAllRandomQuestGotReward)
            {
                //先看看是否免费次数
                if (JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.CurrQuestDayInfo.m_nFreeNum > 0)
                {
                    // While free counts remain, the task window is asked to refresh the random
                    // quests instead of offering a paid reset.
                    if (null != taskWnd)
                    {
                        taskWnd.RefreshRandTask();
                    }
                }
                else
                {
                    root.SetActive(false);
                    //计算可重置次数
                    int resetRandomTimes = JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.ResetRandQuestUpper - JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.CurrQuestDayInfo.m_nRandNum;

                    // Remaining resets are the daily upper bound minus resets used. For example,
                    // an upper bound of 3 with 1 used leaves 2, so the reset node shows 2 and the
                    // gem cost; 0 or less shows the tip instead.
                    if (resetRandomTimes > 0)
                    {
                        //剩余层数大于0限时，显示可重置按钮；否则显示任务卡已完成
                        lblLeftResetTimesLbl.text = string.Format(Localization.Get("Task_CanResetRandomTimes"), resetRandomTimes.ToString());
                        lblCostDia.text = string.Format(Localization.Get("Task_CostDiamond"), JallaRa.Network.Utility.CSingleton<ClientData.ClientTask>.Singleton.ResetRandQuestCostDemCount.ToString());
                        nodeReset.SetActive(true);
                    }
                    else
                    {
                        lblTips.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Lays out the wrap list over two frames while a wait indicator shows. isResetPanel true
        /// also resets the panel; false only repositions the children.
        /// </summary>
        System.Collections.IEnumerator RefreshTaskList(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true, "");

            // Cells are created only on the first run. Later runs reuse CurrRandomTaskCtrlList.
            if (!wrapContent.WasInitPrefab)
            {
                List<GameObject> list = wrapContent.PrepareCell(cellPrefab);
                for (int i = 0; i < list.Count; i++)
                {
                    UI_Cell_CoupleQuest temp = list[i].GetComponent<UI_Cell_CoupleQuest>();
                    CurrRandomTaskCtrlList.Add(temp);
                }
            }
            // Waits one frame after creating the cells before setting the range and positions.
            yield return null;
            wrapContent.SetItemRange(nowActiveCount);
            if (isResetPanel)
            {
                wrapContent.ResetPanelAndClildPos();
            }
            else
            {
                wrapContent.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false, "");

            yield return null;
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // Indexes at or past the quest count leave the cell untouched.
            if (minIndex < nowActiveCount)
            {
                // wrapIndex picks the pooled cell, and minIndex picks the quest it shows.
                CurrRandomTaskCtrlList[wrapIndex].ShowUI(CurrRandomTaskList[minIndex], taskWnd);

            }

        }

        public void Clear()
        {

        }

        //交付4张任务卡的返回
        void RefreshRandTaskRes(GameMsg_S2C_RandQuestRes msg)
        {
            // Hides the wait indicator from ClickResetBtn first, even when the message is null.
            UIMessageMgr.ShowMsgWait(false, "");
            if (msg != null)
            {

                // A code of 0 is handled as success: the reset node is hidden and the quest root
                // is shown. Any other code is shown as a tip whose id is the code as text.
                if (msg.m_nMsgCode == 0)
                {
                    nodeReset.SetActive(false);
                    root.SetActive(true);
                }
                else
                {
                    UIMessageMgr.ShowMessageTipsById(msg.m_nMsgCode.ToString());
                }
            }
        }

        private void OnDestroy()
        {
            Common.Messenger.Messenger<GameMsg_S2C_RandQuestRes>.RemoveListener("RandQuestRes", RefreshRandTaskRes);
        }
    }
}
