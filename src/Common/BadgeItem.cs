/*
 * Holds a dance-group badge identified by server and group id, and downloads its texture by
 * posting both ids to the web server's photo/downloaddancegrouptexture action. Load is
 * asynchronous: texture is set only when the response has no error, but the callback receives the
 * item either way, so callers must check texture for null.
 */
using UnityEngine;
using System.Collections;

namespace Common
{
    /// <summary>
    /// 舞队的徽章
    /// </summary>
    public class BadgeItem
    {
        public uint serverID;
        public uint groupID;
        public Texture2D texture;

        public BadgeItem(uint _serverID, uint _groupID)
        {
            serverID = _serverID;
            groupID = _groupID;
        }

        public void Load(System.Action<BadgeItem> _callback)
        {
            Hashtable _ht = new Hashtable();
            _ht.Add("serverid", serverID);
            _ht.Add("groupid", groupID);
            WebServer.instance.Post("photo", "downloaddancegrouptexture", _ht, delegate (WWW result)
            {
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
