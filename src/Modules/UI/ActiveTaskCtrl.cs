/*
 * Drives the active-task tab of the task window. ChooseHandle first checks the player's level
 * against the configured minimum. It then loads and sorts the active quest list, shows the
 * activeness score as a number and as a slider fraction, and binds the reward boxes to config
 * keys. Quest rows are drawn through a recycling wrap content: the RefreshActiveTaskList coroutine
 * builds its cells once, and OnInitializeItem fills them on demand. ChooseHandle sets
 * nowActiveCount and CurrActiveTaskList, and both the coroutine and the item callback read them,
 * so ChooseHandle must run before any rows are drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 活跃任务
    /// </summary>
    public class ActiveTaskCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject nodeInfo;
        [SerializeField]
        private UILabel lblOverAllActive;
        [SerializeField]
        private UILabel lblCurrActiveVal;
        [SerializeField]
        private UISlider m_SliderActiveValue = null;
        [SerializeField]
        private int m_SliderLeftX = -209;
        [SerializeField]
        private int m_SliderRightX = 490;
        /// <summary>
        /// Reward boxes, paired by index with keys of Config_t_active.Singleton.configDic in
        /// ChooseHandle and updated together through RefreshBoxStatusByVal.
        /// </summary>
        [SerializeField]
        private UI_ActiveTaskBoxCtrl[] m_ArrayBox = null;

        [SerializeField] private GameObject activeCellPrefab;

        [SerializeField] private UIWrapContentHelper m_ActiveWrapContent;
        /// <summary>
        /// One entry per quest, indexed by the data index that the wrap content passes to
        /// OnInitializeItem.
        /// </summary>
        private List<ClientData.ClientQuestData> CurrActiveTaskList = new List<ClientData.ClientQuestData>();
        /// <summary>
        /// One entry per pooled cell, indexed by wrap index; filled only once, when the pool is
        /// built.
        /// </summary>
        private List<UI_Cell_BranchTask> CurrActiveTaskCtrlList = new List<UI_Cell_BranchTask>();

        [SerializeField] private GameObject btn_ActiveShop;

        private GameObject obj;
        /// <summary>
        /// Caches gameObject on first read, and later reads reuse the stored reference.
        /// </summary>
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

        /// <summary>
        /// Wires the per-row fill callback and the shop button click once, when the component
        /// loads.
        /// </summary>
        void Awake()
        {
            m_ActiveWrapContent.onInitItem = OnInitializeItem;
            UIEventListener.Get(btn_ActiveShop).onClick = OnClickActiveShop;
        }

        private void OnClickActiveShop(GameObject go)
        {
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.ui_active_shop, UIFlag.none, false);
        }
        public void HidePanel()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Number of active quests last loaded; it sets the wrap content's row count and bounds the
        /// data indices used in OnInitializeItem.
        /// </summary>
        private int nowActiveCount = 0;

        /// <summary>
        /// 打开界面调用
        /// </summary>
        private UI_TaskWndNew taskWnd;
        /// <summary>
        /// Below ActiveQuestMinLevel only the formatted unlock message is shown, and the list,
        /// score and boxes are left untouched.
        /// </summary>
        public void ChooseHandle(UI_TaskWndNew wnd)
        {
            cachedGameObject.SetActive(true);
            taskWnd = wnd;

            nodeInfo.SetActive(false);
            lblOverAllActive.cachedGameObject.SetActive(false);
            if (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level < Config_t_quest.Singleton.ActiveQuestMinLevel)
            {
                lblOverAllActive.text = string.Format(Localization.Get("Task_ActiveOpenLv"), Config_t_quest.Singleton.ActiveQuestMinLevel.ToString());
                lblOverAllActive.cachedGameObject.SetActive(true);
                return;
            }
            nodeInfo.SetActive(true);
            
            // Takes the list held by ClientTask, then sorts it through a ref call that may also
            // replace the reference held here.
            CurrActiveTaskList = CSingleton<ClientData.ClientTask>.Singleton.ActiveQuestList;
            CSingleton<ClientData.ClientTask>.Singleton.SortByActiveQuest(ref CurrActiveTaskList);
            nowActiveCount = CurrActiveTaskList.Count;
            // With no active quests, the score label and slider keep their previous values and no
            // list refresh is started.
            if (nowActiveCount > 0)
            {
                if (CSingleton<ClientData.ClientTask>.Singleton.CurrQuestDayInfo != null)
                {
                    var info = CSingleton<ClientData.ClientTask>.Singleton.CurrQuestDayInfo;
                    lblCurrActiveVal.text = info.m_nActivenessScore.ToString();
                    // Divides in double precision: a score of 60 against a maximum of 120 gives a
                    // slider value of 0.5.
                    m_SliderActiveValue.value = (float)(info.m_nActivenessScore * 1.0d / Config_t_active.Singleton.MaxActiveValue());
                }
                
                // The refresh runs on the shared UICoroutine.uiCoroutine host, not on this
                // component.
                UICoroutine.uiCoroutine.StartCoroutine(RefreshActiveTaskList(true));
            }

            if (m_ArrayBox != null)
            {
                List<uint> temp = new List<uint>();
                // Keys are taken in the dictionary's enumeration order and paired with boxes by
                // index. With 5 keys and 4 boxes, boxes 0 to 3 get the first four keys. With fewer
                // keys than boxes, the extra boxes are not initialised.
                foreach (var item in Config_t_active.Singleton.configDic)
                {
                    var key = item.Key;
                    temp.Add(key);
                }
                for (int i = 0, max = Mathf.Min(temp.Count, m_ArrayBox.Length); i < max; i++)
                {
                    m_ArrayBox[i].InItInfo(temp[i], taskWnd);
                    m_ArrayBox[i].transform.localPosition = new Vector3(m_ArrayBox[i].transform.localPosition.x, m_ArrayBox[i].transform.localPosition.y, m_ArrayBox[i].transform.localPosition.z);
                }
            }
            cachedGameObject.SetActive(true);
        }

        /// <summary>
        /// 刷新活跃任务列表
        /// </summary>
        private IEnumerator RefreshActiveTaskList(bool isResetPanel)
        {
            // The wait indicator stays up for the whole refresh and is hidden once positions are
            // reset.
            UIMessageMgr.ShowMsgWait(true);
            // The cell pool is built only on the first refresh; later refreshes reuse the same
            // cells, so the component list is not filled twice.
            if (!m_ActiveWrapContent.WasInitPrefab)
            {
                var cellList = m_ActiveWrapContent.PrepareCell(activeCellPrefab);
                for (int indexCell = 0, count = cellList.Count; indexCell < count; indexCell++)
                {
                    var obj = cellList[indexCell];
                    
                    var cell = obj.GetComponent<UI_Cell_BranchTask>();
                    CurrActiveTaskCtrlList.Add(cell);
                }
            }
            // Waits one frame after the cells are created before the rows are sized and
            // positioned.
            yield return null;
            m_ActiveWrapContent.SetItemRange(nowActiveCount);

            // ChooseHandle always passes true, so the panel is reset along with the cell
            // positions.
            if (isResetPanel)
            {
                m_ActiveWrapContent.ResetPanelAndClildPos();
            }
            else
            {
                m_ActiveWrapContent.ResetChildPositions();
            }

            UIMessageMgr.ShowMsgWait(false);
            yield return null;
        }



        /// <summary>
        /// Fills the pooled cell at wrapIndex with the quest at data index minIndex. Indices at or
        /// past nowActiveCount are skipped: with 3 quests, index 3 leaves its cell unchanged.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (minIndex < nowActiveCount)
            {
                CurrActiveTaskCtrlList[wrapIndex].InitBranchItem(CurrActiveTaskList[minIndex], taskWnd);
            }

        }

        /// <summary>
        /// 刷新任务宝箱状态
        /// </summary>
        public void RefreshBoxStatusByVal(uint val)
        {
            // Passes the same score to every box, and each box updates its own status from it.
            for (int i = 0, max = m_ArrayBox.Length; i < max; i++)
            {
                m_ArrayBox[i].RefreshBoxStatusByVal(val);
            }

        }

    }
}
