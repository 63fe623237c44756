/*
 * Drives the monthly task reward track: a horizontally scrolling strip of reward cells, three
 * preview badges for the next common, golden and double-card prizes, claim and purchase buttons,
 * and a 3D model of the player wearing the core reward items. ChooseHandle must run first, because
 * it fills infoList, the gender and defaultIndex, which later refreshes reuse. Server replies
 * arrive through Messenger events; each handler re-reads activeLevel from ClientTask, then
 * rebuilds previews, button states and scroll position from it. Update polls the scroll offset
 * every 0.4 seconds to show or hide the back button and the preview badges.
 */
using ClientData;
using Common.Messenger;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using NewPlayer;
namespace Modules.UI
{
    public class MonthlyTaskCtrl : MonoBehaviour
    {
        /// <summary>
        /// Pool of seven cells created once in ChooseHandle; UIWrapContent recycles them, so one
        /// cell displays many entries as the strip scrolls.
        /// </summary>
        private List<UI_Cell_MonthlyTask_RewardCtrl> cellUIList = new List<UI_Cell_MonthlyTask_RewardCtrl>();
        /// <summary>
        /// Config entries backing the strip, indexed by the wrap content's realIndex; empty until
        /// ChooseHandle runs.
        /// </summary>
        private List<Item_t_quest_monthly> infoList = new List<Item_t_quest_monthly>();
        /// <summary>
        /// Equipment pulled from the shown core rewards, put onto the player model once it loads.
        /// </summary>
        private List<ClientItemData> coreEquipList = new List<ClientItemData>();
        [UnityEngine.SerializeField]
        private GameObject btn_BuyActiveLevel;
        [UnityEngine.SerializeField]
        private UITextureEx m_TextureBg;
        [UnityEngine.SerializeField]
        private GameObject m_MainRewardCell;
        [UnityEngine.SerializeField]
        private UIWrapContent m_WrapContent;
        [UnityEngine.SerializeField]
        private UIScrollView m_MainRewardScrollView;
        [UnityEngine.SerializeField]
        private UILabel m_ActiveLevel;
        [UnityEngine.SerializeField]
        private UILabel m_ActivePointActivity;
        [UnityEngine.SerializeField]
        private UITextureEx m_TextureBg_GrandPrize;
        [UnityEngine.SerializeField]
        private UICharacterTextureCtrl m_CharacterCtr;
        [UnityEngine.SerializeField]
        private GameObject m_Cell_PerviewRewardItem;
        [UnityEngine.SerializeField]
        private UIGrid m_PerviewRewardItem_Grid;

        [UnityEngine.SerializeField]
        private GameObject btn_Back;
        [UnityEngine.SerializeField]
        private GameObject btn_Gold;
        [UnityEngine.SerializeField]
        private GameObject btn_Double;
        [UnityEngine.SerializeField]
        private GameObject btn_ReceiveAll;
        [UnityEngine.SerializeField]
        private UI_Cell_PrizePerview m_perviewPrizeCommon;
        [UnityEngine.SerializeField]
        private UI_Cell_PrizePerview m_perviewPrizeGolden;
        [UnityEngine.SerializeField]
        private UI_Cell_PrizePerview m_perviewPrizeDouble;

        [UnityEngine.SerializeField]
        private GameObject btn_OpenMonthlyTaskRewardPerview;

        UI_TaskWndNew taskWnd;

        GameObject obj;
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = base.gameObject;
                }
                return obj;
            }
        }

        private QuestMonthInfo m_QuestMonthInfo;
        private Sex_Type m_Gender;
        private UIPlayer m_SelfCharacter;
        private uint activeLevel;

        /// <summary>
        /// Last index passed to SetScrollviewPostionByIndex, stored before that method's one-step
        /// shift.
        /// </summary>
        private int index;
        /// <summary>
        /// Index of the last reached stage, set only in ChooseHandle and used as the back button's
        /// threshold.
        /// </summary>
        private int defaultIndex;
        /// <summary>
        /// The next three indices are the strip positions of the upcoming common, golden and double
        /// prizes, filled by ReloadPrizePreviewInfo. A slot it doesn't find keeps its earlier
        /// value.
        /// </summary>
        private int commonIndex;
        private int goldenIndex;
        private int doubleIndex;

        /// <summary>
        /// Seconds accumulated since Update last refreshed visibility; reset to 0 after each pass.
        /// </summary>
        private float timer = 0;

        /// <summary>
        /// Both btn_OpenMonthlyTaskRewardPerview and btn_Gold share one handler, which tells them
        /// apart by the sender. The Messenger listeners stay registered until OnDestroy, so they
        /// still fire while the panel is merely hidden.
        /// </summary>
        void Awake()
        {
            UIEventListener.Get(btn_BuyActiveLevel).onClick = OnClickBuyActiveLevel;
            UIEventListener.Get(btn_Back).onClick = OnClickBack;

            UIEventListener.Get(m_perviewPrizeCommon.gameObject).onClick = OnClickPrizePerview;
            UIEventListener.Get(m_perviewPrizeGolden.gameObject).onClick = OnClickPrizePerview;
            UIEventListener.Get(m_perviewPrizeDouble.gameObject).onClick = OnClickPrizePerview;

            UIEventListener.Get(btn_OpenMonthlyTaskRewardPerview).onClick = OnClickOpenMonthlyTaskRewardPerview;
            UIEventListener.Get(btn_Gold).onClick = OnClickOpenMonthlyTaskRewardPerview;
            UIEventListener.Get(btn_Double).onClick = OnClickBuyMonthlyCard;

            UIEventListener.Get(btn_ReceiveAll).onClick = OnClickReceiveAll;

            Messenger.AddListener("m_BuyActivenessRes", OnBuyActivePointRes);
            Messenger<List<RewardItemElem>>.AddListener("m_GetRewardRes", OnGetRewardRes);
            Messenger.AddListener("m_RefreshMonthlyTaskWnd", OnRefreshMonthlyTaskWnd);
        }

        void OnDestroy()
        {
            Messenger.RemoveListener("m_BuyActivenessRes", OnBuyActivePointRes);
            Messenger<List<RewardItemElem>>.RemoveListener("m_GetRewardRes", OnGetRewardRes);
            Messenger.RemoveListener("m_RefreshMonthlyTaskWnd", OnRefreshMonthlyTaskWnd);
        }

        void OnClickBuyActiveLevel(GameObject go)
        {
            // The cap comes from the first entry of the current monthly settings; at or above it,
            // buying more activeness is refused with a tip.
            if (CSingleton<ClientTask>.Singleton.activeLevel >= CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_Activitylimit)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("已可获得本月大奖，无法继续购买活跃度"));
                return;
            }
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_task_buyactivelevelwnd);
        }

        void OnClickPrizePerview(GameObject go)
        {
            // Each badge scrolls the strip to the prize it previews, using the index
            // ReloadPrizePreviewInfo recorded.
            if (go == m_perviewPrizeCommon.gameObject)
            {
                SetScrollviewPostionByIndex(commonIndex);
            }
            else if (go == m_perviewPrizeGolden.gameObject)
            {
                SetScrollviewPostionByIndex(goldenIndex);
            }
            else if (go == m_perviewPrizeDouble.gameObject)
            {
                SetScrollviewPostionByIndex(doubleIndex);
            }
        }
        void OnClickOpenMonthlyTaskRewardPerview(GameObject go)
        {
            // Once the golden reward is active, btn_Gold stops opening the preview window; the
            // dedicated preview button still opens it.
            if (CSingleton<ClientTask>.Singleton.isGoldenRewardActive() && go == btn_Gold)
                return;
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_task_monthly_rewardpreviewwnd);
        }

        void OnClickBuyMonthlyCard(GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.MonthCard);
            Debug.Log("跳转到月卡购买界面");
        }

        void OnClickReceiveAll(GameObject go)
        {
            // Nothing is sent when every reward is already claimed. Otherwise a wait indicator
            // appears, and this method doesn't hide it.
            if (CSingleton<ClientTask>.Singleton.IsAllRewardGet())
                return;
            UIMessageMgr.ShowMsgWait(true, "");
            CSingleton<ClientTask>.Singleton.SendMsgOneClickReward();
        }

        void OnClickBack(GameObject go)
        {
            SetDefaultScrollviewPosition();
        }

        void Update()
        {
            // Visibility work is throttled to one pass per 0.4 s instead of every frame.
            timer += Time.deltaTime;
            if (timer > 0.4f)
            {
                // The scroll view's x grows more negative as the strip moves left. The back button
                // appears once x passes defaultIndex items. Example: itemSize 200 and defaultIndex
                // 3 give a threshold of -600, so x = -800 shows it.
                uint maxActiveLevel = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskSettingConfigInfo()[0].f_Activitylimit;
               
                btn_Back.SetActive(m_MainRewardScrollView.transform.localPosition.x < defaultIndex * -m_WrapContent.itemSize);

                // A badge stays visible until the strip has scrolled within five items of its
                // prize, and only while activeLevel is under the cap. Example: commonIndex 10 and
                // itemSize 200 give -1000; x = -800 keeps the badge, x = -1200 hides it.
                m_perviewPrizeCommon.gameObject.SetActive(
                       m_MainRewardScrollView.transform.localPosition.x >= (commonIndex - 5)* -m_WrapContent.itemSize && 
                       CSingleton<ClientTask>.Singleton.activeLevel < maxActiveLevel);

                m_perviewPrizeGolden.gameObject.SetActive(
                    m_MainRewardScrollView.transform.localPosition.x >= (goldenIndex - 5) * -m_WrapContent.itemSize && 
                    CSingleton<ClientTask>.Singleton.activeLevel < maxActiveLevel);

                m_perviewPrizeDouble.gameObject.SetActive(
                    m_MainRewardScrollView.transform.localPosition.x >= (doubleIndex - 5) * -m_WrapContent.itemSize &&
                    CSingleton<ClientTask>.Singleton.activeLevel < maxActiveLevel);

                m_ActivePointActivity.gameObject.SetActive(CSingleton<ClientTask>.Singleton.IsActivePointActivityOpen());
                
                timer = 0f;
            }
        }

        /// <summary>
        /// activeLevel is refreshed first because ReloadPrizePreviewInfo filters entries by it.
        /// Child positions are reset before SetPosition moves the view, so the wrapped cells line
        /// up again.
        /// </summary>
        private void OnGetRewardRes(List<RewardItemElem> list)
        {
            activeLevel = CSingleton<ClientTask>.Singleton.activeLevel;
            m_ActiveLevel.text = activeLevel.ToString();
            m_WrapContent.ResetChildPositions();
            ReloadPrizePreviewInfo();
            SetBtnReceiveAllState();
            SetPosition();

            UI_ItemRewardWnd.Create(list);
        }

        /// <summary>
        /// Same refresh as after claiming rewards, but no reward window is shown.
        /// </summary>
        private void OnBuyActivePointRes()
        {
            activeLevel = CSingleton<ClientTask>.Singleton.activeLevel;
            m_ActiveLevel.text = activeLevel.ToString();
            m_WrapContent.ResetChildPositions();
            ReloadPrizePreviewInfo();
            SetBtnReceiveAllState();
            SetPosition();
        }

        /// <summary>
        /// Also calls SetBuyState, since a purchase can change the golden or double-card state.
        /// </summary>
        private void OnRefreshMonthlyTaskWnd()
        {
            activeLevel = CSingleton<ClientTask>.Singleton.activeLevel;
            m_ActiveLevel.text = activeLevel.ToString();
            m_WrapContent.ResetChildPositions();
            SetBtnReceiveAllState();
            ReloadPrizePreviewInfo();
            SetBuyState();
            SetPosition();
        }
        /// <summary>
        /// Entry point that opens and fully builds the panel; the Messenger refresh handlers rely
        /// on the gender and infoList it stores.
        /// </summary>
        public void ChooseHandle(UI_TaskWndNew wnd)
        {
            cachedGameObject.SetActive(true);
            Debug.Log("IsAllRewardGet: " + CSingleton<ClientTask>.Singleton.IsAllRewardGet().ToString());
            m_QuestMonthInfo = CSingleton<ClientTask>.Singleton.questMonthInfo;
            m_Gender = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
            this.taskWnd = wnd;
            activeLevel = CSingleton<ClientTask>.Singleton.activeLevel;
            m_ActiveLevel.text = activeLevel.ToString();

            m_TextureBg.SetMainTexture("Task/", "monthlytask_bg", true);
            m_TextureBg_GrandPrize.SetMainTexture("Task/", "monthlytask_grandprize_bg", true);

            // The seven cells are instantiated only when the wrap content is empty, so reopening
            // the panel reuses them.
            if (m_WrapContent.transform.childCount == 0)
            {
                cellUIList.Clear();
                for (int i = 0; i < 7; i++)
                {
                    UI_Cell_MonthlyTask_RewardCtrl ctrl = m_WrapContent.gameObject.AddChild(
                        m_MainRewardCell).GetComponent<UI_Cell_MonthlyTask_RewardCtrl>();
                    cellUIList.Add(ctrl);
                }
            }
            m_WrapContent.ResetChildPositions();

            infoList = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo();
            m_WrapContent.minIndex = 0;
            // Bounds scrolling to the config entries. onInitializeItem then maps each recycled
            // cell (wrapIndex) to its entry (realIndex).
            m_WrapContent.maxIndex = infoList.Count - 1;

            m_WrapContent.onInitializeItem = OnInitializeMainRewardItem;

            SetBuyState();
            SetBtnReceiveAllState();

            // Takes the last entry, in list order, whose stage activeLevel has reached. Example:
            // stages 10, 20, 30 with activeLevel 25 give the entry at index 1. When no stage is
            // reached, configInfo is null.
            Item_t_quest_monthly configInfo = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().LastOrDefault(x => x.f_ActivityStage <= activeLevel);
            defaultIndex = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == configInfo);

            btn_Back.SetActive(m_MainRewardScrollView.transform.localPosition.x < defaultIndex * -m_WrapContent.itemSize);

            SetPosition();
            ReloadPrizePreviewInfo();

            // f_Times is treated as a percentage bonus: 100 gives a multiplier of 2, 50 gives 1.5.
            var times = Config_t_activie_doublepoint.Singleton.Array[0].f_Times * 0.01f + 1f;
            string elementStr = times.ToString();
            m_ActivePointActivity.text = Localization.Get(string.Format("正在进行: 活跃值{0}倍活动", elementStr));

            // Destroy takes effect only at the end of the frame, so the immediate Reposition still
            // counts the old children. repositionNow asks the grid to lay out again on its next
            // update.
            m_PerviewRewardItem_Grid.repositionNow = true;
            var configlListShow = CSingleton<ClientTask>.Singleton.GetCoreRewardNeedShow(1);

            foreach (Transform trans in m_PerviewRewardItem_Grid.transform)
            {
                Destroy(trans.gameObject);
            }

            foreach (var item in configlListShow)
            {
                var result = m_PerviewRewardItem_Grid.gameObject.AddChild(m_Cell_PerviewRewardItem);
                result.GetComponent<UI_Cell_Task_RewardItem>().Show(item);
            }
            m_PerviewRewardItem_Grid.Reposition();
            this.coreEquipList = CSingleton<ClientTask>.Singleton.GetEquipListFromRewardList(configlListShow);

            m_CharacterCtr.gameObject.SetActive(true);

            //UI_CharacterTextureCtrl的锚点是在下方,女角色不会被裁剪
            if (m_Gender == Sex_Type.Girl)
            {
                var pos = m_CharacterCtr.transform.localPosition;
                this.m_CharacterCtr.transform.localPosition = new Vector3(pos.x, -172f, pos.z);
                this.m_CharacterCtr.GetComponent<UIWidget>().height = 400;
            }

            // The model loads asynchronously; coreEquipList is already set, so the callback can
            // dress it.
            StartCoroutine(LoadModel());
        }

        IEnumerator LoadModel()
        {
            byte modelId = CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID;
            // The model is requested without equipment; the callback binds it to the character
            // texture through a role camera, then puts on the core reward costumes. yield return
            // null only ends the coroutine after a frame, so the callback may run later.
            Common.AppInterface.GUIModule.ShowUIPlayer(modelId, new List<ClientItemData>(), (result) =>
            {
                this.m_SelfCharacter = result;
                this.m_SelfCharacter.CreateRoleCamera();
                this.m_CharacterCtr.TargetPlayer = this.m_SelfCharacter;
                this.m_SelfCharacter.PutOnAllCostumes(this.coreEquipList);
            });
            yield return null;
        }


        void OnInitializeMainRewardItem(GameObject go, int wrapIndex, int realIndex)
        {
            // wrapIndex selects the pooled cell and realIndex the config entry; both must stay
            // within the seven cells and infoList respectively.
            this.cellUIList[wrapIndex].Show(infoList[realIndex]);
        }

        void SetDefaultScrollviewPosition()
        {
            // Scrolls to the last reached stage, looked up the same way as defaultIndex but
            // against the current activeLevel.
            Item_t_quest_monthly configInfo = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().LastOrDefault(x => x.f_ActivityStage <= activeLevel);
            index = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == configInfo);
            SetScrollviewPostionByIndex(index);
        }

        void SetScrollviewPostionByIndex(int index, bool isSroll = true)
        {
            this.index = index;
            // itemSize is negated because scrolling right moves content toward negative x.
            var perItemWidth = -m_WrapContent.itemSize;
            Vector3 pos = m_MainRewardScrollView.transform.localPosition;
            // The target moves back one slot, so it appears second from the left; index 0 stays at
            // 0.
            index = (index == 0) ? 0 : index - 1;
            int posX;

            // Because perItemWidth is negative, this branch triggers when index exceeds Count - 4,
            // and the view is clamped to show the last four items with a 40 px extra shift.
            // Example: itemSize 200 and Count 30: index 28 becomes 27, and -5400 < -5200 gives
            // posX = -5240. Index 10 becomes 9 and gives -1800.
            if (index * perItemWidth < perItemWidth * (CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().Count - 4))
                posX = perItemWidth * (CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().Count - 4) - 40; 
            else
                posX = index * perItemWidth;

            m_MainRewardScrollView.transform.localPosition = new Vector3(posX, pos.y, pos.z);
            // The panel's clip offset must mirror the moved transform, otherwise the clipped area
            // drifts away from the visible cells.
            m_MainRewardScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(-posX, 0);
        }

        void SetBtnReceiveAllState()
        {
            if (CSingleton<ClientTask>.Singleton.IsAllRewardGet())
            {
                // Greys the button and its first child label when nothing is left to claim;
                // otherwise white with an orange label.
                btn_ReceiveAll.GetComponent<UISprite>().color = Color.black;
                btn_ReceiveAll.transform.GetChild(0).GetComponent<UILabel>().color = new Color(111f/ 255, 111 / 255f, 111f / 255f);
            }
            else 
            {
                btn_ReceiveAll.GetComponent<UISprite>().color = Color.white;
                btn_ReceiveAll.transform.GetChild(0).GetComponent<UILabel>().color = new Color(201f / 255, 104 / 255f, 0 / 255f);
            } 
        }

        void SetBuyState()
        {
            // On each button, child 0 shows the not-yet-bought state and child 1 the active state.
            btn_Gold.transform.GetChild(0).gameObject.SetActive(!CSingleton<ClientTask>.Singleton.isGoldenRewardActive());
            btn_Gold.transform.GetChild(1).gameObject.SetActive(CSingleton<ClientTask>.Singleton.isGoldenRewardActive());
            
            btn_Double.transform.GetChild(0).gameObject.SetActive(!CSingleton<ClientTask>.Singleton.isDoubleCardRewardActive());
            btn_Double.transform.GetChild(1).gameObject.SetActive(CSingleton<ClientTask>.Singleton.isDoubleCardRewardActive());
        }

        private void ReloadPrizePreviewInfo()
        {
            // Keys 1, 2 and 3 are the common, golden and double-card slots. The first matching
            // entry in list order fills each slot.
            Dictionary<int, RewardItemElem> value = new Dictionary<int, RewardItemElem>();
            switch (m_Gender)
            {
                case Sex_Type.Boy:
                    for (int i = 0; i < infoList.Count; i++)
                    {
                        // Stops scanning once all three slots are found.
                        if (value.ContainsKey(1) && value.ContainsKey(2) && value.ContainsKey(3))
                        {
                            break;
                        }
                        // Considers only stages not yet reached that have the male display flag
                        // set. f_DisplayPartM lists slot ids separated by '|', e.g. "1|3" fills
                        // both common and double from this entry. int.Parse throws on a part that
                        // isn't an integer.
                        if (infoList[i].f_ActivityStage > activeLevel && infoList[i].f_DisplayM != 0)
                        {
                            string[] allStrs = infoList[i].f_DisplayPartM.Split('|');
                            foreach (var item in allStrs)
                            {
                                int id = int.Parse(item);
                                switch (id)
                                {
                                    case 1:
                                        if (!value.ContainsKey(1))
                                        {
                                            // The index is looked up by reference in the list that
                                            // GetCurrentMonthlyTaskConfigInfo returns, then used
                                            // by badge clicks and Update.
                                            commonIndex= CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x=>x== infoList[i]);
                                            string rewardIDM = infoList[i].f_RewardM;
                                            value[1] = new RewardItemElem(rewardIDM);
                                        }
                                        break;
                                    case 2:
                                        if (!value.ContainsKey(2))
                                        {
                                            goldenIndex = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == infoList[i]);
                                            string goldenRewardM = infoList[i].f_GoldRewardM;
                                            value[2] = new RewardItemElem(goldenRewardM);
                                        }
                                        break;
                                    case 3:
                                        if (!value.ContainsKey(3))
                                        {
                                            doubleIndex = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == infoList[i]);
                                            string doubleCardRewardM = infoList[i].f_DoubleCardRewardM;
                                            value[3] = new RewardItemElem(doubleCardRewardM);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
                case Sex_Type.Girl:
                    for (int i = 0; i < infoList.Count; i++)
                    {
                        if (value.ContainsKey(1) && value.ContainsKey(2) && value.ContainsKey(3))
                        {
                            break;
                        }
                        // Same scan as the male branch, using the female flag, part list and
                        // reward strings.
                        if (infoList[i].f_ActivityStage > activeLevel && infoList[i].f_DisplayWM != 0)
                        {
                            string[] allStrs = infoList[i].f_DisplayPartWM.Split('|');
                            foreach (var item in allStrs)
                            {
                                int id = int.Parse(item);
                                switch (id)
                                {
                                    case 1:
                                        if (!value.ContainsKey(1))
                                        {
                                            commonIndex = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == infoList[i]);
                                            string rewardIDWM = infoList[i].f_RewardWM;
                                            value[1] = new RewardItemElem(rewardIDWM);
                                        }
                                        break;
                                    case 2:
                                        if (!value.ContainsKey(2))
                                        {
                                            goldenIndex = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == infoList[i]);
                                            string goldenRewardWM = infoList[i].f_GoldRewardWM;
                                            value[2] = new RewardItemElem(goldenRewardWM);
                                        }
                                        break;
                                    case 3:
                                        if (!value.ContainsKey(3))
                                        {
                                            doubleIndex = CSingleton<ClientTask>.Singleton.GetCurrentMonthlyTaskConfigInfo().FindIndex(x => x == infoList[i]);
                                            string doubleCardRewardWM = infoList[i].f_DoubleCardRewardWM;
                                            value[3] = new RewardItemElem(doubleCardRewardWM);
                                        }
                                        break;
                                }
                            }
                        }
                    }
                    break;
            }

            if (value.ContainsKey(1))
            {
                m_perviewPrizeCommon.LoadInfo(value[1]);
            }
            if (value.ContainsKey(2))
            {
                m_perviewPrizeGolden.LoadInfo(value[2]);
            }
            if (value.ContainsKey(3))
            {
                m_perviewPrizeDouble.LoadInfo(value[3]);
            }
        }

        void SetPosition()
        {
            //一定要让scrollView处于默认位置
            Vector3 pos = m_MainRewardScrollView.transform.localPosition;
            // The view jumps to its starting offset before placement, so the target position
            // doesn't depend on where the user last scrolled.
            m_MainRewardScrollView.transform.localPosition = new Vector3(-100, pos.y, pos.z);
            m_MainRewardScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(100, 0);

            // When everything is claimed, the view shows the last reached stage; otherwise it
            // shows the first claimable reward that ClientTask reports.
            if (CSingleton<ClientTask>.Singleton.IsAllRewardGet())
            {
                SetDefaultScrollviewPosition();
            }
            else
            {
                SetScrollviewPostionByIndex(CSingleton<ClientTask>.Singleton.GetFirstCanReceiveRewardIndex());
            }
        }
        public void HidePanel()
        {
            // Deactivating triggers OnDisable, which releases the player model.
            cachedGameObject.SetActive(false);
        }

        void OnDisable()
        {
            // The UI character is destroyed through the player manager and both references
            // cleared, so ChooseHandle's next LoadModel creates a fresh one.
            if (m_SelfCharacter != null)
            {
                Common.AppInterface.GUIModule.PlayerManager.DestroyUICharacter(m_SelfCharacter.number);
                this.m_CharacterCtr.TargetPlayer = null;
                this.m_SelfCharacter = null;
            }
        }
    }
}
