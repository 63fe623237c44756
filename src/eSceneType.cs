/// <summary>
/// Values of eSceneType as UI_Cell_WorldEntry uses them.
/// </summary>
public enum eSceneType
{
    Hawaii = 0,
    Japan = 1,
}
