/*
 * Downloads, caches, uploads and deletes dance-group badge textures on the web server, each
 * identified by a server ID and group ID pair. A lazily created singleton keeps a list of
 * BadgeItem objects. LoadBadgeFromWeb answers from that list when it can; otherwise a new
 * BadgeItem posts a download request and is cached once the reply arrives. Uploads encode a
 * texture to JPG, post it with the same ID pair and, on success, put the texture into any cached
 * item so later loads return it without a request. All results arrive through callbacks rather
 * than return values.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 舞团的标志下载加载类
    /// </summary>
    public class BadgeLoadHelp
    {
        private static BadgeLoadHelp m_instance = null;

        /// <summary>
        /// Created on first access. BadgeLoadHelp is a plain class, not a component, so the
        /// instance lives for the rest of the app.
        /// </summary>
        public static BadgeLoadHelp Instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new BadgeLoadHelp();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// 存放所有舞团标识数据
        /// </summary>
        public List<BadgeItem> list = new List<BadgeItem>();

        /// <summary>
        /// On a hit the callback runs at once with the cached item; on a miss it runs after the web
        /// reply. BadgeItem.Load always passes itself back, so the null check below always passes.
        /// The new item is therefore cached whatever the download result, with texture left null
        /// after an error, and later calls for that pair return it without a new request.
        /// </summary>
        public void LoadBadgeFromWeb(uint _serverID, uint _groupID, System.Action<BadgeItem> _callback)
        {
            BadgeItem _item = list.Find((BadgeItem p) => { return p.serverID == _serverID && p.groupID == _groupID; });
            if (_item == null)
            {
                _item = new BadgeItem(_serverID, _groupID);
                _item.Load((BadgeItem _data) =>
                {
                    if (_callback != null)
                    {
                        // The caller gets the item before it is added to list, so a lookup from
                        // inside the callback does not find it yet.
                        _callback(_data);
                    }
                    if (_data != null)
                    {
                        list.Add(_item);
                    }
                });
            }
            else
            {
                if (_callback != null)
                {
                    _callback(_item);
                }
            }
        }

        /// <summary>
        /// Uploads the texture as JPG. The callback gets false for server code -1 (msgCode 1005 also
        /// warns of a non-compliant image), a network error or an empty body, and the parsed value
        /// for a plain boolean body.
        /// </summary>
        public void UploadBadegeItemToWeb(uint _serverID, uint _groupID, Texture2D _texture ,Action<bool> act)
        {
            byte[] bytes = ImageConversion.EncodeToJPG(_texture);
            Hashtable _param = new Hashtable { { "serverid", _serverID }, { "groupid", _groupID } };
            WebServer.instance.PostFile("photo", "uploaddancegrouptexture", _param, bytes, result =>
            {
                if (string.IsNullOrEmpty(result.error) && !string.IsNullOrEmpty(result.text))
                {
                    bool ret;
                    // A body that parses as "true" or "false" is passed to act and ends handling
                    // here.
                    if (bool.TryParse(result.text, out ret))
                    {
                        act(ret);
                        return;
                    }
                    JSONNode _jsonObject = JSON.Parse(result.text);
                    int code = _jsonObject["code"].AsInt;
                    if(-1 == code)
                    {
                        int msgCode = _jsonObject["msgCode"].AsInt;
                        if (1005 == msgCode)
                        {
                            act(false);                            
                            UIMessageMgr.ShowMessageBoxOnlyOK("这是一张不合规图片，请勿上传！", () => { });
                            return;
                        }
                        act(false);
                    }
                    else
                    {
                        // Only an item already cached by LoadBadgeFromWeb is updated; with none
                        // cached, nothing is stored locally.
                        BadgeItem _item = list.Find((BadgeItem p) => { return p.serverID == _serverID && p.groupID == _groupID; });
                        if (_item != null)
                        {
                            _item.texture = _texture;
                        }                        
                        act(true);
                    }
                    
                }
                else
                {
                    act(false);
                }
            });
        }

        public void DeleteBadgeItemFromWeb(uint _serverID, uint _groupID)
        {
            Hashtable _param = new Hashtable { { "serverid", _serverID }, { "groupid", _groupID } };
            // Fire-and-forget: the reply is ignored and no cached item in list is removed.
            WebServer.instance.Post("photo", "deleteloaddancegrouptexture", _param, result =>
            {
            }, false);
        }

        public void GetDefaultBadge(System.Action<Texture2D> _callback)
        {
            // A new asset item is loaded on each call, and the callback receives its TexObject
            // once loading finishes.
            MainImageAssetItem m_IconElem = new MainImageAssetItem("DanceGroupIcon/","default");
            m_IconElem.Load(() =>
            {
                if (_callback != null)
                {
                    _callback(m_IconElem.TexObject);
                }
            });
        }
    }

    public class BadgeItem
    {
        public uint serverID;
        public uint groupID;
        public Texture2D texture;

        public BadgeItem(uint _serverID, uint _groupID)
        {
            this.serverID = _serverID;
            this.groupID = _groupID;
        }

        public void Load(System.Action<Common.BadgeItem> _callback)
        {
            Hashtable _param = new Hashtable { { "serverid", serverID }, { "groupid", groupID } };
            WebServer.instance.Post("photo", "downloaddancegrouptexture", _param, result =>
            {
                // The texture is assigned only when the request reports no error, yet the callback
                // runs in both cases, so callers must check texture for null.
                if (string.IsNullOrEmpty(result.error))
                {
                    texture = result.texture;
                }
                _callback(this);
            },false);
        }

        public void UpLoad()
        {
        }

        public void Delete()
        {
        }
    }
}
