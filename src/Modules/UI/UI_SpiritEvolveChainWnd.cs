/*
 * Shows the spirits of one evolution group in a popup. When shown, a coroutine uses the group from
 * the window data to collect and star-sort the matching spirit configs and spawn a controller from
 * a local bundle. After the controller's init callback fires, it shows the controller camera's
 * render texture and sets the name and gain-path labels. The preview button opens a skill window
 * for a spirit ID stored during loading, and hiding destroys the spawned controller.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public sealed class UI_SpiritEvolveChainWnd : UI_PopupWnd
    {
        [SerializeField] private UITexture txModel;
        [SerializeField] private GameObject btnSkillPreview;
        [SerializeField] private UILabel lblName;
        [SerializeField] private UILabel lblPath;

        private SpiritEvolveChainController evolveCtrl;
        private uint spiritConfigID;
        protected override void SetWndFlag() {
            m_UIID = UIFlag.ui_spirit_evolve_chain;
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            UIEventListener.Get(btnSkillPreview).onClick = OnClickOpenSkillPreview;
        }

        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);
            // ExData must hold a boxed uint, because unboxing any other boxed type throws
            // InvalidCastException.
            uint group = (uint)wndData.ExData;
            UICoroutine.uiCoroutine.StartCoroutine(AsyncShow(group));
        }

        private IEnumerator AsyncShow(uint group) {
            ReadyShow = false;
            // Scans every spirit config and keeps only those whose group matches.
            var enumerat = global::Config_t_spirit.Singleton.configDic.GetEnumerator();
            var spiritList = new List<Item_t_spirit>();
            while (enumerat.MoveNext()) {
                if (enumerat.Current.Value.f_Group == group) {
                    spiritList.Add(enumerat.Current.Value);
                }
            }

            // Sorts by ascending star, so stars 3,1,2 become 1,2,3 and index 0 is the lowest-star
            // spirit.
            spiritList.Sort((a, b) => { return a.f_SpiritStar.CompareTo(b.f_SpiritStar); });
            GameObject ctrlPrefab = GameObject.Instantiate(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("spiritevolvechainctrl.u", "SpiritEvolveChainCtrl"));
            bool isLoadCtrl = false;
            evolveCtrl = ctrlPrefab.GetComponent<SpiritEvolveChainController>();
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("spiritevolvechainctrl.u", false);
            evolveCtrl.Init(spiritList, () => { isLoadCtrl = true; });
            // Yields one frame at a time until the Init callback sets the flag.
            while (!isLoadCtrl)
                yield return null;
            this.txModel.mainTexture = evolveCtrl.ca.targetTexture;
            this.lblName.text = spiritList[0].f_SpiritName;
            this.lblPath.text = ClientData.ItemCommonDef.GetItemGainPathString(spiritList[0].f_GainPath);
            // Takes the third entry by ascending star, and this ID is what the skill-preview
            // button passes on.
            spiritConfigID = spiritList[2].f_SpiritID;
            ReadyShow = true;
        }

        public override void OnHideWnd() {
            base.OnHideWnd();
            txModel.mainTexture = null;
            // Stays null if the coroutine never reached the spawn step.
            if (evolveCtrl != null) {
                evolveCtrl.Hide();
                GameObject.Destroy(evolveCtrl.gameObject);
            }
        }
        
        private void OnClickOpenSkillPreview(GameObject go) {
            UIManager.ShowUISync(UIFlag.ui_spirit, UIFlag.ui_spirit_skill_preview,
                UIFlag.ui_spirit_evolve_chain, false, spiritConfigID, UIFlag.none);
        }
    }
}
