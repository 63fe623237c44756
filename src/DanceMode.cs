/// <summary>
/// Nine values, PaoPao through DanceBall, numbered 0 to 8 in order.
/// </summary>
public enum DanceMode
{
    PaoPao,
    Galsavan,
    Track,
    Dynamic,
    Audition,
    BurstAu,
    Activity,
    TaiGu,
    DanceBall
}
