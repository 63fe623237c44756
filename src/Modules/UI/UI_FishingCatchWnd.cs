/*
 * Shows the fish that can be caught in each scene, grouped into one grid per scene. The cells are
 * built once at awake from the fishing catch config, and clicking a cell opens UI_FishInfoWnd for
 * its item. Each show reloads the background texture and resets the selected tag to Spirit, and
 * OnHideWnd releases that texture. The tag manager's choice is stored as a TagType.
 */
using ClientData;
using Common;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
  public class UI_FishingCatchWnd : UIWndBase, UI_Cell_FishingCatch.IHandler
  {
    /// <summary>
    /// 一级标签
    /// </summary>
    [SerializeField]
    private UI_TagManager m_TagManager;

    [SerializeField]
    private UIGrid m_JapanGrid;
    [SerializeField]
    private UIGrid m_SpiritGrid;
    [SerializeField]
    private UIGrid m_CrewGrid;
    [SerializeField]
    private UIGrid m_HawaiiGrid;
    [SerializeField]
    private UIGrid m_DreamGrid;
    [SerializeField]
    private UI_Cell_FishingCatch m_FishingCatchTemplate;

    [SerializeField]
    private UISprite m_BtnClose;

    [SerializeField]
    private UIFishingTextureCtrl m_fishingCtrl;

    [SerializeField]
    private UITexture m_Tex_BG;

    private NewPlayer.UIFishing selfCharacter;

    public enum TagType
    {
      Spirit,
      Crew,
      Japan,
      Hawaii
    }
    private TagType m_selectedTag = TagType.Spirit;

    private MainImageAssetItem BGAsset;


    public static void Create()
    {
      UIManager.ShowUISync(UIFlag.ui_fishing, UIFlag.ui_fishing_catch, UIFlag.none, false, null, UIFlag.none);
    }

    protected override void SetWndFlag()
    {
      m_UIID = UIFlag.ui_fishing_catch;
    }

    public override void InitWndOnAwake()
    {
      base.InitWndOnAwake();

      UIEventListener.Get(m_BtnClose.cachedGameObject).onClick = OnCloseClick;

      var allCatchConfig = Config_t_fishing_catch.Singleton.AllFishingCatch;

      // Builds one cell per fish ID for each catch config entry. The fish lists depend on whether
      // the activity checked by CheckIsStartActivity is open at awake time; cells are built only
      // here, so if that activity opens or closes later, the lists do not change.
      for (int i = 0; i < allCatchConfig.Count; i++)
      {
        var config = allCatchConfig[i];
        bool isActicity = CheckIsStartActivity();
        List<uint> fishIDs = Config_t_fishing_catch.Singleton.GetFishingCatchBySceneID(config.f_SceneID, isActicity);
        Transform parent = m_JapanGrid.transform;
        for (int j = 0; j < fishIDs.Count; j++)
        {
          var fishconfig = Config_t_item.Singleton.GetConfig(fishIDs[j]);
          // Items of the material type Collections are left out of the catch lists.
          if (fishconfig != null && fishconfig.f_Type1 == (int)EItemType.Material && fishconfig.f_Type2 == (int)EItemType_Material.Collections)
          {
            continue;
          }
          // An unknown scene ID is logged, and its fish go to the Japan grid, which is the value
          // parent holds before the switch.
          switch (config.f_SceneID)
          {
            case (uint)EScene.Spririt:
              parent = m_SpiritGrid.transform;
              break;
            case (uint)EScene.Crew:
              parent = m_CrewGrid.transform;
              break;
            case (uint)EScene.Japan:
              parent = m_JapanGrid.transform;
              break;
            case (uint)EScene.Hawaii:
              parent = m_HawaiiGrid.transform;
              break;
            case (uint)EScene.Dream:
              parent = m_DreamGrid.transform;
              break;
            default:
              Debug.Log("Unknown decorate card type: " + config.f_SceneID);
              break;
          }
          UI_Cell_FishingCatch catchItem = m_FishingCatchTemplate.Instantiate(parent);
          catchItem.Init(this, config, fishIDs[j]);
          catchItem.name = fishIDs[j].ToString();
          catchItem.Show = true;
        }
      }
      m_TagManager.onChooseHandle += OnChooseHandle;
    }

    void OnChooseHandle(int index)
    {
      // Enum.Parse on the index digits maps 0 to Spirit, 1 to Crew, 2 to Japan and 3 to Hawaii;
      // other numbers parse without error into TagType values that have no name.
      m_selectedTag = (TagType)System.Enum.Parse(typeof(TagType), index.ToString());
      Reset();
    }

    public override void OnShowWnd(UIWndData wndData)
    {
      base.OnShowWnd(wndData);
      // Releases a background left from a show that had no hide in between, before a new one is
      // loaded.
      if (BGAsset != null)
      {
        BGAsset.Destroy();
        BGAsset = null;
      }
      BGAsset = new MainImageAssetItem("UI_BG/", "idol_road_popwnd", true, false);
      BGAsset.Load(() =>
      {
        m_Tex_BG.mainTexture = BGAsset.TexObject;
      });
      m_selectedTag = TagType.Spirit;
      Reset();
    }

    public void Reset()
    {
    }

    bool CheckIsStartActivity()
    {
      // Reports whether the activity config with ID 54 is open at the player's current server
      // time.
      var cfg = Config_t_activity.Singleton.GetConfig(54u);
      return cfg.IsOpen(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
    }
    //event
    public void OnCloseClick(GameObject go)
    {
      Close();
    }

    public override void OnHideWnd()
    {
      base.OnHideWnd();
      if (BGAsset != null)
      {
        BGAsset.Destroy();
        BGAsset = null;
        m_Tex_BG.mainTexture = null;
      }
    }

    public void OnClickCell(UI_Cell_FishingCatch w)
    {
      if (w != null)
      {
        // Opens the detail popup for the item held by the cell, with no drop tip.
        UI_FishInfoWnd.Create(w.Data);
      }
    }
  }
}
