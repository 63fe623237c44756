/*
 * Shows a small tooltip for a currency or item icon while it is pressed, and hides it on release.
 * Start hooks the press handler, finds a sprite and a shared UI camera, and fills the title and
 * tip keys from item config. On each press, RefreshTips then sets keys from this object's own
 * sprite name, so for names it lists those keys win. The press handler turns the icon's position
 * plus a screen-pixel offset into a world point and broadcasts it with the localized texts.
 */
using UnityEngine;
using Common;

public class LittleTipsComponet : MonoBehaviour 
{
    /// <summary>
    /// Offset in screen pixels added to the icon's screen position; the default puts the tip 50
    /// pixels below the icon, before any safe-area shift.
    /// </summary>
    [SerializeField]
    private Vector3 m_Offset = new Vector3(0, -50f, 0);

    /// <summary>
    /// Holds a localization key, not display text; it goes through Localization.Get only when the
    /// tip is shown, as does m_Tips.
    /// </summary>
    [SerializeField]
    private string m_Title;
    [SerializeField]
    private string m_Tips;

    /// <summary>
    /// When true, the tip is pushed right by half the safe-area inset (see OnPressObj).
    /// </summary>
    [SerializeField]
    private bool isSafeAreaOffsetShow = false;

    [SerializeField]
    private UISprite m_SpriteIcon;

    /// <summary>
    /// Static, so every instance shares one camera; the first instance to run Start or get a press
    /// sets it from the camera that renders its layer.
    /// </summary>
    public static Camera m_Camera;
	
    /// <summary>
    /// Consume type, cast to Config_t_consume.eConsumeItemType; -1 means unused. When set, its item
    /// replaces any sprite-based lookup in LocalizationGet.
    /// </summary>
    public int ConsumeId = -1;
    // Use this for initialization
	void Start () 
    {
		// NGUI calls OnPressObj with true on press and false on release; the object needs a
		// collider to receive these, which AutoAdd provides.
		UIEventListener.Get(gameObject).onPress = OnPressObj;
        if (m_SpriteIcon == null)
        {
            m_SpriteIcon = gameObject.GetComponent<UISprite>();
        }
        if (m_Camera == null)
        {
            m_Camera = UICamera.FindCameraForLayer(gameObject.layer).GetComponent<Camera>();
        }
        LocalizationGet();
    }

    /// <summary>
    /// Sets the title and tip from item config rows picked by fixed sprite names; unlisted names
    /// leave both fields unchanged. The item's f_Name and f_Description are stored as keys and
    /// localized later. The ConsumeId branch runs last, so it overrides the sprite switch.
    /// </summary>
    private void LocalizationGet()
    {
        Item_t_item _item = null;
        if (m_SpriteIcon != null)
        {
            switch (m_SpriteIcon.spriteName)
            {
                case "new/courtyard_glod":
                    _item = Config_t_item.Singleton.GetConfig(90);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
                case "new/spirit_power":
                    _item = Config_t_item.Singleton.GetConfig(334);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
                case "new/item_world_epistar":
                    _item = Config_t_item.Singleton.GetConfig(312);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
                case "fishcoin":
                    _item = Config_t_item.Singleton.GetConfig(93);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
                case "new/redgem":
                    _item = Config_t_item.Singleton.GetConfig(91);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
                case "new/family":
                    _item = Config_t_item.Singleton.GetConfig(98);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
                case "PrayCoin":
                    _item = Config_t_item.Singleton.GetConfig(34);
                    m_Title = _item.f_Name;
                    m_Tips = _item.f_Description;
                    break;
            }
        }
        if (ConsumeId != -1)
        {
            _item = Config_t_item.Singleton.GetConfig(Config_t_consume.Singleton.GetConsumeItemID((Config_t_consume.eConsumeItemType)ConsumeId));
            m_Title = _item.f_Name;
            m_Tips = _item.f_Description;
        }
    }

    /// <summary>
    /// Setters return this so calls can be chained; a later press replaces these values through
    /// RefreshTips when this object's sprite name is one it lists.
    /// </summary>
    public LittleTipsComponet SetTitle(string _data)
    {
        m_Title = _data;
        return this;
    }
    public LittleTipsComponet SetTips(string _data)
    {
        m_Tips = _data;
        return this;
    }
    public LittleTipsComponet SetSprite(UISprite _data)
    {
        m_SpriteIcon = _data;
        return this;
    }

    private void OnPressObj(GameObject _obj, bool _isShow)
    {
        if (m_Camera == null)
        {
            m_Camera = UICamera.FindCameraForLayer(gameObject.layer).GetComponent<Camera>();
        }
        if (_isShow)
        {
            Vector3 offset = m_Offset;
            if (isSafeAreaOffsetShow)
            {
                // Example: with no reported inset on a 2340x1080 screen (ratio about 2.17, above
                // 1.9), num becomes 200 and the tip moves 100 pixels right; a 1920x1080 screen
                // (1.78) gets no shift.
                float num = SafeArea.GetSafeAreaOffset(false);
                if (num == 0f)
                {
                    if (Screen.width / (float)Screen.height > 1.9f)
                    {
                        num += 200f;
                    }
                }
                if (num > 0f)
                {
                    offset += new Vector3(num * 0.5f, 0f, 0f);
                }
            }

            // Adding the offset in screen space keeps it the same number of pixels at any depth;
            // the z from WorldToScreenPoint is kept in vector + offset, so ScreenToWorldPoint
            // returns a point at the icon's depth.
            Vector3 vector = m_Camera.WorldToScreenPoint(transform.position);

            Vector3 posShow = m_Camera.ScreenToWorldPoint(vector + offset);
            // Runs before the broadcast so the keys sent match the current sprite name.
            RefreshTips();
            Common.Messenger.Messenger<UISprite, string, string, Vector3>.Broadcast("ShowLittleTips", m_SpriteIcon, Localization.Get(m_Title), Localization.Get(m_Tips), posShow);
        }
        else
        {
            Common.Messenger.Messenger.Broadcast("HideLittleTips");
        }
    }

    /// <summary>
    /// Run from the Inspector context menu. Ensures a trigger BoxCollider exists so presses are
    /// caught, sets it to 130 by 60 centred 45 units right, then fills keys from the sprite.
    /// </summary>
    [ContextMenu("Execute")]
	public void AutoAdd ()
	{
		BoxCollider _bc = gameObject.GetComponent<BoxCollider>();
		if (_bc == null)
		{
			_bc = gameObject.AddComponent<BoxCollider>();
		}
		_bc.isTrigger = true;
		_bc.center = new Vector3(45f,0f,0f);
		_bc.size = new Vector3(130,60,1);
        RefreshTips();
    }

    /// <summary>
    /// Adopts the UISprite on this same GameObject as the icon and maps its sprite name to a pair
    /// of localization keys. Unknown names log an error and keep the previous keys; without a
    /// UISprite nothing changes.
    /// </summary>
    public void RefreshTips()
    {
        UISprite _us = gameObject.GetComponent<UISprite>();
        if (_us!=null)
        {
            m_SpriteIcon = _us;
            switch (_us.spriteName)
            {
                case "new/gold":
                    m_Title = "Gold_Name";
                    m_Tips = "Gold_Des";
                    break;
                case "new/gem":
                    m_Title = "Diamond_Name";
                    m_Tips = "Diamond_Des";
                    break;
                case "starStone":
                    m_Title = "Rubasse_Name";
                    m_Tips = "Rubasse_Des";
                    break;
                case "new/heart":
                    m_Title = "Strength_Name";
                    m_Tips = "Strength_Des";
                    break;
                case "new/contribution":
                    m_Title = "Contribution_Name";
                    m_Tips = "Contribution_Des";
                    break;
                case "gemStar":
                    m_Title = "DiamondStar_Name";
                    m_Tips = "DiamondStar_Des";
                    break;
                case "new/pt":
                    m_Title = "Coupon_Name";
                    m_Tips = "Coupon_Des";
                    break;
                case "goldStar":
                    m_Title = "GoldStar_Name";
                    m_Tips = "GoldStar_Des";
                    break;
                case "points":
                    m_Title = "Integral_Name";
                    m_Tips = "Integral_Des";
                    break;
                case "spiritStone":
                    m_Title = "GoldBell_Name";
                    m_Tips = "GoldBell_Des";
                    break;
                case "new/s_group_c_little":
                    m_Title = "DanceGroupCoin_Name";
                    m_Tips = "DanceGroupCoin_Des";
                    break;
                case "spirit_ball":
                    m_Title = "SpiritBall_Name";
                    m_Tips = "SpiritBall_Des";
                    break;
                case "new/coin1_small":
                    m_Title = "SpriteWishCoin";
                    m_Tips = "SpriteWishCoin_Des";
                    break;
                case "new/coin2_small":
                    m_Title = "AngelWishCoin";
                    m_Tips = "AngelWishCoin_Des";
                    break;
                case "sprite_hatch_coin":
                    m_Title = "SpriteHatchCoin";
                    m_Tips = "SpriteHatchCoin_Des";
                    break;
                case "Idol_icon":
                    m_Title = "IdolCoin";
                    m_Tips = "IdolCoin_Des";
                    break;
                case "lovetree_water_small":
                    m_Title = "LoveTreeCoin";
                    m_Tips = "LoveTree_Des";
                    break;
                case "sakuraCoin":
                    m_Title = "SakuraCoin";
                    m_Tips = "Sakura_Des";
                    break;
                case "keycoin":
                    m_Title = "KeyCoin_Name";
                    m_Tips = "KeyCoin_Des";
                    break;
                case "new/family":
                    m_Title = "FamilyItem_Name";
                    m_Tips = "FamilyItem_Des";
                    break;
                case "energy":
                    m_Title = "IdolEnergy_Name";
                    m_Tips = "IdolEnergy_Des";
                    break;
                case "fishcoin":
                    m_Title = "FishCoin";
                    m_Tips = "FishCoin_Des";
                    break;
                case "new/courtyard_glod":
                    m_Title = "HomeCoin";
                    m_Tips = "HomeCoin_Des";
                    break;
                case "sirenShopCoin":
                    m_Title = "sirenShopCoin";
                    m_Tips = "sirenShopCoin_Des";
                    break;
                case "new/spirit_power":
                    m_Title = "SpiritPower";
                    m_Tips = "SpiritPower_Des";
                    break;
                case "new/item_world_epistar":
                    m_Title = "Item_world_epistar";
                    m_Tips = "Item_world_epistar_Des";
                    break;
                case "PrayCoin":
                    m_Title = "item_prey_coin";
                    m_Tips = "item_prey_coin_Des";
                    break;
                default:
                    Debug.LogError("_us.spriteName=="+_us.spriteName);
                    break;
            }
            // Stops the sprite from resizing its collider, so the size set in AutoAdd is kept.
            _us.autoResizeBoxCollider = false;
        }
    }
}

/// <summary>
/// Data holder with no behaviour here; currencyType1 starts at 3 unless set.
/// </summary>
public class BuyGoodsDataForStat
{
    public uint costCount;
    public uint currencyType1 = 3;
    public uint buyItemIDs;
}
