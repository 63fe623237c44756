/*
 * Drives a panel that shows accumulated-activity reward boxes with a progress slider and a
 * recycled scrolling list of master quests. ChooseHandle activates the panel and keeps the first
 * window passed in. It then fills the boxes and slider from ClientMaster data and the
 * Config_t_master_active table, and starts a coroutine that creates the list cells once and sizes
 * the list to the quest count. The wrap helper then calls OnInitializeItem for each visible cell,
 * and that method reads listCell by wrapIndex.
 */
using ClientData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class MasterTaskCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject nodeTop;
        [SerializeField]
        private UISlider slider;
        [SerializeField]
        private List<UI_MasterTaskBoxCtrl> m_ArrayBox;

        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIWrapContentHelper contentHelper;
        /// <summary>
        /// Caches gameObject on first access through cachedGameObject.
        /// </summary>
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
        private List<UI_Cell_CoupleQuest> listCell = new List<UI_Cell_CoupleQuest>();
        private bool needRefresh = true;
        private UI_TaskWndNew taskWnd;

        private void Awake()
        {
            // Registered in Awake so the callback is in place before the coroutine sets the item
            // range.
            contentHelper.onInitItem = new UIWrapContentHelper.OnInitItem(OnInitializeItem);
        }
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is the quest's data index and wrapIndex is the reused cell's index; rows
            // past the end of the quest list are hidden.
            if (CSingleton<ClientTask>.Singleton.MasterQuest.Count > minIndex)
            {
                listCell[wrapIndex].ShowUI(CSingleton<ClientTask>.Singleton.MasterQuest[minIndex], taskWnd);
            }
            else
            {
                listCell[wrapIndex].Hide();
            }
        }


        public void ChooseHandle(UI_TaskWndNew wnd)
        {
            cachedGameObject.SetActive(true);
            // Only the first window passed in is kept; later calls keep using it.
            if (taskWnd == null)
                taskWnd = wnd;
            RefreshBox();
            UICoroutine.uiCoroutine.StartCoroutine(RefreshWrapContent(true));
        }

        public void RefreshBox()
        {
            // Without a master, the boxes and slider keep whatever they showed before.
            if (CSingleton<ClientMaster>.Singleton.HasMaster == false)
            {
                return;
            }
            var arr = Config_t_master_active.Singleton.Array;
            var data = CSingleton<ClientMaster>.Singleton.MasterInfo.Player;
            int reachedCount = 0;
            int count = m_ArrayBox.Count;
            for (int i = 0; i < count; i++)
            {
                // Reads the config array by box index, so the array needs at least as many entries
                // as m_ArrayBox.
                var config = arr[i];
                var reached = data.m_nActivity >= config.f_ActiveValue;
                // The claimed flag comes from m_setActive, looked up by the threshold cast to
                // byte.
                m_ArrayBox[i].Show(config, this, data.m_nActivity, data.m_setActive.Contains((byte)config.f_ActiveValue));
                if (reached)
                {
                    reachedCount++;
                }
            }

            // Each box owns an equal share 1/count of the slider, and tmpValue adds partial
            // progress toward the next unreached threshold. Example: thresholds 20, 40, 60, 80
            // with activity 50 give reachedCount 2, x = 10 and y = 20, so tmpValue = (10/4)/20 =
            // 0.125 and the value is 0.625.
            float tmpValue = 0;
            // At or above the last threshold no partial value is added, so the value is
            // reachedCount/count.
            if (data.m_nActivity > 0 && data.m_nActivity < arr[count - 1].f_ActiveValue)
            {
                uint x = 0;
                uint y = 1;
                if (reachedCount > 0)
                {
                    x = data.m_nActivity - arr[reachedCount - 1].f_ActiveValue;
                    y = arr[reachedCount].f_ActiveValue - arr[reachedCount - 1].f_ActiveValue;
                }
                else
                {
                    x = data.m_nActivity;
                    y = arr[reachedCount].f_ActiveValue;
                }
                tmpValue = (x * 1f / count) / y;

            }
            slider.value = reachedCount * 1f / count + tmpValue;
        }

        public void SendGetReward(ushort activeId)
        {
            // Only forwards the id; nothing on the panel is refreshed here.
            CSingleton<ClientMaster>.Singleton.SendMasterGetAccumuActiveReward(activeId);
        }

        public void HidePanel()
        {
            cachedGameObject.SetActive(false);
        }

        IEnumerator RefreshWrapContent(bool refresh = false)
        {
            // Cells are created only once; later calls reuse listCell.
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> objs = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, max = objs.Count; i < max; ++i)
                {
                    UI_Cell_CoupleQuest commonCell = objs[i].GetComponent<UI_Cell_CoupleQuest>();
                    listCell.Add(commonCell);
                }
            }
            // The item range is set on the next frame, after the cells exist.
            yield return null;
            contentHelper.SetItemRange(CSingleton<ClientTask>.Singleton.MasterQuest.Count);
            // True resets the panel and child positions, while false only refreshes the items.
            // ChooseHandle always passes true.
            if (refresh)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.UpdateAllItem();
            }
        }

    }

}
