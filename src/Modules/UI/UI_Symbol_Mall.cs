/*
 * Runs the sticker mall window. It lists every sticker config entry in a recycled scroll list,
 * with packs the player does not own first and owned packs after, each group sorted by f_Order.
 * The first opening prepares the pooled cells and builds the list. Later openings rerun the search
 * with the input text: empty text rebuilds the full sorted list, and any other text filters it by
 * name. OnInitializeItem fills a pooled cell from showList whenever the scroll list asks for one,
 * and selecting anything not tagged "Top" closes the window.
 */
using ClientData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Symbol_Mall : UI_AutoSortDepthWnd
    {
        [SerializeField]
        private UIInput m_InputSearch;

        [SerializeField]
        private GameObject m_BtnSearch;

        [SerializeField]
        private GameObject m_MallItem;

        [SerializeField]
        private GameObject m_BtnClose;

        [SerializeField]
        private UIWrapContentHelper m_WrapContentHelp;

        [SerializeField]
        private UIScrollView m_Sc;

        private List<UI_MallItem> m_ListSymbolRow = new List<UI_MallItem>();
        
        private List<Item_t_sticker> listSymbol = new List<Item_t_sticker>();

        private List<Item_t_sticker> showList = new List<Item_t_sticker>();
        
        private List<int> hadSymbolList = new List<int>();

        private bool m_IsInit;

        private bool m_IsSearch;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_symbol_mall; }
        }
         
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // The scroll list calls this back to fill its cells, so it is set before InitUI builds
            // or resets the list.
            m_WrapContentHelp.onInitItem = OnInitializeItem;

            // The owned ids are read on every opening, so the next rebuild in SortByHad sorts by
            // current ownership.
            hadSymbolList = CSingleton<ClientChat>.Singleton.hadSymbolList;

            InitUI();
        }

        public void Awake()
        {
            base.Awake();

            UIEventListener.Get(m_BtnSearch).onClick = OnClickBtnSearch;
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
        }
        
        /// <summary>
        /// 初始化UI
        /// </summary>
        private void InitUI()
        {
            //第一次加载初始化循环列表
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                // 初始化可复用item
                List<GameObject> m_ListCells = m_WrapContentHelp.PrepareCell(m_MallItem);
                // Only cells that carry a UI_MallItem join m_ListSymbolRow, and OnInitializeItem
                // indexes this list by wrap index.
                for (int i = 0, iCount = m_ListCells.Count; i < iCount; i++)
                {
                    UI_MallItem gameItem = m_ListCells[i].GetComponent<UI_MallItem>();
                    if (null != gameItem)
                    {
                        m_ListSymbolRow.Add(gameItem);
                    }
                }                
            }
            // Only the first opening builds straight from config. Later openings go through
            // SearchSymbol, which also rebuilds when the search text is empty.
            if (!m_IsInit)
            {
                InitSymbol();
                m_IsInit = true;
            }
            else
            {
                SearchSymbol();
            }
        }

        private void InitSymbol()
        {
            if (Config_t_sticker.Singleton.Array.Length < 4)
            {
                m_Sc.enabled = false;
            }

            // listSymbol is not cleared here, so each caller either clears it first, as
            // SearchSymbol does, or calls this only once, as InitUI does.
            for (int i = 0; i < Config_t_sticker.Singleton.Array.Length; i++)
            {
                listSymbol.Add(Config_t_sticker.Singleton.Array[i]);
            }
            //排序 按照已拥有和未拥有两种类别  按照order排序
            SortByHad();
            ShowSymbol(true, showList.Count);
        }

        private void ShowSymbol(bool isResetPanel, int listCount)
        {
            m_WrapContentHelp.SetItemRange(listCount);

            if (isResetPanel)
            {
                m_WrapContentHelp.ResetPanelAndClildPos();
            }
            else
            {
                m_WrapContentHelp.UpdateAllItem();
            }
        }

        private void OnEnable()
        {
            UICamera.onSelect += OnSelectCamera;
        }

        private void OnDisable()
        {
            UICamera.onSelect -= OnSelectCamera;
        }

        private void OnSelectCamera(GameObject selectObj, bool isSelect)
        {
            if (isSelect)
            {
                // Selecting an object tagged "Top" keeps the window open, and any other selection
                // closes it.
                if (selectObj.CompareTag("Top"))
                {
                    return;
                }
                HideUI();
            }
        }

        public void HideUI()
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // minIndex is used as the index into showList. When it is at or beyond the list's
            // count, the cell is left as it was.
            if (showList.Count > minIndex)
            {
                m_ListSymbolRow[wrapIndex].InitUI(showList[minIndex]);
            }
        }

        //搜索表情
        private void SearchSymbol()
        {
            string name = m_InputSearch.text;

            // Empty text rebuilds the full list from config, owned ids and sort order, and resets
            // the scroll list.
            if (m_InputSearch.text == "")
            {
                showList.Clear();
                listSymbol.Clear();
                InitSymbol();
                return;
            }

            showList.Clear();
            // Filters listSymbol, not showList, and keeps its stored order. After InitSymbol's
            // copy that is config order, so search results do not follow the unowned-then-owned
            // order.
            foreach (Item_t_sticker sticker in listSymbol)
            {
                if (sticker.f_Name.IndexOf(name) != -1)
                {
                    showList.Add(sticker);
                }
            }
            ShowSymbol(true, showList.Count);
        }

        /// <summary>
        /// 排序
        /// 排序规则：先按照已拥有和未拥有排序,再根据order排序
        /// </summary>
        private void SortByHad()
        {
            Item_t_sticker sticker = null;
            List<Item_t_sticker> hadlist = new List<Item_t_sticker>();

            //未拥有的表情
            showList.AddRange(listSymbol.Where(x => !hadSymbolList.Any(x2 => x.f_GroupID == x2)).ToList());

            showList.Sort(new MallItemComparer());

            //已拥有的表情
            for (int j = 0; j < hadSymbolList.Count; j++)
            {
                // Find returns null for an owned id that has no config entry, and such ids are
                // skipped.
                sticker = listSymbol.Find(t => t.f_GroupID == hadSymbolList[j]);
                if (sticker != null)
                {
                    hadlist.Add(sticker);
                }
            }

            hadlist.Sort(new MallItemComparer());

            // Owned packs follow the unowned ones, and each group is sorted on its own. For
            // example, unowned orders 5 and 2 with owned order 1 give 2, 5, 1.
            showList.AddRange(hadlist);
        }

        private void OnClickBtnSearch(GameObject go)
        {
            SearchSymbol();
            m_IsSearch = true;
        }

        private void OnClickBtnClose(GameObject go)
        {
            HideUI();
        }
    }

    public class MallItemComparer : System.Collections.Generic.IComparer<Item_t_sticker>
    {
        /// <summary>
        /// Compares f_Order as integers in ascending order and parses them on every call. A
        /// non-numeric f_Order makes int.Parse throw a FormatException. List.Sort is unstable, so
        /// packs with equal orders can appear in either order.
        /// </summary>
        public int Compare(Item_t_sticker x, Item_t_sticker y)
        {
            if (int.Parse(x.f_Order) > int.Parse(y.f_Order))
            {
                return 1;
            }
            if (int.Parse(x.f_Order) == int.Parse(y.f_Order))
            {
                return 0;
            }
            return -1;
        }
    }
}
