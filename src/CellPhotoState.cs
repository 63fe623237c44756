/// <summary>
/// State of one photo cell: empty, loading, showing a photo, locked, or showing the face.
/// </summary>
public enum CellPhotoState
{
    Null = 0,
    Loading = 1,
    HasPhoto = 2,
    Lock = 3,
    Face = 4,
}
