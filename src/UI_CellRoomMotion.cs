/*
 * Shows one motion item cell and handles its click. InitUI stores the item and sets the
 * background, lock state, icon and name. A click on a locked cell opens the quick-buy window for
 * that item; otherwise the cell asks the cloth-group singleton to equip the motion. The result
 * arrives on the "UpdateCurrentClothGroupRes" message, which is listened to only for the span of
 * one request and, on success, leads to a "RefreshPlayerAllMotion" broadcast carrying the motion
 * type.
 */
using UnityEngine;
using Common.Messenger;
using Modules.UI;
using JallaRa;
using JallaRa.Network.Utility;

public class UI_CellRoomMotion : MonoBehaviour {

    [SerializeField]
    private UISprite m_sprBg;
    [SerializeField]
    private UITextureEx m_texIcon;
    [SerializeField]
    private UILabel m_lblName;
    [SerializeField]
    private GameObject m_lock;

    private ClientData.ClientItemData m_curItem;

    void Awake()
    {
		UIEventListener.Get(gameObject).onClick = OnClickItem;
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="go"></param>
    private void OnClickItem(GameObject go)
    {
        // The lock object's visibility, set in InitUI (active when the item is not owned), decides
        // between buying and using.
        if(m_lock.activeSelf)
        {
            ShowMallUI();
        }
        else
        {
            JudgeUseCard(m_curItem);
        }
    }

    private void ShowMallUI()
    {
        if (m_curItem != null)
        {
            UI_QuickBuyWnd.QuickBuyExData exdata = new UI_QuickBuyWnd.QuickBuyExData();
            exdata.buyID = m_curItem.ItemID;
            exdata.buyCount = 1;
            exdata.fromType = UI_QuickBuyWnd.QuickBuyExData.eFromType.Track;
            UIManager.ShowUISync(UIFlag.ui_quick_buy, exdata);
        }
    }

    private void JudgeUseCard(ClientData.ClientItemData config)
    {
        // The listener is added before either branch so the reply handler runs in both cases, and
        // OnClickMsgBack removes it again.
        Messenger<bool>.AddListener("UpdateCurrentClothGroupRes", OnClickMsgBack);
        Item_t_motion cardconfig = Config_t_motion.Singleton.GetConfig(config.ItemID);
        if (CSingleton<ClientData.ClientClothGroups>.Singleton.IsInCurrentClothGroup(config.ItemID))
        {
            // The motion is already in the current group, so no request is sent and the success
            // path runs directly, which also removes the listener.
            OnClickMsgBack(true);
        }
        else
        {
            // Items marked default send ID 0 for the item's slot instead of their SingleID.
            if (cardconfig.f_Default == 1)
            {
                CSingleton<ClientData.ClientClothGroups>.Singleton.UpdateClothGroup(CSingleton<ClientData.ClientClothGroups>.Singleton.GetChangedClothGroupData(0, (ClientData.ItemCloth_3rdType)((byte)(config.GetClothPos()))), byte.MaxValue);
            }
            else
            {
                CSingleton<ClientData.ClientClothGroups>.Singleton.UpdateClothGroup(CSingleton<ClientData.ClientClothGroups>.Singleton.GetChangedClothGroupData(config.SingleID, (ClientData.ItemCloth_3rdType)((byte)(config.GetClothPos()))), byte.MaxValue);
            }
        }
    }

    private void OnClickMsgBack(bool istrue)
    {
        if(istrue)
        {
            Item_t_motion cardconfig = Config_t_motion.Singleton.GetConfig(m_curItem.ItemID);
            Messenger<uint>.Broadcast("RefreshPlayerAllMotion", cardconfig.f_motion_type);
        }
        Messenger<bool>.RemoveListener("UpdateCurrentClothGroupRes", OnClickMsgBack);
    }

    public void InitUI(ClientData.ClientItemData item, bool ishave,bool isSelected)
    {
        m_curItem = item;
        m_sprBg.spriteName = isSelected ? "s_redbg":"s_bluebg";
        if(m_lock != null)
        {
            m_lock.SetActive(!ishave);
            m_texIcon.SetIconTexture(item.ItemID);
        }
        m_lblName.text = item.ConfigData.f_Name;
    }
}
