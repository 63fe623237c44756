/*
 * Fills one reward tip row from an Item_t_master_tips: an icon from the Master texture folder, a
 * title, and a description whose placeholders take values from f_Value.
 */
using Common;
using UnityEngine;

namespace Modules.UI
{
  public class UI_Cell_Master_Reward : MonoBehaviour
  {
    [SerializeField] private UITextureEx rewardIcon;
    [SerializeField] private UILabel lblTitle;
    [SerializeField] private UILabel lblContent;

    public void Show(Item_t_master_tips tips)
    {
      rewardIcon.SetMainTexture("Master/", tips.f_IconName, true, false, false);
      lblTitle.text = tips.f_Name;
      // f_Value holds '|'-separated values used as format arguments, five at most; e.g. 10|20
      // fills {0} with 10 and {1} with 20, and any sixth piece is ignored.
      string[] values = tips.f_Value.Split('|');
      if (values.Length > 4)
      {
        lblContent.text = string.Format(tips.f_Desc, values[0], values[1], values[2], values[3], values[4]);
      }else if (values.Length > 3)
      {
        lblContent.text = string.Format(tips.f_Desc, values[0], values[1], values[2], values[3]);
      }else if (values.Length > 2)
      {
        lblContent.text = string.Format(tips.f_Desc, values[0], values[1], values[2]);
      }else if (values.Length > 1)
      {
        lblContent.text = string.Format(tips.f_Desc, values[0], values[1]);
      }else if (values.Length > 0)
      {
        lblContent.text = string.Format(tips.f_Desc, values[0]);
      }else
      {
        lblContent.text = tips.f_Desc;
      }

      gameObject.SetActive(true);
    }
  }
}
