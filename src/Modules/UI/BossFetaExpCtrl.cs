/*
 * Draws one bar and percentage for the current god's overall sacrifice progress. Each stage in the
 * god's stage list counts as an equal share. Stages before the current one count in full, and the
 * current stage adds score/target of one share. Init only resets placeholder text and an empty
 * bar.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using JallaRa;
using ClientData;
using Common.Messenger;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 每个守护神的祭祀经验条控制
    /// </summary>
    public class BossFetaExpCtrl : MonoBehaviour {
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UISprite expSpr;
        [SerializeField]
        private UILabel valLbl;

        private GameObject obj;
        public GameObject cachedGameObject {
            get { if (null == obj) { obj = this.gameObject; }
                return obj;
            }
        }

        public void Init()
        {
            nameLbl.text = "XXX";
            valLbl.text = "0%";
            expSpr.fillAmount = 0;
        }

        public void ShowInfo(){
            uint godId = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nGodID;
            uint currStageId = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nStageID;
            uint score = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nScore;
            uint target = CSingleton<ClientDanceRegiment>.Singleton.CurrGodSacrificeInfo.m_nTarget;

            var godItemInfo = Config_t_god.Singleton.GetConfig(godId);
            if (godItemInfo != null) {
                this.nameLbl.text = godItemInfo.f_GodName;

                // For example, with 4 stages, stage index 1, score 20 and target 80, the result is
                // (1 + 0.25) * 0.25 = 0.3125. The "0%" format multiplies by 100 and rounds, giving
                // "31%".
                var stageArray = GameHelper.ParseUIntArray(godItemInfo.f_SacrificeStageID);
                double valPer = 0;
                // With an empty stage list the share stays 0, so the bar and label stay at zero
                // whatever the score.
                if (stageArray.Length != 0) {
                    valPer = 1.0 / stageArray.Length;
                }
                int index = Config_t_god.Singleton.GetStageIndex(godId, currStageId);

                double per = 1.0 * score / target;
                double currVal = (index + per) * valPer;
                valLbl.text = currVal.ToString("0%");
                expSpr.fillAmount = (float)(currVal);
            }            
        }
    }
}
