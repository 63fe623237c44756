/*
 * One consumable item cell in the spirit upgrade screen. Holding the icon adds one item to the
 * pending use count every 0.18 s, holding the reduce button removes one at the same rate, and
 * close resets it to zero. Each change writes the count into the controller's dic_ItemCount under
 * this item's ID and asks the controller to refresh, so that dictionary is shared by every cell.
 * LoadInfo must run before any press, because it sets controller and config_item.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

public class UI_Cell_SpiritUpgrade_Consumable : MonoBehaviour 
{
    [SerializeField]
    private UITextureEx icon;
    [SerializeField]
    private UILabel lbl_count;
    [SerializeField]
    private UILabel lbl_EXP;
    [SerializeField]
    private GameObject root_UseCount;
    [SerializeField]
    private GameObject btn_Reduce;
    [SerializeField]
    private GameObject btn_Close;
    [SerializeField]
    private UILabel lbl_ConsumeCount;

    private Modules.UI.UI_SpiritAdvance controller;
    private Item_t_item config_item;
    private uint count_owned;
    public uint count = 0;
    private bool isPressSelf = false;
    private bool isPressReduce = false;
    private bool isPressing = false;

    void Awake()
    {
        Clear();

        UIEventListener.Get(icon.gameObject).onPress = OnPressSelf;
        UIEventListener.Get(btn_Reduce).onPress = OnPressReduce;
        UIEventListener.Get(btn_Close).onClick = OnClickClose;
    }

    void OnPressSelf(GameObject go, bool isPress)
    {
        // CheckLevelMax returns true while experience still has room, so this branch means the cap
        // is already reached. The message depends on whether level 30 and the breakthrough flag
        // are both met.
        if(!CheckLevelMax() && isPress)
        {
            if (controller.curSpirit.CurrentLevel >= 30 && controller.curSpirit.m_bBreak)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("您的精灵已经达到最大等级了~ 无需继续升级"));
            }
			else
			{
				UIMessageMgr.ShowMessageTips(Localization.Get("精灵暂达等级上限，完成灵魂突破后可继续升级"));
			}
			return;
        }

        // These guards apply only to a press; on release they are skipped, so isPressSelf is
        // cleared and a running add loop ends.
        if(count_owned == 0 && isPress)
        {
			UIMessageMgr.ShowMessageTips(Localization.Get("当前持有材料不足"));
			return;
        }

        if(!root_UseCount.activeSelf && isPress)
        {
            root_UseCount.SetActive(true);
        }
        isPressSelf = isPress;
        // isPressing allows one repeat coroutine at a time across both buttons; a press while one
        // runs only changes the flag that loop polls.
        if(isPress && !isPressing)
        {
            StartCoroutine(AddConsumerble());
        }
    }

    void OnPressReduce(GameObject go, bool isPress)
    {
        // With nothing pending, a reduce press just resets the cell and hides the counter.
        if(count == 0)
        {
            Clear();
            return;
        }
        isPressReduce = isPress;
        if(isPress && !isPressing)
        {
            StartCoroutine(ReduceConsumerble());
        }
    }

    void OnClickClose(GameObject go)
    {
        Clear();
        controller.dic_ItemCount[config_item.f_ItemID] = 0;
        controller.UpdateInfoByUpgradeSpirit();
    }

    IEnumerator AddConsumerble()
    {
        isPressing = true;
        // The cap is checked before each increment, using dic_ItemCount as updated on the previous
        // step. Example: current exp 0, items worth 100, cap 350: after count 3 (300) the check
        // passes, so count reaches 4 (400) before the loop stops.
        while(isPressSelf && count < count_owned && CheckLevelMax())
        {
            ++count;
            controller.dic_ItemCount[config_item.f_ItemID] = count;
            controller.UpdateInfoByUpgradeSpirit();
            lbl_ConsumeCount.text = count.ToString();
            yield return new WaitForSeconds(0.18f);
        }
        isPressing = false;
    }

    IEnumerator ReduceConsumerble()
    {
        isPressing = true;
        while (isPressReduce && count > 0)
        {
            --count;
            controller.dic_ItemCount[config_item.f_ItemID] = count;
            controller.UpdateInfoByUpgradeSpirit();
            lbl_ConsumeCount.text = count.ToString();
            yield return new WaitForSeconds(0.18f);
        }
        isPressing = false;
    }

    public void LoadInfo(uint itemID, Modules.UI.UI_SpiritAdvance controller)
    {
        this.controller = controller;
        config_item = Config_t_item.Singleton.GetConfig(itemID);
        icon.SetMainTexture("ItemIcon/", config_item.f_IconName, true, false);
        lbl_EXP.text = string.Format(Localization.Get("经验: {0}"), config_item.f_Assignment);
        count_owned = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID);
        if(count_owned >= 1000)
        {
            // Counts of 1000 and up show thousands with one decimal, so 1234 becomes "1.2K";
            // smaller counts show as is.
            lbl_count.text = string.Format("{0}K",System.Math.Round((double)(count_owned / 1000.0f),1));
        }
        else
        {
            lbl_count.text = count_owned.ToString();
        }
    }

    public void UpdateOwnCount(uint itemID)
    {
        count_owned = CSingleton<ClientItem>.Singleton.GetItemAllCount(itemID);
        if (count_owned >= 1000)
        {
            lbl_count.text = string.Format("{0}K", System.Math.Round((double)(count_owned / 1000.0f), 1));
        }
        else
        {
            lbl_count.text = count_owned.ToString();
        }
    }

    public void UpdateInfo(uint count)
    {
        // Sets the shown count from outside without writing dic_ItemCount; zero hides the counter
        // through Clear.
        this.count = count;
        if(count == 0)
        {
            Clear();
        }
        else
        {
            root_UseCount.SetActive(true);
            lbl_ConsumeCount.text = count.ToString();
        }
    }

    private bool CheckLevelMax()
    {
        // Sums the experience of pending items across all cells, adds the spirit's current
        // experience, and compares the total with the pre- or post-breakthrough maximum.
        bool ret = false;

        uint sumExp = 0;
        foreach (var item in controller.dic_ItemCount)
        {
            uint sum = Config_t_item.Singleton.GetConfig(item.Key).f_Assignment * item.Value;
            sumExp += sum;
        }
        uint totalExp = controller.curSpirit.CurrentExp + sumExp;
        if(!controller.curSpirit.m_bBreak)
        {
            ret = CSingleton<ClientSpirit>.Singleton.GetSpiritMaxExpBeforeBreak() > totalExp;
        }
        else
        {
            ret = CSingleton<ClientSpirit>.Singleton.GetSpiritMaxExp() > totalExp;
        }
        return ret;
    }

    public void Clear()
    {
        // Also resets the press flags, so a running repeat coroutine exits at its next check;
        // dic_ItemCount is untouched here, which is why OnClickClose zeroes it separately.
        root_UseCount.SetActive(false);
        lbl_ConsumeCount.text = "";
        count = 0;
        isPressSelf = false;
        isPressReduce = false;
        isPressing = false;
    }
}
