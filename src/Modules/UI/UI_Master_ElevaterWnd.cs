/*
 * Lists the graduation config rows together with the player's promote progress, and lets the
 * player promote once every row is done. RefreshWrapContent builds the cell pool and loads the
 * config list once. On each call it reads m_setPromote and m_nBuild from ClientMaster, recolors
 * the promote button and redraws the rows. Start resets the scroll position, while OnEnable only
 * redraws.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Master_ElevaterWnd : MonoBehaviour
    {

        List<Item_t_master_graduation> listGrad = new List<Item_t_master_graduation>();
        List<UI_Cell_Master_Elevate> listCell = new List<UI_Cell_Master_Elevate>();
        [SerializeField]
        GameObject btnGotoQuest;
        [SerializeField]
        UISprite btnUp;
        [SerializeField]
        UILabel labelUp;
        [SerializeField]
        GameObject cellPrefab;
        [SerializeField]
        UIWrapContentHelper contentHelper;
        [SerializeField]
        UILabel labelBuild;


        uint build = 0;
        List<byte> m_setPromote;
        /// <summary>
        /// Recomputed on each refresh; OnClickUp checks it before prompting.
        /// </summary>
        bool canPromote = false;

        void Awake()
        {
            contentHelper.onInitItem = OnInitializeItem;
            UIEventListener.Get(btnGotoQuest).onClick = OnClickGotoQuest;
            UIEventListener.Get(btnUp.gameObject).onClick = OnClickUp;
        }

        void OnEnable()
        {
            // On first activation OnEnable runs before Start, so this call builds the pool and
            // Start then resets the position.
            RefreshWrapContent(false);
        }

        void Start()
        {
            RefreshWrapContent(true);
        }


        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            if (listGrad.Count > minIndex)
            {
                // Each cell gets its row and the next row; the last row gets null and isLast. With
                // 5 rows, minIndex 4 is the last.
                bool isLast = (listGrad.Count - 1) == minIndex;
                listCell[wrapIndex].Show(listGrad[minIndex], isLast ? null : listGrad[minIndex + 1], m_setPromote, build, isLast);
            }
            else
            {
                listCell[wrapIndex].Hide();
            }
        }

        public void RefreshWrapContent(bool refresh)
        {
            if (!contentHelper.WasInitPrefab)
            {
                List<GameObject> listObj = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, max = listObj.Count; i < max; ++i)
                {
                    var v = listObj[i].GetComponent<UI_Cell_Master_Elevate>();
                    listCell.Add(v);
                }
                // Config is copied into the list only on the first, pool-building call.
                listGrad = Config_t_master_graduation.Singleton.Array.ToList();
            }

            var masterPlayer = CSingleton<ClientMaster>.Singleton.MasterInfo.Player;
            m_setPromote = masterPlayer.m_nBase.m_setPromote;
            build = masterPlayer.m_nBuild;
            labelBuild.text = build.ToString();

            // Promotion is allowed only when the counts are equal, for example 6 graduation rows
            // and 6 entries in m_setPromote.
            canPromote = listGrad.Count == m_setPromote.Count;
            btnUp.spriteName = canPromote ? "btn_yellow" : "btn_gray";
            labelUp.color = canPromote ? new Color(0.7882353f, 0.4078431f, 0f) : new Color(0.3764706f, 0.3568628f, 0.3568628f);
            contentHelper.SetItemRange(listGrad.Count);

            if (refresh)
            {
                contentHelper.ResetPanelAndClildPos();
            }
            else
            {
                contentHelper.UpdateAllItem();
            }
        }

        void OnClickGotoQuest(GameObject go)
        {
            TaskExtendData exData = new TaskExtendData() { tagIndex = 7 };
            // Opens the task window on task tag 7, with master info as the window to return to.
            UIManager.ShowUISync(UIFlag.ui_task, UIFlag.none, exData, UIFlag.ui_master_info);
        }

        void OnClickUp(GameObject go)
        {
            // The gray button still receives clicks, so the state is checked here.
            if (!canPromote)
            {
                return;
            }

            string tips = Localization.Get("晋升后，将获得开辟新师门的资格，  但无法回到原有的师门；师门名录功能将暂时无法使用，直至您开辟了属于您的新师门，是否确认晋升？");
            // The promote request is sent only from the confirm callback.
            UIMessageMgr.ShowScrollMessageBox("", tips, () =>
            {
                CSingleton<ClientMaster>.Singleton.SendMasterPromote();
            });
        }

    }
}
