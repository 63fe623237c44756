/*
 * Fills a master level cell with the level text and an extra description, then makes it visible.
 */
using UnityEngine;

public class UI_Cell_Master_Level : MonoBehaviour
{
    //等级内容
    [SerializeField]
    private UILabel lblLevel;
    //等级内容额外描述
    [SerializeField]
    private UILabel lblContentEx;

    public void Show(string level, string contentEx)
    {
        lblLevel.text = level;
        lblContentEx.text = contentEx;
        gameObject.SetActive(true);
    }
}
