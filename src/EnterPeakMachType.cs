/// <summary>
/// How the peak-match window was opened.
/// </summary>
public enum EnterPeakMachType
{
    None = 0,
    BtnEnter = 1,
}
