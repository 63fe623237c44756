/// <summary>
/// Values of EmotionType as CharacterEmotionCtrl uses them.
/// </summary>
public enum EmotionType
{
    Eyelids = 0,
}
