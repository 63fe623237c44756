/*
 * Byte-sized reply codes for an invitee: Like 0, Dislike 1.
 */
namespace ClientData
{

    ///被邀请人的答复类型
    public enum eMakePairType : byte
    {
        eMakePairType_Like = 0,      // 同意
        eMakePairType_Dislike =1     // 拒绝
    }

}
