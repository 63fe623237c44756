/*
 * Fills one cell with an item's icon, looked up in the item config by id, and its count as plain
 * digits.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_Cell_Warehosue_SellIncome : MonoBehaviour
{
    [SerializeField]
    UILabel count;

    [SerializeField]
    UITextureEx icon;

    public void Show(RewardItemElem itemElem)
    {
        icon.SetMainTexture("ItemIcon",Config_t_item.Singleton.GetConfig(itemElem.m_nItemID).f_IconName);
        count.text = itemElem.m_nCount.ToString();
    }
}
