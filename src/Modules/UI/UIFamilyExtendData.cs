/*
 * Plain holder pairing a role ID with player info and self and hide flags.
 */
namespace Modules.UI
{
    public class UIFamilyExtendData
    {
        public uint roleID;
        public bool isSelf;
        public ClientData.OtherPlayerInfo playerInfo;
        public bool isHide;
    }
}
