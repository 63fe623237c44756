using System;
using System.Collections.Generic;
using ClientData;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// The players' photos (album photos, head icons, big head icons) by server, player and
    /// slot: each is downloaded once through PhotoItem and kept in list for later asks.
    /// </summary>
    public class PhotoLoadHelp
    {
        private static PhotoLoadHelp m_instance;

        public static PhotoLoadHelp instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new PhotoLoadHelp();
                return m_instance;
            }
        }

        public List<PhotoItem> list = new List<PhotoItem>();

        private PhotoItem Find(uint serverID, uint playerID, uint index, bool isHeadIcon, bool isBigHeadIcon)
        {
            return list.Find(p => p.serverID == serverID && p.playerID == playerID && p.index == index
                                  && p.isHeadIcon == isHeadIcon && p.isBigHeadIcon == isBigHeadIcon);
        }

        /// <summary>
        /// Gives callback the cached item, or downloads it first. The callback always gets an
        /// item; its texture is null when the player has no such photo.
        /// </summary>
        private void Load(PhotoItem item, bool isNew, string md5, Action<PhotoItem> callback)
        {
            if (!isNew && item.texture != null)
            {
                if (callback != null)
                    callback(item);
                return;
            }
            Action<PhotoItem> done = (PhotoItem data) =>
            {
                if (callback != null)
                    callback(data ?? item);
            };
            if (md5 != null)
                item.Load(md5, done);
            else
                item.Load(done);
        }

        private PhotoItem GetOrAdd(uint serverID, uint playerID, uint index, bool isHeadIcon, bool isLocalSave, bool isBigHeadIcon, out bool isNew)
        {
            PhotoItem item = Find(serverID, playerID, index, isHeadIcon, isBigHeadIcon);
            isNew = item == null;
            if (isNew)
            {
                item = new PhotoItem(serverID, playerID, index, isHeadIcon, isLocalSave, isBigHeadIcon);
                list.Add(item);
            }
            return item;
        }

        /// <summary>
        /// The player's head icon. The sex is the caller's: it picks the default picture when
        /// the texture stays null.
        /// </summary>
        public void LoadPhotoHeadItem(uint floor_id, uint role_id, Sex_Type sex, Action<PhotoItem> cb)
        {
            bool isNew;
            PhotoItem item = GetOrAdd(floor_id, role_id, 0, true, false, false, out isNew);
            Load(item, isNew, null, cb);
        }

        public void LoadPhotoHeadItem(uint floor_id, uint role_id, int sex, Action<PhotoItem> cb)
        {
            LoadPhotoHeadItem(floor_id, role_id, (Sex_Type)sex, cb);
        }

        public void LoadPhotoBigHeadItem(uint serverID, uint roleID, Action<PhotoItem> callback)
        {
            bool isNew;
            PhotoItem item = GetOrAdd(serverID, roleID, 0, false, false, true, out isNew);
            Load(item, isNew, null, callback);
        }

        /// <summary>
        /// An album photo (index) or head icon, from the local save when isLocalSave.
        /// </summary>
        public void LoadPhotoItem(uint serverID, uint roleID, uint index, bool isHeadIcon, bool isLocalSave, Action<PhotoItem> callback)
        {
            bool isNew;
            PhotoItem item = GetOrAdd(serverID, roleID, index, isHeadIcon, isLocalSave, false, out isNew);
            Load(item, isNew, null, callback);
        }

        /// <summary>
        /// As LoadPhotoItem, downloading again only when the server's checksum differs from the
        /// saved photo's.
        /// </summary>
        public void LoadPhotoItemWithMd5(uint serverID, uint roleID, uint index, bool isHeadIcon, bool isLocalSave, string md5, Action<PhotoItem> callback = null)
        {
            PhotoItem item = GetOrAdd(serverID, roleID, index, isHeadIcon, isLocalSave, false, out _);
            Load(item, true, md5 ?? string.Empty, callback);
        }

        /// <summary>
        /// Replaces the cached photo's texture (after the player uploaded a new one).
        /// </summary>
        public void UpdatePhotoItem(uint serverID, uint roleID, uint index, bool isHeadIcon, Texture2D texture)
        {
            PhotoItem item = GetOrAdd(serverID, roleID, index, isHeadIcon, false, false, out _);
            item.texture = texture;
        }

        /// <summary>
        /// Drops the cached photo; callback runs afterwards.
        /// </summary>
        public void DeletePhotoItem(uint serverID, uint roleID, uint index, bool isHeadIcon = false, Action callback = null)
        {
            PhotoItem item = Find(serverID, roleID, index, isHeadIcon, false);
            if (item != null)
            {
                list.Remove(item);
                item.Destroy();
            }
            if (callback != null)
                callback();
        }
    }
}
