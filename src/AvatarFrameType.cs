/// <summary>
/// Two values, Avatar and AvatarFrame, numbered zero and one in order.
/// </summary>
public enum AvatarFrameType
{
    Avatar,
    AvatarFrame
}
