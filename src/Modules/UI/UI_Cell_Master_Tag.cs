/*
 * Clickable label for one Item_t_master_tag: Show stores the tag and a callback and hides the cell
 * for a null tag, and a click passes the stored tag to that callback.
 */
using System;
using Common;

using UnityEngine;

namespace Modules.UI
{
  public class UI_Cell_Master_Tag : MonoBehaviour
  {

    [SerializeField] private GameObject buttom;
    [SerializeField] private UILabel _label;

    private Item_t_master_tag itemTag;

    private Action<Item_t_master_tag> actionTag;

    /// <summary>
    /// 0 when no tag is stored.
    /// </summary>
    public uint tagId
    {
      get
      {
        if (itemTag == null) return 0;
        return itemTag.f_TagId;
      }
    }

    private void Awake()
    {
      if (buttom != null)
      {
        UIEventListener.Get(buttom).onClick = (delegate (GameObject go)
        {
          if (actionTag != null)
          {
            actionTag(itemTag);
          }
        });
      }
    }

    public void Show(Item_t_master_tag tag, Action<Item_t_master_tag> action = null)
    {
      this.itemTag = tag;
      this.actionTag = action;
      this._label.text = ((tag != null) ? tag.f_TagName : "");
      base.gameObject.SetActive(tag != null);
    }

    public void Hide()
    {
      base.gameObject.SetActive(false);
    }
  }
}
