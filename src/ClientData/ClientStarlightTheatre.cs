/*
 * Caches per-album progress from the server, keyed by album ID, and answers whether any album
 * reward can be claimed. A request for every configured album is sent when the role-created
 * message arrives, once RegisterMessage has added that listener. RequestAlbumInfo refreshes a
 * single album. Each response overwrites cached entries and raises StarlightTheatreEvent. The
 * static HasRewardToReceive overloads read this cache through the singleton, at the level of one
 * album, one theme or every theme.
 */
using JallaRa.Network.Utility;
using System.Collections.Generic;
using JallaRa;
using System;
using static Common.AppInterface;
using Common.Messenger;

namespace ClientData
{
    public class ClientStarlightTheatre : CSingleton<ClientStarlightTheatre>, IClentDataProcesser
    {
        /// <summary>
        /// Raised with false once per album entry in each response, right after that entry is
        /// stored.
        /// </summary>
        public Action<bool> StarlightTheatreEvent;

        /// <summary>
        /// Entries are only added or overwritten by responses, and are emptied by ClearData.
        /// </summary>
        Dictionary<uint, PerformAlbumInfo> m_albumInfos = new Dictionary<uint, PerformAlbumInfo>();

        #region 请求消息
        // 客户端要求请求所有相册信息。
        public void RequestAllAlbumsInfo()
        {
            Item_t_perform_album[] allAblums = Config_t_perform_album.Singleton.Array;
            short[] ids = new short[allAblums.Length];
            for (int i = 0; i < ids.Length; ++i)
            {
                // Album IDs are narrowed to short for the request message.
                ids[i] = (short)allAblums[i].f_AlbumID;
            }
            ClientHandle.SendMsg_Perform_GetAlbumInfo(ids, (r) =>
            {
                for (int i = 0; i < r.m_listInfos.Length; ++i)
                {
                    PerformAlbumInfo info = r.m_listInfos[i];
                    m_albumInfos[(uint)info.m_nAlbumID] = info;
                    StarlightTheatreEvent?.Invoke(false);
                }
            });
        }

        public void RequestAlbumInfo(uint albumId)
        {
            short[] ids = new short[] { (short)albumId };
            ClientHandle.SendMsg_Perform_GetAlbumInfo(ids, (r) =>
            {
                // This single-album response also hides the wait message before storing its
                // results.
                UIMessageMgr.ShowMsgWait(false);
                for (int i = 0; i < r.m_listInfos.Length; ++i)
                {
                    PerformAlbumInfo info = r.m_listInfos[i];
                    m_albumInfos[(uint)info.m_nAlbumID] = info;
                    StarlightTheatreEvent?.Invoke(false);
                }
            });
        }
        #endregion

        #region 数据获取
        public PerformAlbumInfo GetAlbumInfo(uint albumId)
        {
            // An album with no response cached yet yields null.
            if (m_albumInfos != null)
            {
                PerformAlbumInfo info = null;
                m_albumInfos.TryGetValue(albumId, out info);
                return info;
            }
            return null;
        }

        public PerformAlbumInfo GetAlbumInfo(Item_t_perform_album album)
        {
            if (album == null)
            {
                return null;
            }
            return GetAlbumInfo(album.f_AlbumID);
        }
        #endregion

        #region 系统接口
        void IClentDataProcesser.RegisterMessage()
        {
            // The role-created message triggers the full album request; RemoveMessage takes the
            // same handler off again.
            Messenger.AddListener("OnCreateRoleSuc", OnCreateRoleSuccess);
        }

        void IClentDataProcesser.RemoveMessage()
        {
            Messenger.RemoveListener("OnCreateRoleSuc", OnCreateRoleSuccess);
        }

        void IClentDataProcesser.ClearData()
        {
            // Drops all cached progress, so every HasRewardToReceive overload reports false until
            // new responses arrive.
            m_albumInfos.Clear();
        }

        void IClentDataProcesser.Update()
        {
        }

        #endregion

        #region 事件

        private void OnCreateRoleSuccess()
        {
            RequestAllAlbumsInfo();
        }

        #endregion

        /// <summary>
        /// Throws when the album ID has no config row, but returns false when the row exists and no
        /// progress is cached. Reward index i is claimable when i is not in m_gotReward and
        /// m_nSCount has reached rewardConditions[i]. With conditions 3, 6, 9, a count of 7 and
        /// index 0 already taken, index 1 qualifies and the result is true.
        /// </summary>
        public static bool HasRewardToReceive(uint albumId)
        {
            Item_t_perform_album album = Config_t_perform_album.Singleton.GetById((int)albumId);
            if (album == null)
            {
                throw new ArgumentNullException("album");
            }
            PerformAlbumInfo info = CSingleton<ClientStarlightTheatre>.Singleton.GetAlbumInfo(albumId);
            if (info == null)
            {
                return false;
            }
            int[] rewardConditions = album.RewardConditions;
            for (byte i = 0; i < rewardConditions.Length; ++i)
            {
                if (!info.m_gotReward.Contains(i) && info.m_nSCount >= rewardConditions[i])
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True as soon as any album of the theme has a claimable reward.
        /// </summary>
        public static bool HasRewardToReceive(Item_t_perform_theme theme)
        {
            foreach(uint albumId in theme.AlbumIds)
            {
                if (HasRewardToReceive(albumId))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Scans every configured theme and stops at the first one with a claimable reward.
        /// </summary>
        public static bool HasRewardToReceive()
        {
            for (int i = 0; i < Config_t_perform_theme.Singleton.Array.Length; ++i)
            {
                if (HasRewardToReceive(Config_t_perform_theme.Singleton.Array[i]))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
