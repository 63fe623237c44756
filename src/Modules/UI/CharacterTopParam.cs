/*
 * Plain data holder for what a character's overhead display needs: the caller passes every value
 * through the one constructor, and because all fields stay public and writable they can also be
 * changed later.
 */
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// 角色头顶名字
    /// </summary>
    public class CharacterTopParam
    {
        //角色ID
        public uint roleID;
        //性别
        public ClientData.Sex_Type sexType;
        //名字
        public string name;
        //等级
        public ushort level;
        //会员等级（VIP）
        public ushort vipLevel;
        //是否隐藏VIP
        public bool isHideVIP;
        //舞团ID
        public uint danceGroupID;
        //舞团名字
        public string danceGroupName;
        //称谓ID
        public uint titleId;
        //戒指ID
        public ushort ringID;
        //昵称变色ＩＤ
        public uint nameColorChange;

        /// <summary>
        /// Copies each argument into the field of the same name, except bHideVIP, which is stored
        /// in isHideVIP; nothing is checked, so a null name or group name is kept as given.
        /// </summary>
        public CharacterTopParam(uint roleID, ClientData.Sex_Type sexType, string name, ushort level, ushort vipLevel, bool bHideVIP, uint danceGroupID, 
            string danceGroupName, uint titleId, ushort ringID, uint nameColorChange)
        {
            this.roleID = roleID;
            this.sexType = sexType;
            this.name = name;
            this.level = level;
            this.vipLevel = vipLevel;
            this.isHideVIP = bHideVIP;
            this.danceGroupID = danceGroupID;
            this.danceGroupName = danceGroupName;
            this.titleId = titleId;
            this.ringID = ringID;
            this.nameColorChange = nameColorChange;
        }
    }
}
