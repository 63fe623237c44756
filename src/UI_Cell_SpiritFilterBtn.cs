/*
 * A toggle button in a spirit filter list. A click flips its selected state, swaps the background
 * sprite and label colour, and then broadcasts the clicked object on "Str_OnClickFilterOption" so
 * a listener can update the filter. There are five LoadInfo overloads, one per filter category
 * enum. Each sets the initial state the same way and fills the label with the ClientSpirit
 * singleton's text for the given enum value. isSelected is public, so a receiver can read the
 * state after the broadcast.
 */
using UnityEngine;
using Common;
using ClientData;
using JallaRa.Network.Utility;

public class UI_Cell_SpiritFilterBtn : MonoBehaviour 
{
    const string btn_Unselected_Sprite_Name = "btn_White";
    const string btn_Selected_Sprite_Name = "btn_Blue";

    /// <summary>
    /// Despite its name, this blue is the label colour of the unselected state; a selected button
    /// shows white text on the blue sprite.
    /// </summary>
    readonly Color color_Selected = new Color(94 / 255f, 118 / 255f, 210 / 255f);

    [SerializeField]
    private UISprite bg;
    [SerializeField]
    private UILabel label;

    /// <summary>
    /// Flipped on every click and overwritten by LoadInfo; the flip happens before the broadcast,
    /// so receivers see the new state.
    /// </summary>
    public bool isSelected = false;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickBtn;
    }

    void OnClickBtn(GameObject go)
    {
        isSelected = !isSelected;
        if(isSelected)
        {
            bg.spriteName = btn_Selected_Sprite_Name;
            label.color = Color.white;
        }
        else
        {
            SetDefaultSpriteNameAndColor();
        }
        // Sent in both branches and carries the clicked GameObject, not the filter value, so a
        // receiver has to work out which option it was.
        Common.Messenger.Messenger<GameObject>.Broadcast("Str_OnClickFilterOption", go);
    }

    /// <summary>
    /// 风格
    /// </summary>
    public void LoadInfo(eSpiritStyle option, bool isSelected = false)
    {
        // The parameter shadows the field, so the this prefix is what stores it; the if below
        // reads the parameter, which holds the same value.
        this.isSelected = isSelected;
        if(isSelected)
        {
            bg.spriteName = btn_Selected_Sprite_Name;
            label.color = Color.white;
        }
        else
        {
            SetDefaultSpriteNameAndColor();
        }
        label.text = CSingleton<ClientSpirit>.Singleton.GetSpiritStyleByEnum(option);
    }

    /// <summary>
    /// 星级
    /// </summary>
    public void LoadInfo(eSpiritStarLevel option, bool isSelected = false)
    {
        this.isSelected = isSelected;
        if(isSelected)
        {
            bg.spriteName = btn_Selected_Sprite_Name;
            label.color = Color.white;
        }
        else
        {
            SetDefaultSpriteNameAndColor();
        }
        label.text = CSingleton<ClientSpirit>.Singleton.GetSpiritStarLevelByEnum(option);
    }

    /// <summary>
    /// 稀有度
    /// </summary>
    public void LoadInfo(eSpiritQuality option, bool isSelected = false)
    {
        this.isSelected = isSelected;
        if(isSelected)
        {
            bg.spriteName = btn_Selected_Sprite_Name;
            label.color = Color.white;
        }
        else
        {
            SetDefaultSpriteNameAndColor();
        }
        label.text = label.text = CSingleton<ClientSpirit>.Singleton.GetSpiritSpiritRarityByEnum(option);
    }

    /// <summary>
    /// 技能类型
    /// </summary>
    public void LoadInfo(eSpiritSkillStyle option, bool isSelected = false)
    {
        this.isSelected = isSelected;
        if (isSelected)
        {
            bg.spriteName = btn_Selected_Sprite_Name;
            label.color = Color.white;
        }
        else
        {
            SetDefaultSpriteNameAndColor();
        }
        label.text = label.text = CSingleton<ClientSpirit>.Singleton.GetSpiritSkillStyleByEnum(option);
    }

    /// <summary>
    /// 种族
    /// </summary>
    public void LoadInfo(eSpiritAttribute option, bool isSelected = false)
    {
        this.isSelected = isSelected;
        if (isSelected)
        {
            bg.spriteName = btn_Selected_Sprite_Name;
            label.color = Color.white;
        }
        else
        {
            SetDefaultSpriteNameAndColor();
        }
        label.text = label.text = CSingleton<ClientSpirit>.Singleton.GetSpiritRaceByEnum(option);
    }

    /// <summary>
    /// Unselected look: white sprite with blue text, the inverse of the selected look.
    /// </summary>
    private void SetDefaultSpriteNameAndColor()
    {
        bg.spriteName = btn_Unselected_Sprite_Name;
        label.color = color_Selected;
    }

    public void SetDragScrollView(UIScrollView scrollView)
    {
        // Precondition: a UIDragScrollView must sit on this same object; linking it lets a drag
        // that starts on the button scroll the list.
        this.gameObject.GetComponent<UIDragScrollView>().scrollView = scrollView;
    }
}
