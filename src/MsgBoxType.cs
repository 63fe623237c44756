/// <summary>
/// Button layout of the message box window (UI_MessageBoxWnd). OK is the same box as OnlyOK.
/// None shows no button row, ScrollTip a scrolling text, Ad an advert box.
/// </summary>
public enum MsgBoxType
{
    None = 0,
    OnlyOK = 1,
    OKAndCancel = 2,
    OKAndCancelLeftTime = 3,
    ScrollTip = 4,
    Ad = 5,

    OK = OnlyOK,
}
