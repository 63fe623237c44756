/*
 * Mail states with explicit values 0 to 3, from unread to deleted.
 */
namespace ClientData
{
    public enum eMailState
    {
        EMailState_Init = 0,    // 没有阅读状态
        EMailState_Read = 1,    // 已阅读
        EMailState_GotItem = 2, // 领取物品
        EMailState_Delete = 3,  // 删除状态
    }
}
