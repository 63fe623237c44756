/// <summary>
/// Values of eSundryType as SpriteChallengeWitchDance uses them.
/// </summary>
public enum eSundryType
{
    WitchChallengePrice = 0,
}
