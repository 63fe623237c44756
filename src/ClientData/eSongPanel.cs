/*
 * Byte-sized song panel kinds: None 0, MusicPlayerPanel 1, RoomSettingPanel 2.
 */
namespace ClientData
{
    public enum eSongPanel : byte
    {
        None = 0,
        MusicPlayerPanel = 1,
        RoomSettingPanel = 2,
    }
}
