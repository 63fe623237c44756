/*
 * Shows one fishing quest target as a clickable cell. Init looks up the quest's item config and
 * fills in a colored name, a loaded icon and a progress label. A click on the cell's own object is
 * passed to the IHandler given to Init. The icon asset is released by ClearTx when Init runs again
 * and when the cell is destroyed.
 */
using UnityEngine;
using Common;

namespace Modules.UI
{
  public class UI_Cell_FishingQuestTarget : UI_BaseWidget
  {

    private ClientData.ClientItemData m_data = null;
    public ClientData.ClientItemData ItemData { get { return m_data; } }


    [SerializeField]
    UITexture m_Icon;
    /// <summary>
    /// 名字
    /// </summary>
    [SerializeField]
    UILabel m_LabName;
    /// <summary>
    /// 拥有
    /// </summary>
    [SerializeField]
    UILabel m_Plan;
    public interface IHandler
    {
      void OnClickCell(UI_Cell_FishingQuestTarget w);
    }
    IHandler m_handler;



    private MainImageAssetItem m_imageAsset;
    GameObject m_Obj;
    /// <summary>
    /// Caches gameObject on first read; Awake uses it to register the click listener.
    /// </summary>
    public GameObject cachedGameObject
    {
      get
      {
        if (m_Obj == null)
        {
          m_Obj = gameObject;
        }
        return m_Obj;
      }
    }
    private void Awake()
    {
      UIEventListener.Get(cachedGameObject).onClick = OnSelfClick;

    }

    public UI_Cell_FishingQuestTarget Instantiate(Transform parent)
    {
      return Instantiate<UI_Cell_FishingQuestTarget>(parent);
    }
    /// <summary>
    /// Does nothing until Init has set a handler.
    /// </summary>
    public void OnSelfClick(GameObject go)
    {
      if (m_handler != null) m_handler.OnClickCell(this);
    }

    public void Init(IHandler handler, ClientData.ClientQuestData data)
    {
      m_handler = handler;
      var config = Config_t_quest.Singleton.GetConfig(data.QuestID);//任务
      uint itemId = config.f_ItemID;
      var itemConfig = Config_t_item.Singleton.GetConfig(itemId);//鱼
      // The '#' is removed from the configured color to form an NGUI color tag, so "#ff0000" with
      // the name "Carp" gives "[ff0000]Carp[-]".
      m_LabName.text = string.Format("[{0}]{1}[-]", itemConfig.f_NameColor.Replace("#", ""), itemConfig.f_Name);

      // ClearTx always leaves m_imageAsset null, so the check below always passes and loads the
      // icon for the current item.
      ClearTx();
      if (m_imageAsset == null)
      {
        m_imageAsset = new MainImageAssetItem("ItemIcon/", itemConfig.f_IconName, true, false);
        m_imageAsset.Load(() =>
        {
          m_Icon.mainTexture = m_imageAsset.TexObject;
        });
      }
      // Shows progress over the quest's target value, for example "3/10".
      m_Plan.text = string.Format("{0}/{1}", data.Progress, config.f_Value);
    }

    public void ClearTx()
    {
      if (m_imageAsset != null)
      {
        m_imageAsset.Destroy();
        m_imageAsset = null;
        m_Icon.mainTexture = null;
      }
    }
    private void OnDestroy()
    {
      ClearTx();
    }

  }

}
