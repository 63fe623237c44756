/*
 * Popup that lists lines of text in a scroll view and hides itself when either the close button or
 * the OK button is clicked.
 */
using ClientData;
using UnityEngine;
using JallaRa;

public class FireworkOpenMessage : MonoBehaviour
{
    #region cache

    //按钮
    [SerializeField]
    private GameObject btn_Close;
    [SerializeField]
    private GameObject btn_OK;

    [SerializeField]
    private UILabel lable_Content;

    [SerializeField]
    private UITextureEx bg_new;
    [SerializeField]
    private UIScrollView scrollView;


    #endregion cache

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(btn_Close).onClick = OnClickClose;
        UIEventListener.Get(btn_OK).onClick = OnClickClose;
        bg_new.SetMainTexture("CommonTex", "panel_bg_new");
    }

    /// <summary>
    /// Each line is preceded by a newline, and commas become hyphens: {"a,b", "c"} gives
    /// "\na-b\nc". The scroll view is reset before the text changes.
    /// </summary>
    public void ShowMessage(string[] text)
    {
        scrollView.ResetPosition();
        var result = new System.Text.StringBuilder();
        foreach (var item in text)
        {
            result.Append('\n');
            result.Append(item.Replace(',', '-'));
        }
        lable_Content.text = result.ToString();
        this.gameObject.SetActive(true);
    }


    private void OnClickClose(GameObject btn)
    {
        this.gameObject.SetActive(false);
    }

}
