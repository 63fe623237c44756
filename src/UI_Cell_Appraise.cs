/*
 * A clickable star in a rating row: Show sets its index and callback and resets it to the empty
 * sprite, RefreshStar switches between filled and empty, and a click passes the index to the
 * callback.
 */
using System;
using UnityEngine;

public class UI_Cell_Appraise : MonoBehaviour
{
    [SerializeField]
    private UISprite sprite_star;

    private uint m_index = 0;
    private Action<uint> onClick;

    void Awake()
    {
        UIEventListener.Get(sprite_star.gameObject).onClick = OnClickStar;
    }

    public void Show(uint index,Action<uint> click)
    {
        onClick = click;
        sprite_star.spriteName = "star_bg";
        m_index = index;
    }


    public void RefreshStar(bool isShow)
    {
        sprite_star.spriteName = isShow ? "star" : "star_bg";
        
    }

    private void OnClickStar(GameObject go)
    {
        // Clicks before Show has set a callback are ignored.
        if (onClick != null)
        {
            onClick(m_index);
        }
    }
}
