/*
 * Sets a bet icon's sprite, runs a one-second alpha tween on it, and when that finishes starts a
 * 0.3-second scale tween to normal size.
 */
using UnityEngine;

public class DreamIsLand_BeticonItem : MonoBehaviour
{
    [SerializeField] private UISprite spr_icon;

    public void InitInfo(string iconName,Vector3 endPos)
    {
        spr_icon.spriteName = iconName;
        TweenAlpha.Begin(spr_icon.gameObject, 1f,1f).AddOnFinished(changeScale);
    }

    private void changeScale()
    {
        TweenScale.Begin(spr_icon.gameObject, 0.3f,Vector3.one);
    }
}
