namespace ClientData
{
	//聊天
	//枚举鉴于服务器的ERROR_CHANNEL的限制 ,不得大于128
    public enum eChatChannel : byte
    {
        /// <summary>
        /// Byte-backed with implicit values: Private is 1 up to eChatMasterPromote at 11.
        /// Reordering changes the numbers.
        /// </summary>
        None = 0,
        Private,            // 私聊
        Current,            // 当前
        Global,             // 本地
        World,              // 世界
        DanceGroup,         // 仙宗
        System,             // 系统
        Admin,              // 管理员
        Idol,               // 偶像
        Team,               // 队伍
        eChatMaster,        // 大师召唤
        eChatMasterPromote, // 大师召唤推荐留言
        /// <summary>
        /// Channel count (12). The header limit of 128 applies to this value too.
        /// </summary>
        Max,                // 聊天频道总数
        ECC_BallInvite,
    }
}
