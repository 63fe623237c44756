/// <summary>
/// What a baby render texture is made for.
/// </summary>
public enum BabyTextureType
{
    Photo = 0,
    Study = 1,
}
