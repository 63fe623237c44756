/// <summary>
/// Six values; eResult_Failed is 0, so an unset field reads as failed.
/// </summary>
public enum ENUM_AVATAR_RESULT
{
    eResult_Failed,
    eResult_Camera,
    eResult_Picture,
    eResult_Cancel,
    eResult_Success,
    eResult_Finish
}
