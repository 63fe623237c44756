/*
 * One stage card in the god sacrifice window. ShowInfo binds the card to a stage id and its owning
 * window. It takes the game mode from the stage config and picks the background sprite and
 * localized name from it. RefreshItemInfo sets the card's state from its stage position against
 * the current stage: earlier stages are finished at 100%, the current stage shows score/target,
 * and later stages are locked and tinted black. A click on an unlocked, unfinished card asks the
 * window to open the start window, and a finished card shows a tip instead.
 */
using System;
using UnityEngine;
using JallaRa;
using ClientData;

namespace Modules.UI
{
    public class FetaModelItemCtrl:MonoBehaviour
    {
        [SerializeField]
        private UISprite modelBgSpr;
        [SerializeField]
        private UISprite upBgSpr;
        [SerializeField]
        private UISprite bottomBgSpr;
        [SerializeField]
        private UISprite frameSpr;
        [SerializeField]
        private UILabel modelNameLbl;
        [SerializeField]
        private UILabel valLbl;

        private uint val;
        private Dance.eDanceGameMode gameMode;
        private bool isLock;
        private bool isFinished;
        private GameObject obj;
        public GameObject cachedGameObject { 
            get { if (null == obj) { obj = this.gameObject; }
                return obj;
            }
        }

        private uint currStageId;
        void Start()
        {
            UIEventListener.Get(this.cachedGameObject).onClick = OnClickModel;
        }

        private void OnClickModel(GameObject go)
        {
            if (isFinished)
            {
                UIMessageMgr.ShowMessageTipsById("祭祀完成，不能继续祭祀!");
                return;
            }
            // Nothing happens for a locked card or before ShowInfo has supplied the window.
            if (null != CurrWnd && !isLock)
            {
                CurrWnd.OpenFetaStartWnd();
            }
        }

        private UI_FetaWnd CurrWnd;
        public void ShowInfo(uint stageId, UI_FetaWnd wnd)
        {
            isFinished = false;
            this.CurrWnd = wnd;
            this.currStageId = stageId;
            var item = Config_t_god_sacrifice.Singleton.GetConfig(stageId);
            if (item != null)
            {
                // If the stage config is missing, gameMode keeps its previous value. The sprite
                // and name below still use it.
                gameMode = (Dance.eDanceGameMode)item.f_Pattern;
            }
            this.modelBgSpr.spriteName = string.Format("{0}_big", gameMode.ToString());
            this.modelNameLbl.text = Localization.Get(gameMode.ToString());
            this.cachedGameObject.SetActive(true);
        }

        public void RefreshItemInfo(GodSacrificeInfo info) {
            isFinished = false;
            if (info != null) {
                int currSelectStageIndex = Config_t_god.Singleton.GetStageIndex(info.m_nGodID, this.currStageId);
                int infoStageIndex = Config_t_god.Singleton.GetStageIndex(info.m_nGodID, info.m_nStageID);

                if (this.currStageId == info.m_nStageID) {
                    // The percentage is cut off rather than rounded. For example, score 37 and
                    // target 120 give "30.8333", shown as "30%".
                    double per = System.Convert.ToDouble(info.m_nScore) / System.Convert.ToDouble(info.m_nTarget);
                    if (per > 0) {
                        string perStr = (per * 100.0).ToString("0.0000");
                        if (perStr.Contains(".")) {
                            this.valLbl.text = perStr.Substring(0, perStr.IndexOf(".")) + "%";
                        } else {
                            this.valLbl.text = "0%";
                        }
                    } else {
                        this.valLbl.text = "0%";
                    }
                } else if (currSelectStageIndex > infoStageIndex) {
                    this.valLbl.text = "0%";
                } else if (currSelectStageIndex == infoStageIndex) {
                    // "P0" rounds to a whole percent, unlike the cut-off used for the matching
                    // stage above.
                    this.valLbl.text = ((1.0 * info.m_nScore) / info.m_nTarget).ToString("P0");
                } else {
                    this.valLbl.text = "100%";
                    isFinished = true;
                }

                // Both flags are recomputed on every refresh, so a card can become unlocked or
                // unfinished again.
                isLock = currSelectStageIndex > infoStageIndex;
                Color c = isLock ? Color.black : Color.white;
                this.modelBgSpr.color = c;
                this.frameSpr.color = c;
                this.upBgSpr.color = c;
                this.bottomBgSpr.color = c;
            }
        }
    }
}
