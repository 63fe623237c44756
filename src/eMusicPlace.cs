/// <summary>
/// Values of eMusicPlace as RoomJapan uses them.
/// </summary>
public enum eMusicPlace
{
    Job_WorldWide = 0,
    WhenNull = 1,
    Hawaii = 2,
}
