/*
 * Window that lists the stickers of one pack in a recycled, wrapped scroll list. OnShowWnd expects
 * wndData.ExData to be an Item_t_sticker and looks up its details and title. It then builds the
 * row cells once and sizes and resets the list from the pack's maximum count in the details
 * config. Each visible row is refilled through OnInitializeItem with its index range and the
 * current pack.
 */
using Modules.UI;
using UnityEngine;
using System.Collections.Generic;


//ui_chat_symbol_information
public class UI_Symbol_Information : UI_AutoSortDepthWnd
{
    [SerializeField]
    private GameObject m_BtnBack;

    [SerializeField] private GameObject m_BtnClose;

    [SerializeField]
    private UIWrapContentHelper m_WrapContentHelp;

    [SerializeField]
    private GameObject prefabSymbolRow;

    [SerializeField]
    private GameObject m_BtnClose2;

    [SerializeField]
    private UILabel m_Label_Title;

    private Item_t_sticker m_CurSticker;

    private Item_t_sticker_details m_CurStickerDetails;

    /// <summary>
    /// Filled once in InitSymbolInformation and indexed by the helper's wrapIndex, so its order
    /// must match the order in which PrepareCell returned the cells.
    /// </summary>
    private List<UI_Cell_StickerRow> m_ListStickerRow = new List<UI_Cell_StickerRow>();

    protected override UIFlag UIFlag
    {
        get
        {
            return UIFlag.ui_chat_symbol_information;
        }
    }


    public override void InitWndOnAwake()
    {
        base.InitWndOnAwake();
        UIEventListener.Get(m_BtnBack).onClick = OnClickBtnBack;
        UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
        UIEventListener.Get(m_BtnClose2).onClick = OnClickBtnClose;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
        base.OnShowWnd(wndData);
        m_CurSticker = wndData.ExData as Item_t_sticker;
        m_CurStickerDetails = Config_t_sticker_details.Singleton.GetConfig(m_CurSticker.f_GroupID);
        m_Label_Title.text = m_CurSticker.f_Name;
        // Assigned before ShowSymbol so that rows laid out by the helper are filled with this
        // pack.
        m_WrapContentHelp.onInitItem = OnInitializeItem;
        InitSymbolInformation(m_CurSticker.f_GroupID);
        ShowSymbol(true);
    }

    private void OnEnable()
    {
        UICamera.onSelect += OnSelectCamera;
    }

    private void OnDisable()
    {
        UICamera.onSelect -= OnSelectCamera;
    }

    private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
    {
        // minIndex and maxIndex come from the helper and give the range of stickers this row
        // shows.
        m_ListStickerRow[wrapIndex].InitData(minIndex, maxIndex,m_CurSticker,m_CurStickerDetails, true);
    }

    private void OnSelectCamera(GameObject selectObj, bool isSelect)
    {
        if (isSelect)
        {
            if (selectObj.CompareTag("Top"))
            {
                return;
            }
        }
    }

    public void HideUI()
    {
        UIManager.HideUIWnd(UIID);
    }

    private void OnClickBtnBack(GameObject go)
    {
        // Returns to the symbol mall, passing the back button's position as the payload and this
        // window's UIID.
        UIManager.ShowUISync(UIFlag.ui_world, UIFlag.ui_symbol_mall, UIFlag.ui_chat, false,m_BtnBack.transform.position, UIID);
    }

    private void OnClickBtnClose(GameObject go)
    {
        HideUI();
    }
    
    
    #region 表情符号
    private void ShowSymbol(bool isResetPanel)
    {
        m_WrapContentHelp.SetItemRange(Config_t_sticker_details.Singleton.GetMaxNum(m_CurSticker.f_GroupID));
        if (isResetPanel)
        {
            m_WrapContentHelp.ResetPanelAndClildPos();
        }
        else
        {
            m_WrapContentHelp.UpdateAllItem();
        }
    }

    private void InitSymbolInformation(uint id)
    {
        // Guarded so that reopening the window does not create or register the rows again;
        // prepared objects without a UI_Cell_StickerRow are skipped.
        if (!m_WrapContentHelp.WasInitPrefab)
        {
            List<GameObject> prepareObjList = m_WrapContentHelp.PrepareCell(prefabSymbolRow);

            for (int i = 0, imax = prepareObjList.Count; i < imax; ++i)
            {

                var stickerRow = prepareObjList[i].GetComponent<UI_Cell_StickerRow>();
                if (stickerRow)
                {
                    m_ListStickerRow.Add(stickerRow);
                }
            }
        }
        // Reloads the pack by id from Config_t_sticker, replacing the object taken from ExData.
        m_CurSticker = Config_t_sticker.Singleton.GetConfig(id);
        m_CurStickerDetails = Config_t_sticker_details.Singleton.GetConfig(id);
    }

    #endregion
}
