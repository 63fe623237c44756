/*
 * Shows a preview of one handbook entry, received as an Item_t_Illustratedhandbook in the window
 * data. OnShowWnd shows the provenance text when the entry has one and sets the ability tags from
 * OperationAttrList. It then starts a coroutine that loads the player's model in that entry's
 * outfit behind a wait indicator. OnHideWnd destroys the loaded character and clears the texture
 * target.
 */
using UnityEngine;
using UIAnimation;
using Common;
using NewPlayer;
using ClientData;
using System.Collections.Generic;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IllPrevious : UI_AutoSortDepthWnd
    {
        [SerializeField]
        GameObject BtnClose;
        [SerializeField]
        UILabel Tip;
        [SerializeField]
        Transform TipTrans;
        [SerializeField]
        UICharacterTextureCtrl textureCtrl;

        [SerializeField] UIGrid uiGrid;
        [SerializeField] Transform CanTake;
        [SerializeField] Transform CanSingleFly;
        [SerializeField] Transform CanDoubleFly;
        [SerializeField] Transform CanSingleRide;
        [SerializeField] Transform CanDoubleRide;
        [SerializeField] Transform CanHuanShen;
        [SerializeField] Transform CanHuanHua;
        [SerializeField] Transform CanHeTi;

        UIPlayer player = null;
        
        /// <summary>
        /// Kept for InitTag and LoadCharacter. When a show has no extra data, the config from the
        /// previous show is used.
        /// </summary>
        private Item_t_Illustratedhandbook config = null;

        protected override UIFlag UIFlag
        {
            get { return UIFlag.ui_illprevious; }
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(BtnClose.gameObject).onClick = OnCloseClick;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            if (wndData != null && wndData.ExData != null)
            {
                Item_t_Illustratedhandbook config = wndData.ExData as Item_t_Illustratedhandbook;
                this.config = config;
                // The provenance block is hidden when the description is empty, so no blank tip
                // appears.
                if (string.IsNullOrEmpty(config.f_ProvenanceDescription))
                {
                    TipTrans.gameObject.SetActive(false);
                }
                else
                {
                    TipTrans.gameObject.SetActive(true);
                    Tip.text = config.f_ProvenanceDescription;
                }
                InitTag();
            }
            UICoroutine.uiCoroutine.StartCoroutine(LoadCharacter());
        }

        /// <summary>
        /// Hides every tag first so tags from a previous entry do not linger. Only the two master
        /// types get tags, one per known operation code; any other code is ignored. The grid is
        /// repositioned so the visible tags close up.
        /// </summary>
        private void InitTag() 
        {
            CanTake.gameObject.SetActive(false);
            CanSingleFly.gameObject.SetActive(false);
            CanDoubleFly.gameObject.SetActive(false);
            CanSingleRide.gameObject.SetActive(false);
            CanDoubleRide.gameObject.SetActive(false);
            CanHuanShen.gameObject.SetActive(false);
            CanHuanHua.gameObject.SetActive(false);
            CanHeTi.gameObject.SetActive(false);

            // The pattern matches when f_Type equals either of the two cast values.
            if (config.f_Type is (int)OpType.Maslter or (int)OpType.EvilMaster)
            {
                foreach (var type in config.OperationAttrList)
                {
                    switch (type)
                    {
                        case (int)EPlayerOpType.OP_Holding:
                            CanTake.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_Ride:
                            CanSingleFly.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_DRide:
                            CanDoubleFly.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_AbaddonRide:
                            CanSingleRide.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_AbaddonDRide:
                            CanDoubleRide.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_DressMagic:
                            CanHuanShen.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_DressFairy:
                            CanHuanHua.gameObject.SetActive(true);
                            break;
                        case (int)EPlayerOpType.OP_Combination:
                            CanHeTi.gameObject.SetActive(true);
                            break;
                    }
                }
                uiGrid.Reposition();
            }
        }

        /// <summary>
        /// Shows the wait indicator until the model callback fires. The model uses the role's own
        /// ModelID and the leading spirit; a Boy wears the male list, and any other sex wears the
        /// female list.
        /// </summary>
        IEnumerator<object> LoadCharacter()
        {

            UIMessageMgr.ShowMsgWait(true, "");
            List<ClientItemData> cloth = null;
            if (CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy)
            {
                cloth = config.MaleComposeList;
            }
            else
            {
                cloth = config.FeMaleComposeList;
            }
            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, cloth, (result) =>
            {
                isLoad = true;
                player = result;
                player.CreateRoleCamera();
                textureCtrl.TargetPlayer = player;
            }, CSingleton<ClientSpirit>.Singleton.LeadingSpirit, true, true, true);
            while (!isLoad)
            {
                yield return null;
            }
            UIMessageMgr.ShowMsgWait(false, "");
        }

        private void OnCloseClick(GameObject go)
        {
            Close();
        }

        /// <summary>
        /// The character is destroyed by the number of the texture control's target, and the target
        /// is cleared afterwards so it no longer refers to the destroyed character.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if (player != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(textureCtrl.TargetPlayer.number);
            }
            textureCtrl.TargetPlayer = null;
        }
    }
}
