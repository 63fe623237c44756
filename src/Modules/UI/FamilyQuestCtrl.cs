/*
 * Drives the family-quest tab of the task window. ChooseHandle loads FamilyQuestList from
 * ClientTask and starts the RefreshTaskList coroutine, which builds the wrap content's cell pool
 * once, sets the row count to the list size and resets positions. OnInitializeItem then fills each
 * pooled cell from the list by data index. The rows reuse UI_Cell_CoupleQuest cells, and an empty
 * list makes no random-quest request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 家庭任务
    /// </summary>
    public class FamilyQuestCtrl : MonoBehaviour
    {
        [SerializeField] private UIWrapContentHelper wrapContent;
        [SerializeField] private GameObject cellPrefab;
        private List<ClientData.ClientQuestData> CurrFamilyTaskList = new List<ClientData.ClientQuestData>();
        /// <summary>
        /// Pooled cells are UI_Cell_CoupleQuest components, so family quests are displayed through
        /// that cell's ShowUI.
        /// </summary>
        private List<UI_Cell_CoupleQuest> CurrFamilyTaskCtrlList = new List<UI_Cell_CoupleQuest>();

        private GameObject obj;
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

        private void Awake()
        {
            // Routes the wrap content's per-row callback to OnInitializeItem, once, when the
            // component loads.
            wrapContent.onInitItem = OnInitializeItem;
        }

        public void HidePanel()
        {
            cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Number of family quests last loaded; it sets the row count and bounds the data indices
        /// in OnInitializeItem.
        /// </summary>
        private int nowActiveCount = 0;

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The cell at wrapIndex shows the quest at data index minIndex; indices at or past
            // nowActiveCount leave the cell unchanged.
            if (minIndex < nowActiveCount)
            {
                CurrFamilyTaskCtrlList[wrapIndex].ShowUI(CurrFamilyTaskList[minIndex], taskWnd);
            }
        }

        /// <summary>
        /// 打开界面调用
        /// </summary>
        private UI_TaskWndNew taskWnd;
        public void ChooseHandle(UI_TaskWndNew wnd)
        {
            cachedGameObject.SetActive(true);
            taskWnd = wnd;
            // The list is used in the order ClientTask holds it, without sorting.
            CurrFamilyTaskList = CSingleton<ClientData.ClientTask>.Singleton.FamilyQuestList;
            nowActiveCount = CurrFamilyTaskList.Count;
            // An empty list refreshes only rows drawn before, which it hides; with none drawn yet
            // the panel is left as it was.
            if (nowActiveCount > 0 || wrapContent.WasInitPrefab)
            {
                UICoroutine.uiCoroutine.StartCoroutine(RefreshTaskList(true));
            }
        }

        /// <summary>
        /// 刷新任务列表
        /// </summary>
        private IEnumerator RefreshTaskList(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true);
            // Cells are created, and their components collected, only on the first refresh, so
            // later refreshes reuse the same pool.
            if (!wrapContent.WasInitPrefab)
            {
                var cellList = wrapContent.PrepareCell(cellPrefab);
                for (int indexCell = 0, count = cellList.Count; indexCell < count; indexCell++)
                {
                    var obj = cellList[indexCell];
                    
                    var cell = obj.GetComponent<UI_Cell_CoupleQuest>();
                    CurrFamilyTaskCtrlList.Add(cell);
                }
            }
            // Waits one frame after the cells are created before sizing and positioning the rows.
            yield return null;
            // A count of zero sets an empty range, which is the case the guard in ChooseHandle
            // lets through once cells exist.
            wrapContent.SetItemRange(nowActiveCount);

            // ChooseHandle always passes true, so the panel is reset together with the cells.
            if (isResetPanel)
            {
                wrapContent.ResetPanelAndClildPos();
            }
            else
            {
                wrapContent.ResetChildPositions();
            }

            // Hides the wait indicator that was shown at the start of this refresh.
            UIMessageMgr.ShowMsgWait(false);
            yield return null;
        }
    }
}
