/*
 * Models star signs as linked nodes, each holding a list of stars that are themselves linked to a
 * predecessor and to successor stars. The factory methods fill only the ID and config fields and
 * create empty lists; the links, IsOpen, IsFinished and the counts are set by other callers. A
 * sign counts as finished once every star in it is finished. Signs sort by their config's
 * f_FrontID.
 */
using System.Collections.Generic;


using UnityEngine;

namespace ClientData
{
    public class StarSignCommonDef
    {
        /// <summary>
        /// Three sprite paths per star size; callers indexing these arrays must stay within 0–2.
        /// </summary>
        public static string[] Str_SNameBigStar = new string[]{
            "new/star_b_b",
            "new/star_g_b",
            "new/star_y_b"
        };
        public static string[] Str_SNameSmallStar = new string[]{
            "new/star_b_s",
            "new/star_g_s",
            "new/star_y_s"
        };

        public const string Str_BGName = "BG_StarSign";
        /// <summary>
        /// Format strings whose {0} is supplied by the caller; for example, StarSign_B_{0} with 3
        /// gives StarSign_B_3.
        /// </summary>
        public const string Str_StarSignBName = "StarSign_B_{0}";
        public const string Str_StarSignSName = "StarSign_S_{0}";
    }

    public class ClientStarData
    {
        private uint m_ID;
        private Item_t_light_star m_Config;
        private StarPointType m_Type;
        private uint m_CurrCount;
        private Vector3 m_LocalPos;

        public uint BoutiqueDropID = 0;//精品副本掉落组ID

        public ClientStarData m_PreStar;
        public List<ClientStarData> m_PostStar;
        public ClientStarSignData m_SignData;

        public Item_t_light_star Config
        {
            get { return m_Config; }
        }
        public uint ID
        {
            get { return m_ID; }
        }
        public StarPointType StarType
        {
            get { return m_Type; }
        }
        public uint CurrentCount
        {
            get { return m_CurrCount; }
            set { m_CurrCount = value;}
        }
        public bool IsFinished
        {
            get;
            set;
        }
        public Vector3 LocalPos
        {
            get { return m_LocalPos; }
        }

        public static ClientStarData CreateStar(Item_t_light_star config)
        {
            // A null config yields null instead of throwing, so callers must check the result.
            if (null != config)
            {
                ClientStarData data = new ClientStarData();
                data.m_ID = config.f_StarID;
                data.m_Config = config;
                data.m_Type = (StarPointType)config.f_StarType;
                // f_StarCoordinate must be "x|y" with integers; "120|-40" gives (120, -40, 0). A
                // missing part or non-integer text throws.
                string[] temp = config.f_StarCoordinate.Split('|');
                data.m_LocalPos = new Vector3(int.Parse(temp[0]), int.Parse(temp[1]), 0);
                // Only the successor list is created; m_PreStar and m_SignData stay null until
                // they are assigned.
                data.m_PostStar = new List<ClientStarData>();

                return data;
            }
            return null;
        }
    }

    public class ClientStarSignData : System.IComparable<ClientStarSignData>
    {
        private uint m_ID;
        private Item_t_star_sign m_Config;
        public bool IsOpen = false;
        public List<ClientStarData> m_ListStar;
        public ClientStarSignData m_PreSign;
        public ClientStarSignData m_PostSign;

        public uint ID
        {
            get { return m_ID; }
        }
        public Item_t_star_sign Config
        {
            get { return m_Config; }
        }

        public bool CheckFinished()
        {
            // The count is cached in j; an empty star list returns true.
            for (int i = 0, j = m_ListStar.Count; i < j; ++i)
            {
                if (!m_ListStar[i].IsFinished)
                {
                    return false;
                }
            }
            return true;
        }

        public static ClientStarSignData CreateStarSign(Item_t_star_sign config)
        {
            // The config must be non-null, because it is read at once.
            ClientStarSignData data = new ClientStarSignData();
            data.m_ID = config.f_StarSignID;
            data.m_Config = config;
            data.m_ListStar = new List<ClientStarData>();
            return data;
        }


        public int CompareTo(ClientStarSignData a)
        {
            // Signs sort by ascending f_FrontID of their configs, so both signs need a config.
            return m_Config.f_FrontID.CompareTo(a.m_Config.f_FrontID);
        }
    }
}
