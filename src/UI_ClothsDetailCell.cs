/*
 * Shows one clothing item in a detail list as a toggle button. InitUI stores the item and labels
 * the button with a localized slot name taken from the item's config type fields. Clicking flips a
 * preview flag that starts true, then broadcasts the cell and its new flag on the
 * "RefreshClothsDetailItem" messenger channel, so listeners decide what to preview. The
 * IsClothPreview setter lets the owner set the flag without sending a message.
 */
using ClientData;
using Common.Messenger;
using UnityEngine;

public class UI_ClothsDetailCell : UI_BaseWidget
{
    /// <summary>
    /// Starts true, so the first click turns preview off and broadcasts false.
    /// </summary>
    private bool m_IsClothPreview = true;
    [SerializeField] private GameObject m_BtnEquipItem;
    [SerializeField] private UISprite m_BgEquipItem;
    [SerializeField] private UILabel m_LabelEquipItem;
    private ClientItemData m_ItemData;

    public UISprite BgEquipItem
    {
        get { return m_BgEquipItem; }
    }

    public ClientItemData ItemData
    {
        get { return m_ItemData; }
    }

    public bool IsClothPreview
    {
        set { m_IsClothPreview = value; }
    }

    private void Start()
    {
    }

    private void Awake()
    {
        // Wired once per instance, so InitUI can be called again to rebind the cell without adding
        // a second handler.
        UIEventListener.Get(m_BtnEquipItem).onClick = OnClickItem;
    }

    public void InitUI(ClientItemData item)
    {
        // Keeps the value returned by SetIsShowCount(false) rather than the argument, and exposes
        // it through ItemData to listeners that receive this cell.
        m_ItemData = item.SetIsShowCount(false);
        m_LabelEquipItem.text = GetItemLabelName();
    }
    private void OnClickItem(GameObject go)
    {
        // The flag is flipped first and both branches broadcast the new value; only the branch
        // where preview is on swaps the background sprite here.
        m_IsClothPreview = !m_IsClothPreview;
        if (m_IsClothPreview)
        {
            m_BgEquipItem.spriteName = "new/cloths_detail1";
            Messenger<UI_ClothsDetailCell, bool>.Broadcast("RefreshClothsDetailItem", this, m_IsClothPreview);
        }
        else
        {
            Messenger<UI_ClothsDetailCell, bool>.Broadcast("RefreshClothsDetailItem", this, m_IsClothPreview);
        }
    }


    /// <summary>
    /// Returns a localized slot name only when the config's f_Type1 is 0 and f_Type2 is between 0
    /// and 32. A missing config, any other f_Type1, or an f_Type2 above 32 keeps the unlocalized
    /// default in name. For example, f_Type1 0 with f_Type2 3 yields Localization.Get("鞋子"), while
    /// f_Type2 40 returns the default.
    /// </summary>
    private string GetItemLabelName()
    {
        string name = "装备";
        // Checked first because both type fields are read from ConfigData below.
        if (m_ItemData.ConfigData == null)
        {
            return name;
        }
        // f_Type2 is a ushort, so it can never be negative; values past the last case fall through
        // the switch and leave name unchanged.
        ushort type2 = m_ItemData.ConfigData.f_Type2;
        if (m_ItemData.ConfigData.f_Type1 == 0)
        {
            switch (type2)
            {
                case 0:
                    name = Localization.Get("发型");
                    break;
                case 1:
                    name = Localization.Get("上衣");
                    break;
                case 2:
                    name = Localization.Get("下装");
                    break;
                case 3:
                    name = Localization.Get("鞋子");
                    break;
                case 4:
                    name = Localization.Get("连身");
                    break;
                case 5:
                    name = Localization.Get("上全身");
                    break;
                case 6:
                    name = Localization.Get("整全身");
                    break;
                case 7:
                    name = Localization.Get("头顶");
                    break;
                case 8:
                    name = Localization.Get("左精灵");
                    break;
                case 9:
                    name = Localization.Get("右精灵");
                    break;
                case 10:
                    name = Localization.Get("翅膀");
                    break;
                case 11:
                    name = Localization.Get("表情");
                    break;
                case 12:
                    name = Localization.Get("项链");
                    break;
                case 13:
                    name = Localization.Get("尾巴");
                    break;
                case 14:
                    name = Localization.Get("左手腕");
                    break;
                case 15:
                    name = Localization.Get("右手腕");
                    break;
                case 16:
                    name = Localization.Get("左手持");
                    break;
                case 17:
                    name = Localization.Get("右手持");
                    break;
                case 18:
                    name = Localization.Get("手套");
                    break;
                case 19:
                    name = Localization.Get("戒指");
                    break;
                case 20:
                    name = Localization.Get("脚环");
                    break;
                case 21:
                    name = Localization.Get("徽章");
                    break;
                case 22:
                    name = Localization.Get("脸饰");
                    break;
                case 23:
                    name = Localization.Get("肤色");
                    break;
                case 24:
                    name = Localization.Get("袜子");
                    break;
                case 25:
                    name = Localization.Get("坐骑");
                    break;
                case 26:
                    name = Localization.Get("特殊左手持");
                    break;
                case 27:
                    name = Localization.Get("特殊右手持");
                    break;
                case 28:
                    name = Localization.Get("变色衣服");
                    break;
                case 29:
                    name = Localization.Get("足迹");
                    break;
                case 30:
                    name = Localization.Get("行走动作");
                    break;
                case 31:
                    name = Localization.Get("奔跑动作");
                    break;
                case 32:
                    name = Localization.Get("飞行动作");
                    break;
            }
        }
        return name;
    }
}
