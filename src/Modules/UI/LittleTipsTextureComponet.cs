/*
 * Shows an item's icon and held amount and, while pressed, broadcasts a request to show a small
 * tooltip near the icon. LocalizationGet fills the display and stores the count and the title and
 * description keys. The press handler later reads them, localizes the text and sends it with the
 * icon's position, and releasing the press broadcasts the matching hide message.
 */
using UnityEngine;
using Common;
using Common.Messenger;

namespace Modules.UI
{
public class LittleTipsTextureComponet : MonoBehaviour
{
    [SerializeField]
    UITextureEx         m_SpriteIcon;

    [SerializeField]
    UILabel             m_CoinCount;

    private             string     m_Title;

    private             string     m_Tips;

    private             Vector3     m_Offset = new Vector3(0f, -50f, 0f);

    public              uint        m_ItemId;

    private uint           count;

    /// <summary>
    /// Static, so the camera found for the first instance's layer is shared by every instance.
    /// </summary>
    public static UnityEngine.Camera m_Camera = null;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onPress    = OnPressObj;

        if (null == m_Camera)
        {
            m_Camera = UICamera.FindCameraForLayer(this.gameObject.layer).GetComponent<Camera>();
        }
    }

    public void LocalizationGet(uint itemid)
    {
        GetGoodsCount(itemid);

        Item_t_item       cfg      = Config_t_item.Singleton.GetConfig(itemid);
        
        m_SpriteIcon.SetMainTexture("ItemIcon/", cfg.f_IconName);
        m_CoinCount.text = Common.CommonFunc.GetCurrencyStrNumb(GetGoodsCount(itemid));

        m_Title         = cfg.f_Name;
        m_Tips          = cfg.f_Description;
    }

    /// <summary>
    /// The listed ids read a balance from the player's role info or the idol data, and all other
    /// ids sum the item's stock. The result is also stored in count, which the press handler sends.
    /// </summary>
    private uint GetGoodsCount(uint itemID)
    {
        switch(itemID)
        {
            case 1:
                count = ClientData.ClientPlayer.Singleton.RoleInfo.GoldCount;
                break;
            case 2:
                count = ClientData.ClientPlayer.Singleton.RoleInfo.Apt;             
                break;
		    case 3:
                count = ClientData.ClientPlayer.Singleton.RoleInfo.GemCount;           
                break;
		    case 4:
                count = ClientData.ClientPlayer.Singleton.RoleInfo.PtCount; 				       
                break;
            case 90: 
                count = ClientData.ClientPlayer.Singleton.RoleInfo.HomeCoinCount;              
                break;
            case 97:
                count = ClientData.ClientIdol.Singleton.IdolRoadInfo.m_daily.m_nLeftPoint;
                break;
            default:
                count = ClientData.ClientItem.Singleton.GetItemAllCount(itemID);                
                break;
        }

        return count;
    }

    private void OnPressObj(GameObject go, bool state)
    {
        if (null == m_Camera)
        {
            m_Camera = UICamera.FindCameraForLayer(this.gameObject.layer).GetComponent<Camera>();
        }

        if (state)
        {
            Vector3 screenPos = m_Camera.WorldToScreenPoint(m_SpriteIcon.transform.position);
            // The offset is applied in screen space, so the tooltip anchors 50 pixels below the
            // icon whatever the camera's scale.
            Vector3 finalPos = m_Camera.ScreenToWorldPoint(screenPos + m_Offset);
            // Sends the public m_ItemId field, not the id given to LocalizationGet.
            Messenger<UITextureEx, uint, uint, string, string, Vector3>.Broadcast("ShowLittleTexTureTips", m_SpriteIcon, m_ItemId, count, Localization.Get(m_Title), Localization.Get(m_Tips), finalPos);
        }
        else
        {
            Messenger.Broadcast("HideLittleTexTureTips");
        }
    }
}
}
