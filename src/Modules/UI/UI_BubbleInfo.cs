/*
 * Shows a detail popup for one beautify bubble. A static Create resolves the bubble config, either
 * by index or directly, wraps it with an owned count in a BubbleInfoData, and asks UIManager to
 * show the window synchronously. OnShowWnd then starts a coroutine that reads that data back from
 * wndData.ExData, fills the labels, loads the icon texture asynchronously and plays the scale
 * tween forward. Closing plays the tween in reverse and hides the window only once the reverse
 * animation reports completion through OnFinishCloseAnim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
  /// <summary>
  /// Payload passed to the window as UIWndData.ExData; ShowWndAsync casts ExData straight back to
  /// this type.
  /// </summary>
  public class BubbleInfoData
  {
    public Item_t_beautify_bubble config;
    /// <summary>
    /// Zero or below is shown as not obtained with an empty count label; above zero the number
    /// itself is shown.
    /// </summary>
    public int count;
    public static BubbleInfoData CreateBubbleInfoData(Item_t_beautify_bubble config, int count)
    {
      return new BubbleInfoData()
      {
        config = config,
        count = count
      };
    }
  }

  public sealed class UI_BubbleInfoWnd : UI_AutoSortDepthWnd
  {
    [SerializeField]
    private TweenScale m_TsRoot;
    [SerializeField]
    private GameObject m_BtnClose;
    [SerializeField]
    private GameObject m_ObjGetPath;
    [SerializeField]
    private GameObject m_ObjCount;
    [SerializeField]
    private UITextureEx m_SpriteBG;
    [SerializeField]
    private UILabel m_LabelName;
    [SerializeField]
    private UILabel m_LabelCountName;
    [SerializeField]
    private UILabel m_LabelCount;
    [SerializeField]
    private UILabel m_LabelContent;
    [SerializeField]
    private UILabel m_LabelDrop;
    [SerializeField]
    private UITexture m_TxIcon;

    private Common.MainImageAssetItem m_IconElem;

    /// <summary>
    /// Config of the bubble currently displayed, replaced on every show.
    /// </summary>
    Item_t_beautify_bubble config;

    protected override UIFlag UIFlag
    {
      get
      {
        return UIFlag.ui_bubble_info;
      }
    }

    public static void Create(uint id, int count)
    {
      // Linear search on f_Index; when nothing matches, Array.Find returns the element type's
      // default value, and that value is passed on unchanged.
      Create(System.Array.Find<Item_t_beautify_bubble>(Config_t_beautify_bubble.Singleton.Array, (a) =>
      {
        return a.f_Index == id;
      }), count);
    }

    public static void Create(Item_t_beautify_bubble config, int count)
    {
      var wndData = BubbleInfoData.CreateBubbleInfoData(config, count);
      Modules.UI.UIManager.ShowUISync(Modules.UI.UIFlag.ui_bubble_info, Modules.UI.UIFlag.none, wndData, Modules.UI.UIFlag.none);
    }

    public override void InitWndOnAwake()
    {
      base.InitWndOnAwake();
      m_SpriteBG.SetMainTexture("CommonTex", "panel_bg_new");
      UIEventListener.Get(m_BtnClose).onClick = ClickBtnClose;
    }

    public override void OnShowWnd(UIWndData wndData)
    {
      base.OnShowWnd(wndData);

      SetActiveByRoot(true);
      // Filling runs as a coroutine so that part of it can happen a frame later; see the yield
      // below.
      StartCoroutine(ShowWndAsync(wndData));
    }

    IEnumerator ShowWndAsync(UIWndData wndData)
    {
      BubbleInfoData ssdata = (BubbleInfoData)wndData.ExData;
      config = ssdata.config;

      // Example: count 3 gives "3" with the count caption, while count 0 gives an empty count with
      // the not-obtained caption.
      if(ssdata.count > 0)
      {
        m_LabelCount.text = ssdata.count.ToString();
        m_LabelCountName.text = Localization.Get("数量：");
      }
      else
      {
        m_LabelCount.text = "";
        m_LabelCountName.text = Localization.Get("未获得");
      }
      

      m_LabelName.text = config.f_Name;
      m_LabelContent.text = config.f_Description;
      // Releases the previously loaded icon before loading the new one, so repeated shows keep at
      // most one icon asset alive.
      ClearTxIcon();

      m_IconElem = new Common.MainImageAssetItem("Beautify/Icon", config.f_Icon, true, false);

      // The texture is assigned only in the load callback, so the icon stays empty until loading
      // finishes.
      m_IconElem.Load(() =>
      {
        m_TxIcon.mainTexture = m_IconElem.TexObject;
      });

      m_TsRoot.PlayForward();
      // Clears any close callback left over from an earlier close, so that finishing the opening
      // tween does not hide the window again.
      m_TsRoot.callWhenFinished = "";
      yield return null;
      // The gain-path text is filled one frame after the other fields.
      m_LabelDrop.text = ItemCommonDef.GetItemGainPathString(config.f_GainPath);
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

    /// <summary>
    /// The icon asset is released here and when it is replaced on the next show, not when the
    /// window is hidden.
    /// </summary>
    private void OnDestroy()
    {
      ClearTxIcon();
    }

    void ClickBtnClose(GameObject go)
    {
      m_TsRoot.PlayReverse();
      // NGUI sends the named message to eventReceiver when the reverse tween ends, so the window
      // is hidden only after the closing animation has played.
      m_TsRoot.eventReceiver = this.gameObject;
      m_TsRoot.callWhenFinished = "OnFinishCloseAnim";
    }

    void OnFinishCloseAnim()
    {
      UIManager.HideUIWnd(UIID);
    }
  }
}
