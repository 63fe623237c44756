/*
 * Lists fish-tank event records passed in as a List<FishDayData> through the window data. Each
 * time data arrives, SortData destroys the old rows and walks the list from the last entry to the
 * first. It adds a date header whenever the day changes, followed by an event row for every
 * record. The background texture is loaded when the window is shown and released when it is
 * hidden.
 */
using ClientData;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Aquarium_Data : UIWndBase
    {
        [SerializeField]
        private GameObject m_Btn_Close = null;
        [SerializeField]
        private UIGrid m_Obj_Content = null;
        [SerializeField]
        private GameObject m_Pre_DatePrefab = null;
        [SerializeField]
        private GameObject m_Pre_EventPrefab = null;
        [SerializeField]
        private UITexture m_Tex_BG = null;

        private Common.MainImageAssetItem ImageAsset;

        /// <summary>
        /// Holds every row made by SortData, both date headers and event rows, so the next rebuild
        /// can destroy all of them.
        /// </summary>
        private List<UI_Aquarium_DataItem> datas = new List<UI_Aquarium_DataItem>();

        private List<ClientData.FishDayData> dataList = new List<FishDayData>();

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            
            UIEventListener.Get(m_Btn_Close).onClick = OnClickReturn;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // Loaded at most once per showing, because OnHideWnd destroys it and sets it back to
            // null.
            if (ImageAsset == null)
            {
                ImageAsset = new Common.MainImageAssetItem("UI_BG/", "idol_road_popwnd", true, false);
                ImageAsset.Load(() =>
                {
                    m_Tex_BG.mainTexture = ImageAsset.TexObject;
                });
            }

            if (wndData != null && wndData.ExData != null)
            {
                // ExData must be a List<FishDayData> or the cast throws; if no data is given, the
                // rows from the last showing stay.
                this.dataList = (List<FishDayData>)wndData.ExData;
                SortData();
            }
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
        }

        void InitDataShow()
        {

        }

        private void SortData()
        {
            for (int n = 0; n < datas.Count; n++)
            {
                // Rows are detached before Destroy because Unity destroys objects only at the end
                // of the frame, and the grid's Reposition below would otherwise still lay them
                // out.
                datas[n].transform.parent = null;
                Destroy(datas[n].gameObject);
            }
            datas.Clear();
            // Starts at 0, so the first record gets a header unless its day is 0.
            uint day = 0;
            // Walks the list backwards, so the last record appears first in the grid.
            for (int i = this.dataList.Count - 1; i >= 0; i--)
            {
                // Only the day field is compared; month and year are not checked.
                if (dataList[i].day != day)
                {
                    GameObject go_date = Instantiate(m_Pre_DatePrefab);
                    go_date.transform.parent = m_Obj_Content.transform;
                    go_date.transform.localScale = Vector3.one;
                    // The header text comes from ParseData, which joins the numbers with dashes
                    // and no zero padding.
                    go_date.GetComponent<UI_Aquarium_DataItem>().InitData(ParseData(dataList[i].year, dataList[i].month, dataList[i].day));
                    datas.Add(go_date.GetComponent<UI_Aquarium_DataItem>());
                    day = dataList[i].day;
                }
                GameObject go = Instantiate(m_Pre_EventPrefab);
                go.transform.parent = m_Obj_Content.transform;
                go.transform.localScale = Vector3.one;
                go.GetComponent<UI_Aquarium_DataItem>().InitEvent(dataList[i].oldroleid, dataList[i].action, dataList[i].itemnum, dataList[i].itemid);
                datas.Add(go.GetComponent<UI_Aquarium_DataItem>());
            }
            // Lays out the grid once, after all rows are added.
            m_Obj_Content.Reposition();
        }

        private string ParseData(uint year, uint month, uint day)
        {
            return string.Format("{0}-{1}-{2}", year, month, day);
        }

        private void OnClickReturn(GameObject go)
        {
            Close();
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_aquarium_data;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Frees the background texture and clears it from the UITexture so the next show loads
            // it again.
            if (ImageAsset != null)
            {
                ImageAsset.Destroy();
                ImageAsset = null;
                m_Tex_BG.mainTexture = null;
            }
        }
    }
}
