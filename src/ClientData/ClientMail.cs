/*
 * Keeps the client's copy of the mailbox and turns server pushes and request answers into list
 * changes. Sync parts collect in a side list and replace the whole mailbox only when the last part
 * arrives. A pushed single mail replaces any mail with its id. Both paths then re-sort the list.
 * Each request stores what it targets before sending, because the matching answer handler reads
 * that stored id or id list to know which mail to change. Handlers raise MailEvent after changing
 * the list and always broadcast their Messenger event, failures included.
 */
using System;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using Common.Messenger;
using Modules.UI;
using static Common.AppInterface;

namespace ClientData
{
    /// <summary>
    /// The player's mailbox. The server syncs the whole mailbox (in parts, the last one marked as
    /// the end) and pushes each new mail; the client opens mails, claims attachments (one or all)
    /// and deletes mails, and the answers update the list and reach the mail views through
    /// Messenger ("OnMailOpenRes", "OnMailGetItemRes", "OnMailGetAllRes", "OnMailDeleteRes",
    /// "OnMailReceiveNew"). MailEvent tells the world map and quick-enter buttons to refresh their
    /// social red point (true when a new mail arrived).
    /// </summary>
    public class ClientMail : CSingleton<ClientMail>, IClentDataProcesser
    {
        /// <summary>
        /// Re-sorted newest first after every sync end and every new mail. Deletions keep that
        /// order, because RemoveAll keeps the surviving items in order.
        /// </summary>
        private readonly List<ClientMailData> m_ListMailData = new List<ClientMailData>();
        /// <summary>
        /// Mails of a sync still in progress. They reach m_ListMailData only when the part marked
        /// as the end arrives, so views never see half a mailbox.
        /// </summary>
        private readonly List<ClientMailData> m_SyncingMail = new List<ClientMailData>();

        // The request that an answer belongs to; the answers carry only a result code.
        private long m_ReadingMailID;
        /// <summary>
        /// Like the id above, this holds only the latest request's id, so an answer always applies
        /// to the mail named by the most recent send.
        /// </summary>
        private long m_GettingItemMailID;
        /// <summary>
        /// A copy of the ids in the last delete request. The answer removes exactly these mails and
        /// then empties the list, whether the delete succeeded or not.
        /// </summary>
        private readonly List<long> m_DeletingMailIDs = new List<long>();

        /// <summary>
        /// Raised with false after a finished sync and after answers, and with true only when a
        /// pushed new mail arrives.
        /// </summary>
        public Action<bool> MailEvent;

        /// <summary>
        /// Set when a mail arrives, cleared when the player looks at the mailbox.
        /// </summary>
        public bool IsGetNewMail { get; set; }

        /// <summary>
        /// Newest mail first.
        /// </summary>
        public List<ClientMailData> ListMailData
        {
            // Returns the live list itself, not a copy, so callers see later updates in place.
            get { return m_ListMailData; }
        }

        /// <summary>
        /// Hooks the two server pushes. RemoveMessage drops them again, so the two methods are
        /// called as a pair.
        /// </summary>
        public void RegisterMessage()
        {
            ClientHandle.RegPushMsg_Mail_Sync(OnPushMailSync);
            ClientHandle.RegPushMsg_Mail_Receive(OnPushMailReceive);
        }

        public void RemoveMessage()
        {
            ClientHandle.RemoveAllMailRegisterMsg();
        }

        /// <summary>
        /// Empties the list, any half-finished sync and any pending delete ids, and clears the
        /// new-mail flag. The stored read and claim ids are left as they are, and no event is
        /// raised.
        /// </summary>
        public void ClearData()
        {
            m_ListMailData.Clear();
            m_SyncingMail.Clear();
            m_DeletingMailIDs.Clear();
            IsGetNewMail = false;
        }

        public void Update()
        {
        }

        /// <summary>
        /// Linear scan by id that returns the first match or null. Every answer handler checks for
        /// null before changing a mail.
        /// </summary>
        public ClientMailData GetMail(long mailID)
        {
            for (int i = 0; i < m_ListMailData.Count; i++)
            {
                if (m_ListMailData[i].MailID == mailID)
                {
                    return m_ListMailData[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Unread mail or unclaimed attachments.
        /// </summary>
        public bool ShowRedPoint()
        {
            // Example: a read mail with HasItem true and IsGetItem false still counts, so the red
            // point stays until its attachment is claimed.
            for (int i = 0; i < m_ListMailData.Count; i++)
            {
                if (!m_ListMailData[i].IsRead || (m_ListMailData[i].HasItem && !m_ListMailData[i].IsGetItem))
                {
                    return true;
                }
            }
            return false;
        }

        public void SendMsgMailOpen(long mailID)
        {
            // Stored before the send so OnMailReadRes can find the mail, since the answer carries
            // only a result code.
            m_ReadingMailID = mailID;
            GameMsg_C2S_Mail_Read msg = new GameMsg_C2S_Mail_Read();
            msg.m_nID = mailID;
            ClientHandle.SendMsg_Mail_Read(msg, OnMailReadRes);
        }

        public void SendMsgMailGetItem(long mailID)
        {
            m_GettingItemMailID = mailID;
            GameMsg_C2S_Mail_GetItem msg = new GameMsg_C2S_Mail_GetItem();
            msg.m_nID = mailID;
            ClientHandle.SendMsg_Mail_GetItem(msg, OnMailGetItemRes);
        }

        /// <summary>
        /// Nothing is stored here, because the answer lists the ids of the mails it claimed.
        /// </summary>
        public void SendMsgMailGetAll()
        {
            ClientHandle.SendMsg_Mail_GetAllItems(new GameMsg_C2S_Mail_GetAllItems(), OnMailGetAllItemsRes);
        }

        public void SendMsgMailDelete(List<long> listMailID)
        {
            // AddRange copies the ids, so the caller may change its own list after the call
            // without changing what the answer removes.
            m_DeletingMailIDs.Clear();
            m_DeletingMailIDs.AddRange(listMailID);
            GameMsg_C2S_Mail_Delete msg = new GameMsg_C2S_Mail_Delete();
            msg.m_listIDs.AddRange(listMailID);
            ClientHandle.SendMsg_Mail_Delete(msg, OnMailDeleteRes);
        }

        /// <summary>
        /// Deletes every read mail that has no attachment left to claim.
        /// </summary>
        public void SendMsgMailDeleteAll()
        {
            // Example: an unread mail, a read mail with an unclaimed attachment, and a read mail
            // with nothing to claim yield only the third mail's id.
            List<long> listMailID = new List<long>();
            for (int i = 0; i < m_ListMailData.Count; i++)
            {
                ClientMailData mail = m_ListMailData[i];
                if (mail.IsRead && (!mail.HasItem || mail.IsGetItem))
                {
                    listMailID.Add(mail.MailID);
                }
            }
            // With nothing to delete, the player gets a notice and no request is sent.
            if (listMailID.Count == 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("Mail_Delete_NoMail"));
                return;
            }
            SendMsgMailDelete(listMailID);
        }

        private void OnPushMailSync(object param)
        {
            // A param of another type is ignored and leaves the partial sync untouched.
            GameMsg_S2C_Mail_Sync msg = param as GameMsg_S2C_Mail_Sync;
            if (msg == null)
            {
                return;
            }
            for (int i = 0; i < msg.list.Count; i++)
            {
                m_SyncingMail.Add(new ClientMailData(msg.list[i]));
            }
            // The whole list is replaced, so any mail missing from this sync disappears before
            // sorting.
            if (msg.m_IsEnd)
            {
                m_ListMailData.Clear();
                m_ListMailData.AddRange(m_SyncingMail);
                m_SyncingMail.Clear();
                SortMail();
                MailEvent?.Invoke(false);
            }
        }

        private void OnPushMailReceive(object param)
        {
            GameMsg_S2C_Mail_Receive msg = param as GameMsg_S2C_Mail_Receive;
            if (msg == null || msg.m_mail == null)
            {
                return;
            }
            ClientMailData mail = new ClientMailData(msg.m_mail);
            // A mail whose id is already held replaces the old copy instead of appearing twice.
            ClientMailData old = GetMail(mail.MailID);
            if (old != null)
            {
                m_ListMailData.Remove(old);
            }
            m_ListMailData.Add(mail);
            SortMail();
            // Set before the events fire, so listeners of MailEvent and "OnMailReceiveNew" already
            // see it as true.
            IsGetNewMail = true;
            MailEvent?.Invoke(true);
            Messenger<long>.Broadcast("OnMailReceiveNew", mail.MailID);
        }

        private void OnMailReadRes(object param)
        {
            GameMsg_S2C_Mail_ReadRes msg = param as GameMsg_S2C_Mail_ReadRes;
            // A missing or wrongly typed answer counts as a failure, just like a nonzero code.
            bool isOK = msg != null && msg.m_nMsgCode == 0;
            if (isOK)
            {
                ClientMailData mail = GetMail(m_ReadingMailID);
                if (mail != null)
                {
                    mail.IsRead = true;
                }
                MailEvent?.Invoke(false);
            }
            // A failed open shows no notice here, unlike the claim and delete answers, but it
            // still broadcasts false.
            Messenger<bool>.Broadcast("OnMailOpenRes", isOK);
        }

        private void OnMailGetItemRes(object param)
        {
            GameMsg_S2C_Mail_GetItemRes msg = param as GameMsg_S2C_Mail_GetItemRes;
            bool isOK = msg != null && msg.m_nMsgCode == 0;
            if (isOK)
            {
                ClientMailData mail = GetMail(m_GettingItemMailID);
                if (mail != null)
                {
                    // Claiming also marks the mail read, which both ShowRedPoint and
                    // SendMsgMailDeleteAll depend on.
                    mail.IsRead = true;
                    mail.IsGetItem = true;
                }
                MailEvent?.Invoke(false);
            }
            else if (msg != null)
            {
                // The result code's text form is the localization key, so code 5 shows the text
                // stored under the key "5".
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
            // The stored id is sent on failure too, so a view can tell which mail's claim failed.
            Messenger<bool, long>.Broadcast("OnMailGetItemRes", isOK, m_GettingItemMailID);
        }

        private void OnMailGetAllItemsRes(object param)
        {
            GameMsg_S2C_Mail_GetAllItemsRes msg = param as GameMsg_S2C_Mail_GetAllItemsRes;
            // No result code is checked here. A missing answer becomes an empty id list, yet
            // MailEvent and the broadcast still run.
            List<long> listID = msg != null ? msg.m_listIDs : new List<long>();
            for (int i = 0; i < listID.Count; i++)
            {
                ClientMailData mail = GetMail(listID[i]);
                if (mail != null)
                {
                    mail.IsRead = true;
                    mail.IsGetItem = true;
                }
            }
            MailEvent?.Invoke(false);
            Messenger<List<long>>.Broadcast("OnMailGetAllRes", listID);
        }

        private void OnMailDeleteRes(object param)
        {
            GameMsg_S2C_Mail_DeleteRes msg = param as GameMsg_S2C_Mail_DeleteRes;
            bool isOK = msg != null && msg.m_nMsgCode == 0;
            if (isOK)
            {
                // Removes every mail whose id was in the last delete request. Ids no longer in the
                // list are simply skipped.
                m_ListMailData.RemoveAll(mail => m_DeletingMailIDs.Contains(mail.MailID));
                MailEvent?.Invoke(false);
            }
            else if (msg != null)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
            }
            // Cleared on failure too, so a later answer cannot remove this request's mails.
            m_DeletingMailIDs.Clear();
            Messenger<bool>.Broadcast("OnMailDeleteRes", isOK);
        }

        private void SortMail()
        {
            // Comparing b to a gives descending SendTime. List.Sort is not stable, so mails with
            // equal SendTime may swap places.
            m_ListMailData.Sort((a, b) => b.SendTime.CompareTo(a.SendTime));
        }
    }
}
