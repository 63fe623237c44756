/*
 * Opens the unlock star plate window over the constellation UI and closes it when the player
 * clicks the background.
 */
using Common.Messenger;
using Modules.UI;
using UnityEngine;

public class UI_ConstellationUnlockStarPlateWnd : UIWndBase
{
    [SerializeField]
    private GameObject m_modelBg;

    public static void Create()
    {
        // The constellation window flag comes first, with the unlock window flag and UIFlag.none
        // after it.
        UIManager.ShowUISync(UIFlag.ui_constellation, UIFlag.ui_constellation_unlock_star_plate, UIFlag.none);
    }

    protected override void SetWndFlag()
    {
        m_UIID = UIFlag.ui_constellation_unlock_star_plate;
    }

    public override void InitWndOnStart()
    {
        base.InitWndOnStart();
        // The handler is attached after the base start logic runs.
        UIEventListener.Get(m_modelBg).onClick = OnClickModelBg;
    }

    private void OnClickModelBg(GameObject go)
    {
        Close();
    }
}
