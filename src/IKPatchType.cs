/// <summary>
/// Three IK patch kinds with the implicit values 0, 1 and 2.
/// </summary>
public enum IKPatchType
{
    PositionOffset,
    Kiss,
    CoupleAnim,
}
