/*
 * Creates and tracks 3D models for the UI under a serialized root transform: player characters,
 * spirits, sacrifice bosses, fishing models, and plain or furniture models. Each public Create
 * method starts a coroutine that builds the wrapper, registers it in the matching list or
 * dictionary, waits for its asynchronous load, and only then passes it to the caller's callback.
 * Update ticks players and spirits through their lists and LateUpdate ticks players, while the
 * Destroy methods look entries up by the number each wrapper carries. OnDestroy tears down
 * everything still registered. UISacrificeBoss loads a god model from config onto a child node and
 * renders it through its own camera into a temporary RenderTexture.
 */
namespace NewPlayer
{

    using System.Collections;
    using System.Collections.Generic;
    using Common;
    using ClientData;
    using UnityEngine;
    using Room;



    public class UIPlayerManager : MonoBehaviour
    {
        [SerializeField]
        private Transform m_ModelRoot;
        /// <summary>
        /// Holds the UIModel instances from CreateUIModel and CreateUIFurnitureModel. Its Count
        /// sets the X offset of each new root, and ResetModel removes the last entry.
        /// </summary>
        private List<UIModel> m_ModelList = new List<UIModel>();

        public Transform parentTrans {
            get {
                return m_ModelRoot;
            }
        }

        GameObject m_UIModelRoot;
        /// <summary>
        /// Players are kept both in a list for per-frame ticking and in a dictionary keyed by
        /// UIPlayer.number for removal, so both containers must change together.
        /// </summary>
        List<UIPlayer> playersList = new List<UIPlayer>();
        Dictionary<uint, UIPlayer> playersDic = new Dictionary<uint, UIPlayer>();
        /// <summary>
        /// Spirits use the same list and dictionary pairing as players, keyed by UISpirit.number.
        /// </summary>
        Dictionary<uint, UISpirit> dicSpirit = new Dictionary<uint, UISpirit>();
        List<UISpirit> listSpirit = new List<UISpirit>();
        /// <summary>
        /// Bosses live only in this dictionary and are not ticked each frame.
        /// </summary>
        Dictionary<uint, UISacrificeBoss> dicSacrificeBoss = new Dictionary<uint, UISacrificeBoss>();

        /// <summary>
        /// Holds only the most recently loaded mirror plane asset; each player creation with
        /// mirrors enabled replaces it, and OnDestroy releases whichever one is current.
        /// </summary>
        protected ModelAssetItem mirrorPlaneAsset;
        private GameObject mirrorPlaneGameObject;
        /// <summary>
        /// Count is read once before each loop, so entries added while ticking are first visited on
        /// the next frame.
        /// </summary>
        int maxCount = 0;
        void Update()
        {
            maxCount = playersList.Count;
            for (int i = 0; i < maxCount; ++i)
            {
                playersList[i].Update();
            }

            maxCount = listSpirit.Count;
            for (int i = 0, max = maxCount; i < max; ++i)
            {
                listSpirit[i].Update();
            }
        }

        void LateUpdate()
        {
            maxCount = playersList.Count;
            for (int i = 0; i < maxCount; ++i)
            {
                playersList[i].LateUpdate();
            }
        }

        /// <summary>
        /// 创建UIFishing
        /// </summary>
        public void CreateUIFishing(string fishName, uint fishID, System.Action<UIFishing> complete)
        {
            GameObject go = NGUITools.AddChild(m_ModelRoot.gameObject);
            // Spaces roots 20 units apart along X by counting both UIModels and players; for
            // example, 2 models and 1 player put the new root at X = 60.
            go.transform.localPosition = new Vector3((m_ModelList.Count + playersList.Count) * 20.0f, 0.0f, 0.0f);
            StartCoroutine(AsyncCreateUIFishing(go.transform, fishName, fishID, complete));
        }

        public void CreateUIModel(string assetName, Quaternion modelRot, System.Action<UIModel> complete)
        {
            GameObject go = NGUITools.AddChild(m_ModelRoot.gameObject);
            go.name = "UIModelRoot";
            // This offset counts only m_ModelList, so 3 existing models give X = 60.
            go.transform.localPosition = new Vector3(m_ModelList.Count * 20.0f, 0.0f, 0.0f);

            StartCoroutine(AsyncCreateModel(go.transform, assetName, modelRot, complete));
        }

        public void CreateUIFurnitureModel(string assetName, bool isModelRes, Room.FurnitureType furnitureType, Quaternion rotation, System.Action<UIModel> complete)
        {
            GameObject go = NGUITools.AddChild(m_ModelRoot.gameObject);
            go.name = "UIModelRoot";
            go.transform.localPosition = new Vector3(m_ModelList.Count * 20.0f, 0.0f, 0.0f);
            StartCoroutine(AsyncCreateFurnitureModel(go.transform, assetName, isModelRes, furnitureType, rotation, complete));
        }

        // 新建UIPlayer
        public void CreateUIPlayer(uint modelID, List<ClientData.ClientItemData> costumes, System.Action<UIPlayer> complete, ClientData.ClientSpiritData leadingSpirit = null, bool isUseSpiritSkill = false, bool isPlayCostumsAnim = true, bool isShowAction = true)
        {
            // Creates a fresh child of the model root as the parent, passes setParentPos true and
            // roleId 0, and leaves the mirror plane option at its default.
            GameObject parent = NGUITools.AddChild(m_ModelRoot.gameObject);
            StartCoroutine(AsyncCreateUIPlayer(parent.transform, true, modelID, costumes, complete, leadingSpirit, isUseSpiritSkill, isPlayCostumsAnim, 0, isShowAction));
        }

        public void CreateUIPlayer(uint modelID, List<ClientData.ClientItemData> costumes, System.Action<UIPlayer> complete, uint roleId, ClientData.ClientSpiritData leadingSpirit = null, bool isUseSpiritSkill = false, bool isPlayCostumsAnim = true)
        {
            GameObject parent = NGUITools.AddChild(m_ModelRoot.gameObject);
            // Same as the first overload, except that roleId is forwarded and isShowAction keeps
            // its default of true.
            StartCoroutine(AsyncCreateUIPlayer(parent.transform, true, modelID, costumes, complete, leadingSpirit, isUseSpiritSkill, isPlayCostumsAnim, roleId));
        }

        public void CreateUIPlayer(Transform parent, uint modelID, List<ClientData.ClientItemData> costumes, System.Action<UIPlayer> complete, ClientData.ClientSpiritData leadingSpirit = null, bool isUseSpiritSkill = false, bool isPlayCostumsAnim = true)
        {
            // Uses the caller's parent directly with setParentPos false; roleId stays 0.
            StartCoroutine(AsyncCreateUIPlayer(parent, false, modelID, costumes, complete, leadingSpirit, isUseSpiritSkill, isPlayCostumsAnim));
        }

        /// <summary>
        /// Registers the player before loading, so Update, LateUpdate and DestroyUICharacter can
        /// reach it while the model loads; playersDic.Add throws if a number repeats. After
        /// AsyncLoadModel finishes, an optional mirror plane is loaded, and the callback runs only
        /// after both steps.
        /// </summary>
        IEnumerator AsyncCreateUIPlayer(Transform parent, bool setParentPos, uint modelID, List<ClientData.ClientItemData> costumes, System.Action<UIPlayer> completeCallback, ClientData.ClientSpiritData leadingSpirit = null, bool isUseSpiritSkill = false, bool isPlayCostumsAnim = true, uint roleId = 0, bool isShowAction = true, bool isShowMirrorPlane = true)
        {
            UIPlayer player = new UIPlayer(parent, setParentPos, modelID, isPlayCostumsAnim);
            player.model.RoleId = roleId;
            player.model.IsPlayVehicleEffect = true;
            player.model.IsShowAction = isShowAction;
            playersDic.Add(player.number, player);
            playersList.Add(player);

            // Waits for the nested coroutine to finish before handling the mirror plane or the
            // callback.
            yield return StartCoroutine(player.AsyncLoadModel(costumes, null, leadingSpirit, isUseSpiritSkill));

           
            // The mirror plane is added only when the caller allows it and the quality setting
            // reports that mirrors are on.
            if (isShowMirrorPlane&& ClientData.ClientQuality.instance.GetMirrorValue())
            {
                bool isLoadingMirror = true;
                mirrorPlaneAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "mirror/mirrorplane");
                mirrorPlaneAsset.Load(()=>
                {
                    isLoadingMirror = false;
                    mirrorPlaneGameObject = Instantiate(mirrorPlaneAsset.Prefab, Vector3.zero, Quaternion.identity) as GameObject;
                    mirrorPlaneGameObject.transform.parent = parent;
                    mirrorPlaneGameObject.transform.localScale = Vector3.one;
                    mirrorPlaneGameObject.transform.localPosition = new Vector3(0, -0.061f, 0);

                    Renderer renderer = mirrorPlaneGameObject.transform.GetComponent<Renderer>();
                    if (renderer != null)
                    {
                        // Reading renderer.material gives this renderer its own material instance,
                        // so setting _Ref_intensity to 0.4 affects only this plane.
                        renderer.material.SetFloat("_Ref_intensity", 0.4f);
                    }

                    // Puts the plane on the same layer as the player model, so cameras that cull
                    // by that layer draw both together.
                    CommonFunc.SetLayer(mirrorPlaneGameObject, player.model.gameObject.layer);
                });
                // Polls once per frame until the load callback clears the flag; if the load never
                // calls back, the coroutine never reaches completeCallback.
                while (isLoadingMirror)
                {
                    yield return null;
                }
            }

         

            if (null != completeCallback)
            {
                completeCallback(player);
            }
        }

        /// <summary>
        /// Destroys each kind of wrapper and then clears its containers. ResetModel runs first and
        /// removes the last UIModel before the loop destroys the rest.
        /// </summary>
        void OnDestroy()
        {
            if (mirrorPlaneAsset != null)
            {
                mirrorPlaneAsset.Destroy();
            }

            for (int i = 0, max = playersList.Count; i < max; ++i)
            {
                playersList[i].Destroy();
            }

            playersList.Clear();
            playersDic.Clear();

            for (int i = 0, max = listSpirit.Count; i < max; ++i)
            {
                listSpirit[i].Destroy();
            }

            listSpirit.Clear();
            dicSpirit.Clear();

            foreach (UISacrificeBoss boss in dicSacrificeBoss.Values)
            {
                boss.Destroy();
            }

            dicSacrificeBoss.Clear();

            ResetModel();
            for(int i = 0; i < m_ModelList.Count;++i)
            {
                m_ModelList[i].Destroy();
            }
            m_ModelList.Clear();
        }

        public void DestroyUICharacter(uint number)
        {
            // Unknown numbers are ignored without a message, whereas DestroyUISpirit logs an
            // error.
            if (playersDic.ContainsKey(number))
            {
                playersList.Remove(playersDic[number]);
                playersDic[number].Destroy();
                playersDic.Remove(number);
            }
        }

        public void CreateUISpirit(uint spiritID, System.Action<UISpirit> callback)
        {
            StartCoroutine(AsyncCreateUISpirit(spiritID, callback));
        }
        IEnumerator AsyncCreateUISpirit(uint spiritID, System.Action<UISpirit> callback)
        {
            // The spirit is registered before loading, like players, and the callback receives it
            // only after BeginLoad reports completion.
            UISpirit spirit = new UISpirit(m_ModelRoot, spiritID);
            listSpirit.Add(spirit);
            dicSpirit.Add(spirit.number, spirit);
            bool isLoad = false;
            spirit.BeginLoad(() => { isLoad = true; });
            while (!isLoad)
            {
                yield return null;
            }

            if (null != callback)
            {
                callback(spirit);
            }
        }

        public void CreateUISpirit(uint spiritID, string assestName, int cameraFieldOfView, System.Action<UISpirit> callback)
        {
            StartCoroutine(AsyncCreateUISpirit(spiritID, assestName, cameraFieldOfView, callback));
        }
        IEnumerator AsyncCreateUISpirit(uint spiritID, string assestName, int cameraFieldOfView, System.Action<UISpirit> callback)
        {
            // Same flow as the other overload, but the spirit is built from an explicit asset name
            // and camera field of view.
            UISpirit spirit = new UISpirit(m_ModelRoot, assestName, spiritID, cameraFieldOfView);
            listSpirit.Add(spirit);
            dicSpirit.Add(spirit.number, spirit);
            bool isLoad = false;
            spirit.BeginLoad(() => { isLoad = true; });
            while (!isLoad)
            {
                yield return null;
            }

            if (null != callback)
            {
                callback(spirit);
            }
        }

        public void DestroyUISpirit(uint number)
        {
            if (dicSpirit.ContainsKey(number))
            {
                listSpirit.Remove(dicSpirit[number]);
                dicSpirit[number].Destroy();
                dicSpirit.Remove(number);
            }
            else
            {
                Debug.LogError("not find number : " + number + " at DestroyUISpirit!");
            }
        }

        public void CreateUISacrificeBoss(uint bossId, System.Action<UISacrificeBoss> callback)
        {
            StartCoroutine(AsyncCreateUISacrificeBoss(bossId, callback));
        }

        IEnumerator AsyncCreateUISacrificeBoss(uint bossId, System.Action<UISacrificeBoss> callback)
        {
            UISacrificeBoss boss = new UISacrificeBoss(m_ModelRoot, bossId);
            // If the dictionary already holds this number, the old boss is destroyed and replaced
            // before the new one starts loading.
            if (dicSacrificeBoss.ContainsKey(boss.number))
            {
                dicSacrificeBoss[boss.number].Destroy();
                dicSacrificeBoss.Remove(boss.number);
            }
            dicSacrificeBoss.Add(boss.number, boss);
            bool isLoad = false;
            boss.BeginLoad(() => { isLoad = true; });
            while (!isLoad)
            {
                yield return null;
            }

            if (null != callback)
            {
                callback(boss);
            }
        }

        public void DestroyUISacrificeBoss(uint number)
        {
            if (dicSacrificeBoss.ContainsKey(number))
            {
                dicSacrificeBoss[number].Destroy();
                dicSacrificeBoss.Remove(number);
            }
            else
            {
                Debug.LogError("not find number : " + number + " at DestroyUISacrificeBoss!");
            }
        }

        IEnumerator AsyncCreateUIFishing(Transform parent, string fishName, uint fishID, System.Action<UIFishing> complete)
        {
            // The wait message stays up for the whole load and is hidden only after the callback
            // returns. The UIFishing is not stored in any container here, so OnDestroy does not
            // destroy it.
            UIMessageMgr.ShowMsgWait(true, "");

            UIFishing fishing = new UIFishing(parent, fishName, fishID);
            yield return StartCoroutine(fishing.AsyncLoadModel());
            if (complete != null)
            {
                complete(fishing);
            }

            UIMessageMgr.ShowMsgWait(false, "");
        }
        IEnumerator AsyncCreateModel(Transform parent, string assetName, Quaternion modelRot, System.Action<UIModel> complete)
        {
            UIModel uiModel = new UIModel(parent);
            // Added before loading, so the next CreateUIModel call already counts it when choosing
            // its X offset.
            m_ModelList.Add(uiModel);
            yield return StartCoroutine(uiModel.AsyncLoadModel(assetName, modelRot));
            if (null != complete)
            {
                complete(uiModel);
            }
        }
        IEnumerator AsyncCreateFurnitureModel(Transform parent, string assetName, bool isModelRes, Room.FurnitureType furnitureType, Quaternion rotation, System.Action<UIModel> complete)
        {
            UIModel uiModel = new UIModel(parent);
            m_ModelList.Add(uiModel);
            yield return StartCoroutine(uiModel.AsyncLoadFurnitureModel(assetName, isModelRes, furnitureType, rotation));
            if (null != complete)
            {
                complete(uiModel);
            }
        }

        /// <summary>
        /// Removes only the most recently added UIModel; with an empty list, only m_UIModelRoot is
        /// cleared.
        /// </summary>
        public void ResetModel()
        {
            Destroy(m_UIModelRoot);
            m_UIModelRoot = null;
            if(m_ModelList.Count > 0)
            {
                m_ModelList[m_ModelList.Count - 1].Destroy();
                m_ModelList.RemoveAt(m_ModelList.Count - 1);
            }
        }
    }

    /// <summary>
    /// Wraps one god model taken from Config_t_god. The constructor assigns a number from a static
    /// counter and creates a positioned child node, BeginLoad starts the model load, and
    /// OnLoadComplete parents the model, sets the UIModel layer, creates a render-texture camera
    /// and plays idle before calling back.
    /// </summary>
    public class UISacrificeBoss
    {
        /// <summary>
        /// Shared by all instances and incremented in each constructor, so the first boss gets
        /// number 1.
        /// </summary>
        static uint counter;
        public uint number;

        string modelName;
        Transform parent;
        Player model;
        RenderTexture rtt;
        System.Action loadFinish;
        Item_t_god currGodCfg;
        public GameObject bossCamera;
        List<string> bossAnimList = new List<string>();

        public UISacrificeBoss(Transform par, uint godId)
        {
            counter++;
            number = counter;
            currGodCfg = Config_t_god.Singleton.GetConfig(godId);
            modelName = currGodCfg.f_ModeResource;
            GameObject go = NGUITools.AddChild(par.gameObject);
            go.name = string.Format("God_ID_{0}", godId);
            parent = go.transform;
            parent.localPosition = new Vector3(60, 200, 0);
            bossAnimList.Clear();
            model = new Player(modelName, Sex_Type.Sex_Typle_Max, bossAnimList, false);
        }

        public void BeginLoad(System.Action callback)
        {
            loadFinish = callback;
            model.BeginLoad(OnLoadComplete);
        }

        void OnLoadComplete()
        {
            var tran = model.transform;
            tran.parent = parent;
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;
            // Runs before CreateBossCamera, whose culling mask includes the UIModel layer.
            CommonFunc.SetLayer(parent.gameObject, (int)Common.CameraLayer.UIModel);
            CreateBossCamera();
            model.CharacterAim.Play("idle");
            if (null != loadFinish)
            {
                loadFinish();
            }
        }

        /// <summary>
        /// Releases the render texture and camera before the model and node, and each step checks
        /// its target before acting.
        /// </summary>
        public void Destroy()
        {
            DestroyBossCamera();
            if (model != null)
            {
                model.Destroy();
                model = null;
            }

            if (parent)
            {
                GameObject.Destroy(parent.gameObject);
            }
        }

        private void CreateBossCamera()
        {
            CreateBossCamera(720, 720);
        }

        /// <summary>
        /// Creates the camera once per boss; later calls return the existing Camera. With the
        /// default 720x720 size, it renders into a 720x720 temporary texture with a 24-bit depth
        /// buffer and 2x antialiasing.
        /// </summary>
        private Camera CreateBossCamera(int width, int height)
        {
            Camera cam = null;

            if (null == bossCamera)
            {
                bossCamera = new GameObject("BossCamera");
                bossCamera.transform.parent = parent;
                bossCamera.transform.localPosition = new Vector3(0, 1.35f, 8);
                bossCamera.transform.localRotation = Quaternion.Euler(new Vector3(0.6f, 180, 0));
                bossCamera.transform.localScale = Vector3.one;
                cam = bossCamera.AddComponent<Camera>();
                cam.clearFlags = CameraClearFlags.Color;

                // Clears to fully transparent black, so pixels where nothing is drawn have alpha 0
                // in the texture.
                cam.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                cam.depth = -2f;
                // Culls to the UIModel layer plus layer 0, the 1 << 0 bit.
                cam.cullingMask = (1 << (int)Common.CameraLayer.UIModel) | 1;
                cam.fieldOfView = 15.0f;
                // The camera sits 8 units along local Z from the node origin where the model is
                // placed, which falls inside the 1 to 14 clip range.
                cam.nearClipPlane = 1.0f;
                cam.farClipPlane = 14.0f;

                // Memory from GetTemporary must be returned with ReleaseTemporary, which
                // DestroyBossCamera does.
                rtt = RenderTexture.GetTemporary(width, height, 24);
                rtt.antiAliasing = 2;
                rtt.filterMode = FilterMode.Bilinear;
                rtt.wrapMode = TextureWrapMode.Clamp;
                cam.targetTexture = rtt;
            }
            else
            {
                cam = bossCamera.GetComponent<Camera>();
            }

            return cam;
        }

        /// <summary>
        /// Both references are set to null, so a second call does nothing.
        /// </summary>
        public void DestroyBossCamera()
        {
            if (null != rtt)
            {
                RenderTexture.ReleaseTemporary(rtt);
                rtt = null;
            }

            if (null != bossCamera)
            {
                GameObject.Destroy(bossCamera);
                bossCamera = null;
            }
        }
    }

}
