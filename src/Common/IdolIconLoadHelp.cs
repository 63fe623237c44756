/*
 * Downloads, uploads and deletes idol icon textures on the web server, keyed by a server ID and
 * group ID pair, in the same way the badge helper handles badges. A lazily created singleton owns
 * a list of IdolIconItem objects. LoadIdolIconFromWeb empties that list before its lookup, so
 * every call posts a new download and caches the item when the reply comes. Uploads send a JPG
 * through PostFile, and GetDefaultIdolIcon loads a default big or small icon through
 * MainImageAssetItem.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 艺人标志下载加载类
    /// </summary>
    public class IdolIconLoadHelp
    {
        private static IdolIconLoadHelp m_instance = null;

        public static IdolIconLoadHelp Instance
        {
            get
            {
                if (null == m_instance)
                {
                    m_instance = new IdolIconLoadHelp();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// 存放所有艺人标识数据
        /// </summary>
        public List<IdolIconItem> list = new List<IdolIconItem>();

        /// <summary>
        /// IdolIconItem.Load always passes itself back, so the item is added to list even when the
        /// download failed and its texture is null. The callback runs before that add.
        /// </summary>
        public void LoadIdolIconFromWeb(uint _serverID, uint _groupID, System.Action<IdolIconItem> _callback)
        {
            list.Clear();
            IdolIconItem _item = list.Find((IdolIconItem p) => { return p.serverID == _serverID && p.groupID == _groupID; });
            if (_item == null)
            {
                _item = new IdolIconItem(_serverID, _groupID);
                _item.Load((IdolIconItem _data) =>
                {
                    if (_callback != null)
                    {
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
        /// Unlike the badge helper, a successful upload does not update any cached item's texture.
        /// </summary>
        public void UploadIdolIconItemToWeb(uint _serverID, uint _groupID, Texture2D _texture, Action<bool> act)
        {
            byte[] bytes = ImageConversion.EncodeToJPG(_texture);
            Hashtable _param = new Hashtable { { "serverid", _serverID }, { "groupid", _groupID } };
            WebServer.instance.PostFile("photo", "uploadidolicon", _param, bytes, result =>
            {
                if (string.IsNullOrEmpty(result.error) && !string.IsNullOrEmpty(result.text))
                {
                    bool ret;
                    if (bool.TryParse(result.text, out ret))
                    {
                        return;
                    }
                    JSONNode _jsonObject = JSON.Parse(result.text);
                    int code = _jsonObject["code"].AsInt;
                    if (-1 == code)
                    {
                        int msgCode = _jsonObject["msgCode"].AsInt;
                        if (1005 == msgCode)
                        {
                            // Server code -1 with msgCode 1005 reports a non-compliant image: act
                            // gets false and an OK-only message box warns the user.
                            act(false);
                            UIMessageMgr.ShowMessageBoxOnlyOK("这是一张不合规图片，请勿上传！", () => { });
                            return;
                        }
                    }
                    else
                    {
                        // Any code other than -1 counts as success.
                        act(true);
                    }
                }
            });
        }

        public void DeleteIdolIconItemFromWeb(uint _serverID, uint _groupID)
        {
            Hashtable _param = new Hashtable { { "serverid", _serverID }, { "groupid", _groupID } };
            // Fire-and-forget: the reply is ignored and list is left unchanged.
            WebServer.instance.Post("photo", "deleteidolicon", _param, result =>
            {
            }, false);
        }

        public void GetDefaultIdolIcon(System.Action<Texture2D> _callback, bool isBig=true)
        {
            // isBig picks the element name; both names are looked up under the Idol folder.
            string elementName = isBig ? "icon_idol_big" : "icon_idol_small";
            MainImageAssetItem m_IconElem = new MainImageAssetItem("Idol", elementName);
            m_IconElem.Load(() =>
            {
                if (_callback != null)
                {
                    _callback(m_IconElem.TexObject);
                }
            });
        }
    }

    public class IdolIconItem
    {
        public uint serverID;
        public uint groupID;
        public Texture2D texture;

        public IdolIconItem(uint _serverID, uint _groupID)
        {
            this.serverID = _serverID;
            this.groupID = _groupID;
        }

        public void Load(System.Action<Common.IdolIconItem> _callback)
        {
            Hashtable _param = new Hashtable { { "serverid", serverID }, { "groupid", groupID } };
            WebServer.instance.Post("photo", "downloadidolicon", _param, result =>
            {
                // texture is set only on an error-free reply, but the callback always runs, so a
                // failed download reaches callers with texture null.
                if (string.IsNullOrEmpty(result.error))
                {
                    texture = result.texture;
                }
                _callback(this);
            }, false);
        }

        public void UpLoad()
        {
        }

        public void Delete()
        {
        }
    }
}
