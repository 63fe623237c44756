/*
 * Shows and hides its own GameObject through Open and Close. The close button is bound in Awake to
 * call Close.
 */
using UnityEngine;

public class UI_Spirit_QuickTeamCtrl : MonoBehaviour
{
    [SerializeField] private UITextureEx bg;

    [SerializeField] private GameObject btn_Close;
    [SerializeField] private GameObject btn_TeamDetail;
    [SerializeField] private GameObject cell_Team;
    [SerializeField] private GameObject root_CellTeam;
    [SerializeField] private UIScrollView scrollView;

    private void Awake()
    {
        // Handlers are bound once in Awake, so both button references must be assigned in the
        // Inspector.
        UIEventListener.Get(btn_TeamDetail).onClick = OnClickBtnTeamDetail;
        UIEventListener.Get(btn_Close).onClick = onClickBtnClose;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnClickBtnTeamDetail(GameObject go)
    {
    }

    private void onClickBtnClose(GameObject go)
    {
        Close();
    }
}
