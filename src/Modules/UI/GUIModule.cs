/*
 * Runs client startup and owns the shared pieces the UI needs to show 3D models. Start registers
 * the disconnect handler and then a coroutine. The coroutine waits for the client handle, checks
 * the package version, initialises the YooAsset manager while drawing its progress, and may show
 * the bundle download window. Its OnFinished callback loads configs, shared assets, notices and
 * Lua, then opens the login UI. The class also lazily creates feature controllers and a
 * UIPlayerManager with a UI-layer light. Update and LateUpdate forward each frame to the data
 * manager, Lua, red points and any live idol-stage or fashion-battle controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using UnityEngine.Networking;
using ClientData;
using NewPlayer;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using Baby;

namespace Modules.UI
{
    /// <summary>
    /// 界面订阅消息的模块
    /// </summary>
    public class GUIModule : Common.IModule, Common.IGUIModule, UI_DownloadBundleWnd.IHandler
    {
        /// <summary>
        /// The feature controllers stay null until their property is first read; each Destroy
        /// method disposes one and nulls it, so the next read builds a new instance.
        /// </summary>
        LoveTreeController m_loveTreeCtr;
        WishingWellController m_WishingWellCtr;
        WorldMapController m_WorldMapCtrl;
        RankController m_RankCtrl;
        FashionBattleController m_FashionBattleCtrl;
        /// <summary>
        /// Lets UIManager.LoadMsgUI run at most once, even if OnFinished is reached again.
        /// </summary>
        bool m_isLoadMsgUI = false;

        /// <summary>
        /// Start reads this while it is still false, so the init listener is added.
        /// CheckHotPatching sets it before calling Init, so a second check skips Init and goes
        /// straight to DoCheckDownload.
        /// </summary>
        bool m_isInitYooAssetMgr = false;


        /// <summary>
        /// Created on first use by GetUIModelLight and then reused; later calls only reset its
        /// intensity and colour.
        /// </summary>
        GameObject uiModelLight;
        /// <summary>
        /// Created on demand by CreatePlayerManagerGameObject; every show/create method below
        /// checks it first.
        /// </summary>
        UIPlayerManager mPlayerManager;

        BillboardUIManager m_BillboardUI;

        /// <summary>
        /// Holds one idol stage controller at a time; Update ticks it while it is set.
        /// </summary>
        IdolStageController m_IdolStageCtrl;
        public void Start()
        {
            // Paired with RemoveDisConnetListener, which removes this same handler.
            Messenger.AddListener("OnDisconnect", OnDisconnect);

            if (!m_isInitYooAssetMgr)
            {
                // Added before Init is ever called, so the completion callback cannot be missed.
                UYooAsset.YooAssetMgr.Singleton.AddInitListener(YooAssetInitFinish);
            }

            // Runs on the UICoroutine host, not on this class, which is not a MonoBehaviour.
            UICoroutine.uiCoroutine.StartCoroutine(GetUpdateInfo());
        }
        void YooAssetInitFinish(bool success)
        {
            // The listener is removed only on success; after a failure it stays subscribed, so a
            // later successful init still reaches DoCheckDownload.
            if (success) 
            {
                UYooAsset.YooAssetMgr.Singleton.RemoveInitListener(YooAssetInitFinish);

                DoCheckDownload();
            }
            else
            {
                UI_SystemMessageBoxWnd.Show("", LocalizeScript.CheckFail());
            }
        }

        IEnumerator GetUpdateInfo()
        {
            while (AppInterface.ClientHandle == null) yield return null;

            // With no package info the version check is skipped and startup continues with the
            // hot-patch check.
            if(PackageConfig.Singleton.GetPackageInfo() != null)
            {
                // When versions differ, both message box callbacks go to UpdateVersion, so the
                // player cannot continue with the old package.
                if (PackageConfig.Singleton.IsSameVersion)
                    CheckHotPatching();
                else
                    UI_SystemMessageBoxWnd.Show("", LocalizeScript.VersionLow(), UpdateVersion, UpdateVersion);
            }
            else
            {
                CheckHotPatching();
            }                
        }
        void CheckHotPatching()
        {
            if (!m_isInitYooAssetMgr)
            {
                // Set before Init so a repeated call cannot start a second initialisation.
                m_isInitYooAssetMgr = true;
                // The progress coroutine is started before Init so it polls from the very first
                // frame of initialisation.
                UICoroutine.uiCoroutine.StartCoroutine(UpdateYooAssetProgress());
                UYooAsset.YooAssetMgr.Singleton.Init();
            }
            else
            {
                DoCheckDownload();
            }
            
        }
        void DoCheckDownload()
        {
            // With hot patching off, the download window is skipped and OnFinished is called
            // straight away. The cast is needed because OnFinished is implemented explicitly.
            if (GameConfig.HotPatching)
            {
                UI_DownloadBundleWnd.Show(this, false);
            }
            else
            {
                (this as UI_DownloadBundleWnd.IHandler).OnFinished();
            }
        }
        IEnumerator UpdateYooAssetProgress()
        {
            // Read once, so the scaling and show/hide choice stay fixed for the whole run even if
            // the flag changes.
            var isLoadDll = LoadDllUI.IsLoadDll;
            var content = LocalizeScript.CheckingRes();
            var t = UYooAsset.YooAssetMgr.Singleton.InitProgress();
            // Shows the progress root only if the DLL loading UI is not already using it; the root
            // is hidden at the end in both cases.
            if (!isLoadDll) LoadDllUI.ShowProgressRoot(true);
            while (t < 1)
            {
                t = UYooAsset.YooAssetMgr.Singleton.InitProgress();
                // When the DLL loader owns the bar, its first 10% is reserved. Raw 0.5 shows as
                // 0.1 + 0.45 = 0.55, and raw 1 maps to exactly 1, so the loop still ends when init
                // completes.
                if (isLoadDll) t = (0.1f + t * 0.9f);
                LoadDllUI.Reset("", content, t);
                yield return null;
            }
            // Draws the final value once more and waits 0.1 s so the full bar is visible before it
            // is hidden.
            LoadDllUI.Reset("", content, t);
            yield return new WaitForSeconds(0.1f);
            LoadDllUI.ShowProgressRoot(false);
        }

        /// <summary>
        /// Opens the package's Android URL and then quits, forcing a reinstall for a version
        /// mismatch.
        /// </summary>
        void UpdateVersion()
        {
            DraritoSDKManager.Singleton.OpenURL(PackageConfig.Singleton.AndroidUrl);
            Application.Quit();
        }

        /// <summary>
        /// Preloads shared atlases, fonts, textures, particles, language resources and common
        /// prefabs; OnFinished calls it once per call.
        /// </summary>
        static void LoadAssets() {
            CommonAtlasLoader.Initialize();
            CommonFontLoader.Initialize();

            CommonTextureLoader.Initialize();
            FilterSensitiveWords.Initialize();
            ParticleLoader.Initialize();

            LanguageSetting.InitializeResources();
            BtnCacheInfo.InitLockPrefab();

            LittleRedPointWidget.LoadPrefab();

            UI_VIPIcon.LoadPrefab();
            GoodsItemCtrl.LoadPrefab();
            BtnShare.LoadPrefab();
        }


        void UI_DownloadBundleWnd.IHandler.OnCancel()
        {
            // Cancelling the bundle download quits, since the game cannot go on without the
            // bundles.
            Application.Quit();
        }
        void UI_DownloadBundleWnd.IHandler.OnFinished()
        {
            if(!m_isLoadMsgUI)
            {
                m_isLoadMsgUI = true;
                UIManager.LoadMsgUI();
            }            
            UYooAsset.YooAssetMgr.Singleton.DisposePreDownload();
            // The login UI is shown only inside this callback, after configs are loaded and client
            // data is initialised.
            ConfigManager.LoadAllConfig(() => {
                ClientData.ClientDataManager.Singleton.Init();
                UIManager.ShowUISync(UIFlag.ui_login, null);
            });

            // Called as soon as LoadAllConfig returns, not inside its callback.
            LoadAssets();

            // Asks the photo server's "/ip" endpoint for an address and passes the response text
            // to UpdataInsideIP; request errors are ignored.
            WebServer.instance.GetDataByUrl(PackageConfig.Singleton.GetPackageInfo().photoServer + "/ip", (UnityWebRequest _data) =>
            {
                if (string.IsNullOrEmpty(_data.error))
                {
                    CSingleton<ClientData.ClientServer>.Singleton.UpdataInsideIP(_data.downloadHandler.text);
                }
            });

            CSingleton<ClientData.ClientNotice>.Singleton.DownloadNotice((bool _isOK) =>
            {
                if (_isOK)
                {
                    // With the SDK enabled, the notice window waits for the
                    // RefreshLoginButtonState broadcast; otherwise it opens once the notice
                    // download succeeds.
                    if(GameConfig.OpenDraritoSDK)
                    {
                        Messenger<bool>.AddListener("RefreshLoginButtonState", (bool _data) =>
                        {
                            UI_NoticeWnd_New.Create();
                        });
                    }
                    else
                    {
                        UI_NoticeWnd_New.Create();
                    }

                    
                }
            });

            //加载Lua
            if (GameDefine.IsOpenLua)
            {
                // InitXLuaProgresser sits in finally, so it runs whether loading the Main table
                // succeeds or fails. A failure is also shown in an OK message box.
                XLuaManager.Singleton.Initialize(() =>
                {
                    try
                    {
                        XLuaManager.Singleton.LoadLuaTable("Main");
                    }
                    catch(Exception loadEx)
                    {
                        UIMessageMgr.ShowMessageBoxNew(MsgBoxType.OK, "Load Main Error", loadEx.ToString(), null, null);

                    }
                    finally
                    {
                        JallaRa.CClientCore.Singleton.InitXLuaProgresser();
                    }
                    

                });
            }
            // Reset on every OnFinished call, right after the async work above has been started.
            Localization.localizationHasBeenSet = false;
        }
        public void Update()
        {
            // Ticks client data every frame; Lua is ticked only when enabled, and the two
            // controllers only while they exist.
            ClientData.ClientDataManager.Singleton.Update();

            if (GameDefine.IsOpenLua)
            {
                XLuaManager.Singleton.Update();
            }

            LittleRedPointManager.Singleton.Update();

            if (m_IdolStageCtrl != null)
                m_IdolStageCtrl.Update();

            if (m_FashionBattleCtrl != null)
                m_FashionBattleCtrl.Update();
        }

        public void LateUpdate()
        {
            // Only the fashion battle controller needs a late-frame tick.
            if (m_FashionBattleCtrl!=null)
                m_FashionBattleCtrl.LateUpdate();
        }

        public void OnGUI()
        {

        }

        /// <summary>
        /// 移除断线监听，处理断线弹出提示
        /// </summary>
        public void RemoveDisConnetListener()
        {
            Messenger.RemoveListener("OnDisconnect", OnDisconnect);
        }

        /// <summary>
        /// Ignores the event while ReStartGame reports it is already connecting; otherwise it flags
        /// the disconnection and returns to login.
        /// </summary>
        static void OnDisconnect()
        {
            if (ReStartGame.Singleton.IsConnecting)
            {
                return;
            }
            ReStartGame.Singleton.IsDisconnection = true;
            BackToLogin("network bad");
        }

        public static void BackToLogin(string error = null)
        {
            // Restarts the game logic, then broadcasts CleanMarqueeUI so the marquee UI is
            // cleared.
            ReStartGame.Singleton.ReLogicGame();

            //清理跑马灯
            Messenger.Broadcast("CleanMarqueeUI");
        }

        public GameObject GetUIModelLight(float intensity = 0.75f)
        {
            // The first call builds a directional light under the first UICamera, angled (45, -25,
            // 0), with no shadows.
            if (uiModelLight == null)
            {
                uiModelLight = new GameObject("UILight");
                uiModelLight.transform.parent = UICamera.first.transform;
                uiModelLight.transform.localEulerAngles = new Vector3(45, -25, 0);
                Light light = uiModelLight.AddComponent<Light>();
                light.color = Color.white;
                light.intensity = intensity;
                light.type = LightType.Directional;
                light.shadows = LightShadows.None;
                // The culling mask sets only the UIModel layer's bit, so this light touches
                // nothing outside UI models.
                light.cullingMask = 1 << (int)CameraLayer.UIModel;
            }
            else
            {
                // Later calls keep the original rotation and reapply intensity (default 0.75) and
                // white colour.
                Light light = uiModelLight.GetComponent<Light>();
                light.intensity = intensity;
                light.color = Color.white;
            }
            return uiModelLight;
        }

        #region 显示情侣、宝宝模型
        //显示情侣模型
        public IEnumerator ShowCoupleModels(uint modelID, List<ClientItemData> equips, uint coupleModelID, List<ClientItemData> coupleEquips, Action<UIPlayer, UIPlayer> onLoaded)
        {
            // Loads the owner first and polls each frame until the load callback stores it. The
            // partner is then created under the owner's PlayerModelTrans, which is why the owner
            // must exist first. onLoaded runs only after both are set.
            if (mPlayerManager == null)
                CreatePlayerManagerGameObject();

            UIPlayer ownerCha = null;
            UIPlayer coupleCha = null;

            mPlayerManager.CreateUIPlayer(modelID, equips, (UIPlayer result) =>
            {
                ownerCha = result;
                ownerCha.model.Land();
                ownerCha.RideDownVehicle();
            }, isPlayCostumsAnim: false, isShowAction: true);

            while (ownerCha == null)
            {
                yield return null;
            }

            mPlayerManager.CreateUIPlayer(ownerCha.PlayerModelTrans, coupleModelID, coupleEquips, (UIPlayer result) =>
            {
                coupleCha = result;
                coupleCha.model.Land();
                coupleCha.RideDownVehicle();
            }, isPlayCostumsAnim: false);

            while (coupleCha == null)
            {
                yield return null;
            }

            if (onLoaded != null)
                onLoaded(ownerCha, coupleCha);
        }

        public IEnumerator ShowCoupleAndBabyModels(uint modelID, List<ClientItemData> equips, uint coupleModelID, List<ClientItemData> coupleEquips,
            uint baby1ModelID, List<uint> baby1Equips, uint baby2ModelID, List<uint> baby2Equips, Action<UIPlayer, UIPlayer, Baby.Baby, Baby.Baby> onLoaded)
        {
            // Works like ShowCoupleModels, but a coupleModelID of 0 skips the partner, and either
            // baby is skipped when its ID equals AnimationCouple.nullBabyModelId.
            if (mPlayerManager == null)
                CreatePlayerManagerGameObject();

            UIPlayer ownerCha = null;
            UIPlayer coupleCha = null;

            mPlayerManager.CreateUIPlayer(modelID, equips, (UIPlayer result) =>
            {
                ownerCha = result;
                ownerCha.model.Land();
                ownerCha.RideDownVehicle();
            }, isPlayCostumsAnim: false, isShowAction: true);

            while (ownerCha == null)
            {
                yield return null;
            }

            // 0 means no partner; onLoaded then receives null for coupleCha.
            if (coupleModelID != 0)
            {
                mPlayerManager.CreateUIPlayer(ownerCha.PlayerModelTrans, coupleModelID, coupleEquips, (UIPlayer result) =>
                {
                    coupleCha = result;
                    coupleCha.model.Land();
                    coupleCha.RideDownVehicle();
                }, isPlayCostumsAnim: false);

                while (coupleCha == null)
                {
                    yield return null;
                }
            }

            Baby.Baby baby1 = null;
            if (baby1ModelID != AnimationCouple.nullBabyModelId)
            {
                // Babies use plain uint equipment IDs, unlike the players' ClientItemData lists.
                baby1 = new Baby.Baby(baby1ModelID, 0);
                baby1.BeginLoad(baby1Equips, (uint ownerID) =>
                {
                    baby1.gameObject.name = "Baby_" + baby1ModelID;
                    baby1.gameObject.transform.parent = mPlayerManager.parentTrans;
                    // Both babies hang under mPlayerManager.parentTrans: baby 1 at +0.6 on x, baby
                    // 2 at -0.6, with unit scale and no rotation.
                    baby1.gameObject.transform.localPosition = Vector3.right * 0.6f;
                    baby1.gameObject.transform.localScale = Vector3.one;
                    baby1.gameObject.transform.localEulerAngles = Vector3.zero;

                    // Moves the whole baby hierarchy onto the UIModel layer so the UI camera and
                    // the UI light reach it.
                    NGUITools.SetLayer(baby1.gameObject, (int)CameraLayer.UIModel);
                });
            }

            while (baby1ModelID != AnimationCouple.nullBabyModelId && baby1 == null)
            {
                yield return null;
            }

            Baby.Baby baby2 = null;
            if (baby2ModelID != AnimationCouple.nullBabyModelId)
            {
                baby2 = new Baby.Baby(baby2ModelID, 0);
                baby2.BeginLoad(baby2Equips, (uint ownerID) =>
                {
                    baby2.gameObject.name = "Baby_" + baby2ModelID;
                    baby2.gameObject.transform.parent = mPlayerManager.parentTrans;
                    baby2.gameObject.transform.localPosition = Vector3.left * 0.6f;
                    baby2.gameObject.transform.localScale = Vector3.one;
                    baby2.gameObject.transform.localEulerAngles = Vector3.zero;

                    NGUITools.SetLayer(baby2.gameObject, (int)CameraLayer.UIModel);
                });
            }

            while (baby2ModelID != AnimationCouple.nullBabyModelId && baby2 == null)
            {
                yield return null;
            }

            // Skipped models arrive as null, so handlers must check each argument.
            if (onLoaded != null)
                onLoaded(ownerCha, coupleCha, baby1, baby2);
        }
        #endregion

        #region 模型管理
        /// <summary>
        /// Stays null until a show/create call or CreatePlayerManagerGameObject builds the manager.
        /// </summary>
        public NewPlayer.UIPlayerManager PlayerManager { get { return this.mPlayerManager; } }

        /// <summary>
        /// 创建一个模型管理控制器GameObject
        /// </summary>
        void CreatePlayerManagerGameObject()
        {
            // Destroys any existing manager first, so only one instance exists.
            if (mPlayerManager != null)
                DestoryPlayerManagerGameObject();

            // Instantiates the UIPlayerManager prefab from the local bundle, takes its component,
            // then unloads the bundle with false.
            GameObject modelManager = GameObject.Instantiate(CSingleton<LoadLocalBundle>.Singleton.LoadBundle<GameObject>("uiplayermanager.u", "UIPlayerManager"));
            mPlayerManager = modelManager.GetComponent<UIPlayerManager>();
            CSingleton<LoadLocalBundle>.Singleton.UnLoad("uiplayermanager.u", false);

            // Makes sure the UI model light exists whenever a manager is built.
            GetUIModelLight();
        }

        /// <summary>
        /// 删除模型管理控制器GameObject
        /// </summary>
        public void DestoryPlayerManagerGameObject()
        {
            // The field is not cleared, but Unity's overloaded equality makes a destroyed
            // component compare equal to null, so later null checks rebuild the manager.
            if (mPlayerManager != null)
                GameObject.DestroyImmediate(mPlayerManager.gameObject);
        }
        #endregion

        #region 角色

        /// <summary>
        /// 显示UI角色
        /// <param name="isUseSpiritSkill">true表示英灵技能，false表示玩家技能</param>
        /// </summary>	
        public void ShowUIPlayer(uint modelID, List<ClientItemData> costumes, Action<UIPlayer> callback, ClientSpiritData leadingSpirit = null,
            bool isUseSpiritSkill = false, bool isPlayEnterAnim = true, bool isShowAction = true)
        {
            // Same lazy-create-then-forward pattern as the other show/create methods.
            if (this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUIPlayer(modelID, costumes, callback, leadingSpirit, isUseSpiritSkill, isPlayEnterAnim, isShowAction);
        }

        /// <summary>
        /// 显示UI英灵
        /// </summary>	
        public void CreateUISpirit(uint spiritID, Action<UISpirit> callback)
        {
            if (this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUISpirit(spiritID, callback);
        }

        /// <summary>
        /// 显示UI英灵
        /// </summary>	
        public void CreateUISpirit(uint spiritID, string assestName, int cameraFieldOfView, Action<UISpirit> callback)
        {
            if (this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUISpirit(spiritID, assestName, cameraFieldOfView, callback);
        }

        /// <summary>
        /// 销毁UI英灵
        /// <param name="number">角色操作编号，整形，大于0</param>
        /// </summary>	
        public void DestroyUISpirit(uint number)
        {
            // Does nothing if no manager exists; number is the value the callers pass to identify
            // the spirit.
            if (this.mPlayerManager != null)
                this.mPlayerManager.DestroyUISpirit(number);
        }

        public void CreateUISacrificeBoss(uint bossId, Action<UISacrificeBoss> callback)
        {
            if (this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUISacrificeBoss(bossId, callback);
        }

        public void DestroyUISacrificeBoss(uint number)
        {
            if (this.mPlayerManager != null)
                this.mPlayerManager.DestroyUISacrificeBoss(number);
        }
        #endregion

        /// <summary>
        /// 许愿池操作类
        /// </summary>
        public WishingWellController WishingWellCtrl
        {
            // Created on first read; DestroyWishingWell disposes it and clears the field.
            get { if (m_WishingWellCtr == null) m_WishingWellCtr = new WishingWellController(); return m_WishingWellCtr; }
        }
        /// <summary>
        /// 许愿池操作类销毁
        /// </summary>
        public void DestroyWishingWell()
        {
            if (m_WishingWellCtr != null)
            {
                // Cleared after Dispose so the next WishingWellCtrl read builds a fresh
                // controller.
                m_WishingWellCtr.Dispose();
                m_WishingWellCtr = null;
            }
        }
        /// <summary>
        /// 爱心树操作类
        /// </summary>
        public LoveTreeController loveTreeCtrl
        {
            get { if (m_loveTreeCtr == null) m_loveTreeCtr = new LoveTreeController(); return m_loveTreeCtr; }
        }
        /// <summary>
        /// 爱心树操作类销毁
        /// </summary>
        public void DestroyLoveTree()
        {
            if (m_loveTreeCtr != null)
            {
                m_loveTreeCtr.Dispose();
                m_loveTreeCtr = null;
            }
        }

        public WorldMapController WorldMapCtrl
        {
            get { if (m_WorldMapCtrl == null) m_WorldMapCtrl = new WorldMapController(); return m_WorldMapCtrl; }
        }
        /// <summary>
        /// 世界地图类销毁
        /// </summary>
        public void DestroyWorldMap()
        {
            if (m_WorldMapCtrl != null)
            {
                // The world map controller is torn down with Destroy rather than Dispose.
                m_WorldMapCtrl.Destroy();
                m_WorldMapCtrl = null;
            }
        }

        public BillboardUIManager BillboardUI
        {
            get
            {
                if(m_BillboardUI == null)
                {
                    m_BillboardUI = new BillboardUIManager();
                }

                return m_BillboardUI;
            }
        }
        public void DestroyBillboardUI()
        {
            if(m_BillboardUI != null)
            {
                m_BillboardUI.Destroy();
                m_BillboardUI = null;

                // Reading the property right away rebuilds an empty manager, so BillboardUI is
                // non-null again after a destroy that found one.
                var tmp = BillboardUI;
            }
        }

        public RankController RankCtrl
        {
            get { if (m_RankCtrl == null) m_RankCtrl = new RankController(); return m_RankCtrl; }
        }
        /// <summary>
        /// 排行榜销毁
        /// </summary>
        public void DestroyRankCtrl()
        {
            if(m_RankCtrl != null)
            {
                m_RankCtrl.Dispose();
                m_RankCtrl = null;
            }
        }

        public FashionBattleController FashionBattleCtrl
        {
            get { if (m_FashionBattleCtrl == null) m_FashionBattleCtrl = new FashionBattleController(); return m_FashionBattleCtrl; }
        }
        /// <summary>
        /// 换装销毁
        /// </summary>
        public void DestroyFashionBattleCtrl()
        {
            if (m_FashionBattleCtrl != null)
            {
                m_FashionBattleCtrl.Dispose();
                m_FashionBattleCtrl = null;
            }
        }

        public void IdolStageCtrlStart(ParamIdolStage param)
        {
            // A combination stage always gets a new controller, even if one is set.
            if(param.StageType == IdolStageType.IdolCombination)
            {
                m_IdolStageCtrl = new IdolCombinationController();
            }
            else if (param.StageType == IdolStageType.IdolThrone && m_IdolStageCtrl == null)
            {
                // A throne stage reuses whatever controller is already set and creates one only
                // when none exists.
                m_IdolStageCtrl = new IdolThroneController();
            }

            // For other stage types, Start is called on any existing controller; if none exists,
            // nothing happens.
            if(m_IdolStageCtrl != null)
                m_IdolStageCtrl.Start(param);
        }

        public void DestroyIdolStageCtrl()
        {
            if (m_IdolStageCtrl != null)
            {
                m_IdolStageCtrl.Dispose();
                m_IdolStageCtrl = null;
            }
                
        }

        public IdolStageController GetIdolStageCtrl()
        {
            if(m_IdolStageCtrl != null)
            {
                // Returns the current controller, or null when no stage has started or it was
                // destroyed.
                return m_IdolStageCtrl;
            }

            return null;
        }

        public Vector3 GetThroneChairScreenPos(int index)
        {
            if(m_IdolStageCtrl != null)
            {
                return m_IdolStageCtrl.GetChairScreenPosByIndex(index);
            }

            // Returns Vector3.zero when no idol stage controller exists.
            return Vector3.zero;
        }

        /// <summary>
        /// 钓鱼
        /// </summary>
        /// <param name="fishName">鱼特效的名称</param>
        /// <param name="fishID">鱼的ID</param>
        /// <param name="callback">回调</param>
        public void ShowUIFishing(string fishName, uint fishID, System.Action<UIFishing> callback)
        {
            // Builds the manager if needed; it then creates the fishing view from the effect name
            // and fish ID.
            if(this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUIFishing(fishName, fishID, callback);
        }

        /// <summary>
        /// 显示UI模型
        /// </summary>	
        public void ShowUIModel(string assetName, Quaternion modelRot, Action<UIModel> callback)
        {
            // The manager loads the asset named assetName with rotation modelRot and hands the
            // UIModel to callback.
            if (this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUIModel(assetName, modelRot, callback);
        }

        /// <summary>
        /// 显示UI租赁家具的模型
        /// </summary>	
        public void ShowUIFurnitureModel(string assetName, bool isModelRes, Room.FurnitureType furnitureType, Quaternion rotation, Action<UIModel> callback)
        {
            // isModelRes and furnitureType are passed unchanged for the manager to pick the
            // furniture asset.
            if (this.mPlayerManager == null)
                CreatePlayerManagerGameObject();

            this.mPlayerManager.CreateUIFurnitureModel(assetName, isModelRes, furnitureType, rotation, callback);
        }
    }


    /// <summary>
    /// Equality comparer for UIFlag, for use by dictionaries or sets keyed by UI flags.
    /// </summary>
    public class UIFlagEnumComparer : IEqualityComparer<UIFlag>
    {
        public bool Equals(UIFlag x, UIFlag y)
        {
            // Two flags are equal only when their enum values match.
            return x == y;
        }

        public int GetHashCode(UIFlag x)
        {
            // The hash is the flag's integer value, so flags with distinct values get distinct
            // hashes.
            return (int)x;
        }
    }
}
