/*
 * Decodes a server update that carries only the role attributes that changed. A leading uint of
 * flags marks which attributes are present. doDecode splits it into a per-bit list with
 * ConvertUintToBit, then walks the attribute enum in ascending order and reads one value for each
 * set bit. Fields whose bit is clear keep what they held before, so a caller should check bitArray
 * to tell which fields this message refreshed.
 */
using JallaRa.Network;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace JallaRa
{
    public class GameMsg_S2C_RefreshAttrChange : GameMsgBase
    {
        public uint roleID;
        public string roleName;
        public byte sex;
        public ushort level;
        public byte vipLevel;
        public uint exp;
        public uint vipExp;
        public uint gold;       // 金币
        public uint pt;         // PT币
        public uint gem;        // 宝石数
        public uint totalGem;   // 总的宝石数
        public uint aPt;        // 行动点数
        public uint aPtRemainTime;
        public uint location;   // 地理位置
        public uint age;        // 年龄
        public uint constellation;  // 星座
        public uint popularity;     // 人气
        public uint wealth;     // 财富
        public uint homeCoin;      // 金币
        public uint activePoint;    // 活跃值
        public uint sapphire; //蓝宝石

        public List<byte> permit;
        /// <summary>
        /// After decoding, entry k is 1 when the attribute with ordinal k was sent in this message.
        /// </summary>
        public List<byte> bitArray = new List<byte>();		// 属性的更新标记

        public GameMsg_S2C_RefreshAttrChange() : base(GameMsgType.MSG_S2C_RefreshAttrChange)
        {
        }

        public override bool doDecode(NetReadBuffer DataIn)
        {
            // A null buffer is the only case that returns false; every other path returns true.
            if (DataIn == null) return false;
            uint flags = DataIn.GetUInt();
            bitArray = ConvertUintToBit(flags);
            // Values sit on the wire in ascending attribute order, so the loop must visit the enum
            // in that order; reading a set attribute out of turn would shift every later value.
            // Indexing bitArray by ordinal requires each ordinal below EM_ENTITYL_ATTR_NUMBER to
            // fall within the list built from the flags.
            for (EM_ENTITYL_ATTR i = EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ROLEID; i < EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_NUMBER; ++i)
            {
                // Example: flags 0x9 set bits 0 and 3, so only the attributes with ordinals 0 and
                // 3 are read, one right after the other.
                if (bitArray[(int)i] == 1)
                {
                    switch (i)
                    {
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ROLEID:
                            {
                                roleID = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_NAME:
                            {
                                // The name is the only variable-length value; every other case
                                // does a fixed-width read whose type matches its field.
                                roleName = DataIn.GetPerfixString();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_GENDER:
                            {
                                sex = DataIn.GetByte();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_LEVEL:
                            {
                                level = DataIn.GetUShort();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_VIP_LEVEL:
                            {
                                vipLevel = DataIn.GetByte();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_EXP:
                            {
                                exp = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_VIP_EXP:
                            {
                                vipExp = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_GOLD:
                            {
                                gold = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_PT:
                            {
                                pt = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_GEM:
                            {
                                gem = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_TOTALGEM:
                            {
                                totalGem = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ACTIONPOINT:
                            {
                                aPt = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_APTREMAINTIME:
                            {
                                aPtRemainTime = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_LOCATION:
                            {
                                location = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_AGE:
                            {
                                age = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_CONSTELLATION:
                            {
                                constellation = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_POPULARITY:
                            {
                                popularity = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_WEALTH:
                            {
                                wealth = DataIn.GetUInt();
                                break;
                            }
                        // The courtyard attribute fills homeCoin.
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_COURTYARD:
                            {
                                homeCoin = DataIn.GetUInt();
                                break;
                            }
                        case EM_ENTITYL_ATTR.EM_ENTITYL_ATTR_ACTIVITYPOINT:
                            {
                                activePoint = DataIn.GetUInt();
                                break;
                            }
                        // An attribute whose bit is set but which has no case here reads nothing
                        // from the buffer.
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Builds the list from bit 32 down to bit 0 and then reverses it, so that entry k holds
        /// bit k of val for k up to 31. Example: val 0x6 gives entries 1 and 2 equal to 1 and entry
        /// 0 equal to 0.
        /// </summary>
        private List<byte> ConvertUintToBit(uint val)
        {
            List<byte> temp = new List<byte>();
            int j = 32;
            for (int i = j; i >= 0; i--)
            {
                if ((val & (1 << i)) == 0)
                    temp.Add(0);
                else
                    temp.Add(1);
            }
            temp.Reverse();
            return temp;
        }

        /// <summary>
        /// Returns an empty message for doDecode to fill.
        /// </summary>
        public static GameMsgBase CreateMsg()
        {
            return new GameMsg_S2C_RefreshAttrChange();
        }
    }
}
