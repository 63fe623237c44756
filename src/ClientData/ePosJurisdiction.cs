namespace ClientData
{
    /// <summary>
    /// Permission indexes run from 0 to 6. None (-1) and Max (7) are outside that range.
    /// </summary>
    public enum ePosJurisdiction
    {
        None = -1,
        UpdateTitle = 0,         //修改称谓
        AssignTitle = 1,         //分配职位
        SendMail = 2,         //发送邮件
        KickMember = 3,         //剔除成员
        ReplyApply = 4,         //处理申请
        Rename = 5,         //修改名称
        UpdateAnnouncement = 6,         //修改公告
        /// <summary>
        /// Count of the real permissions, usable as an array length.
        /// </summary>
        Max = 7,         //最大值
    }
}
