/*
 * Holds display rows for a courtyard visit log and a list collection of them. SetInfo fills each
 * row from a role id, a timestamp and a message. Later, the collection's UpdateVisitorName matches
 * rows by role id and gives them a visitor name. Both steps rebuild one colour-tagged display
 * string from the stored time, an optional coloured name and the message, so a row can be shown
 * before its name is known.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using Common.Messenger;
using JallaRa;
using JallaRa.Network.Utility;
using System.Text;

namespace Modules.UI
{
    public class CourtyardDataLogInfo
    {
        /// <summary>
        /// Stays null until UpdateVisitor runs, so ShowBoxColl is false for rows that have not been
        /// named yet.
        /// </summary>
        private string m_Visitor;
        private string m_Days;
        private string m_Time;
        private string m_Content;
        private UInt32 m_RoleId;
        private int m_SwitchIndex;
        private string m_ShowContent;
        private int m_BoxSize;
        private DateTime m_DateTime;

        public string Visitor
        {
            get
            {
                return m_Visitor;
            }
        }

        public string ShowDays
        {
            get
            {
                return m_Days;
            }
        }

        public string ShowTime
        {
            get
            {
                return m_Time;
            }
        }

        public string ShowContent
        {
            get
            {
                return m_ShowContent;
            }
        }

        public UInt32 RoleId
        {
            get
            {
                return m_RoleId;
            }
        }

        public bool ShowBoxColl
        {
            get
            {
                return !string.IsNullOrEmpty(m_Visitor);
            }
        }

        public int SwitchIndex
        {
            get
            {
                return m_SwitchIndex;
            }
        }

        public int BoxSize
        {
            get
            {
                return m_BoxSize;
            }
        }

        public DateTime ShowDateTime
        {
            get
            {
                return m_DateTime;
            }
        }

        /// <summary>
        /// m_Time and m_Content must be set before RefreshContent, which reads both. Passing an
        /// empty string gives only the bracketed time followed by the message.
        /// </summary>
        public void SetInfo(UInt32 roleId, DateTime time, string content, int index)
        {
            this.m_RoleId = roleId;
            this.m_Content = content;
            this.m_DateTime = time;
            this.m_Days = time.ToString("yyyy-MM-dd");
            this.m_Time = time.ToString("HH:mm:ss");
            this.RefreshContent("");
            this.m_SwitchIndex = index;
        }

        public void UpdateVisitor(string visitorName)
        {
            this.m_Visitor = visitorName;
            // Width grows by 20 per character, so a 4-character name gives 80.
            this.m_BoxSize = visitorName.Length * 20;
            this.RefreshContent(string.Format("[F14411FF]{0}[-]", visitorName));
        }

        /// <summary>
        /// Output is the colour-tagged time in brackets, then the given content, then the stored
        /// message in the same colour. The name is not kept here, so callers must pass it again on
        /// every rebuild.
        /// </summary>
        private void RefreshContent(string content)
        {
            var builder = new StringBuilder();
            builder.Append("[3C7ACFFF][");
            builder.Append(m_Time);
            builder.Append("][-] ");
            builder.Append(content);
            builder.Append("[3C7ACFFF]");
            builder.Append(m_Content);
            builder.Append("[-]");
            this.m_ShowContent = builder.ToString();
        }
    }

    public class CourtyardDataLogDataColl : DataCollectionL<CourtyardDataLogInfo>
    {
        /// <summary>
        /// Updates every row with this role id, since one visitor can own several entries.
        /// AcceptChanges runs once after the loop, even when no row matched.
        /// </summary>
        public void UpdateVisitorName(UInt32 roleId, string visitorName)
        {
            int count = _infomation.Count;
            for (int i = 0;i< count;i++)
            {
                if(roleId == _infomation[i].RoleId)
                {
                    _infomation[i].UpdateVisitor(visitorName);
                }
            }
            AcceptChanges();
        }
    }

    public class UI_CourtyardData
    {
    }
}
