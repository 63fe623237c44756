/*
 * Drives the couple-quest tab of the task window. ChooseHandle loads the couple quest list from
 * ClientTask. If the list has entries, it starts the RefreshTaskList coroutine, which builds the
 * recycling wrap content's cell pool once, sets the row count and resets positions. If the list is
 * empty, it asks the task window for a random couple quest instead. OnInitializeItem fills each
 * pooled cell from the list, using the nowActiveCount and list that ChooseHandle set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 情侣任务
    /// </summary>
    public class CoupleQuestCtrl : MonoBehaviour
    {
        [SerializeField] private UIWrapContentHelper wrapContent;
        [SerializeField] private GameObject cellPrefab;
        private List<ClientData.ClientQuestData> CurrCoupleTaskList = new List<ClientData.ClientQuestData>();
        /// <summary>
        /// One UI_Cell_CoupleQuest per pooled cell, indexed by wrap index and filled once.
        /// </summary>
        private List<UI_Cell_CoupleQuest> CurrCoupleTaskCtrlList = new List<UI_Cell_CoupleQuest>();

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
        /// Number of couple quests last loaded; it sets the row count and bounds the data indices
        /// in OnInitializeItem.
        /// </summary>
        private int nowActiveCount = 0;

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // The cell at wrapIndex shows the quest at data index minIndex; indices at or past the
            // list's count leave the cell unchanged.
            if (minIndex < nowActiveCount)
            {
                CurrCoupleTaskCtrlList[wrapIndex].ShowUI(CurrCoupleTaskList[minIndex], taskWnd);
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
            CurrCoupleTaskList = CSingleton<ClientData.ClientTask>.Singleton.CoupleQuestList;
            nowActiveCount = CurrCoupleTaskList.Count;
            if (nowActiveCount > 0)
            {
                UICoroutine.uiCoroutine.StartCoroutine(RefreshTaskList(true));
            }
            else
            {
                // With an empty list no refresh runs, so the wrap content is left as it was, and
                // the window is asked for a random couple quest.
                taskWnd.RandomCoupleQuest();
            }
        }

        /// <summary>
        /// 刷新任务列表
        /// </summary>
        private IEnumerator RefreshTaskList(bool isResetPanel)
        {
            UIMessageMgr.ShowMsgWait(true);
            // Cells are created, and their components collected, only on the first refresh.
            if (!wrapContent.WasInitPrefab)
            {
                var cellList = wrapContent.PrepareCell(cellPrefab);
                for (int indexCell = 0, count = cellList.Count; indexCell < count; indexCell++)
                {
                    var obj = cellList[indexCell];
                    
                    var cell = obj.GetComponent<UI_Cell_CoupleQuest>();
                    CurrCoupleTaskCtrlList.Add(cell);
                }
            }
            // Waits one frame after the cells are created before sizing and positioning the rows.
            yield return null;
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

            UIMessageMgr.ShowMsgWait(false);
            yield return null;
        }
    }
}
