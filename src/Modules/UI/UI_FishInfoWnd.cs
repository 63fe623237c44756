/*
 * Shows a popup with a fish item's details. Create stores an optional drop tip on the item and
 * asks UIManager to show this window with it. Each show fills in the name, a grey description and
 * the icon, captures a blurred screen image as the backdrop, and then loads a fish model for the
 * texture control. A serial number shared by the show coroutine and OnHideWnd lets a model that
 * finishes loading after a hide, or after a newer show, be destroyed instead of kept. Closing
 * plays the scale tween in reverse and hides the window when the tween ends.
 */
using ClientData;
using Common;
using System.Collections;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
  public sealed class UI_FishInfoWnd : UIWndBase
  {

    [SerializeField]
    private UITexture m_TxBG;
    [SerializeField]
    private TweenScale m_TsRoot;
    [SerializeField]
    private GameObject m_BtnClose;
    [SerializeField]
    private GameObject m_ObjGetPath;

    //info
    [SerializeField]
    private UISprite m_SpriteBG;
    [SerializeField]
    private UILabel m_LabelName;
    [SerializeField]
    private UILabel m_LabelContent;
    [SerializeField]
    private GameObject m_CommonItemNode;
    [SerializeField]
    private UITexture m_TxIcon;
    [SerializeField]
    private UIFishingTextureCtrl m_FishCtr;
    private int m_BgHeight_Bag = 565;
    private int m_BgHeight_Mall = 410;
    private GameObject m_PrefabBtn;
    private MainImageAssetItem m_IconElem;
    private NewPlayer.UIFishing m_SelfCharacter;
    /// <summary>
    /// Incremented by every show and every hide; a model load callback compares it with the value
    /// taken when its own show began.
    /// </summary>
    private int m_ShowSerial;

    private ClientItemData oneItem;

    protected override void SetWndFlag()
    {
      m_UIID = UIFlag.ui_fish_info;
    }

    public static void Create(uint id, uint count, int time, string specialDropTip = null)
    {
      var item = ClientItemData.CreateItem(id, count, time);
      Create(item, specialDropTip);
    }

    public static void Create(ClientItemData itemData, string specialDropTip = null)
    {
      // The tip is written onto the passed item, so a null tip clears any tip left there by an
      // earlier call.
      itemData.SpecialDropItemTip = specialDropTip;
      UIManager.ShowUISync(UIFlag.ui_fishing, UIFlag.ui_fish_info, UIFlag.none, false, itemData, UIFlag.none);
    }

    /// <summary>
    /// Adds a baby item's owner line, or the Lua extra text for item 122, on a new line; the
    /// newline is inserted only when there is already text, so the result never starts with a blank
    /// line.
    /// </summary>
    private static string GetDescription(ClientItemData item)
    {
      string text = item.ConfigData.f_Description;

      if (item.Isbaby)
      {
        string ownerName = CSingleton<ClientBaby>.Singleton.GetItemOwnerName(item);
        if (!string.IsNullOrEmpty(ownerName))
        {
          string itemOwner = string.Format(Localization.Get("[ff0000]归属玩家：{0}"), ownerName);

          if (!string.IsNullOrEmpty(text))
            text += "\n";
          text += itemOwner;
        }
      }
      else if (item.ConfigData.f_ItemID == 122)
      {
        if (GameDefine.IsOpenLua)
        {
          XLua.LuaTable t = XLuaManager.Singleton.GetLuaTable("ClientActivity");
          if (t != null)
          {
            var fun = t.Get<System.Func<uint, string>>("GetItemExtraDescription");
            if (fun != null)
            {
              string str = fun.Invoke(item.ConfigData.f_ItemID);
              if (!string.IsNullOrEmpty(str))
              {
                if (!string.IsNullOrEmpty(text))
                  text += "\n";
                text += str;
              }
            }
          }
        }
      }
      return "[7e7e7e]" + text;
    }

    public override void InitWndOnAwake()
    {
      base.InitWndOnAwake();
      UIEventListener.Get(m_BtnClose).onClick = ClickBtnClose;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
      base.OnShowWnd(wndData);
      SetActiveByRoot(true);
      StartCoroutine(ShowWndAsync(wndData));
    }

    IEnumerator ShowWndAsync(UIWndData wndData)
    {
      ReadyShow = false;
      int serial = ++m_ShowSerial;
      var item = (ClientItemData)wndData.ExData;
      this.oneItem = item;
      //info
      m_LabelName.text = oneItem.ConfigData.f_Name;
      m_LabelContent.text = GetDescription(oneItem);

      ClearTxIcon();
      m_IconElem = new MainImageAssetItem("ItemIcon/", CSingleton<ClientItem>.Singleton.GetItemIconName(oneItem.ConfigData), true, false);
      m_IconElem.Load(() =>
      {
        m_TxIcon.mainTexture = m_IconElem.TexObject;
      });


      m_ObjGetPath.SetActive(true);
      m_SpriteBG.height = m_BgHeight_Bag;
      // The y position is half the height using integer division, so a height of 565 gives 282.
      m_SpriteBG.cachedTransform.localPosition = new Vector3(m_SpriteBG.cachedTransform.localPosition.x, m_SpriteBG.height / 2, m_SpriteBG.cachedTransform.localPosition.z);

      m_TsRoot.PlayForward();
      // Clears the callback that ClickBtnClose sets; without this, the forward play of a reopened
      // window would call OnFinishCloseAnim when it ends and hide the window again.
      m_TsRoot.callWhenFinished = "";

      RapidBlurEffect.RenderStart();
      // The capture must read the finished frame, so the coroutine waits for the end of the frame
      // between RenderStart and RenderEnd; ReadyShow stays false until the backdrop is set.
      yield return new WaitForEndOfFrame();
      m_TxBG.mainTexture = Common.CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer),
          new Rect(0, 0, Screen.width, Screen.height));
      RapidBlurEffect.RenderEnd();
      ReadyShow = true;

      bool isLoad = false;

      string path = "";
      Item_t_fishing_handbook fish_config = Config_t_fishing_handbook.Singleton.GetConfig(item.ItemID);
      if (fish_config != null)
      {
        path = fish_config.f_Fish_Res;
      }

      AppInterface.GUIModule.ShowUIFishing(path, item.ItemID, (NewPlayer.UIFishing result) =>
      {
        // Set before the serial check so that the wait loop below also ends when the result is
        // stale.
        isLoad = true;
        // A hide or a newer show has changed the serial, so this model belongs to an outdated show
        // and is destroyed rather than displayed.
        if (serial != m_ShowSerial)
        {
          if (result != null)
            result.Destroy();
          return;
        }

        this.m_SelfCharacter = result;
        this.m_SelfCharacter.CreateRoleCamera();
        m_FishCtr.TargetFishing = m_SelfCharacter;
      });

      while (!isLoad) yield return null;

      m_TsRoot.cachedTransform.localPosition = new Vector3(240, 0, 0);
    }

    public override void OnHideWnd()
    {
      base.OnHideWnd();
      // Makes any model load still pending from the current show stale.
      m_ShowSerial++;
      Common.Messenger.Messenger.Broadcast("ItemInfoWndClose");
      ClearTxIcon();
      // The captured backdrop is destroyed on every hide, because each show makes a new capture.
      Object.Destroy(m_TxBG.mainTexture);
      m_TxBG.mainTexture = null;
      if (m_SelfCharacter != null)
      {
        m_SelfCharacter.Destroy();
        m_FishCtr.TargetFishing = null;
        m_SelfCharacter = null;
      }
    }

    private void OnDestroy()
    {
      ClearTxIcon();
    }

    private void ClearTxIcon()
    {
      if (m_IconElem != null)
      {
        m_IconElem.Destroy();
        m_IconElem = null;
        m_TxIcon.mainTexture = null;
      }
    }

    void ClickBtnClose(GameObject go)
    {
      // When the reverse play ends, the tween sends OnFinishCloseAnim to this object, which hides
      // the window.
      m_TsRoot.PlayReverse();
      m_TsRoot.eventReceiver = this.gameObject;
      m_TsRoot.callWhenFinished = "OnFinishCloseAnim";
    }

    void OnFinishCloseAnim()
    {
      UIManager.HideUIWnd(UIID);
    }
  }

}
