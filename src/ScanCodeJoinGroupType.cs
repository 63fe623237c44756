/// <summary>
/// The app whose QR code is shown to join the player group.
/// </summary>
public enum ScanCodeJoinGroupType
{
    qq = 0,
    wx = 1,
}
