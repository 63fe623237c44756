namespace Dance
{
    /// <summary>
    /// A character whose face blend weights CharacterEmotionCtrl drives.
    /// </summary>
    public interface ICharacterEmotion
    {
        void SetEmotionState(int index, float value);
        void CleaAllEmotionState();
    }
}
