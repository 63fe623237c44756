/// <summary>
/// Clips a UI effect to the soft-clip panels above it, the same way EffectClipFix does; the
/// component name the older windows add.
/// </summary>
public class EffectClip : Modules.UI.EffectClipFix
{
}
