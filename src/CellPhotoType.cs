/// <summary>
/// Kind of a photo cell.
/// </summary>
public enum CellPhotoType
{
    Normal = 0,
    Face = 1,
}
