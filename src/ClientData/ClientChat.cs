/*
 * Keeps the client's chat history and drives chat sending. Server pushes registered in
 * RegisterMessage become ChatInfo records, which AddInfo files into per-tag lists, a
 * private-conversation list or an admin queue, and which are announced to the UI through Messenger
 * broadcasts. Outgoing text goes through SendChatContent, which records it for recall and, in
 * bundle mode, filters it, counts it for spam and abuse reports and withholds it during a mute
 * countdown. A repeating horn broadcast is a small state machine advanced each frame by Update and
 * by the server's acknowledgement. RegisterMessage must run first, because InitData builds the
 * collections the handlers use.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using XLua;
using JallaRa;
using JallaRa.Network.Utility;
using System.Linq;
using Common;
using Common.Messenger;
using ClientData;
using Modules.UI;

namespace ClientData
{
    /// <summary>
    /// Derives from CSingleton. Incoming pushes, outgoing sends and the per-frame Update all read
    /// and write the fields of this one instance.
    /// </summary>
    public class ClientChat : CSingleton<ClientChat>, IClentDataProcesser
    {
        /// <summary>
        /// Unread counters. AddInfo raises the private one for each private message, and the group
        /// one for each group message, that arrives while CurrShowTag is not the matching tab, then
        /// broadcasts the matching refresh event. Nothing in this class resets them.
        /// </summary>
        public ushort PrivateChatTipsCount { get; set; }
        public ushort GroupChatTipsCount { get; set; }

        /// <summary>
        /// Messenger event names. Listeners subscribe by these exact strings, so changing a value
        /// disconnects them. Str_OnRefreshChat carries the new ChatInfo and a flag. The tip events
        /// and Str_OnMarqueeInfo are broadcast with no arguments.
        /// </summary>
        public const string Str_RefreshWorldPrivateChatTips = "RefreshWorldChatTips";
        public const string Str_RefreshWorldGroupChatTips = "RefreshWorldGroupChatTips";
        public const string Str_OnRefreshChat = "OnRefreshChat";
        public const string Str_OnMarqueeInfo = "OnMargueeInfo";
        public const string Str_OnMarqueeClickInfo = "OnMargueeClickInfo";
        /// <summary>
        /// PlayerPrefs key under which SaveReceiveChannel stores the receive switches as a
        /// '|'-separated string.
        /// </summary>
        public const string StrReceiveChannel = "ReceiveChannel";
        public const string InitRealVoiceMsgState = "InitRealVoiceMsgState";
        public const string Str_ClearnTotlaScreen = "ClearnTotlaScreen";
        public const string Str_ShowCloth = "ShowCloth";
        public const string Str_ShowDynamicSticker = "Str_ShowDynamicSticker";
        public const string Str_RefreshDynamicSticker = "Str_RefreshDynamicSticker";

        public static int WorldPrivInfoLimit = 99;
        public static int WorldGroupInfoLimit = 99;

        /// <summary>
        /// Per-tag history lists, created by InitData for every tag from Total up to Max. Total
        /// mirrors every non-admin message, so most entries sit in two lists as the same reference.
        /// </summary>
        private Dictionary<eChatTagType, List<ChatInfo>> m_DicChat;
        /// <summary>
        /// Home announcements kept by tag, so HomeEnterOrExit can find the same ChatInfo references
        /// and remove them from m_DicChat when the player leaves home.
        /// </summary>
        private Dictionary<eChatTagType, List<ChatInfo>> m_DicHomeChat;
        private List<ChatInfo> bigHornList;

        /// <summary>
        /// Static UI selections shared across the client. AddInfo compares CurrShowTag to decide
        /// whether unread tips count up, and SetReceiveChannel stores the last switched tag in
        /// checkTag.
        /// </summary>
        public static eChatTagType CurrShowChanellTag = eChatTagType.Total;
        public static eChatTagType checkTag = eChatTagType.Current;
        public static eChatTagType CurrShowTag = eChatTagType.System;
        /// <summary>
        /// Receive switch per tag, 1 for on and 0 for off. InitData creates entries from Current up
        /// to Max, all on, and InitReceiveChannel then overlays the saved values.
        /// </summary>
        private Dictionary<eChatTagType, byte> m_DicReceiveChannel;
        /// <summary>
        /// Admin messages wait here for GetOneAdminInfo. The queue is created once with the
        /// instance and is only ever emptied, because InitData does not rebuild it.
        /// </summary>
        private Queue<ChatInfo> m_AdminQueue = new Queue<ChatInfo>();
        /// <summary>
        /// Private conversations, one PrivChatInfo per other role ID, searched linearly by
        /// m_RoleID.
        /// </summary>
        private List<PrivChatInfo> m_ListPrivInfo;

        /// <summary>
        /// Auto-speech gate. It is cleared as soon as a message goes out and re-armed only by
        /// CompleteOneSpeech. m_AutoSpeechCount holds the sends still owed, and m_EveryTimeSpace is
        /// the minimum gap between sends in seconds.
        /// </summary>
        private bool m_IsSendNextSpeech = false;
        private int m_AutoSpeechCount = 0;
        private string m_StrAutoSpeechContent = "";
        private float m_EveryTimeSpace = 0.0f;

        /// <summary>
        /// Horn used by the current auto-speech run. Update checks the player's stock of this
        /// horn's item before each send.
        /// </summary>
        private HornType m_HornType = HornType.BigHorn;

        /// <summary>
        /// Seconds accumulated since the last auto send or reset; SendAutoSpeech compares it with
        /// m_EveryTimeSpace.
        /// </summary>
        private float m_AfterSendTime = 0.0f;

        /// <summary>
        /// Sequence number appended to each auto message as "text(n)". It starts at 1 and is reset
        /// only by StopAutoSpeech.
        /// </summary>
        private int m_CurrentNumber = 1;

        private double m_AutoSpeechDoneTime = 0;                //跨地图文字的完成时间
        private float m_AutoSpeechDoneSpace = 0;                //跨地图文字的显示时间

        /// <summary>
        /// Counter stamped onto a private conversation each time it receives a message, so
        /// GetPrivRoleInfoByOrder can list the most recently active conversation first.
        /// </summary>
        private int orderIncrease = 0;

        public HornType CurrentHornType
        {
            get { return m_HornType; }
        }

        /// <summary>
        /// Per-role counters for the spam and abuse windows in AddReportChat. The four limits below
        /// are defaults that RegReportInfoRes replaces with server values.
        /// </summary>
        private Dictionary<uint, MinuteChatCount> m_DicReports = new Dictionary<uint, MinuteChatCount>();
        private uint m_nSwipeTime = 60;//刷屏时间
        private uint m_nSwipeCount = 15;//刷屏数量
        private uint m_nAbuseTime = 60;//辱骂时间
        private uint m_nAbuseCount = 5;//辱骂数量



        /// <summary>
        /// Owned sticker set IDs. OnGetSymbolResHandle appends to it without duplicates, and
        /// ClearSymbolDataList empties it.
        /// </summary>
        public List<int> hadSymbolList = new List<int>();//已拥有表情包ID列表
        /// <summary>
        /// PlayerPrefs keys for four on/off channel flags. Each getter treats only the stored value
        /// 1 as on. PlayerPrefs.GetInt returns 0 for a missing key, so a flag reads false until it
        /// has been set to 1.
        /// </summary>
        private string currChanne = "currChannel";
        public string danceGroupChannel = "danceGroupChannel";
        private string hornChannel = "hornChannel";
        private string perChannel = "perChannel";
        public void SetCurrChannelState(int val)
        {
            PlayerPrefs.SetInt(currChanne, val);
        }
        public bool GetCurrChannelState()
        {
            return PlayerPrefs.GetInt(currChanne) == 1;
        }

        public void SetDanceGroupChannelState(int val)
        {
            PlayerPrefs.SetInt(danceGroupChannel, val);
        }

        public bool GetDanceGroupChannelState()
        {
            return PlayerPrefs.GetInt(danceGroupChannel) == 1;
        }

        public void SetHornChannelState(int val)
        {
            PlayerPrefs.SetInt(hornChannel, val);
        }

        public bool GetHornChannelState()
        {
            return PlayerPrefs.GetInt(hornChannel) == 1;
        }

        public void SetPerChannelState(int val)
        {
            PlayerPrefs.SetInt(perChannel, val);
        }

        public bool GetPerChannelState()
        {
            return PlayerPrefs.GetInt(perChannel) == 1;
        }

        /// <summary>
        /// Dequeues admin messages in arrival order and returns null when the queue is empty.
        /// </summary>
        public ChatInfo GetOneAdminInfo()
        {
            if (m_AdminQueue.Count > 0)
            {
                return m_AdminQueue.Dequeue();
            }

            return null;
        }

        public void RegisterMessage()
        {
            // InitData runs before any handler is registered, so the collections the handlers
            // write to exist before the first push can arrive.
            InitData();
            AppInterface.ClientHandle.RegPushMsgChatInfo(OnChatResHandle);//注册聊天信息监听
            AppInterface.ClientHandle.RegPushMsgChatPrivToSelf(OnPushMsgChatPrivToSelf);//注册接收私聊通知监听
            AppInterface.ClientHandle.RegPushMsgSyncAutoChatInfo(OnPushMsgSyncAutoChatInfo); //注册接受服务器的速度信息
            AppInterface.ClientHandle.RegPushMsgChatAutoSpeech(OnPushMsgChatAutoSpeech);
            AppInterface.ClientHandle.RegPushChatOfflineMsg(OnPushChatOfflineMsg);  //接受最新离线聊天消息
            AppInterface.ClientHandle.RegPushSyncOfflineMsg(OnPushSyncOfflineMsg);  //接受离线聊天记录
            AppInterface.ClientHandle.RegReportInfoRes(RegReportInfoRes);//拉取禁言信息回调
            AppInterface.ClientHandle.HomeAnnounce(AddHomeAnnounce);
            // Hooks the courtyard's enter/exit notification, so home announcements can be taken
            // out of the history on exit.
            CSingleton<ClientCourtyard>.Singleton.homePlatform = HomeEnterOrExit;
        }

        /// <summary>
        /// Undoes RegisterMessage: clears both home hooks and asks the client handle to drop every
        /// chat registration. Stored history is left for ClearData.
        /// </summary>
        public void RemoveMessage()
        {
            AppInterface.ClientHandle.HomeAnnounce(null);
            CSingleton<ClientCourtyard>.Singleton.homePlatform = null;
            AppInterface.ClientHandle.RemoveAllChatRegisterMsg();
        }

        /// <summary>
        /// Releases the history collections and resets auto-speech, the horn type and the recall
        /// list. Afterwards the collections are null until RegisterMessage runs InitData again.
        /// m_AdminQueue is only emptied, not nulled, because nothing recreates it.
        /// </summary>
        public void ClearData()
        {
            if (m_DicChat != null)
            {
                m_DicChat.Clear();
            }
            m_DicChat = null;

            if (m_DicHomeChat != null)
            {
                m_DicHomeChat.Clear();
            }
            m_DicHomeChat = null;

            if(bigHornList!=null)
            {
                bigHornList.Clear();
            }
            bigHornList = null;
            if (m_DicReceiveChannel != null)
            {
                m_DicReceiveChannel.Clear();
            }
            m_DicReceiveChannel = null;
            if (m_AdminQueue != null)
            {
                m_AdminQueue.Clear();
            }
            if (m_ListPrivInfo != null)
            {
                m_ListPrivInfo.Clear();
            }
            m_ListPrivInfo = null;
            StopAutoSpeech();
            m_EveryTimeSpace = 0;
            m_HornType = HornType.BigHorn;
            m_AutoSpeechDoneTime = 0;
            if (recordContentList != null)
            {
                recordContentList.Clear();
            }
            maxRecordListCount = 10;
            getContentIndex = 0;
        }

        public void Update()
        {
            // Called per frame. While a run is speeching and armed, it passes the frame time to
            // SendAutoSpeech together with whether the player still owns any of the current horn
            // item. While paused, it lets AccumlateAutoSpeech count towards stopping the run.
            if (m_CurrentState == AutoSpeechState.Speeching && m_IsSendNextSpeech)
            {
                SendAutoSpeech(UnityEngine.Time.deltaTime, ClientItem.Singleton.GetItemAllCount(ChatCommonDef.GetHornID(m_HornType)) != 0);
            }
            else if (m_CurrentState == AutoSpeechState.Pause)               //为了让跨地图文字(小喇叭)播放完
            {
                AccumlateAutoSpeech(UnityEngine.Time.deltaTime);
            }
        }

        private void InitData()
        {
            // The loops rely on contiguous enum values from Total, or from Current for the
            // switches, up to Max. Every tag therefore has a list before AddInfo indexes into it.
            m_DicChat = new Dictionary<eChatTagType, List<ChatInfo>>(ChatCommonDef.ChatTagComparer);
            //key表示当前的频道中存放的具体信息内容
            for (eChatTagType tag = eChatTagType.Total; tag < eChatTagType.Max; ++tag)
            {
                m_DicChat.Add(tag, new List<ChatInfo>());
            }

            m_DicHomeChat = new Dictionary<eChatTagType, List<ChatInfo>>(ChatCommonDef.ChatTagComparer);
            //key表示当前的频道中存放的具体信息内容
            for (eChatTagType tag = eChatTagType.Total; tag < eChatTagType.Max; ++tag)
            {
                m_DicHomeChat.Add(tag, new List<ChatInfo>());
            }

            m_DicReceiveChannel = new Dictionary<eChatTagType, byte>(ChatCommonDef.ChatTagComparer);//key表示当前的频道中存放的接受开关状态
            for (eChatTagType tag = eChatTagType.Current; tag < eChatTagType.Max; ++tag)
            {
                m_DicReceiveChannel.Add(tag, 1);
            }

            m_ListPrivInfo = new List<PrivChatInfo>();
            bigHornList = new List<ChatInfo>();
            // Saved switches are loaded only after the defaults exist, so tags without a saved
            // value stay on.
            InitReceiveChannel();
        }

        /// <summary>
        /// Opens or refreshes the conversation with param.roleID. A new conversation is inserted at
        /// the front, and an existing one has its time updated. Sort then sets the final position
        /// using PrivChatInfo's own ordering.
        /// </summary>
        public void PreparePriveChatInfo(ChatParam param)
        {
            PrivChatInfo w = null;
            int index = m_ListPrivInfo.FindIndex(priv => priv.m_RoleID.Equals(param.roleID));
            if (index < 0)
            {
                w = new PrivChatInfo(param);
                m_ListPrivInfo.Insert(0,w);   //加到首位
            }
            else
            {
                w = m_ListPrivInfo[index];
                w.UpdateTime();
            }
            m_ListPrivInfo.Sort();
        }


        public List<PrivChatInfo> GetPrivRoleInfo()
        {
            // Returns the live list, so callers see and change the stored conversations directly.
            return m_ListPrivInfo;
        }

        //读取privateList 按序管理聊天记录
        public List<PrivChatInfo> GetPrivRoleInfoByOrder()
        {
            // Returns a sorted copy, ordered by descending activity stamp. Stamps 3, 7 and 5 come
            // back as 7, 5, 3. OrderBy is stable, so equal stamps keep their list order.
            return m_ListPrivInfo.OrderBy(x => -x.order).ToList();
        }

        public PrivChatInfo GetPrivChatInfoByID(uint roleID)
        {
            PrivChatInfo w = null;
            // Linear search by role ID; the result is null when no conversation exists.
            int index = m_ListPrivInfo.FindIndex(priv => priv.m_RoleID.Equals(roleID));
            if (index < 0)
            {
                w = null;
            }
            else
            {
                w = m_ListPrivInfo[index];
            }
            return w;
        }

        public PrivChatInfo GetPrivChatInfoByFirstOne(uint roleID)
        {
            PrivChatInfo w = null;
            // Falls back to the first conversation in the list when roleID has none, and returns
            // null only when the list is empty.
            int index = m_ListPrivInfo.FindIndex(priv => priv.m_RoleID.Equals(roleID));
            if (index < 0)
            {
                if (m_ListPrivInfo.Count > 0)
                {
                    w = m_ListPrivInfo[0];
                }
                else
                {
                    w = null;
                }
            }
            else
            {
                w = m_ListPrivInfo[index];
            }
            return w;
        }


        public void SaveReceiveChannel()
        {
            // Writes the switch values in the dictionary's enumeration order. Three switches on,
            // off, on produce "1|0|1". The trailing separator is removed afterwards.
            StringBuilder builder = new StringBuilder();
            foreach (KeyValuePair<eChatTagType, byte> channel in m_DicReceiveChannel)
            {
                builder.Append(channel.Value);
                builder.Append('|');
            }
            if (builder.Length > 0)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            PlayerPrefs.SetString(StrReceiveChannel, builder.ToString());
        }

        public void InitReceiveChannel()
        {

            // Reads the values back by position: the i-th value goes to the tag whose numeric
            // value is i + 1. A missing key yields an empty string, and RemoveEmptyEntries drops
            // empty fields, so nothing is applied and the defaults of 1 stay.
            string[] strs = PlayerPrefs.GetString(StrReceiveChannel, "").Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            byte historyReceiveChannel = 0;
            for (int i = 0, length = strs.Length; i < length; ++i)
            {

                // A value that fails to parse leaves that tag unchanged but still uses up its
                // position, so later values keep their tags.
                if (byte.TryParse(strs[i], out historyReceiveChannel))
                {
                    m_DicReceiveChannel[(eChatTagType)(i + 1)] = historyReceiveChannel;
                }
            }
        }

        public bool GetReceiveChannel(eChatTagType tag)
        {
            // Tags without a switch count as not received; any stored value of 1 or more counts as
            // on.
            return m_DicReceiveChannel.ContainsKey(tag) && m_DicReceiveChannel[tag] >= 1;
        }

        public void SetReceiveChannel(eChatTagType tag, bool isSelected)
        {
            // Tags without a switch entry are ignored. Otherwise the tag is remembered in checkTag
            // and stored as 1 or 0.
            if (m_DicReceiveChannel.ContainsKey(tag))
            {
                checkTag = tag;
                m_DicReceiveChannel[tag] = isSelected ? (byte)1 : (byte)0;
            }
        }

        //不向调用者返回，暂时用于战斗系统信息过滤
        public bool CheckChannelHide(eChatChannel channel)
        {
            // Starts as hidden. A channel whose tag has no switch entry stays hidden, and only a
            // stored value of exactly 1 counts as shown.
            bool isHide = true;

            eChatTagType tag = GetChatTagType(channel);
            if (m_DicReceiveChannel.ContainsKey(tag))
            {
                isHide = m_DicReceiveChannel[tag].Equals(1) ? false : true;
            }

            return isHide;
        }


        public static HornType GetHornType(eChatChannel channel)
        {
            // Global maps to the small horn, DanceGroup to the group horn, and both master
            // channels to the master horn. World and every other channel fall back to the big
            // horn.
            HornType type = HornType.BigHorn;

            if (channel == eChatChannel.World)
            {
                type = HornType.BigHorn;
            }
            else if (channel == eChatChannel.Global)
            {
                type = HornType.SmallHorn;
            }
            else if (channel == eChatChannel.DanceGroup)
            {
                type = HornType.GroupHorn;
            }
            else if (channel == eChatChannel.eChatMaster || channel == eChatChannel.eChatMasterPromote)
            {
                type = HornType.Master;
            }
            return type;
        }

        public static eChatChannel GetChatChannel(eChatTagType tagType, HornType hornType)
        {
            // Only the Horn tag looks at hornType: SmallHorn sends on Global and every other horn
            // on World. Tags not listed, including Total and Current, give Current.
            eChatChannel chatChannel = eChatChannel.Current;

            if (tagType == eChatTagType.Total || tagType == eChatTagType.Current)
            {
                chatChannel = eChatChannel.Current;
            }
            else if (tagType == eChatTagType.Team)
            {
                chatChannel = eChatChannel.Team;
            }
            else if (tagType == eChatTagType.Horn)
            {
                if (hornType == HornType.SmallHorn)
                    chatChannel = eChatChannel.Global;
                else
                    chatChannel = eChatChannel.World;
            }
            else if (tagType == eChatTagType.Group)
            {
                chatChannel = eChatChannel.DanceGroup;
            }
            else if (tagType == eChatTagType.Priv)
            {
                chatChannel = eChatChannel.Private;
            }
            else if (tagType == eChatTagType.System)
            {
                chatChannel = eChatChannel.System;
            }
            else if (tagType == eChatTagType.Idol)
            {
                chatChannel = eChatChannel.Idol;
            }
            else if (tagType == eChatTagType.Master)
            {
                chatChannel = eChatChannel.eChatMaster;
            }
            else if (tagType == eChatTagType.MasterPromote)
            {
                chatChannel = eChatChannel.eChatMasterPromote;
            }
            return chatChannel;
        }


        public static eChatTagType GetChatTagType(eChatChannel channel)
        {
            // World and Global share the Horn tag. Channels not listed, such as Admin, give Total.
            eChatTagType tagType = eChatTagType.Total;

            if (channel == eChatChannel.Current)
            {
                tagType = eChatTagType.Current;
            }
            else if (channel == eChatChannel.Team)
            {
                tagType = eChatTagType.Team;
            }
            else if (channel == eChatChannel.DanceGroup)
            {
                tagType = eChatTagType.Group;
            }
            else if (channel == eChatChannel.Private)
            {
                tagType = eChatTagType.Priv;
            }
            else if (channel == eChatChannel.System)
            {
                tagType = eChatTagType.System;
            }
            else if (channel == eChatChannel.World || channel == eChatChannel.Global)
            {
                tagType = eChatTagType.Horn;
            }
            else if (channel == eChatChannel.Idol)
            {
                tagType = eChatTagType.Idol;
            }
            else if (channel == eChatChannel.eChatMaster)
            {
                tagType = eChatTagType.Master;
            }
            else if (channel == eChatChannel.eChatMasterPromote)
            {
                tagType = eChatTagType.MasterPromote;
            }
            return tagType;
        }

        //用于发送消息时判断当前标签与发送对象所属频道是否匹配，由于战斗和系统信息相对独立，不在需要判断的类型中列出，仅当两种类别都无法与目标频道匹配时返回false
        public static bool CheckChannelIsInTag(eChatTagType tag, eChatChannel channel)
        {
            // Total accepts every channel. The last test relies on && binding tighter than ||, so
            // it matches Master with eChatMaster or MasterPromote with eChatMasterPromote.
            bool isInTag = false;

            if (tag == eChatTagType.Total)
            {
                isInTag = true;
                return isInTag;
            }

            if (tag == eChatTagType.Team && channel == eChatChannel.Team)
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.Current && channel == eChatChannel.Current)
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.Group && channel == eChatChannel.DanceGroup)
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.Horn
                && (channel == eChatChannel.Global || channel == eChatChannel.World))
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.System
                && channel == eChatChannel.System)
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.Priv
                && channel == eChatChannel.Private)
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.Idol
                && channel == eChatChannel.Idol)
            {
                isInTag = true;
            }
            else if (tag == eChatTagType.Master
                && channel == eChatChannel.eChatMaster || tag == eChatTagType.MasterPromote && channel == eChatChannel.eChatMasterPromote) {
                isInTag = true;
            }

            return isInTag;
        }

        public void SendChatContent(string content, eChatChannel channel, HornType hornType, bool isVoice = false, bool isFilterReport = false)
        {
            // Non-private overload: the receiver role ID is 0 and the arguments are reordered for
            // the full overload.
            SendChatContent(content, 0, channel, isVoice, hornType, isFilterReport);
        }

        //喇叭类的消息应该在消息送到后添加到list列表里，但应该先不给列表正常渲染。暂时处理是不做处理
        public void SendChatContent(string content, uint receiverRoleID, eChatChannel channel, bool isVoice = false, HornType hornType = HornType.BigHorn, bool isFilterReport = false)
        {
            // Only typed text is added to the recall list; voice messages are skipped.
            if (isVoice == false)
            {
                RecordSendChatContent(content);     //在发送的时候记录
            }

            GameMsg_C2S_Chat msg = new GameMsg_C2S_Chat();
            msg.m_nSenderRoleID = ClientPlayer.Singleton.RoleInfo.RoleID;
            msg.m_nReceiverRoleID = receiverRoleID;
            msg.m_nChannel = (byte)channel;
            msg.m_bIsVoice = isVoice;
            msg.m_nHornType = (byte)hornType;
            msg.m_bIsAutoSpeech = false;
            msg.m_nCurTitleID = ClientHonor.Singleton.CurrTitleId;

            string sensitiveWord = "";
            StringBuilder content_build = new StringBuilder();
            content_build.Append(content);

            // Filtering, spam counting and the mute check apply only when resources load as
            // bundles. Otherwise the text is sent unchanged and unchecked.
            bool isReletive = Main.resLoadType == ResLoadType.Bundle;  // 根据相对资源路径加载的，屏蔽字检测
            Debug.Log(string.Format("Main.resLoadType :{0}", Main.resLoadType));
            // System-channel sends and calls with isFilterReport set skip both filtering and spam
            // counting.
            if ( isReletive && channel != eChatChannel.System && isFilterReport == false)
            {
                // content is passed by reference. When a sensitive word is found, the builder is
                // refilled with the rewritten text, so the counted text and the sent text are the
                // rewritten one.
                if (FilterSensitiveWords.IsContainSensitiveWords(ref content, out sensitiveWord))
                {
                    content_build.Remove(0, content_build.Length);
                    content_build.Append(content);
                };

                AddReportChat(true, msg.m_nSenderRoleID, channel, content_build.ToString());
            }

            msg.m_strText = content_build.ToString();
            // Lua decides which activity speaker IDs the text contains. It receives content, which
            // the filter above may already have rewritten.
            msg.m_idContainsKeyInSpeakerAct = GetActSpeakerIds(hornType, content);

            if (channel == eChatChannel.Private)
            {
                // Remembers the private recipient, so OnPushChatOfflineMsg can file a later
                // offline notice under this conversation.
                m_receiveRoleId = receiverRoleID;
            }

            // ReportTips both tests the mute and, while muted, posts a local notice. A true result
            // withholds the message.
            if (isReletive == false || ReportTips((eChatChannel)msg.m_nChannel, msg.m_nHornType) == false)
            {
                AppInterface.ClientHandle.SendMsgChat(msg);
            }
        }

        /// <summary>
        /// 时装搭配分享
        /// </summary>
        /// <param name="data">搭配数据</param>
        /// <param name="channel">聊天类型</param>
        /// <param name="onReturn">回调</param>
        /// <param name="hornType">喇叭类型</param>
        /// <param name="receiverRoleID">接收对象</param>
        public void ShareCloth(ClientClothGroupData data, eChatChannel channel, Action onReturn, HornType hornType = HornType.BigHorn, uint receiverRoleID = 0)
        {
            // Builds a chat message carrying the outfit of the given cloth group and the player's
            // model ID, with a localized caption naming the player. Unlike SendChatContent, it
            // always applies the mute check and does no filtering or recall recording.
            GameMsg_C2S_Chat msg = new GameMsg_C2S_Chat();
            msg.m_nSenderRoleID = ClientPlayer.Singleton.RoleInfo.RoleID;
            msg.m_nReceiverRoleID = receiverRoleID;
            msg.m_nChannel = (byte)channel;
            msg.m_bIsVoice = false;
            msg.m_nHornType = (byte)hornType;
            msg.m_bIsAutoSpeech = false;
            msg.m_nCurTitleID = ClientHonor.Singleton.CurrTitleId;
            msg.m_strText = string.Format(Localization.Get("{0}的搭配分享"), ClientPlayer.Singleton.RoleInfo.RoleName);
            msg.m_mapCloth = ClientClothGroups.Singleton.GetEquopedCloth(data.groupID); // 时装搭配
            msg.m_modelID = ClientPlayer.Singleton.RoleInfo.ModelID;            

            if (channel == eChatChannel.Private)
            {
                m_receiveRoleId = receiverRoleID;
            }

            if (ReportTips(channel, msg.m_nHornType) == false)
            {
                AppInterface.ClientHandle.SendMsgChat(msg);
            }

            // onReturn runs whether or not the mute check withheld the message.
            if (onReturn != null)
                onReturn();
        }

        public bool ReportTips(eChatChannel channel, byte hornType)
        {
            // Applies to channels whose value is at most World, while the mute countdown is
            // positive. For example, with 30 seconds left, a notice citing 30 seconds is added and
            // refreshed in the chat, and true blocks the send.
            if (channel <= eChatChannel.World && LeftShutupTime > 0)
            {
                ChatInfo info = new ChatInfo();
                info.Channel = channel;
                info.ExtreType = 0;
                info.HornType = hornType;
                // Sender 0 marks a client-generated notice; AddInfo copies such private messages
                // into every open conversation.
                info.SenderRoleID = 0;
                info.OriginContent = string.Format(Localization.Get("您已被禁言，请勿发表不良言论、广告、刷屏或者其他违规行为。剩余禁言时间{0}秒。若要进行申诉请进入官方社区联系客服"), LeftShutupTime.ToString());
                AddInfo(info);
                Messenger<ChatInfo, bool>.Broadcast(Str_OnRefreshChat, info, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cursor for stepping back through sent text; RecordSendChatContent resets it to 0 on
        /// every send.
        /// </summary>
        int getContentIndex = 0;
        /// <summary>
        /// 获取上一个之前输入的内容(无限循环)
        /// </summary>
        /// <param name="isResetIndex"></param>
        /// <returns></returns>
        public string GetOneRecordingContent(bool isResetIndex = false)
        {
            // Returns entries newest first, then an empty string once, then restarts. With
            // recorded [c, b, a], successive calls give c, b, a, "", c.
            if (isResetIndex)
            {
                getContentIndex = 0;
            }
            if (getContentIndex >= recordContentList.Count)
            {
                getContentIndex = 0;
                return "";
            }
            return recordContentList[getContentIndex++];
        }
        /// <summary>
        /// Recently sent texts, newest at index 0, without duplicates, capped at maxRecordListCount
        /// entries.
        /// </summary>
        List<string> recordContentList = new List<string>();
        int maxRecordListCount = 10;
        //记录聊天的内容
        private void RecordSendChatContent(string content)
        {
            // Each send restarts recall from the newest entry. A repeated text is moved to the
            // front rather than duplicated. An eleventh distinct text pushes the count past 10,
            // and the oldest entry is dropped.
            getContentIndex = 0;
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            if (recordContentList.Contains(content))//若有其中，则从list中删除
            {
                recordContentList.Remove(content);
            }
            recordContentList.Insert(0, content);

            if (recordContentList.Count > maxRecordListCount)
            {
                recordContentList.RemoveAt(recordContentList.Count - 1);
            }
        }

        /// <summary>
        /// Scratch buffers for assembling the offline-history sync; they are reused across syncs.
        /// </summary>
        List<byte> byteList = new List<byte>();//离线内容块列表
        List<OfflineChatMsg> offlineChatMsgList = new List<OfflineChatMsg>();//离线内容列表

        private void OnChatResHandle(GameMsg_S2C_Chat msg)
        {
            // Converts a pushed chat message into a ChatInfo, stores it through AddInfo and
            // notifies the UI. Messages from blacklisted senders are dropped before anything is
            // stored.
            if (msg == null)
            {
                return;
            }
            if (IsBlackChatInfo(msg.m_playerSender.m_nRoleID, (eChatChannel)msg.m_nChannel))
            {
                return;
            }
            ChatInfo info = new ChatInfo();
            info.Channel = (eChatChannel)msg.m_nChannel;
            info.ExtreType = 0;
            info.HornType = msg.m_nHornType;
            info.SenderRoleSex = (Sex_Type)msg.m_playerSender.m_nSex;
            info.SenderRoleID = msg.m_playerSender.m_nRoleID;
            info.SenderRoleName = NGUIText.StripSymbols(msg.m_playerSender.m_strName); // 名字需要去掉[xxxxxxx]中的内容，避免名字中如果存在[-]的字符用于解析RichText
            info.VIPLevel = msg.m_playerSender.m_nVipLev;
            info.IsVoice = msg.m_bIsVoice;
            info.bHideVIP = msg.m_playerSender.m_bHideVIP; //判断该玩家是否使用了隐藏VIP功能
            info.chatBubbleID = msg.m_nChatBubbleID;
            info.FrameID = msg.m_playerSender.m_nHeadFrame; // 发言人的头像框
            info.NameColor = msg.m_playerSender.m_nNameColor; //发言人名字颜色
            info.TitleId = msg.m_nCurTitleID;
            info.masterId = msg.m_nMasterID;
            // Rebuilds the shared outfit in slot order from Hair up to Max. A slot's item is taken
            // from the player's own items when found; otherwise a fresh item is created from the
            // ID.
            ClientItemData cloth = new ClientItemData();
            for (ItemCloth_3rdType i = ItemCloth_3rdType.Hair; i < ItemCloth_3rdType.Max; i++)
            {
                if (msg.m_mapCloth.ContainsKey((byte)i))
                {
                    cloth = ClientItem.Singleton.GetItemByItemID((uint)msg.m_mapCloth[(byte)i]);
                    if (cloth == null)
                        cloth = ClientItemData.CreateItem((uint)msg.m_mapCloth[(byte)i]);
                    info.shareClothes.Add(cloth);
                }
                cloth = null;
            }
            info.modelID = msg.m_modelID; // 模型的ID


            // System, Admin and sender-0 texts are server codes that ParsingMsgCode expands;
            // player text is stored as received.
            if (info.Channel == eChatChannel.System || info.Channel == eChatChannel.Admin || info.SenderRoleID == 0)
            {
                info.OriginContent = CommonFunc.ParsingMsgCode(msg.m_strText);
            }
            else
            {
                info.OriginContent = msg.m_strText;
            }

            if (info.SenderRoleID.Equals(ClientPlayer.Singleton.RoleInfo.RoleID))
            {
                info.IsSenderSelf = true;
            }

            info.danceGroupId = msg.m_playerSender.m_nDanceGroupId;

            // Admin messages are queued for the marquee by AddInfo and raise only the marquee
            // event, not the chat refresh.
            AddInfo(info);
            if (info.Channel == eChatChannel.Admin)
            {
                Messenger.Broadcast(Str_OnMarqueeInfo);
                return;
            }
            Messenger<ChatInfo, bool>.Broadcast(Str_OnRefreshChat, info, true);
        }

        public void AddReportChat(bool isSelf, uint roleID, eChatChannel channel, string strContent)
        {
            // Only channels whose value is below Global are counted. A '*' in the text, which the
            // sensitive-word filter can leave behind, counts the message as abuse; otherwise it
            // counts towards spam volume.
            if (channel < eChatChannel.Global)
            {
                AddReportChat(isSelf, roleID, strContent.Contains("*"));
            }
        }

        private void AddReportChat(bool isSelf, uint roleID, bool isSensitive)
        {
            // Keeps two time windows per role. A role's first counted message opens one window
            // with a count of 1 and returns without a threshold check. Later messages add 1 inside
            // the window, or restart it at 1 once the window length has passed.
            MinuteChatCount minuteChatCount;
            if (!m_DicReports.ContainsKey(roleID))
            {
                minuteChatCount = new MinuteChatCount();
                if (isSensitive)
                {
                    minuteChatCount.m_AbuseTime = ClientPlayer.Singleton.SavedServerTime;
                    minuteChatCount.m_AbuseCount++;
                }
                else
                {
                    minuteChatCount.m_SwipeTime = ClientPlayer.Singleton.SavedServerTime;
                    minuteChatCount.m_SwipeCount++;
                }
                m_DicReports.Add(roleID, minuteChatCount);
                return;
            }

            minuteChatCount = m_DicReports[roleID];

            //如果计时结束 
            if (isSensitive )
            {
                if (ClientPlayer.Singleton.SavedServerTime - minuteChatCount.m_AbuseTime >= m_nAbuseTime)
                {
                    minuteChatCount.m_AbuseTime = ClientPlayer.Singleton.SavedServerTime;//重置举报时间
                    minuteChatCount.m_AbuseCount = 1;//辱骂次数
                }
                else
                {
                    minuteChatCount.m_AbuseCount++;
                }
            }
            else
            {
                if (ClientPlayer.Singleton.SavedServerTime- minuteChatCount.m_SwipeTime >= m_nSwipeTime)
                {
                    minuteChatCount.m_SwipeTime = ClientPlayer.Singleton.SavedServerTime;//重置举报时间
                    minuteChatCount.m_SwipeCount = 1;//刷屏次数
                }
                else
                {
                    minuteChatCount.m_SwipeCount++;
                }
            }
            // With the default limits, a 15th spam message within 60 seconds of the window start,
            // or a 5th abusive one within 60 seconds, reaches its threshold.
            bool isSwipe = minuteChatCount.m_SwipeCount >= m_nSwipeCount;
            bool isAbuse = minuteChatCount.m_AbuseCount >= m_nAbuseCount;
            // Only the local player's own messages trigger a report, filed against their own role
            // ID. When both thresholds are reached, only the spam type is sent.
            if (isSelf && (isSwipe || isAbuse))
            {
                List<byte> types = new List<byte>();
                if (isSwipe)
                {
                    types.Add((byte)ReportType.Swipe);
                }
                else
                {
                    types.Add((byte)ReportType.Abuse);
                }
                Debug.Log(string.Format("isSwipe:{0},isAbuse:{1}",isSwipe,isAbuse));
                UpdateReport(roleID, types, "");
            }
        }

        private void AddHomeAnnounce(GameMsg_S2C_HomeAnnounce homeAnnounce)
        {
            // Returns without storing when the last courtyard state is not Enter and home storage
            // exists.
            if (enterOrExit != ClientCourtyard.HomePlatform.Enter && m_DicHomeChat != null)
            {
                return;
            }
            ChatInfo info = new ChatInfo();
            // chatChannel 2 files the announcement as Current and any other value as System. The
            // same reference also goes through AddInfo, so exit can remove it from the normal
            // history.
            if (homeAnnounce.chatChannel == 2)
            {
                info.Channel = eChatChannel.Current;
                m_DicHomeChat[eChatTagType.Current].Add(info);
            }
            else
            {
                info.Channel = eChatChannel.System;
                m_DicHomeChat[eChatTagType.System].Add(info);
            }

            info.ExtreType = 0;
            info.OriginContent = CommonFunc.ParsingMsgCode(homeAnnounce.m_strContent);
            AddInfo(info);

            if (info.Channel == eChatChannel.Admin)
            {
                Messenger.Broadcast(Str_OnMarqueeInfo);
                return;
            }
            Messenger<ChatInfo, bool>.Broadcast(Str_OnRefreshChat, info, true);
        }


        /// <summary>
        /// Last courtyard state reported through HomeEnterOrExit; AddHomeAnnounce consults it.
        /// </summary>
        private ClientCourtyard.HomePlatform enterOrExit;

        private void HomeEnterOrExit(ClientCourtyard.HomePlatform _enterOrExit)
        {
            // On Exit, each recorded announcement is removed by reference from its own tag list
            // and from Total in m_DicChat. Enter only records the state.
            enterOrExit = _enterOrExit;
            if (_enterOrExit == ClientCourtyard.HomePlatform.Exit)
            {
                foreach (eChatTagType s in m_DicHomeChat.Keys)
                {
                    foreach (ChatInfo data in m_DicHomeChat[s])
                    {
                        m_DicChat[s].Remove(data);
                        m_DicChat[eChatTagType.Total].Remove(data);
                    }
                }
            }
        }

        void OnPushMsgChatPrivToSelf(GameMsg_S2C_Chat_PrivateSelf msg)
        {
            // Builds a private ChatInfo marked IsSenderSelf with ExtreType 1. AddInfo files it
            // under the conversation keyed by m_playerSender's role ID.
            if (IsBlackChatInfo(msg.m_playerSender.m_nRoleID, eChatChannel.Private))
            {
                return;
            }
            ChatInfo info = new ChatInfo();


            info.Channel = eChatChannel.Private;
            info.ExtreType = 1;
            info.HornType = msg.m_nHornType;
            info.SenderRoleSex = (Sex_Type)msg.m_playerSender.m_nSex;
            info.SenderRoleID = msg.m_playerSender.m_nRoleID;
            info.SenderRoleName = NGUIText.StripSymbols(msg.m_playerSender.m_strName); // 名字需要去掉[xxxxxxx]中的内容，避免名字中如果存在[-]的字符用于解析RichText
            info.VIPLevel = msg.m_playerSender.m_nVipLev;
            info.IsVoice = msg.m_bIsVoice;
            info.OriginContent = msg.m_strTxt;
            info.IsSenderSelf = true;
            info.bHideVIP = msg.m_playerSender.m_bHideVIP;//判断该玩家是否使用了隐藏VIP功能
            info.chatBubbleID = msg.m_nChatBubbleID;
            info.FrameID = msg.m_playerSender.m_nHeadFrame; // 发言人的头像框
            info.TitleId = msg.m_nCurTitleID;
            ClientItemData cloth = new ClientItemData();
            for (ItemCloth_3rdType i = ItemCloth_3rdType.Hair; i < ItemCloth_3rdType.Max; i++)
            {
                if (msg.m_mapCloth.ContainsKey((byte)i))
                {
                    cloth = ClientItem.Singleton.GetItemByItemID((uint)msg.m_mapCloth[(byte)i]);
                    if (cloth == null)
                        cloth = ClientItemData.CreateItem((uint)msg.m_mapCloth[(byte)i]);
                    info.shareClothes.Add(cloth);
                }
                cloth = null;
            }
            info.modelID = msg.m_modelID; // 模型的ID
            AddInfo(info);
            Messenger<ChatInfo, bool>.Broadcast(Str_OnRefreshChat, info, true);
        }

        //保存自动发言的发送间隔
        void OnPushMsgSyncAutoChatInfo(GameMsg_S2C_SyncAutoChatInfo msg)
        {
            // A server value of 3 gives a send gap of 3.1 seconds.
            m_EveryTimeSpace = msg.m_nAutoSpeechSendSpace + 0.1f;//服务器给定值为每次接受处理的相隔时间，多加0.1秒为了让前面的记录时间流逝完
        }

        //发送接受的回包（每发送一次出现一次）
        void OnPushMsgChatAutoSpeech(GameMsg_S2C_AutoSpeechResponse msg)
        {
            // Only a successful acknowledgement advances the run. A failed one leaves
            // m_IsSendNextSpeech false, so Update sends nothing further until the state is changed
            // again.
            if (msg.m_bSendSuc)
            {
                CompleteOneSpeech();
            }
        }

        private void SendAutoSpeech(float elapsedTime, bool existHornBig)
        {
            // With a 3.1-second gap and 60 fps frames of about 0.0167 s, roughly the 186th frame
            // triggers a send, and the timer then restarts from 0.
            m_AfterSendTime += elapsedTime;

            if (m_AfterSendTime >= m_EveryTimeSpace)
            {
                SendAutoInfo(existHornBig);

                m_AfterSendTime = 0.0f;
            }
        }

        /// <summary>
        /// 自动发送消息接口
        /// </summary>
        /// <param name="existHornBog"></param>
        public void SendAutoInfo(bool existHornBog)
        {

            // Without the horn item, the run pauses and its remaining count is set to zero.
            if (existHornBog == false)
            {
                m_AutoSpeechCount = 0;
                PauseAutoSpeech();
                return;
            }

            // With empty content nothing is sent and the arm flag stays set, so the attempt
            // repeats after each gap.
            if (!string.IsNullOrEmpty(m_StrAutoSpeechContent))
            {
                // Numbered text: content "hi" on the second send becomes "hi(2)".
                string str = string.Format("{0}({1})", m_StrAutoSpeechContent, m_CurrentNumber.ToString());

                GameMsg_C2S_Chat msg = new GameMsg_C2S_Chat();
                msg.m_nSenderRoleID = ClientPlayer.Singleton.RoleInfo.RoleID;
                msg.m_nReceiverRoleID = 0;
                // Big, group and master horns go out on World, and the small horn on Global.
                if (m_HornType == HornType.BigHorn ||
                   m_HornType == HornType.GroupHorn ||
                   m_HornType == HornType.Master)
                {
                    msg.m_nChannel = (byte)eChatChannel.World;
                }
                else
                {
                    msg.m_nChannel = (byte)eChatChannel.Global;
                }

                msg.m_bIsVoice = false;
                msg.m_bIsAutoSpeech = true;

                msg.m_strText = str;
                msg.m_nHornType = (byte)m_HornType;
                msg.m_nCurTitleID = ClientHonor.Singleton.CurrTitleId;
                msg.m_idContainsKeyInSpeakerAct = GetActSpeakerIds(m_HornType,str);

                AppInterface.ClientHandle.SendMsgChat(msg);

                // Disarms until CompleteOneSpeech re-arms after the server acknowledges.
                m_IsSendNextSpeech = false;
            }
        }

        private byte[] GetActSpeakerIds(HornType hornType, string content)
        {
            // Returns null when Lua is off or when the ClientActivity table or its
            // SpeakerContainsKey function is missing. Otherwise it returns the Lua result as an
            // array.
            if (GameDefine.IsOpenLua)
            {
                LuaTable table = XLuaManager.Singleton.GetLuaTable("ClientActivity");
                if (table == null)
                    return null;
                Func<int, string, List<byte>> func = table.Get<Func<int, string, List<byte>>>("SpeakerContainsKey");
                if (func == null)
                    return null;
                return func((int)hornType, content).ToArray();
            }
            return null;
        }

        //设置初始状态
        public void StartAutoSpeech(string content, int count, HornType hornType)
        {
            // Arms a run with the timer at 0, so the first message goes out once m_EveryTimeSpace
            // has elapsed. m_CurrentNumber is not reset here, only in StopAutoSpeech.
            m_CurrentState = AutoSpeechState.Speeching;
            m_IsSendNextSpeech = true;
            m_StrAutoSpeechContent = content;
            m_AutoSpeechCount = count;
            m_AfterSendTime = 0.0f;
            m_HornType = hornType;
        }

        //暂停自动发送
        public void PauseAutoSpeech()
        {
            // Pause keeps the content and the sequence number. Update then feeds
            // AccumlateAutoSpeech until it stops the run.
            m_CurrentState = AutoSpeechState.Pause;
            m_IsSendNextSpeech = false;
            m_AfterSendTime = 0.0f;
        }

        public void StopAutoSpeech()
        {
            // Full reset of the run, including the sequence number and the accumulated pause time.
            m_CurrentState = AutoSpeechState.Stop;
            m_IsSendNextSpeech = false;
            m_StrAutoSpeechContent = "";
            m_AutoSpeechCount = 0;
            m_CurrentNumber = 1;
            m_AfterSendTime = 0.0f;

            m_AutoSpeechDoneTime = 0;
        }

        /// <summary>
        /// Remaining mute seconds on the Time.time clock, zero or negative once the mute has
        /// expired. RegReportInfoRes sets the deadline.
        /// </summary>
        public int LeftShutupTime { get { return m_ShutupTime - (int)Time.time; } }

        private int m_ShutupTime;//禁言倒计时

        private AutoSpeechState m_CurrentState;

        //一段内容发送完成，处理准备继续发送下一条、或者暂停发送自动发送动作
        public void CompleteOneSpeech()
        {
            // A run started with count 3 sends (1), (2) and (3). The third acknowledgement brings
            // the count to 0 and pauses the run.
            m_CurrentNumber++;
            m_AutoSpeechCount--;
            if (m_AutoSpeechCount <= 0)
            {
                PauseAutoSpeech();
            }
            else
            {
                m_IsSendNextSpeech = true;
                m_AfterSendTime = 0.0f;
            }
        }

        //跨地图文字(小喇叭)播放完
        public void AccumlateAutoSpeech(float elapsedTime)
        {
            // Accumulates paused time and stops the run once it reaches m_AutoSpeechDoneSpace.
            m_AutoSpeechDoneTime += elapsedTime;

            if (m_AutoSpeechDoneTime >= m_AutoSpeechDoneSpace)
            {
                StopAutoSpeech();
            }
        }


        public AutoSpeechState CurrentState { get { return m_CurrentState; } }

        public string AutoSpeechContent { get { return m_StrAutoSpeechContent; } }

        /// <summary>
        /// 添加聊天信息 所有的频道都存在的话，每次都要膨胀在list队列中
        /// </summary>
        /// <param name="info"></param>
        public void AddInfo(ChatInfo info)
        {
            // Nothing is stored while m_DicChat is null, that is before InitData or after
            // ClearData. Otherwise every non-admin message goes into Total and then into its
            // channel's list, the admin queue or a private conversation, with each list trimmed
            // right after the add.
            if (m_DicChat != null)
            {
                if (info.Channel != eChatChannel.Admin)
                {
                    m_DicChat[eChatTagType.Total].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Total], true);
                }
                if (info.Channel == eChatChannel.System)
                {
                    m_DicChat[eChatTagType.System].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.System]);
                }
                else if (info.Channel == eChatChannel.Admin)
                {
                    m_AdminQueue.Enqueue(info);
                }
                else if (info.Channel == eChatChannel.Private)
                {
                    // Private messages are keyed by sender role ID. A new non-zero sender opens a
                    // conversation at the front of the list. Sender 0 marks a client notice that
                    // is appended to every existing conversation instead of opening one.
                    int index = m_ListPrivInfo.FindIndex(priv => priv.m_RoleID.Equals(info.SenderRoleID));

                    PrivChatInfo w = null;

                    if (index < 0)
                    {
                        if (info.SenderRoleID != 0)
                        {
                            w = new PrivChatInfo(info.SenderRoleID, info.SenderRoleName, info.SenderRoleSex, info.VIPLevel, info.bHideVIP);
                            m_ListPrivInfo.Insert(0, w);   //加到首位
                        }
                        else if (info.SenderRoleID == 0)    //客户端主动发送的系统消息
                        {
                            foreach (PrivChatInfo priv in m_ListPrivInfo)
                            {
                                priv.AddChat(info);
                            }
                        }
                    }
                    else
                    {
                        w = m_ListPrivInfo[index];
                    }

                    // The unread private tip counts for every private message, client notices
                    // included, while the private tab is not shown.
                    if (CurrShowTag != eChatTagType.Priv)
                    {
                        PrivateChatTipsCount++;
                        Messenger.Broadcast(Str_RefreshWorldPrivateChatTips);
                    }

                    if (w != null)
                    {
                        // Stamps the conversation as the most recently active one for
                        // GetPrivRoleInfoByOrder.
                        w.order = ++orderIncrease;
                        w.AddChat(info);
                    }
                }
                else if (info.Channel == eChatChannel.Current)
                {
                    m_DicChat[eChatTagType.Current].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Current]);
                }
                else if (info.Channel == eChatChannel.Team)
                {
                    m_DicChat[eChatTagType.Team].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Team]);
                }
                else if (info.Channel == eChatChannel.Global)
                {
                    m_DicChat[eChatTagType.Horn].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Horn]);
                }
                else if (info.Channel == eChatChannel.World)
                {
                    m_DicChat[eChatTagType.Horn].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Horn]);    
                    // Azure, jade and pink horn messages on World are also kept in the HornAzure
                    // list, which is trimmed separately.
                    if (info.HornType == (byte)ItemHornType.AzureHorn
                        || info.HornType == (byte)ItemHornType.JadeHorn
                        || info.HornType == (byte)ItemHornType.PinkHorn)
                    {
                        m_DicChat[eChatTagType.HornAzure].Add(info);
                        LimitedChatLine(m_DicChat[eChatTagType.HornAzure],false, true);
                    }
                }
                else if (info.Channel == eChatChannel.DanceGroup)
                {
                    m_DicChat[eChatTagType.Group].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Group]);

                    // Group tips count only while the group tab is not shown.
                    if (CurrShowTag != eChatTagType.Group)
                    {
                        GroupChatTipsCount++;
                        Messenger.Broadcast(Str_RefreshWorldGroupChatTips);
                    }
                }
                else if (info.Channel == eChatChannel.Idol)
                {
                    m_DicChat[eChatTagType.Idol].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Idol]);
                }
                else if (info.Channel == eChatChannel.eChatMaster)
                {
                    m_DicChat[eChatTagType.Master].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.Master]);
                }
                else if (info.Channel == eChatChannel.eChatMasterPromote)
                {
                    m_DicChat[eChatTagType.MasterPromote].Add(info);
                    LimitedChatLine(m_DicChat[eChatTagType.MasterPromote]);
                }
            }
        }


        /// <summary>
        /// 限制最大行数
        /// </summary>
        /// <param name="dic">list队列</param>
        /// <param name="isSubWorldIndex">是否添加跨地图标识符</param>
        /// <param name="isSubBigIndex">是否添加大喇叭标识符</param>
        private void LimitedChatLine(List<ChatInfo> dic,bool isSubWorldIndex = false, bool isSubBigIndex = false)
        {
            // Drops only the oldest entry. Every caller trims right after a single Add, so the
            // list stays at ChatChannel_MaxLine; if the limit were 50, a 51st message would remove
            // index 0.
            if (dic.Count <= ChatCommonDef.ChatChannel_MaxLine)
                return;
            dic.RemoveAt(0);
        }

        /// <summary>
        /// 获得对应频道的聊天信息
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public List<ChatInfo> GetChatInfoByTag(eChatTagType type)
        {
            // Returns the stored list itself for known tags, or a new empty list that is not
            // stored for unknown ones. Private messages live in PrivChatInfo objects, not in these
            // lists.
            if (m_DicChat.ContainsKey(type))
            {
                return m_DicChat[type];
            }
            else
            {
                return new List<ChatInfo>();
            }
        }

        /// <summary>
        /// 清理对应频道的聊天信息
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="roleID">私聊时指定roleID</param>
        public void ClearDataByTag(eChatTagType tag, uint roleID = 0)
        {
            // For Priv, roleID 0 does nothing. Otherwise only that conversation's messages are
            // cleared and the conversation stays listed; ClosePirvById removes it entirely.
            if (tag == eChatTagType.Priv)
            {
                if (roleID == 0)
                {
                    return;
                }
                PrivChatInfo info = GetPrivChatInfoByID(roleID);
                if (info != null)
                {
                    info.Clear();
                }
            }
            else
            {
                if (m_DicChat.ContainsKey(tag))
                {
                    m_DicChat[tag].Clear();
                }
            }
        }

        /// <summary>
        /// 关闭私聊频道
        /// </summary>
        /// <param name="roleID">角色的id</param>
        public void ClosePirvById(uint roleID)
        {
            // Removes the conversation from the list; unknown IDs are ignored.
            PrivChatInfo info = GetPrivChatInfoByID(roleID);
            if (info != null)
            {
                m_ListPrivInfo.Remove(info);
            }
        }


        public bool IsBlackChatInfo(uint senderRoleId, eChatChannel channel)
        {
            // Only the sender's presence in the friend blacklist decides the result; the channel
            // does not change it.
            return ClientFriend.Singleton.IsInBlackList(senderRoleId);
        }

        /// <summary>
        /// Recipient of the last private text or outfit send, used as the conversation key for
        /// offline notices.
        /// </summary>
        private uint m_receiveRoleId;//发给谁
        void OnPushChatOfflineMsg(GameMsg_S2C_Chat_OfflineMsg msg)
        {
            // Files the pushed offline notice as a private ChatInfo under m_receiveRoleId, shown
            // as sent by the local player with the server's chat time.
            ChatInfo info = new ChatInfo();
            info.Channel = eChatChannel.Private;
            info.isOffline = true;
            info.IsVoice = false;
            info.SenderRoleID = m_receiveRoleId;
            info.IsSenderSelf = true;
            info.SenderRoleName = ClientPlayer.Singleton.RoleInfo.RoleName;
            info.OriginContent = msg.content;
            info.offlineTime = msg.chatTime;
            AddInfo(info);
            Messenger<ChatInfo, bool>.Broadcast(Str_OnRefreshChat, info, true);
        }


        void OnPushSyncOfflineMsg(GameMsg_S2C_Chat_SyncOfflineMsg msg)
        {
            // Chunks are only combined when the end flag arrives. byteList and offlineChatMsgList
            // are instance fields and are emptied here before each sync is combined; the message's
            // static chunk list is emptied once its chunks are taken.
            if (msg.isEnd)
            {
                byteList.Clear();
                offlineChatMsgList.Clear();
                //先处理数据

                //添加最后一块消息
                if (GameMsg_S2C_Chat_SyncOfflineMsg.msgBuffList.Count > 0)
                {
                    foreach (byte[] buf in GameMsg_S2C_Chat_SyncOfflineMsg.msgBuffList)
                    {
                        byteList.AddRange(buf);
                    }
                    GameMsg_S2C_Chat_SyncOfflineMsg.msgBuffList.Clear();
                }

                // The assembled bytes start with a ushort message count, followed by that many
                // OfflineChatMsg records decoded one after another from the same buffer.
                NetReadBuffer tempNetReadBuff = new NetReadBuffer(byteList.ToArray());
                //获取离线消息个数
                ushort count = tempNetReadBuff.GetUShort(); 
                for (int i=0;i< count; i++)
                {
                    OfflineChatMsg offlineChatMsg = new OfflineChatMsg();
                    offlineChatMsg.doDecode(tempNetReadBuff);
                    offlineChatMsgList.Add(offlineChatMsg);
                }

                // Each content line of each sender becomes its own offline private ChatInfo. No
                // refresh event is broadcast for these.
                if (offlineChatMsgList.Count>0)
                {
                    foreach (var offlineChatMsg in offlineChatMsgList)
                    {
                        foreach (var offlineChatContent in offlineChatMsg.contentList)
                        {
                            ChatInfo info = new ChatInfo();
                            info.Channel = eChatChannel.Private;
                            info.isOffline = true;
                            info.IsVoice = false;
                            info.SenderRoleID = offlineChatMsg.senderRoleId;
                            info.IsSenderSelf = false;
                            info.SenderRoleName = offlineChatMsg.senderName;
                            info.OriginContent = offlineChatContent.content;
                            info.offlineTime = offlineChatContent.time;
                            info.VIPLevel = offlineChatMsg.senderVipLevel;
                            info.bHideVIP = offlineChatMsg.senderHideVip;
                            info.SenderRoleSex = (Sex_Type)offlineChatMsg.senderSex;
                            AddInfo(info);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///获取数据搜索标签,默认搜索当前聊天标签
        /// </summary>
        public int GetChatDataIndex(ChatInfo info, List<ChatInfo> infoList)
        {
            //搜寻到的标签索引
            int searchInfoIndex = 0;
            // Returns the position of info in infoList, compared by reference. A missing item
            // yields infoList.Count and null arguments yield 0. For [a, b, c], b gives 1 and an
            // absent d gives 3.
            if (info != null && infoList != null)
            {
                int i = 0;
                int count = infoList.Count;
                for (; i < count; i++)
                {
                    //数据搜索
                    if (info == infoList[i])
                    {
                        break;
                    }
                    searchInfoIndex++;
                }
            }
            return searchInfoIndex;
        }

        //发送打开快捷聊天信息数据请求
        public void GetFastInfo(CClientCore.MsgCallBackChatFastInfoMsgRes callBack)
        {
            // The callback is passed straight to the client handle.
            AppInterface.ClientHandle.SendFastInfo(callBack);
        }

        //发送更改快捷聊天信息数据请求
        public void UpdateFastInfo(Dictionary<byte, string> dic, CClientCore.MsgCallBackUpdateChatFastInfo handle)
        {
            // Shows the wait indicator, and the wrapped callback hides it before calling handle.
            UIMessageMgr.ShowMsgWait(true, "");
            GameMsg_C2S_Chat_UpdateFast data = new GameMsg_C2S_Chat_UpdateFast();
            data.content = dic;
            CClientCore.MsgCallBackUpdateChatFastInfo handleS = res => { UIMessageMgr.ShowMsgWait(false, ""); handle(res); };
            AppInterface.ClientHandle.UpdateFastInfo(data, handleS);
        }

        //发送更改举报信息数据请求
        public void UpdateReport(uint tagID, List<byte> types, string content)
        {
            // Reports tagID on behalf of the local player with the given types. An empty type list
            // shows a notice instead of sending. Result code 0 means success; any other code is
            // shown through its localized text.
            if (types.Count > 0)
            {

                uint roleID = ClientPlayer.Singleton.RoleInfo.RoleID;
                UIMessageMgr.ShowMsgWait(true);

                AppInterface.ClientHandle.UpdateReport(roleID, tagID, types, content, msg =>
                {
                    UIMessageMgr.ShowMsgWait(false);

                    if (msg.m_nMsgCode == 0)
                    {
                        string str = Localization.Get("举报成功");
                        UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", str, null);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                    }

                });
            }
            else
            {
                string str = Localization.Get("举报内容不能为空");
                UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "", str, null);
            }


        }

        //发送举报内容数据请求
        public void SendReportInfo()
        {
            // The reply arrives through RegReportInfoRes, registered in RegisterMessage.
            AppInterface.ClientHandle.SendReportInfo();
        }

        void RegReportInfoRes(GameMsg_S2C_Chat_ReportInfoRes handle)
        {
            // Treats m_nShutupTime as an absolute server time and converts it to a Time.time
            // deadline. A server end of 1000, server now of 940 and Time.time of 50 give 110, so
            // LeftShutupTime reads 30 when Time.time reaches 80.
            m_ShutupTime = (int)handle.m_nShutupTime - ClientPlayer.Singleton.SavedServerTime + (int)Time.time;

            // The server's window lengths and counts replace the defaults that AddReportChat uses.
            m_nSwipeTime = handle.m_nSwipeTime;
            m_nSwipeCount = handle.m_nSwipeCount;
            m_nAbuseTime = handle.m_nAbuseTime;
            m_nAbuseCount = handle.m_nAbuseCount;
        }

        //发送请求加载聊天表情包信息
        public void GetSymbol()
        {
            // The wait indicator shown here is hidden in OnGetSymbolResHandle.
            UIMessageMgr.ShowMsgWait(true);
            GameMsg_C2S_Chat_GetChatEmote data = new GameMsg_C2S_Chat_GetChatEmote();
            AppInterface.ClientHandle.GetChatEmote(data, OnGetSymbolResHandle);
        }

        //接受表情包情况
        public void OnGetSymbolResHandle(GameMsg_S2C_Chat_GetChatEmoteRes msg)
        {
            // Hides the wait indicator first. An error code is shown through its localized text
            // and leaves the owned list unchanged.
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                return;
            }

            //防止重复添加数据
            for (int i = 0; i < msg.m_setID.Count; i++)
            {
                if (!hadSymbolList.Contains((int)msg.m_setID[i]))
                {
                    hadSymbolList.Add((int)msg.m_setID[i]);
                }
            }
        }

        //发送购买表情包请求
        public void MallBuyGoods(uint stickerId)
        {
            // The result goes to OnMallBuySymbolResHandle, which does not add the sticker to
            // hadSymbolList.
            GameMsg_C2S_Chat_BuyChatEmote data = new GameMsg_C2S_Chat_BuyChatEmote(stickerId);
            AppInterface.ClientHandle.BuyChatEmote(data, OnMallBuySymbolResHandle);
        }

        private void OnMallBuySymbolResHandle(GameMsg_S2C_Chat_BuyChatEmoteRes param)
        {
            GameMsg_S2C_Chat_BuyChatEmoteRes msg = param;

            // Hides the wait indicator on either outcome, then shows the localized error or a
            // success notice.
            UIMessageMgr.ShowMsgWait(false);

            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null);
                return;
            }

            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("购买成功"), null);
        }

        //清空已拥有的表情包数据类表
        public void ClearSymbolDataList()
        {
            // Empties the owned sticker IDs; the next GetSymbol response fills the list again.
            hadSymbolList.Clear();
        }

    }
}
