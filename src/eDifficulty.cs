/// <summary>
/// Values of eDifficulty as BubbleNoteController uses them.
/// </summary>
public enum eDifficulty
{
    NORMAL = 0,
    EASY = 1,
}
