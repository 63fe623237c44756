/*
 * Plays a couple outfit showcase: two character models, dressed in the male and female items of
 * one lovers-intimacy config entry, perform that entry's animation card. OnShowWnd takes the
 * config index from ExData and starts AysncShowModel. That coroutine loads the card, builds both
 * item lists and spawns the pair. It then moves the first model's camera onto the card's Camera
 * node if one exists and waits for the animation to end. The preview's BoxCollider stays disabled
 * throughout. OnHideWnd destroys both models and the card.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Common;
using ClientData;
using NewPlayer;
using JallaRa.Network.Utility;
using Dance;
using Network;

namespace Modules.UI
{
    public class UI_LoversClothsShowWnd : UIWndBase
    {
        #region UI Members
        //CGL::UIMembersBegin
        [SerializeField] private UICharacterTextureCtrl txCtrl;
		[SerializeField] private GameObject		btnClose;

		//CGL::UIMembersEnd
		#endregion
		
        private UIPlayer playerMode1    = null;
        private UIPlayer playerMode2    = null;

        /// <summary>
        /// Key into Config_t_lovers_intimacy. It starts at 1 and keeps the last value when a show
        /// passes no ExData.
        /// </summary>
        private uint loversClothsIndex = 1;
        private Dance.AnimationCard animCard = null;
        
        public static void CreateUI(uint index)
        {
            // The index is boxed as a uint here, which is what the unboxing cast in OnShowWnd
            // requires.
            UIManager.ShowUISync(UIFlag.common, UIFlag.ui_lovers_cloths_show, UIFlag.none, false, index);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_lovers_cloths_show;
        }
        
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnClose).onClick = OnClickClose;
            SafeArea.AddComponent(this.transform.Find("Panel_50/Anchor_TL"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
       }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
           
            if (wndData.ExData != null)
            {
                // Unboxing needs a boxed uint exactly. A boxed int, for example, would throw
                // InvalidCastException.
                this.loversClothsIndex = (uint)wndData.ExData;
            }
            SetActiveByRoot(true);
            StartCoroutine(AysncShowModel());
        }

        private IEnumerator AysncShowModel()
        {
            Item_t_lovers_intimacy config = Config_t_lovers_intimacy.Singleton.GetConfig(loversClothsIndex);
            bool isLoadAnimCard = false;
            // The card is kept in a field so OnHideWnd can destroy it.
            animCard = new AnimationCard(config.f_CardID);
            animCard.LoadAnimation(() =>
            {
                isLoadAnimCard = true;
            });
            // Polls once per frame until the card's animation has loaded, because playback below
            // needs it.
            while (!isLoadAnimCard)
            {
                yield return null;
            }

            List<ClientItemData> maleItemDatas = new List<ClientItemData>();
            for (int i = 0; i < config.maleItemIDs.Length; i++)
            {
                ClientItemData maleData = ClientItemData.CreateItem(config.maleItemIDs[i]);
                if (maleData != null)
                {
                    maleItemDatas.Add(maleData);
                }
            }

            List<ClientItemData> femaleItemDatas = new List<ClientItemData>();
            for (int i = 0; i < config.femaleItemIDs.Length; i++)
            {
                ClientItemData femaleData = ClientItemData.CreateItem(config.femaleItemIDs[i]);
                if (femaleData != null)
                {
                    femaleItemDatas.Add(femaleData);
                }
            }

            // Disabled until playback finishes, so input that NGUI routes through this collider is
            // off during the animation.
            BoxCollider bc = txCtrl.GetComponent<BoxCollider>();
            if (bc != null)
            {
                bc.enabled = false;
            }
            // Runs the spawn routine on GameDefine.Mono and waits for it. The callback stores both
            // players, gives only the first one a role camera and points the texture control at
            // it.
            IEnumerator ie = AppInterface.GUIModule.ShowCoupleModels(1, maleItemDatas, 3, femaleItemDatas,
            (UIPlayer player1, UIPlayer player2)
            =>
			{  
                player1.CreateRoleCamera(1296, 720);
				this.playerMode1 = player1;
                this.playerMode2 = player2;

                this.txCtrl.TargetPlayer = playerMode1;
                
                // Girl models are reset to unit scale after spawning.
                if (this.playerMode1.model.PlayerSex == ClientData.Sex_Type.Girl)
                {
                    this.playerMode1.model.transform.localScale = Vector3.one;
                }
                if (this.playerMode2.model.PlayerSex == ClientData.Sex_Type.Girl)
                {
                    this.playerMode2.model.transform.localScale = Vector3.one;
                }
            });
            yield return GameDefine.Mono.StartCoroutine(ie);

            bool playOver = false;
            // The end callback is guarded by playOver so it acts only once. It puts the camera
            // back under playerMode1.parent, resets the field of view and releases the final wait.
            playerMode1.model.PlayCoupleCardAnim(animCard, playerMode2.model,
            ()=> {
                if(!playOver){
                    playerMode1.playerCamer.transform.parent = playerMode1.parent;
                    playerMode1.ResetCameraFOVValue();
                    playOver = true;
                }
            });

            // CardItemObj appears only after playback starts, so this polls each frame until it
            // exists.
            while (playerMode1.model.CardItemObj == null)
            {
                yield return null;
            }
            // If the card has no child named Camera, the camera stays where the spawn left it.
            Transform cameraTrans = playerMode1.model.CardItemObj.transform.Find("Camera");
            if (cameraTrans != null)
            {
                playerMode1.playerCamer.transform.parent = cameraTrans;
                playerMode1.playerCamer.transform.localPosition = Vector3.zero;
                playerMode1.playerCamer.transform.localRotation = Quaternion.identity;
            }

            while (!playOver)
            {
                yield return null;
            }

            // Restored only after the animation-end callback has run.
            if (bc != null)
            {
                bc.enabled = true;
            }
        }

        /// <summary>
        /// 当该界面被隐藏后会执行的方法
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // The second model is destroyed before the first. Each reference is cleared so a
            // repeated hide skips it.
            if (playerMode2 != null)
            {
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(playerMode2.number);
                playerMode2 = null;
            }

            if (playerMode1 != null){
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(playerMode1.number);
                playerMode1 = null;
            }

            txCtrl.TargetPlayer = null;

            if (animCard != null)
            {
                animCard.Destroy();
                animCard = null;
            }
        }
        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }




   
    }
}
