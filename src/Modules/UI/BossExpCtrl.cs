/*
 * Shows a god's level, name and progress within its current level. Experience is handled as a
 * running total checked against per-level thresholds from the god level config. The three-argument
 * overload does the lookups and drawing. The parameterless overload reads god id, experience and
 * level from the current dance group's base info and forwards them. If the god config is missing,
 * nothing is updated.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 守护神祭祀界面用到的经验条显示的控制器
    /// </summary>
    public class BossExpCtrl : MonoBehaviour {
        [SerializeField]
        private UISprite expSpr;
        [SerializeField]
        private UILabel levelLbl;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UILabel expLbl;

        public void OnRefreshInfo (uint godId, uint exp, ushort level){
            var cfg = Config_t_god.Singleton.GetConfig (godId);
            if (cfg != null) {
                if (null != levelLbl) {
                    levelLbl.text = level.ToString ();
                }
                if (null != nameLbl) {
                    nameLbl.text = cfg.f_GodName;
                }

                // Progress is measured from the current level's threshold to the next one. For
                // example, with level 3 at 100, level 4 at 250 and exp 160, the fill is
                // (160-100)/150 = 0.4 and the label reads "60/150".
                var curLevel = Config_t_god_level.Singleton.GetConfig (level);
                var nextLevel = Config_t_god_level.Singleton.GetConfig (level + 1u);
                // With no next-level entry the bar is pinned full. The label instead shows
                // progress over the span from the previous level to the current one. If either of
                // those entries is missing, the label keeps its old text.
                if (nextLevel == null)
                {
                    expSpr.fillAmount = 1.0f;
                    if (null != expLbl)
                    {
                        var preLevel = Config_t_god_level.Singleton.GetConfig(level - 1u);
                        if (preLevel != null && curLevel != null)
                        {
                            var target = curLevel.f_GodExp - preLevel.f_GodExp;
                            expLbl.text = string.Format("{0}/{1}", exp - preLevel.f_GodExp, target);
                        }
                    }
                }
                else
                {
                    expSpr.fillAmount = (exp - curLevel.f_GodExp) * 1.0f / (nextLevel.f_GodExp - curLevel.f_GodExp);
                    if(null != expLbl)
                    {
                        expLbl.text = string.Format("{0}/{1}", (exp - curLevel.f_GodExp),(nextLevel.f_GodExp - curLevel.f_GodExp));
                    }
                }
            }
        }

        public void OnRefreshInfo() {
            OnRefreshInfo(CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId,
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodExp,
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv);
        }
    }
}
