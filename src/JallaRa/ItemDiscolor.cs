/*
 * Holds dye data for clothing. DiscolorData keeps four uint channels and converts them to a Unity
 * Color. ItemDiscolor maps a slot byte to one DiscolorData and encodes and decodes it as a ushort
 * count, then entries of a slot byte and four uints in red, green, blue, alpha order.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;

namespace JallaRa
{
    /// <summary>
    /// 染色颜料
    /// </summary>
    public struct DiscolorData
    {
        public uint m_nRed;
        public uint m_nGreen;
        public uint m_nBlue;
        public uint m_nAlpha;

        public Color ToColor()
        {
            // Each channel is divided by 359 as a float. A channel of 359 maps to 1.0 and 0 maps
            // to 0.0, while 718 would give 2.0, since nothing clamps the result.
            return new Color((float)m_nRed / 359, (float)m_nGreen / 359, (float)m_nBlue / 359, (float)m_nAlpha / 359);
        }
    }

    /// <summary>
    /// 时装染色方案
    /// </summary>
    public class ItemDiscolor
    {
        /// <summary>
        /// 时装染色方案
        /// key--部位Pos
        /// value--染色参数
        /// </summary>
        public Dictionary<byte, DiscolorData> m_mapPosColor = new Dictionary<byte, DiscolorData>();

        public void doEncode(NetWriteBuffer DataOut)
        {
            DataOut.PutUShort((ushort)m_mapPosColor.Count);
            // The count and the entries come from the same dictionary, so the written count
            // matches the entries written as long as there are no more than 65535.
            foreach (byte pos in m_mapPosColor.Keys)
            {
                DataOut.PutByte(pos);
                DataOut.PutUInt(m_mapPosColor[pos].m_nRed);
                DataOut.PutUInt(m_mapPosColor[pos].m_nGreen);
                DataOut.PutUInt(m_mapPosColor[pos].m_nBlue);
                DataOut.PutUInt(m_mapPosColor[pos].m_nAlpha);
            }
        }

        public void doDecode(NetReadBuffer dataIn)
        {
            // Entries are added to the existing map, which is never cleared. Decoding twice into
            // the same instance therefore makes Dictionary.Add throw on any repeated slot.
            ushort nCount = dataIn.GetUShort();
            for (int i = 0; i < nCount; i++)
            {
                DiscolorData color = new DiscolorData();
                byte pos = dataIn.GetByte();
                color.m_nRed = dataIn.GetUInt();
                color.m_nGreen = dataIn.GetUInt();
                color.m_nBlue = dataIn.GetUInt();
                color.m_nAlpha = dataIn.GetUInt();
                m_mapPosColor.Add(pos, color);
            }
        }
    }
}
