/*
 * Fills one row of a paged grid of clothing preview cells. Each cell in arryItem maps to the list
 * entry at min plus its own index, and shows either that item's name, outline colour and icon, or
 * an empty placeholder when ItemID is 0. Cells that fall past the end of the list are hidden.
 */
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
  public class UI_Cell_PreviewMaxCloth : UI_BaseWidget
  {
    [SerializeField]
    protected GameObject haveItem;
    [SerializeField]
    protected GameObject emptyItem;

    [SerializeField]
    protected UITextureEx texIcon;
    [SerializeField]
    protected UILabel labelName;

    public void ShowUI(ClientItemData item)
    {
      // An ItemID of 0 marks an empty slot: only the placeholder is shown and the item fields are
      // left untouched.
      bool bHave = item.ItemID != 0;
      haveItem.SetActive(bHave);
      emptyItem.SetActive(!bHave);

      if (!bHave)
      {
        Show = true;
        return;
      }

      labelName.text = item.ConfigData.f_Name;
      labelName.effectColor = UI_Cell_BagBase.ColorEffect(item.ConfigData.f_LabelType);
      texIcon.SetIconTexture(item.ItemID);
      Show = true;
    }
  }

  public class UI_Cell_PreviewMaxCloth_Row : MonoBehaviour
  {
    [SerializeField]
    UI_Cell_PreviewMaxCloth[] arryItem;

    public void InitData(int min, int max, List<ClientItemData> list)
    {
      int iTotalNum = list.Count;

      for (int i = 0, imax = arryItem.Length; i < imax; i++)
      {
        // Example: with a list of 5, min 3 and three cells, cells 0 and 1 show entries 3 and 4,
        // and cell 2 is hidden.
        if (min + i >= iTotalNum)
        {
          arryItem[i].Show = false;
          continue;
        }

        arryItem[i].ShowUI(list[min + i]);
      }
    }
  }
}
