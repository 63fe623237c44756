/// <summary>
/// Values of FurnitureOnGround as Config_t_home_furniture uses them.
/// </summary>
public enum FurnitureOnGround
{
    Empty = 0,
}
