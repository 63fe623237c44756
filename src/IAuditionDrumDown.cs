using Dance;

/// <summary>
/// An audition-mode window that takes the drum-button presses of its UI_AuditionDrumBeat buttons.
/// </summary>
public interface IAuditionDrumDown
{
    void OnDrumDown(AuditionBeatType beatType);
}
