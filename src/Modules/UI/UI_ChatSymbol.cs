/*
 * Emoji picker window for chat. On its first show InitUI builds a row of tabs: one for the first
 * built-in symbol set and one for each sticker group the player owns. It also prepares the pooled
 * rows for small symbols and big stickers and shows symbol set 1. Switching tabs in
 * OnChangeByCheckBox toggles the child panels Panel_48 (the default tab) and Panel_49 (sticker
 * tabs), and reloads the sticker grid for the group whose name matches the tab. Every show moves
 * the window to the point passed in ExData. While it is enabled, selecting any object that is not
 * tagged Top closes it, and the mall button opens the symbol mall.
 */
using UnityEngine;
using Common;
using ClientData;
using System.Collections.Generic;

namespace Modules.UI
{
    /// <summary>
    /// 聊天表情面板
    /// </summary>
    public class UI_ChatSymbol : UI_AutoSortDepthWnd
    {
        #region 表情
        //偏移
        [SerializeField]
        private float m_OffsetX = 100f;

        [SerializeField]
        GameObject m_PrefabCheckBox;

        [SerializeField]
        GameObject m_CheckBoxParent;

        [SerializeField]
        GameObject m_PrfabSymbolRow;

        [SerializeField]
        UIWrapContentHelper m_WrapContentHelp;


        //表情大图预制
        [SerializeField]
        GameObject m_PrfabSymbolRowBig;

        [SerializeField]
        UIWrapContentHelper m_WrapContentHelpBig;


        [SerializeField]
        GameObject m_BuyRoot;

        [SerializeField]
        GameObject m_BtnBuy;

        [SerializeField]
        UILabel m_Label_Days;

        [SerializeField]
        UILabel m_Label_Price;

        [SerializeField]
        UISprite m_SpriteCurrency;

        [SerializeField]
        GameObject m_BtnMall;

        [SerializeField]
        GameObject m_Parent;

        [SerializeField]
        UIScrollView m_Sc;

        /// <summary>
        /// Direct children of m_Parent named Panel_48 or Panel_49, collected once in InitUI.
        /// </summary>
        private List<GameObject> listSc = new List<GameObject>();




        /// <summary>
        /// InitUI runs only on the first show, so the tabs reflect the owned sticker groups at that
        /// moment; later shows only reposition the window.
        /// </summary>
        private bool m_IsInit;

        /// <summary>
        /// m_CurSymbol drives the small rows, m_CurSticker and m_CurSticker_Details drive the big
        /// rows, and curStickerID is resolved from the selected tab's name.
        /// </summary>
        private Item_t_symbol m_CurSymbol;

        private Item_t_sticker m_CurSticker;

        private Item_t_sticker_details m_CurSticker_Details;

        private string curStickerName;

        private uint curStickerID;

        /// <summary>
        /// 表情行列表
        /// </summary>
        private List<UI_Cell_SymbolRow> m_ListSymbolRow = new List<UI_Cell_SymbolRow>();

        //表情大图集
        private List<UI_Cell_StickerRow> m_ListSymbolRowBig = new List<UI_Cell_StickerRow> ();

        //已有表情集表
        public List<int> hadSymbolList = new List<int>();

        #endregion

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_chat_symbol; }
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            if (!m_IsInit)
            {
                // GetSymbol is called before the list is read; the field then refers to
                // ClientChat's list of owned sticker group IDs.
                ClientChat.Singleton.GetSymbol();
                hadSymbolList = ClientChat.Singleton.hadSymbolList;

                InitUI(wndData.PreUIID);
            }

            //界面位置设置
            Vector3 pos = (Vector3)wndData.ExData;
            //在正上方
            this.CachedTransform.position = pos;
            // Subtracting (-70, 20, 0) shifts the window 70 units right and 20 units down, in
            // local units, from the given point.
            this.CachedTransform.localPosition -= new Vector3(-70, 20, 0); ;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        private void InitUI(UIFlag preID)
        {
            /*
            * listener
            */
            UIEventListener.Get(m_BtnBuy).onClick = OnClickBtnBuy;
            UIEventListener.Get(m_BtnMall).onClick = OnClickBtnMall;


            /*
             * 表情 
             * 
             * wrap
             */
            m_WrapContentHelp.onInitItem = OnInitializeItem;
            // The wrap callbacks are assigned before PrepareCell and ShowSymbol, so that the first
            // layout already fills the rows.
            m_WrapContentHelpBig.onInitItem = OnInitializeItemBig;
           


            /*
             * UIToggle
             */
            var listAllSymbol = new List<Item_t_symbol>(Config_t_symbol.Singleton.configDic.Values);
            var listAllSticker = new List<Item_t_sticker>(Config_t_sticker.Singleton.configDic.Values);

            // Running tab count shared by both loops, so the tabs line up from left to right.
            int offX = 0;//用于修正表情位置
            //显示系统自带
            for (int i = 0; i < 1; i++)
            {
                var go = NGUITools.AddChild(m_CheckBoxParent, m_PrefabCheckBox);
                go.name = listAllSymbol[i].f_Name;
                go.transform.localPosition = new Vector3(offX * m_OffsetX, 0, 0);
                go.SetActive(true);

                ++offX;

                var checkbox = go.GetComponent<UICheckBox>();
                checkbox.labelChild.text = string.Format("[b]{0}[-]", listAllSymbol[i].f_Name);
                if (i == 0)
                {
                    checkbox.Set(true, false);
                }
                else
                {
                    checkbox.Set(false, false);
                }

                checkbox.onChange = OnChangeByCheckBox;
            }

            // While the auto horn window is open, the mall button is hidden and no sticker tabs
            // are added.
            bool isAutoHorn = UIManager.IsUIShowing(UIFlag.ui_chat_auto_horn);
            m_BtnMall.SetActive(!isAutoHorn);
            if (!isAutoHorn)
            {
                for (int i = 0, imax = listAllSticker.Count; i < imax; i++)
                {
                    //是否有该表情集
                    if (hadSymbolList.Contains((int)listAllSticker[i].f_GroupID))
                    {
                        // In the Horn chat tag, or when the window was opened from
                        // ui_chat_auto_horn, groups whose detail f_Type is 2 get no tab.
                        if (ClientChat.CurrShowTag == eChatTagType.Horn || preID == UIFlag.ui_chat_auto_horn)
                        {
                            //小喇叭不显示表情集
                            if (Config_t_sticker_details.Singleton.GetConfig(listAllSticker[i].f_GroupID).f_Type == 2)
                            {
                                continue;
                            }
                        }

                        var go = NGUITools.AddChild(m_CheckBoxParent, m_PrefabCheckBox);
                        go.name = listAllSticker[i].f_Name;
                        go.transform.localPosition = new Vector3(offX * m_OffsetX, 0, 0);
                        go.SetActive(true);

                        ++offX;
                        // offX has already been incremented, so the first sticker tab (offX 2)
                        // gets the sprite "1/57" and the next one "1/58".
                        go.transform.GetChild(2).GetComponent<UISprite>().spriteName = 1+"/"+ (55 + offX).ToString();

                        var checkbox = go.GetComponent<UICheckBox>();
                        checkbox.labelChild.text = string.Format("[b]{0}[-]", listAllSticker[i].f_Name);
                        // The default symbol tab is the checked one, as its panel is the one shown.
                        checkbox.Set(false, false);

                        checkbox.onChange = OnChangeByCheckBox;
                    }
                }
            }

            // Guarded so the cells are prepared only once; OnInitializeItem indexes this list by
            // wrapIndex, so it relies on every prepared cell having a UI_Cell_SymbolRow.
            if (!m_WrapContentHelp.WasInitPrefab)
            {
                var list_Obj_SymbolRow = m_WrapContentHelp.PrepareCell(m_PrfabSymbolRow);

                for (int i = 0, imax = list_Obj_SymbolRow.Count; i < imax; i++)
                {
                    var symbolRow = list_Obj_SymbolRow[i].GetComponent<UI_Cell_SymbolRow>();
                    if (symbolRow)
                    {
                        m_ListSymbolRow.Add(symbolRow);
                    }
                };
            }

            //表情大图
            if (!m_WrapContentHelpBig.WasInitPrefab)
            {
                var list_Obj_StickerRow = m_WrapContentHelpBig.PrepareCell(m_PrfabSymbolRowBig);

                for (int i = 0, imax = list_Obj_StickerRow.Count; i < imax; i++)
                {
                    var symbolRow = list_Obj_StickerRow[i].GetComponent<UI_Cell_StickerRow>();
                    if (symbolRow)
                    {
                        m_ListSymbolRowBig.Add(symbolRow);
                    }
                };
            }            


            // Symbol set 1 is shown first, with the scroll panel reset to its start.
            m_CurSymbol = Config_t_symbol.Singleton.GetConfig(1);
            ShowSymbol(true);

            m_IsInit = true;

            // Panel_49 is hidden right away so that only the default tab's Panel_48 shows at
            // first.
            GetAllChildSc(m_Parent, listSc);
            foreach (var v in listSc)
            {
                if (v.name == "Panel_49")
                {
                    v.SetActive(false);
                }
            }
        }



        /// <summary>
        /// 点击之外处理  
        /// </summary>
        void OnEnable()
        {
            // Subscribed only while enabled, so a hidden window does not react to selections.
            UICamera.onSelect += OnSelectCamera;
        }

        void OnDisable()
        {
            UICamera.onSelect -= OnSelectCamera;
        }

        void OnSelectCamera(GameObject selectObj, bool isSelect)
        {
            // Only a new selection counts; any selected object without the Top tag closes this
            // window.
            if (isSelect)
            {
                //如果有Top标签的也不隐藏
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

        /// <summary>
        /// 显示界面表情
        /// </summary>
        void ShowSymbol(bool isResetPanel)
        {
            // Sets the item count to f_MaxNum, then either rewinds the panel or refreshes the
            // visible rows in place.
            m_WrapContentHelp.SetItemRange(m_CurSymbol.f_MaxNum);
            if (isResetPanel)
            {
                m_WrapContentHelp.ResetPanelAndClildPos();
            }
            else
            {
                m_WrapContentHelp.UpdateAllItem();
            }
        }
        void ShowSticker(bool isResetPanel,uint stickerID)
        {
            // The item count comes from the sticker details for the given group.
            m_WrapContentHelpBig.SetItemRange(Config_t_sticker_details.Singleton.GetMaxNum(stickerID));
            if (isResetPanel)
            {
                m_WrapContentHelpBig.ResetPanelAndClildPos();
            }
            else
            {
                m_WrapContentHelpBig.UpdateAllItem();
            }
            
        }

        void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex chooses the pooled row, and minIndex..maxIndex is the item range it shows;
            // the final flag is false here and true for the big rows.
            m_ListSymbolRow[wrapIndex].InitData(minIndex, maxIndex, m_CurSymbol, false);
        }

        void OnInitializeItemBig(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            m_ListSymbolRowBig[wrapIndex].InitData(minIndex, maxIndex, m_CurSticker, m_CurSticker_Details, true);
        }

        void OnChangeByCheckBox(UICheckBox checkBox)
        {
            // Only a tab that becomes checked is handled, and the tab is identified by its
            // GameObject name, which is the config f_Name.
            if (checkBox.value)
            {
                if (checkBox.gameObject.name == "默认" || checkBox.gameObject.name== "Default")
                {
                    ScrollResetPosition(m_Sc);
                    foreach (var v in listSc)
                    {
                        if (v.name == "Panel_49")
                        {
                            v.SetActive(false);
                        }
                        if (v.name == "Panel_48")
                        {
                            v.SetActive(true);
                        }
                    }
                }
                else
                {
                    foreach (var v in listSc)
                    {
                        if (v.name == "Panel_49")
                        {
                            v.SetActive(true);
                        }
                        if (v.name == "Panel_48")
                        {
                            v.SetActive(false);
                        }
                    }

                    // The order matters: ChangeSticker turns the name into curStickerID, and the
                    // configs and grid below all read that ID.
                    curStickerName = checkBox.gameObject.name;

                    ChangeSticker();
                    m_CurSticker = Config_t_sticker.Singleton.GetConfig(curStickerID);
                    m_CurSticker_Details = Config_t_sticker_details.Singleton.GetConfig(curStickerID);
                    ShowSticker(true, curStickerID);
                }

            }
        }

        void ChangeSticker()
        {
            // A linear scan where the last matching name wins; if nothing matches, curStickerID
            // keeps its previous value.
            for (int i = 0; i < Config_t_sticker.Singleton.Array.Length; i++)
            {
                if (Config_t_sticker.Singleton.Array[i].f_Name == curStickerName)
                {
                    curStickerID = Config_t_sticker.Singleton.Array[i].f_GroupID;
                }
            }
        }

        /// <summary>
        /// 收集表情面板节点
        /// </summary>
        void GetAllChildSc(GameObject parent, List<GameObject> listSc)
        {
            Transform childTr;
            // Only direct children are checked, not deeper descendants.
            for (int i = 0; i < parent.transform.childCount; i++)
            {
                childTr = parent.transform.GetChild(i);
                if (childTr.gameObject.name == "Panel_48" || childTr.gameObject.name == "Panel_49")
                {
                    listSc.Add(childTr.gameObject);
                }
            }
        }

        /// <summary>
        /// 表情集滚动条设为顶级
        /// </summary>
        /// <param name="scroll"></param>
        public void ScrollResetPosition(UIScrollView scroll)
        {
            if (scroll != null)
            {
                scroll.ResetPosition();
            }
        }

        void OnClickBtnBuy(GameObject go)
        {

        }

        void OnClickBtnMall(GameObject go)
        {
            // Opens ui_symbol_mall through UIManager with the listed window flags.
            UIManager.ShowUISync(
                UIFlag.ui_world,
                UIFlag.ui_symbol_mall,
                UIFlag.ui_chat,
                false,
                UIFlag.none,
                UIFlag.none);
        }
    }
}
