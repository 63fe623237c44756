/*
 * Action kinds numbered implicitly: None 0, UnContinue 1, IdleContinue 2, MoveContinue 3, then Max
 * 4.
 */
namespace ClientData
{
    public enum eActionType
    {
        None = 0,

        UnContinue,                                     // 单次

        IdleContinue,                                   // 待机持续

        MoveContinue,                                   // 移动持续

        Max,
    }
}
