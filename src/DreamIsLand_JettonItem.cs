/*
 * Displays one chip choice: its count and an icon whose sprite name is the given type prefixed
 * with "new/", plus a selection highlight toggled by ShowSelect.
 */
using UnityEngine;

public class DreamIsLand_JettonItem : MonoBehaviour
{
    [SerializeField] private GameObject spr_select;
    [SerializeField] private UILabel lb_GemCount;
    [SerializeField] private UISprite spr_icon;

    public void InitJetton(int count,string type)
    {
        lb_GemCount.text = count.ToString();
        spr_icon.spriteName = "new/" + type;
    }

    public void ShowSelect(bool isSelect)
    {
        spr_select.SetActive(isSelect);
    }
}
