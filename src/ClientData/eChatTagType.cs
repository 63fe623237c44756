namespace ClientData
{
	//聊天
	//枚举鉴于服务器的ERROR_TAGTYPE的限制 ,不得大于128
    public enum eChatTagType : byte
    {
        /// <summary>
        /// Byte-backed with implicit values from Total (0) to MasterPromote (10).
        /// </summary>
        Total = 0,//全部
        Current,//当前
        Team,//队伍
        Horn,//喇叭
        Group,//仙宗
        Priv,//私聊
        System,//系统
        BigHorn,//大喇叭
        Idol,   //偶像
        Master,//大师召唤
        MasterPromote,//大师召唤推荐留言
        /// <summary>
        /// Tag count (11), which must stay below the 128 limit in the header.
        /// </summary>
        Max,//最大数
        HornAzure,
    }
}
