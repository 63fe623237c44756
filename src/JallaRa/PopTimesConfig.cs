/*
 * Decodes popup timing rows. PopTimesConfig reads a ushort row count and lets a PopOrderConfig
 * read each row as two bytes, m_nPopOrder then m_nPopEveryTime, appending each row to its list.
 */
namespace JallaRa
{
    public class PopOrderConfig
    {
        public byte m_nPopOrder;
        public byte m_nPopEveryTime;

        public bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            m_nPopOrder = DataIn.GetByte();
            m_nPopEveryTime = DataIn.GetByte();
            return true;
        }
    }

    public class PopTimesConfig
    {
        public System.Collections.Generic.List<PopOrderConfig> m_listPopOrderConfig = new System.Collections.Generic.List<PopOrderConfig>();

        /// <summary>
        /// Rows are appended to the list made with the object; it is not cleared before decoding.
        /// </summary>
        public bool doDecode(Network.Utility.NetReadBuffer DataIn)
        {
            ushort ucTableRowCount = DataIn.GetUShort();
            for (int i = 0; i < ucTableRowCount; ++i)
            {
                PopOrderConfig elemRow = new PopOrderConfig();
                elemRow.doDecode(DataIn);
                m_listPopOrderConfig.Add(elemRow);
            }
            return true;
        }
    }
}
