/*
 * Shows a set of equipment items as icons in a grid, beside a 3D preview of the player's character
 * wearing them, with a button to mount or dismount a vehicle. OnShowWnd takes a FirstShowParam and
 * builds one tinted icon per valid equip ID. Items also listed in firstShowIDs get an extra fly
 * icon, queued once their texture loads. AysncShowModel then loads the character model with the
 * same items and, once it is ready, sends each queued fly icon toward its grid icon, 0.2 seconds
 * apart. OnHideWnd releases the model, the background and the icon assets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Common;
using ClientData;
using NewPlayer;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_FirstShowWnd : UIWndBase
    {
        public class FirstShowParam
        {
            /// <summary>
            /// IDs in this list are always tinted black at first and get a fly icon that animates
            /// into their grid slot.
            /// </summary>
            public List<uint> firstShowIDs = new List<uint>();
            /// <summary>
            /// Item IDs shown as icons and dressed on the preview model. IDs for which CreateItem
            /// returns null are skipped in both places.
            /// </summary>
            public List<uint> equipIDs = new List<uint>();
        }
        #region UI Members
        //CGL::UIMembersBegin

        [SerializeField] private UITexture		txBG;
        [SerializeField] private UICharacterTextureCtrl		txCtrl;
        [SerializeField] private GameObject		prefabItem;
        [SerializeField] private GameObject		btnClose;
        [SerializeField] private GameObject		prefabFly;

        [SerializeField] private UISprite btnHideRide;
        //CGL::UIMembersEnd
        #endregion

        private UIPlayer                            playerMode  = null;
        private List<MainImageAssetItem>            itemIconAssets = new List<MainImageAssetItem>();
        private MainImageAssetItem                  bgAsset;

        private FirstShowParam showParam;
        /// <summary>
        /// Starts true and is set true again whenever a vehicle item is present. OnClickBtnHideRide
        /// flips it.
        /// </summary>
        private bool isRideOn = true;
        class FlyItem
        {
            public GameObject obj;
            public UITexture txIcon;
            public GameObject target;
        }
        /// <summary>
        /// Filled inside icon-load callbacks in OnShowWnd and read by the fly loop in
        /// AysncShowModel. That loop checks Count on every pass, so entries added while it waits
        /// are still picked up.
        /// </summary>
        private List<FlyItem> flyItems = new List<FlyItem>();
        public static void CreateUI(FirstShowParam param)
        {
            // Opens this window synchronously and passes param through as ExData.
            UIManager.ShowUISync(UIFlag.common, UIFlag.ui_first_show, UIFlag.none, false, param);
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(btnClose).onClick = OnClickClose;
            UIEventListener.Get(btnHideRide.cachedGameObject).onClick = OnClickBtnHideRide;
            SafeArea.AddComponent(this.transform.Find("Panel_50/Btn_GoBack"), ESafeArea.Left, null, true, ESafeAreaOffset.ThirdFourth);
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_first_show;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            // Hidden by default. It is shown only if one of the equip items is a vehicle.
            btnHideRide.cachedGameObject.SetActive(false);
            if (wndData.ExData != null)
            {
                // A direct cast, so ExData must be a FirstShowParam or this throws.
                showParam = (FirstShowParam)wndData.ExData;
            }
            bgAsset = new MainImageAssetItem("UI_BG/", "FirstShowBG", true, false);
            bgAsset.Load(() =>
            {
                txBG.mainTexture = bgAsset.TexObject;
            });
            for (int i = 0; i < showParam.equipIDs.Count; i++)
            {
                ClientItemData itemData = ClientItemData.CreateItem(showParam.equipIDs[i]);
                if (itemData != null)
                {
                    if (itemData.IsCloth3rdType_ByType(ItemCloth_3rdType.Vehicle))
                    {
                        isRideOn = true;
                        btnHideRide.cachedGameObject.SetActive(true);
                    }
                    // Clones the template as a sibling under the grid and resets its local
                    // position and scale, so the grid controls its placement.
                    GameObject obj = GameObject.Instantiate<GameObject>(prefabItem);
                    obj.transform.parent = prefabItem.transform.parent;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.SetActive(true);
                    var itemAsset = new MainImageAssetItem("ItemIcon/", itemData.ConfigData.f_IconName, true, false);
                    itemIconAssets.Add(itemAsset);
                    itemAsset.Load(() =>
                    {
                        obj.GetComponent<UITexture>().mainTexture = itemAsset.TexObject;

                        // Runs when the icon texture arrives. itemData and obj are captured per
                        // loop pass, so each callback works on its own item.
                        if (showParam.firstShowIDs.Contains(itemData.ItemID))
                        {
                            GameObject tempObj = GameObject.Instantiate<GameObject>(prefabFly);
                            // The fly icon shares the grid as parent with its target, so the
                            // target's localPosition is valid in the fly icon's own space.
                            tempObj.transform.parent = prefabItem.transform.parent;
                            tempObj.transform.localPosition = Vector3.zero;
                            tempObj.transform.localScale = Vector3.one;
                            tempObj.SetActive(false);

                            FlyItem fItem = new FlyItem();
                            fItem.obj = tempObj;
                            fItem.target = obj;
                            fItem.txIcon = tempObj.GetComponent<UITexture>();
                            fItem.txIcon.mainTexture = itemAsset.TexObject;
                            flyItems.Add(fItem);
                        }
                    });

                    // The name label is found by this exact child name inside the template.
                    GameObject falseObj = obj.transform.Find("_@LableName").gameObject;
                    falseObj.GetComponent<UILabel>().text = Localization.Get(itemData.ConfigData.f_Name);

                    // First-show items are always black. Any other item is white if the player
                    // owns at least one, otherwise black. For example, a count of 0 gives black
                    // and a count of 2 gives white.
                    if (!showParam.firstShowIDs.Contains(itemData.ItemID))
                    {
                        if (CSingleton<ClientItem>.Singleton.GetItemAllCount(itemData.ItemID) > 0)
                        {
                            obj.GetComponent<UITexture>().color = Color.white;
                        }
                        else
                        {
                            obj.GetComponent<UITexture>().color = Color.black;
                        }
                    }
                    else
                    {
                        obj.GetComponent<UITexture>().color = Color.black;
                    }
                }
                // Runs once per equip ID, so the grid is laid out again after each added icon.
                prefabItem.transform.parent.GetComponent<UIGrid>().Reposition();
            }
            
            SetActiveByRoot(true);


            StartCoroutine(AysncShowModel());
        }

        IEnumerator AysncShowModel(){
            // Rebuilds the item list from equipIDs with the same null filter as OnShowWnd, so the
            // model wears exactly the items that got icons.
            List<ClientItemData> itemDatas = new List<ClientItemData>();
            for (int i = 0; i < showParam.equipIDs.Count; i++)
            {
                ClientItemData itemData = ClientItemData.CreateItem(showParam.equipIDs[i]);
                if (itemData != null)
                {
                    itemDatas.Add(itemData);
                }
            }
            bool isLoad = false;
            AppInterface.GUIModule.ShowUIPlayer(CSingleton<ClientPlayer>.Singleton.RoleInfo.ModelID, itemDatas, (UIPlayer result) =>
			{  
                isLoad = true;
				this.playerMode = result; 
				this.playerMode.CreateRoleCamera(1296, 720);
                this.txCtrl.TargetPlayer = playerMode;
			}, null, false, true, true);

            // Polls once per frame until the model-ready callback has run.
            while (!isLoad){
                yield return null;
            }

            for (int i = 0; i < flyItems.Count;i++ )
            {
                // Each fly icon is revealed 0.2 seconds after the previous one, and its tween adds
                // another 0.2 second delay.
                yield return new WaitForSeconds(0.2f);
                TweenPosition tpt = flyItems[i].obj.GetComponent<TweenPosition>();
                // Restarts from the tween's own start point and aims at the grid icon's current
                // position, which is read only now, after the grid has been laid out.
                flyItems[i].obj.transform.localPosition = tpt.from;
                tpt.to = flyItems[i].target.transform.localPosition;
                tpt.delay = 0.2f;
                flyItems[i].obj.SetActive(true);
            }
        }
        /// <summary>
        /// 当该界面被隐藏后会执行的方法
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            if(playerMode != null){
                // Characters are released by their number through the player manager, then the
                // reference is dropped so a later hide skips this.
                AppInterface.GUIModule.PlayerManager.DestroyUICharacter(playerMode.number);
                playerMode = null;
            }
            txCtrl.TargetPlayer = null;
            if (bgAsset != null)
            {
                bgAsset.Destroy();
                bgAsset = null;
            }

            // Releases every icon texture asset loaded in OnShowWnd and empties the list for the
            // next show.
            for (int i = 0; i < itemIconAssets.Count; i++)
            {
                itemIconAssets[i].Destroy();
            }
            itemIconAssets.Clear();
        }
        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }

        private void OnClickBtnHideRide(GameObject go)
        {
            // Does nothing until the model has loaded, because TargetPlayer is set only in the
            // load callback.
            if (txCtrl.TargetPlayer != null)
            {
                isRideOn = !isRideOn;
                RefreshRideOnState();
            }
        }

        /// <summary>
        /// Mounting makes the button white. Dismounting also calls CheckCanFly on the player and
        /// makes the button black.
        /// </summary>
        private void RefreshRideOnState()
        {
            if (isRideOn)
            {
                txCtrl.TargetPlayer.RideOnVehicle();
                this.btnHideRide.color = Color.white;
            }
            else
            {
                txCtrl.TargetPlayer.RideDownVehicle();
                txCtrl.TargetPlayer.CheckCanFly();
                this.btnHideRide.color = Color.black;
            }

        }
    }
}
