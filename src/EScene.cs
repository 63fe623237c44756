/// <summary>
/// Values of EScene as UI_FishingCatchWnd uses them.
/// </summary>
public enum EScene
{
    Spririt = 0,
    Crew = 1,
    Japan = 2,
    Hawaii = 3,
    Dream = 4,
}
