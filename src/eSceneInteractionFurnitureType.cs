/// <summary>
/// Values of eSceneInteractionFurnitureType as RoomBase uses them.
/// </summary>
public enum eSceneInteractionFurnitureType
{
    Swing = 0,
}
