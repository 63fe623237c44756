/*
 * Plain data record of a server ID, name, open flag and platform string.
 */
using LitJson;

namespace ClientData
{
    public class SystemLock
    {
        public uint serverid;
        public string name;
        public bool isopen;
        public string platform;
    }
}
