/*
 * Shows one page of tags in fixed slots, starting at index min and passing clicks to the tag
 * window.
 */
using UnityEngine;

namespace Modules.UI
{
  public class UI_Cell_Master_TagArray : MonoBehaviour
  {
    [SerializeField] private UI_Cell_Master_Tag[] arrayItem;

    public void Show(int min, Item_t_master_tag[] array, UI_MasterTagWnd baseTagWnd)
    {
      int max = array.Length;
      // e.g. min 8, 10 tags and 4 slots shows tags 8 and 9 and hides the last two slots; each
      // click goes to baseTagWnd.SetTag.
      for (int i = 0, imax = arrayItem.Length; i < imax; i++)
      {
        if ((min + i) >= max)
        {
          this.arrayItem[i].Hide();
        }else
        {
          this.arrayItem[i].Show(array[min+i], delegate (Item_t_master_tag tag)
          {
            baseTagWnd.SetTag(tag);
          });
        }
      }
    }
  }
}
