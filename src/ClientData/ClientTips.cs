/*
 * Picks a random tip text from the tips config, weighted by each row's weight, with the total
 * weight summed once and cached.
 */
using UnityEngine;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientTips : CSingleton<ClientTips>
    {
        int allweight
        {
            get
            {
                // A value of -1 means the total has not been computed yet.
                if (m_allweight < 0)
                {
                    m_allweight = 0;
                    foreach (var v in Config_t_tips.Singleton.Array)
                    {
                        m_allweight += (int)v.f_TipsWeight;
                    }
                }
                return m_allweight;
            }
        }
        public string GetTips()
        {
            int num = Random.Range(0, allweight);
            uint weight = 0;
            for (int i = 0, length = Config_t_tips.Singleton.Array.Length;i < length; i++)
            {
                weight += Config_t_tips.Singleton.Array[i].f_TipsWeight;
                // num lies in [0, total); with weights 2 and 3, num 0–1 picks row 0 and num 2–4
                // picks row 1.
                if (weight > num)
                    return Config_t_tips.Singleton.Array[i].f_TipsContent;
            }
            // Reached when every weight is zero.
            return Config_t_tips.Singleton.Array[0].f_TipsContent;
        }
        int m_allweight = -1;
    }
}
