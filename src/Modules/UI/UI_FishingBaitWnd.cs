/*
 * Lets the player pick one fishing bait before fishing. Each show rebuilds one cell for every bait
 * config entry that has an item config, and the cells report Equip clicks back through IHandler.
 * The selection is a single toggled cell kept in m_CurrFishBait. Start Fishing requires a
 * selection, stores the bait ID on ClientFish, broadcasts LocalPlayerGoToFish with the fishing
 * parameter's index, and then closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using ClientData;
using Common;
using Room;

namespace Modules.UI
{
  public class UI_FishingBaitWnd : UIWndBase, UI_Cell_FishingBait.IHandler
  {
    /// <summary>
    /// close btn
    /// </summary>
    [SerializeField]
    UISprite m_BtnClose;
    /// <summary>
    /// cell template
    /// </summary>
    [SerializeField]
    UI_Cell_FishingBait m_CellItem;
    [SerializeField]
    UIGrid m_Grid;
    [SerializeField]
    UISprite m_BtnStartFishing;

    [SerializeField]
    UITexture m_Tex_BG;
    private MainImageAssetItem bgAsset;

    //data
    private Dictionary<uint, Item_t_fishing_bait> m_AllFishingBait = new Dictionary<uint, Item_t_fishing_bait>();
    private List<UI_Cell_FishingBait> m_CellFishingBaitList = new List<UI_Cell_FishingBait>();
    private FishingParameter m_FishingPar;

    private UIFlag m_preUIID;
    private UI_Cell_FishingBait m_CurrFishBait;

    public static void Create(UIFlag m_preUIID, object exData)
    {
      UIManager.ShowUISync(UIFlag.ui_fishing, UIFlag.ui_fishing_bait, m_preUIID, false, exData, UIFlag.none);
    }

    protected override void SetWndFlag()
    {
      m_UIID = UIFlag.ui_fishing_bait;
    }

    public override void InitWndOnAwake()
    {
      base.InitWndOnAwake();
      UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;
      UIEventListener.Get(m_BtnStartFishing.cachedGameObject).onClick = OnStartFishingClick;

      // Replaces the empty dictionary with the bait config table; its keys are item IDs, which
      // each show looks up in Config_t_item.
      m_AllFishingBait = Config_t_fishing_bait.Singleton.configDic;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
      base.OnShowWnd(wndData);

      // When ExData is missing, the source window and fishing parameter from the previous show are
      // kept.
      if (wndData != null && wndData.ExData != null)
      {
        m_preUIID = wndData.PreUIID;
        m_FishingPar = wndData.ExData as FishingParameter;
      }

      bgAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd", true, false);
      bgAsset.Load(() =>
      {
        m_Tex_BG.mainTexture = bgAsset.TexObject;
      });


      int i = 0;
      // Cells are created on every show; those of a show while shown are destroyed first.
      // OnHideWnd only clears their textures and empties the list.
      for (int j = 0; j < m_CellFishingBaitList.Count; j++)
      {
        m_CellFishingBaitList[j].ClearTx();
        NGUITools.Destroy(m_CellFishingBaitList[j].gameObject);
      }
      m_CellFishingBaitList.Clear();
      // Entries without an item config are logged and get no cell; each cell that is created is
      // named after its item ID.
      foreach (KeyValuePair<uint, Item_t_fishing_bait> kp in m_AllFishingBait)
      {
        Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(kp.Key);
        if (itemConfig != null)
        {
          i += 1;
          UI_Cell_FishingBait comItem = this.m_CellItem.Instantiate(m_Grid.transform);
          comItem.InitUI(this, kp.Value, itemConfig);
          comItem.Show = true;
          comItem.name = kp.Key.ToString();
          m_CellFishingBaitList.Add(comItem);
        }
        else
        {
          Debug.LogError("ItemID Dot find:" + kp.Key.ToString());
        }
      }
    }

    public override void OnHideWnd()
    {
      base.OnHideWnd();
      //clear item tex
      for (int i = 0; i < m_CellFishingBaitList.Count; i++)
      {
        m_CellFishingBaitList[i].ClearTx();
      }
      m_CellFishingBaitList.Clear();
      // The bait selection does not carry over to the next show.
      m_CurrFishBait = null;
      if (bgAsset != null)
      {
        bgAsset.Destroy();
        bgAsset = null;
      }
    }
    //event
    void OnCloseClick(GameObject go)
    {
      Close();
    }
    void OnStartFishingClick(GameObject go)
    {
      if (m_CurrFishBait == null)
      {
        UIMessageMgr.ShowMessageTips(Localization.Get("当前还没装备鱼饵"));
        return;
      }

      // The parameter is read again from ClientFish at this point, replacing the one passed in at
      // show. If ClientFish has no parameter, no bait is stored and nothing is broadcast, but the
      // window still closes.
      m_FishingPar = CSingleton<ClientFish>.Singleton.CurFishParame;
      if (m_FishingPar != null)
      {
        CSingleton<ClientFish>.Singleton.FishingFoodID = m_CurrFishBait.FishingBait.f_BaitID;
        Common.Messenger.Messenger<byte>.Broadcast("LocalPlayerGoToFish", m_FishingPar.index);
      }
      Close();
    }

    public void OnClickBuy(UI_Cell_FishingBait w)
    {
    }


    bool IsSelectedFishBait(UI_Cell_FishingBait w)
    {
      return m_CurrFishBait == w;
    }
    /// <summary>
    /// Toggles the selection, then redraws every cell so that at most one appears selected. With A
    /// selected, clicking B selects B and resets A; clicking B again leaves nothing selected.
    /// </summary>
    public void OnClickEquip(UI_Cell_FishingBait w)
    {
      if (w != null)
      {
        m_CurrFishBait = IsSelectedFishBait(w) ? null : w;
        for (int i = 0; i < m_CellFishingBaitList.Count; i++)
        {
          bool isSele = false;
          if (m_CurrFishBait == m_CellFishingBaitList[i])
            isSele = true;
          m_CellFishingBaitList[i].Reset(isSele);
        }

      }
    }

  }


}
