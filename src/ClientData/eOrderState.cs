/*
 * Order states with explicit values 0 to 3, from not accepted to destroyed.
 */
namespace ClientData
{
    public enum eOrderState
    {
        EOrderState_None = 0,      // 未接取
        EOrderState_Accepted = 1,  // 已接取
        EOrderState_Completed = 2, // 订单完成
        EOrderState_Destroy = 3    // 销毁
    }
}
