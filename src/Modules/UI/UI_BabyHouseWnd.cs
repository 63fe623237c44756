/*
 * Runs the baby house screen, linking a 3D BabyHouseScene to NGUI controls. InitWndOnStart
 * subscribes to baby messenger events, hides the world map and every other open window except the
 * baby game, and remembers which were visible. OnShowWnd reuses or creates the scene, fetches
 * babies from ClientBaby, and then calls ResetWnd, which matches item controls and models to the
 * baby list by index. Update moves name labels onto the models each frame, and the bed click runs
 * a breeding flow that branches on the baby count. OnHideWnd removes the listeners, restores the
 * hidden UI and destroys the scene; m_babyScene stays null until the scene-creation callback sets
 * it.
 */
using System.Collections.Generic;
using Baby;
using ClientData;
using Common;
using Common.Messenger;
using UIAnimation;
using UnityEngine;
using JallaRa;
using UYooAsset;
using UIManager = Modules.UI.UIManager;

namespace Modules.UI
{
    /// <summary>
    /// Also implements ILittleRedPointable so the photo and handbook buttons can show red-dot
    /// markers.
    /// </summary>
    public class UI_BabyHouseWnd : UI_AutoSortDepthWnd, ILittleRedPointable
    {
        [SerializeField]
        private GameObject m_buttonClose;
        [SerializeField]
        private UI_BabyItemCtrl[] m_babyCtrls;
        [SerializeField]
        private GameObject m_btnFullscreen;
        [SerializeField]
        private GameObject m_btnBedName;
        [SerializeField]
        private GameObject m_btnFullscreenGray;
        [SerializeField]
        private GameObject m_btnBook;
        [SerializeField]
        private GameObject m_btnPhoto;
        [SerializeField]
        private GameObject m_btnShop;
        [SerializeField]
        private UIGrid m_gridButtons;
        [SerializeField]
        private Transform m_transBedName;
        [SerializeField]
        private GameObject m_btnSendFriend;
        [SerializeField]
        private UILabel m_friendBabyName;
        /// <summary>
        /// Item id counted before a second breeding and passed to the quick-buy window when the
        /// player holds none.
        /// </summary>
        public static uint SecondChildCertificateId = 126;
        /// <summary>
        /// Scales horizontal drag into camera rotation; a drag of delta.x = 50 rotates the scene
        /// camera by 50 × 0.06 = 3.
        /// </summary>
        public static float DragSceneRate = 0.06f;

        /// <summary>
        /// Null until BabyHouseScene.Create calls back in OnShowWnd, so handlers using it assume
        /// the scene has loaded.
        /// </summary>
        public BabyHouseScene HouseScene => m_babyScene;
        
        /// <summary>
        /// hideID is passed straight to the UI manager as the window to hide when this one opens.
        /// </summary>
        public static void Create(UIFlag hideID=UIFlag.none)
        {
            UIManager.ShowUISync(UIFlag.ui_baby_house,UIFlag.none,null,hideID);
        }
        protected override UIFlag UIFlag { get=>UIFlag.ui_baby_house; }
        
        public override void InitWndOnStart()
        {
            base.InitWndOnStart();
            // The fullscreen button takes both clicks, which are forwarded to the scene for model
            // picking, and drags, which rotate the camera.
            UIEventListener.Get(m_buttonClose).onClick = OnClickClose;
            UIEventListener.Get(m_btnFullscreen).onClick = OnClickFullscreen;
            UIEventListener.Get(m_btnFullscreen).onDrag = OnDragFullscreen;
            UIEventListener.Get(m_btnBook).onClick = OnClickBook;
            UIEventListener.Get(m_btnPhoto).onClick = OnClickPhoto;
            UIEventListener.Get(m_btnShop).onClick = OnClickShop;
            UIEventListener.Get(m_btnBedName).onClick = OnClickBedName;
            // The grey overlay dismisses the visitor prompt that ShowVisitor opens, hiding both
            // the overlay and the send button.
            UIEventListener.Get(m_btnFullscreenGray).onClick = (go) =>
            {
                m_btnFullscreenGray.SetActive(false);
                m_btnSendFriend.SetActive(false);
            };
            // Each subscription here is removed in OnHideWnd with the same delegate, so the two
            // lists must stay in step.
            Common.Messenger.Messenger.AddListener(MessengerEventDef.Baby_OnClickedFriendBabyModel,ShowVisitor);
            Common.Messenger.Messenger<uint>.AddListener(MessengerEventDef.Baby_OnClothesChangedRes,OnClothChangedRes);
            Common.Messenger.Messenger.AddListener(MessengerEventDef.Baby_OnBabyInfoChangedRes,OnBabyInfoChangedRes);
            Common.Messenger.Messenger.AddListener(MessengerEventDef.Baby_OnClickedBabyBed,OnClickBabyBed);
            Common.Messenger.Messenger<uint>.AddListener(MessengerEventDef.Baby_OnClickedBabyModel,OnClickBabyModel);
            Common.Messenger.Messenger<uint>.AddListener(MessengerEventDef.Baby_OnGrowToChild,OnGrowToChild);
            // Subscribes by string key rather than an event constant; OnDivorce reacts only to
            // state 0.
            Common.Messenger.Messenger<uint>.AddListener("MeetChangeStateRes",OnDivorce);
            Common.Messenger.Messenger.AddListener(MessengerEventDef.Baby_ShowFriend,CreateFriend);
            Common.Messenger.Messenger.AddListener(MessengerEventDef.Baby_HideFriend,RemoveFriend);
            Common.Messenger.Messenger<uint>.AddListener(MessengerEventDef.Baby_UpdateWhenDeleteBaby,UpdateWhenDeleteBaby);
            // The world map's state is saved before hiding it so that OnHideWnd reactivates it
            // only if it was visible.
            m_worldMapPreOpening = AppInterface.GUIModule.WorldMapCtrl.View.gameObject.activeSelf;
            AppInterface.GUIModule.WorldMapCtrl.SetActive(false);
            List<UIFlag> showingUIs = UIManager.SingleUIMgr.CurShowUIIDs;
            // A copy is taken so that OnHideWnd restores exactly the windows showing at this
            // moment.
            m_preShowingUI = new List<UIFlag>(showingUIs);
            for (var i = 0; i < showingUIs.Count; i++)
            {
                var uiID = showingUIs[i];
                // This window and the baby game window are skipped; every other shown window is
                // deactivated.
                if (uiID != m_UIID && uiID != UIFlag.ui_baby_game)
                {
                    UIManager.GetUIWnd(uiID).gameObject.SetActive(false);
                }
            }
            // Keeps the currency panel's top-left anchor clear of the device safe area on the
            // left.
            SafeArea.AddComponent(transform.Find("UI_CommonCurrency/Panel_3/Anchor_TL"),ESafeArea.Left);
        }

        /// <summary>
        /// A state code of 0 shows a tip that the player is now single and cannot use baby
        /// features, then closes; other codes are ignored.
        /// </summary>
        private void OnDivorce(uint arg1)
        {
            if (arg1 == 0)
            {
                UIMessageMgr.ShowMessageTips("您变为单身了，无法使用宝宝功能");
                Close();
            }
        }

        /// <summary>
        /// Rebuilds the model at the baby's index in Babies so it keeps its slot, plays the grow
        /// animation once the new model loads, and then refreshes the controls.
        /// </summary>
        private void OnGrowToChild(uint babyID)
        {
            BabyInfo oldBabyInfo = ClientBaby.Singleton.GetBabyByID(babyID);
            int index = ClientBaby.Singleton.Babies.FindIndex((bi) => { return bi.m_nID == babyID;});
            HouseScene.DestroyBaby(oldBabyInfo.m_nID);
            HouseScene.CreateBaby(oldBabyInfo.m_nID, index,(babyModel) =>
            {
                babyModel.PlayOnceAnim(BabyHouseScene.GrowToChildAnim);
            });
            ResetWnd();
        }

        private void OnDragFullscreen(GameObject go, Vector2 delta)
        {
            m_babyScene.RotateCamera(delta.x * DragSceneRate);
        }

        /// <summary>
        /// Runs every frame so the labels track the camera and the models as they move.
        /// </summary>
        private void Update()
        {
            ResetNamesPos();
        }
        /// <summary>
        /// Projects world positions through the scene camera to screen space, then into NGUI local
        /// space, for the bed label, each baby label and the friend label.
        /// </summary>
        private void ResetNamesPos()
        {
            // Does nothing until the scene and its camera exist, which covers the frames before
            // the scene loads.
            if (m_babyScene==null||!m_babyScene.CameraObj)
            {
                return;
            }
            Vector3 nguiBedPos = GameHelper.TransformScreenPosToNGUIPos(m_babyScene.CameraObj.WorldToScreenPoint(m_babyScene.BedPos));
            m_transBedName.localPosition = nguiBedPos;
            var babys = ClientBaby.Singleton.Babies;
            // Label i belongs to Babies[i]; babies whose model is missing or still loading keep
            // their last label position.
            for (int i = 0; i < babys.Count; i++)
            {
                var info = babys[i];
                Baby.Baby baby;
                m_babyScene.BabyModels.TryGetValue(info.m_nID,out baby);
                if (baby!=null&&baby.IsLoadComplete)
                {
                    var worldPos = baby.gameObject.transform.position;
                    // Babies and children have different model heights, so the label offset above
                    // the feet depends on the stage.
                    if (info.EnumStage==BabyInfo.Stage.Baby)
                    {
                        worldPos.y += BabyHouseScene.BabyHeight;
                    }
                    else
                    {
                        worldPos.y += BabyHouseScene.ChildHeight;
                    }
                    Vector3 nguiPos = GameHelper.TransformScreenPosToNGUIPos(m_babyScene.CameraObj.WorldToScreenPoint(worldPos));
                    m_babyCtrls[i].transform.localPosition = nguiPos;
                }
            }
            // The friend model always uses the child height, and its label is lifted 12 more NGUI
            // units.
            if (m_babyScene.friendBabyModel!=null&&m_babyScene.friendBabyModel.IsLoadComplete)
            {
                var worldPos = m_babyScene.friendBabyModel.gameObject.transform.position;
                worldPos.y += BabyHouseScene.ChildHeight;
                Vector3 nguiPos = GameHelper.TransformScreenPosToNGUIPos(m_babyScene.CameraObj.WorldToScreenPoint(worldPos));
                m_friendBabyName.cachedTransform.localPosition = nguiPos+Vector3.up*12;
            }
        }
        /// <summary>
        /// Opens the quick-action window for the clicked baby; when that window calls back, all
        /// item controls are reset so they show fresh data.
        /// </summary>
        private void OnClickBabyModel(uint babyID)
        {
            UI_BabyQuickActionWnd.Create(babyID, () =>
            {
                for (var i = 0; i < m_babyCtrls.Length; i++)
                {
                    var babyCtrl = m_babyCtrls[i];
                    babyCtrl.Reset();
                }
            });
        }

        /// <summary>
        /// A change in baby info can alter clothes, stage or the list, so both the models and the
        /// controls are refreshed.
        /// </summary>
        private void OnBabyInfoChangedRes()
        {
            HouseScene.UpdateClothes();
            ResetWnd();
        }

        /// <summary>
        /// Only a result code of 0 reapplies clothes; failures leave the models unchanged.
        /// </summary>
        private void OnClothChangedRes(uint msgcode)
        {
            if (msgcode == 0)
            {
                HouseScene.UpdateClothes();
            }
        }

        private void OnClickShop(GameObject go)
        {
            UI_BabyMallWnd.Create(MallFilter_Main.Recommend);
        }
        
        private void OnClickPhoto(GameObject go)
        {
            UI_BabyAlbumWnd.Create();
        }
        
        private void OnClickBook(GameObject go)
        {
            UI_BabyHandbookWnd.Create();
        }

        private void OnClickFullscreen(GameObject go)
        {
            m_babyScene.TryClick();
        }

        private void OnClickBedName(GameObject go)
        {
            Common.Messenger.Messenger.Broadcast(MessengerEventDef.Baby_OnClickedBabyBed);
        }

        /// <summary>
        /// After closing, assets from the bytes, json and texture packages are unloaded, and then
        /// Unity drops resources that are no longer referenced.
        /// </summary>
        private void OnClickClose(GameObject go)
        {
            Close();
            YooAssetLoadAot.Single.UnloadAllAssets(PackageType.Bytes | PackageType.Json | PackageType.Texture);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Asks ClientBaby to breed; code 0 opens the embryo window for the new baby, and any other
        /// code is shown as a localized message keyed by the code's text.
        /// </summary>
        private void StartBreed()
        {
            ClientBaby.Singleton.BreadBaby((code, info) =>
            {
                if (code == 0)
                {
                    UI_BabyEmbryoWnd.Create(info.m_nID);
                }
                else
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(code.ToString()),null);
                }
            });
        }

        /// <summary>
        /// Branches on the baby count: 0 asks to start breeding; 1 opens a stage-0 baby in the
        /// embryo window or offers a second child; 2 opens the first stage-0 baby, or else says the
        /// limit is two. Any other count does nothing.
        /// </summary>
        private void OnClickBabyBed()
        {
            var babys = ClientBaby.Singleton.Babies;
            int count = babys.Count;
            switch (count)
            {
                case 0:
                {
                    UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("您与您的爱人，还未拥有爱情的结晶。是否开始孕肓宝宝？"), StartBreed);
                    break;
                }
                case 1:
                {
                    var info = babys[0];
                    // Stage 0 is handled by the embryo window; ResetWnd also hides the item
                    // control for this stage.
                    if (info.m_nStage == 0)
                    {
                        UI_BabyEmbryoWnd.Create(info.m_nID);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("您与您的爱人，已经拥有1个宝宝了。消耗【二胎证】可再孕育1个宝宝，是否现在孕肓？"), () =>
                        {
                            // The certificate count is checked only after the player confirms;
                            // with none, a buy prompt opens the quick-buy window for one
                            // certificate with StartBreed as its callback.
                            var itemCount = ClientItem.Singleton.GetItemAllCount(SecondChildCertificateId);
                            if (itemCount<1)
                            {
                                UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("您没有二胎证，无法孕育宝宝，是否购买？"),
                                    () =>
                                    {
                                        UI_QuickBuyWnd.CreateWnd(SecondChildCertificateId, 1, StartBreed,true);
                                    });
                            }
                            else
                            {
                                StartBreed();
                            }
                        });
                    }
                    break;
                }
                case 2:
                {
                    BabyInfo embryo = null;
                    // Takes the first stage-0 entry in list order; for two babies with stages [1,
                    // 0], the second is opened.
                    for (var i = 0; i < babys.Count; i++)
                    {
                        var info = babys[i];
                        if (info.m_nStage == 0)
                        {
                            embryo = info;
                            break;
                        }
                    }
                    if (embryo!=null)
                    {
                        UI_BabyEmbryoWnd.Create(embryo.m_nID);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("最多只能拥有2个宝宝"),null);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// The friend label starts hidden and appears only after CreateFriend loads a friend model.
        /// </summary>
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_friendBabyName.cachedGameObject.SetActive(false);
            // The photo and handbook buttons are hidden while the baby travel feature switch is
            // off.
            if (!ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSWitch_BabyTravel))
            {
                m_btnPhoto.SetActive(false);
                m_btnBook.SetActive(false);
            }
            // Both branches fetch babies and refresh the same way; the second first waits for the
            // scene to load and stores it.
            if (m_babyScene != null)
            {
                ClientBaby.Singleton.GetBabies(() =>
                {
                    if (ClientBaby.Singleton.isHaveFriend)
                    {
                        CreateFriend();
                    }
                    ResetWnd();
                });
            }
            else
            {
                BabyHouseScene.Create((s) =>
                {
                    m_babyScene = s;
                    ClientBaby.Singleton.GetBabies(() =>
                    {
                        if (ClientBaby.Singleton.isHaveFriend)
                        {
                            CreateFriend();
                        }
                        ResetWnd();
                    });
                    
                });
            }
        }
        
        /// <summary>
        /// Matches controls and models to Babies by index. Babies with stages [0, Child] give a
        /// hidden control 0, a shown control 1, a model in slot 1 and a visible button grid.
        /// </summary>
        public void ResetWnd()
        {
            var babys = ClientBaby.Singleton.Babies;
            for (var i = 0; i < babys.Count; i++)
            {
                var info = babys[i];
                UI_BabyItemCtrl ctrl = m_babyCtrls[i];
                // Stage-0 babies get neither a visible control nor a model call here.
                bool show = info.m_nStage != 0;
                ctrl.Show = show;
                if (show)
                {
                    ctrl.Init(info.m_nID);
                    ctrl.Reset();
                    m_babyScene.CreateOrUpdateBaby(info.m_nID, i);
                }
            }

            // Controls beyond the baby count are hidden so that a deleted baby's control does not
            // linger.
            for (int i = babys.Count; i < m_babyCtrls.Length; i++)
            {
                m_babyCtrls[i].Show = false;
            }
            // The button grid appears only when at least one baby has reached the Child stage.
            bool haveChild = false;
            for (var i = 0; i < babys.Count; i++)
            {
                var info = babys[i];
                if (info.EnumStage == BabyInfo.Stage.Child)
                {
                    haveChild = true;
                    break;
                }
            }
            m_gridButtons.gameObject.SetActive(haveChild);
        }

        /// <summary>
        /// Creates the friend model only once; when it loads, the label is coloured with NGUI
        /// colour tags, blue for a boy and pink otherwise.
        /// </summary>
        private void CreateFriend()
        {
            if (m_babyScene.friendBabyModel==null)
            {
                m_babyScene.CreateFriendBaby(() =>
                {
                    string color = m_babyScene.friendBabyModel.BabySex==ClientData.Sex_Type.Boy ? "[3ba5ff]{0}[-]" : "[ff458b]{0}[-]";
                    m_friendBabyName.text = string.Format(color, Localization.Get("好友宝宝"));
                    m_friendBabyName.cachedGameObject.SetActive(true);
                });
            }
        }

        /// <summary>
        /// The label is hidden even when no friend model exists.
        /// </summary>
        private void RemoveFriend()
        {
            m_friendBabyName.cachedGameObject.SetActive(false);
            if (m_babyScene.friendBabyModel!=null)
            {
                m_babyScene.DestroyFriendModel();
            }
        }

        /// <summary>
        /// Removes the deleted baby's model, and then ResetWnd hides the now-unused controls.
        /// </summary>
        private void UpdateWhenDeleteBaby(uint babyId)
        {
            HouseScene.DestroyBaby(babyId);
            ResetWnd();
        }

        /// <summary>
        /// Shows the send button with the grey overlay and reassigns the click handler each time
        /// the friend model is clicked.
        /// </summary>
        private void ShowVisitor()
        {
            m_btnSendFriend.SetActive(true);
            m_btnFullscreenGray.SetActive(true);
            UIEventListener.Get(m_btnSendFriend).onClick = (go) =>
            {
                m_btnSendFriend.SetActive(false);
                m_btnFullscreenGray.SetActive(false);
                // Compares the seconds since the stored "BabyPresent" timestamp with the visit
                // duration in hours × 3600; a duration of 24 blocks a new gift for 86400 seconds
                // and shows a once-only tip.
                if (ClientPlayer.Singleton.SavedServerTime-PlayerPrefs.GetInt("BabyPresent")< Config_t_baby_constant.Singleton.Array[0].f_Duration_Visit * 60 * 60)
                {
                    UIMessageMgr.ShowMessageTips(Localization.Get("每个好友宝宝，只能赠送1次特产"));
                }
                else
                {
                    // Subscribes just before opening the item picker; OnSelectedItem removes the
                    // subscription itself.
                    Common.Messenger.Messenger<ClientItemData>.AddListener(MessengerEventDef.Baby_AddTravelTool,OnSelectedItem);
                    UI_Baby_ShowItemWnd.Create(ItemExpendable_2ndType.BabyNative ,ClientItem.Singleton.GetFilteredBagOfBabyHandbook());
                }
            };
        }

        /// <summary>
        /// Unsubscribes first so each picker opening delivers at most one selection; a null
        /// selection does nothing.
        /// </summary>
        private void OnSelectedItem(ClientItemData data)
        {
            Common.Messenger.Messenger<ClientItemData>.RemoveListener(MessengerEventDef.Baby_AddTravelTool,OnSelectedItem);
            if (data!=null)
            {
                ClientBaby.Singleton.PresentNative(data.ItemID,(res) =>
                {
                    UIMessageMgr.ShowMsgWait(false,"");
                    if (res.code==0)
                    {
                        UIManager.ShowUISync(UIFlag.ui_item_reward,res.rewardList);
                        // The timestamp is saved only on success, so a failed gift does not start
                        // the cooldown.
                        PlayerPrefs.SetInt("BabyPresent",ClientPlayer.Singleton.SavedServerTime);
                    }
                    else
                    {
                        UIMessageMgr.ShowMessageTips(res.code.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Undoes InitWndOnStart: removes listeners, then restores the world map and the windows it
        /// hid, and destroys the scene.
        /// </summary>
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            Common.Messenger.Messenger.RemoveListener(MessengerEventDef.Baby_OnClickedFriendBabyModel,ShowVisitor);
            Common.Messenger.Messenger<uint>.RemoveListener(MessengerEventDef.Baby_OnClothesChangedRes,OnClothChangedRes);
            Common.Messenger.Messenger.RemoveListener(MessengerEventDef.Baby_OnBabyInfoChangedRes,OnBabyInfoChangedRes);
            Common.Messenger.Messenger.RemoveListener(MessengerEventDef.Baby_OnClickedBabyBed,OnClickBabyBed);
            Common.Messenger.Messenger<uint>.RemoveListener(MessengerEventDef.Baby_OnClickedBabyModel,OnClickBabyModel);
            Common.Messenger.Messenger<uint>.RemoveListener(MessengerEventDef.Baby_OnGrowToChild,OnGrowToChild);
            Common.Messenger.Messenger<uint>.RemoveListener("MeetChangeStateRes",OnDivorce);
            Common.Messenger.Messenger.RemoveListener(MessengerEventDef.Baby_ShowFriend,CreateFriend);
            Common.Messenger.Messenger.RemoveListener(MessengerEventDef.Baby_HideFriend,RemoveFriend);
            Common.Messenger.Messenger<uint>.RemoveListener(MessengerEventDef.Baby_UpdateWhenDeleteBaby,UpdateWhenDeleteBaby);
            if (m_worldMapPreOpening)
            {
                AppInterface.GUIModule.WorldMapCtrl.SetActive(true);
            }
            // Uses the same exclusions as InitWndOnStart, so only the windows it hid are
            // reactivated.
            for (var i = 0; i < m_preShowingUI.Count; i++)
            {
                var uiID = m_preShowingUI[i];
                if (uiID != m_UIID && uiID != UIFlag.ui_baby_game)
                {
                    UIManager.GetUIWnd(uiID).gameObject.SetActive(true);
                }
            }
            if (m_babyScene != null)
            {
                m_babyScene.Destroy();
            }
        }
        
        /// <summary>
        /// The snapshot of shown window ids taken in InitWndOnStart and read in OnHideWnd.
        /// </summary>
        private List<UIFlag> m_preShowingUI;
        /// <summary>
        /// Whether the world map was active before this window hid it.
        /// </summary>
        private bool m_worldMapPreOpening;
        /// <summary>
        /// The 3D house scene, shared by the event handlers and Update.
        /// </summary>
        private BabyHouseScene m_babyScene;
        
        /// <summary>
        /// Two red points at offset (36, 30) on the photo and handbook buttons, each shown while
        /// ClientBaby reports new content for it.
        /// </summary>
        IEnumerable<LittleRedPoint> ILittleRedPointable.GetLittleRedPoint()
        {
            yield return new LittleRedPoint(eFuncOpenKey.None,m_btnPhoto.GetComponent<UIWidget>(),new Vector3(36,30), () => ClientBaby.Singleton.isHasNewPhoto);
            yield return new LittleRedPoint(eFuncOpenKey.None,m_btnBook.GetComponent<UIWidget>(),new Vector3(36,30), () => ClientBaby.Singleton.isHasNewHandbook);
        }
    }
}
