/*
 * Displays one reward item's icon and amount, and opens the item info window for it when clicked.
 */
using Modules.UI;
using UnityEngine;
using JallaRa;
using JallaRa.Network;

public class UI_Cell_Task_RewardItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Amount;
    [SerializeField]
    private UITextureEx m_Icon;

    JallaRa.RewardItemElem rewardItem;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickitem;
    }

    public void Show(RewardItemElem data)
    {
        rewardItem = data;

        gameObject.SetActive(true);

        m_Amount.text = "x" + data.m_nCount;
        m_Icon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(data.m_nItemID).f_IconName);
    }

    public void Show(uint id)
    {
        // Builds a placeholder entry with a count of 1 so that a click still has an item to
        // describe; the amount label is hidden instead of showing x1.
        rewardItem = new RewardItemElem();
        rewardItem.m_nItemID = id;
        rewardItem.m_nCount = 1;
        rewardItem.m_nMatune = -1;
        gameObject.SetActive(true);
        m_Amount.gameObject.SetActive(false);

        m_Icon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(id).f_IconName);
    }

    private void OnClickitem(GameObject go)
    {
        // Passes the stored id, count and third field straight through, so the -1 set by
        // Show(uint) reaches the info window unchanged.
        UI_ItemInfoWnd.Create(rewardItem.m_nItemID, rewardItem.m_nCount, rewardItem.m_nMatune);
    }
}
