using ClientData;
using JallaRa.Network.Utility;
using UnityEngine;
using Room;
using Modules.UI;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 聊天功能控制
    /// </summary>
    public class ChatCtrlExtend
    {
        /// <summary>
        /// 是否打开语音
        /// </summary>
        public bool isOpenVoice = false;

        /// <summary>
        /// 是否打开优化
        /// </summary>
        public bool isOpenOptimize = false;

        /// <summary>
        /// /是否打开隐藏按键
        /// </summary>
        public bool isOpenHideBtn = false;

        /// <summary>
        /// 设置语音聊天与发送邮件按键位置
        /// </summary>
        public bool setVoiceAndMailPos = false;
    }
}
