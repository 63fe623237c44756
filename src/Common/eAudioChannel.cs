namespace Common
{
    /// <summary>
    /// The sound channels of AudioManager, each with its own AudioSource and volume setting;
    /// sound config rows (f_SoundType) store these values.
    /// </summary>
    public enum eAudioChannel
    {
        BGM = 0,
        Sound_UI = 1,
        Sound_Effect = 2,
        Dub = 3,
    }
}
