/*
 * Holds one soap entry tied to a role. doDecode reads role id, name, sex, soap level and content
 * in that fixed order, and it takes both strings with the prefixed string read.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using JallaRa.Network;

namespace JallaRa
{
    public class DanceGroupSoapData
    {
        public uint m_nRoleID;
        public string m_strName;
        public byte m_nSex;
        public byte m_nSoapLv;
        public string m_strContent;             // 肥皂内容

        public void doDecode(NetReadBuffer DataIn)
        {
            m_nRoleID = DataIn.GetUInt();
            m_strName = DataIn.GetPerfixString();
            m_nSex = DataIn.GetByte();
            m_nSoapLv = DataIn.GetByte();
            m_strContent = DataIn.GetPerfixString();
        }
    }
}
