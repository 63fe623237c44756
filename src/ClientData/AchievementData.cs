/*
 * Client-side achievement models: RefreshInfoByProcess copies a progress count into the
 * achievement's record, while the other classes only pair a config with display fields or a reward
 * status.
 */
using JallaRa;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class PernalShowAchievementItem
    {
        public uint totalPoint;
        public uint typeIndex;
        public string name = "";
        public string iconRes = "";
    }
    
    public class AchievementItemInfo
	    {
	    	public Item_t_achievement config;
	    	public AchievementInfo info;
    
    		public void RefreshInfoByProcess(uint process)
    		{
                if (config != null)
                {
                    // Reaching the target caps progress at f_Value and stamps the completion time
                    // from the saved server time, skipping Completed records; f_Value 10 with
                    // process 12 stores 10, while process 7 stores 7.
                    if (config.f_Value <= process)
                    {
                        if (info != null &&
                            info.m_nState != EAchievementState.EAchievementState_Completed)
                        {
                            info.m_nProcess = config.f_Value;
                            info.m_nCompleteTime = (uint)CSingleton<ClientPlayer>.Singleton.SavedServerTime;
                        }
                    }
                    else
                    {
                        if (info != null)
                        {
                            info.m_nProcess = process;
                        }
                    }
                }
    		}
	    }
	    
    	public class AchievementRewardData
	    {
	    	public Item_t_achievement_reward config;
	    	public EAchievementRewardStatus status;
	    }

}
