/// <summary>
/// The idol stages that have their own name labels.
/// </summary>
public enum IdolStageType
{
    IdolCombination = 0,
    IdolThrone = 1,
}
