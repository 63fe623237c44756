/*
 * Builds and runs the baby room. Create loads the room prefab asynchronously, attaches this
 * component and calls InitScene, which adds a camera, a bed collider and a cat, then moves the
 * room far from the origin. Babies are built per ID from ClientBaby data and tracked in two
 * dictionaries keyed by baby ID. Each model gets a collider so TryClick can raycast from the room
 * camera and broadcast whether the bed, the cat or a baby was hit. Action results arriving through
 * the messenger play cached animation cards on the matching baby, and OnDestroy releases the
 * asset, the models and the cards.
 */
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network.Utility;
using Common;
using Common.Messenger;
using ClientData;
using Baby;
using JallaRa;

namespace Baby
{
    public class BabyHouseScene : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it is null before any room exists and again
        /// after the room is destroyed.
        /// </summary>
        public static BabyHouseScene s_instance; 
        /// <summary>
        /// The room prefab must contain a child with this name, because InitScene looks it up and
        /// adds the bed collider to it.
        /// </summary>
        public static string BedTransName = "BBFJ_chuang";
        /// <summary>
        /// InitBaby uses the ...0 position and yaw for slot index 0, and the ...1 pair for every
        /// other index.
        /// </summary>
        static public Vector3 BabyLocalPos0 = new Vector3(0.47f, 0f, 0.5f);
        static public Vector3 BabyLocalRotation0 = new Vector3(0f, -15f);
        static public Vector3 BabyLocalPos1 = new Vector3(-1.1f, 0f, 0.5f);
        static public Vector3 BabyLocalRotation1 = new Vector3(0f, 30f);
        /// <summary>
        /// BedPos adds this offset to the bed's world position.
        /// </summary>
        public static Vector3 BedPosOffset = new Vector3(2.665f, 1.2f, -2.8f);

        public static float ChildHeight = 0.8f;
        public static float BabyHeight = 0.46f;
        /// <summary>
        /// CreateOrUpdateBaby plays this clip once, after rebuilding a baby whose stage changed
        /// from Baby to Child.
        /// </summary>
        public static string GrowToChildAnim = "Child_chengzhang";

        public Baby friendBabyModel { get { return m_friendBabyModel; } }

        public Vector3 BedPos { get { return m_transBed.position + BedPosOffset; } }

        public Camera CameraObj { get { return m_cameraScene; } }

        private Camera m_cameraScene;
        private Transform m_transBed;

        private Common.ModelAssetItem m_assetScene;
        private BabyHouseCat m_cat;

        /// <summary>
        /// CreateBaby adds an entry before the model has finished loading, so a key being present
        /// does not mean the model is placed yet.
        /// </summary>
        private Dictionary<uint, Baby> m_babyModels = new Dictionary<uint, Baby>();
        public Dictionary<uint, Baby> BabyModels { get { return m_babyModels; } }

        /// <summary>
        /// Holds the BabyInfo captured when each model was created. CreateOrUpdateBaby compares its
        /// stage with fresh data to decide whether to rebuild the model, and DestroyBaby removes
        /// entries from this dictionary and m_babyModels together.
        /// </summary>
        private Dictionary<uint, BabyInfo> m_babyInfos = new Dictionary<uint, BabyInfo>();

        private Baby m_friendBabyModel = null;

        /// <summary>
        /// Caches one animation card per action ID so repeated actions reuse it. OnDestroy destroys
        /// every card in this cache.
        /// </summary>
        private Dictionary<uint, BabyAnimationCard> m_dicAnimCard = new Dictionary<uint, BabyAnimationCard>();

        /// <summary>
        /// Raycast layer mask for TryClick; colliders on layers outside this mask cannot be
        /// clicked.
        /// </summary>
        private int layerStage = 3072;
        
        /// <summary>
        /// Baby stage gives 1 for female and 2 otherwise, and any other stage gives 3 for female
        /// and 4 otherwise. For example, a male child maps to 4.
        /// </summary>
        public static uint GetModelID(BabyInfo.Stage stage , Sex_Type sex)
        {
            uint modelID;
            if (stage == BabyInfo.Stage.Baby)
            {
                modelID = (uint)(sex == Sex_Type.Sex_Female ? 1 : 2);
            }
            else
            {
                modelID = (uint)(sex == Sex_Type.Sex_Female ? 3 : 4);
            }
            return modelID;
        }

        /// <summary>
        /// The result arrives only through onCreated, after the asset has finished loading; nothing
        /// is returned directly.
        /// </summary>
        public static void Create(System.Action<BabyHouseScene> onCreated)
        {
            Common.AppInterface.GUIModule.GetUIModelLight(0.75f);
            ModelAssetItem asset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, "baobaofangjian");
            asset.Load(delegate
            {
                // Adding the component to an active object runs Awake at once, so s_instance and
                // the listener are set before InitScene runs.
                BabyHouseScene model = (Instantiate(asset.Prefab) as GameObject).AddComponent<BabyHouseScene>();
                model.InitScene(asset);
                if (onCreated != null)
                {
                    onCreated(model);
                }
            });
        }

        private void Awake()
        {
            s_instance = this; 
            Messenger<uint, uint>.AddListener(MessengerEventDef.Baby_OnExecuteActionRes, OnExecuteActionRes);
        }

        /// <summary>
        /// Ignores baby IDs that have no model and logs an error for them. Otherwise it reuses or
        /// creates the card for actionID, and plays it only after the card's animation has loaded,
        /// which may be frames later.
        /// </summary>
        private void OnExecuteActionRes(uint babyID,uint actionID)
        {
            Baby babyObj;
            if (!m_babyModels.TryGetValue(babyID, out babyObj))
            {
                Debug.LogError("baby is null, id: "+babyID);
                return;
            }

            BabyAnimationCard card;
            if (m_dicAnimCard.ContainsKey(actionID))
            {
                card = m_dicAnimCard[actionID];
            }
            else
            {
                card = new BabyAnimationCard(actionID);
                m_dicAnimCard.Add(actionID, card);
            }

            card.LoadAnimation(()=> 
            {
                if (babyObj != null)
                {
                    babyObj.PlayCardAnimation(card,null);
                }
            });
        }
        
        /// <summary>
        /// Called once from Create. It keeps the asset so OnDestroy can release it.
        /// </summary>
        private void InitScene(ModelAssetItem asset)
        {
            m_assetScene = asset;

            name = "BabyHouse";
            transform.localScale = Vector3.one;

            //camera
            GameObject cameraObj = new GameObject("Camera");
            cameraObj.name = "Camera";
            cameraObj.transform.parent = this.transform;
            cameraObj.transform.localPosition = new Vector3(-0.19f,0.5f,2.39f);
            cameraObj.transform.rotation = Quaternion.Euler(7.7f, 180f, 0f);
            m_cameraScene = cameraObj.AddComponent<Camera>();
            // Depth-only clearing keeps what earlier cameras drew, so the room renders over it. A
            // depth of -1 makes it render before cameras with a higher depth.
            m_cameraScene.clearFlags = CameraClearFlags.Depth;
            // Each layer index is turned into a bit by shifting 1, and the bits are OR-ed, so the
            // camera draws only these four layers.
            m_cameraScene.cullingMask = (1 << LayerMask.NameToLayer("Stage")) | (1 << LayerMask.NameToLayer("Character")) | (1 << LayerMask.NameToLayer("UIModel")) | (1 << LayerMask.NameToLayer("Default"));
            m_cameraScene.fieldOfView = 45;
            m_cameraScene.farClipPlane = 10f;
            m_cameraScene.depth = -1f;
            m_cameraScene.useOcclusionCulling = false;
            m_cameraScene.allowHDR = false;
            m_cameraScene.allowMSAA = false;

            m_transBed = transform.Find(BedTransName);
            BoxCollider bedCollider = m_transBed.gameObject.AddComponent<BoxCollider>();
            // Gives the bed a hit volume for TryClick's raycast.
            bedCollider.center = new Vector3(2.7f,1.8f,0.6f);
            bedCollider.size = new Vector3(1.6f,2,1);

            //cat
            Transform catRangeTrans = transform.Find("Cat/Range");
            // The cat loads asynchronously, so m_cat stays null until this callback runs. TryClick
            // checks for that.
            BabyHouseCat.Create(transform, catRangeTrans, delegate (BabyHouseCat cat)
            {
                m_cat = cat;
                m_cat.gameObject.SetLayer((int)CameraLayer.UIModel);
            });

            // Children are positioned in local space, so they move with the room when it is
            // shifted to x = -1000.
            transform.position = new Vector3(-1000, 0, 0);
        }

        /// <summary>
        /// Checks the bed first, then the cat, then babies by name prefix. A miss, or a hit beyond
        /// 100 units, broadcasts nothing.
        /// </summary>
        public void TryClick()
        {
            RaycastHit hitInfo;
            if (!Physics.Raycast(m_cameraScene.ScreenPointToRay(Input.mousePosition), out hitInfo, 100, layerStage))
                return;

            if (hitInfo.transform == m_transBed)
            {
                Messenger.Broadcast(MessengerEventDef.Baby_OnClickedBabyBed);
                return;
            }
            if (m_cat != null && hitInfo.transform == m_cat.transform)
            {
                Messenger<Cat>.Broadcast("OnClickRoomCat", m_cat);
                return;
            }
            // The "Baby_" prefix is set by InitBaby. The hit transform is then matched against the
            // tracked models to recover the baby ID.
            if (hitInfo.transform.name.StartsWith("Baby_"))
            {
                foreach (var kvp in m_babyModels)
                {
                    if (kvp.Value.gameObject.transform == hitInfo.transform)
                    {
                        uint uTargetID = kvp.Key;
                        Messenger<uint>.Broadcast(MessengerEventDef.Baby_OnClickedBabyModel, uTargetID);
                        return;
                    }
                }
            }
            else if (hitInfo.transform.name.StartsWith("FriendBaby"))
            {
                if (m_friendBabyModel.gameObject.transform == hitInfo.transform)
                {
                    Messenger.Broadcast(MessengerEventDef.Baby_OnClickedFriendBabyModel);
                    return;
                }
            }
        }

        /// <summary>
        /// Does nothing when ClientBaby has no data for the ID. An untracked ID is simply created.
        /// A tracked baby whose stage is unchanged is left alone here, because clothes are
        /// refreshed by UpdateClothes.
        /// </summary>
        public void CreateOrUpdateBaby(uint babyID, int index)
        {
            BabyInfo info = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
            if (info == null)
            {
                return;
            }
            bool growToChild = false;
            BabyInfo oldInfo;
            if (m_babyInfos.TryGetValue(babyID, out oldInfo))
            {
                // A stage change destroys the old model so a new one with the right model ID is
                // built. Only a change from Baby to Child triggers the growth animation.
                if (oldInfo.EnumStage != info.EnumStage)
                {
                    DestroyBaby(babyID);

                    if (oldInfo.EnumStage == BabyInfo.Stage.Baby && info.EnumStage == BabyInfo.Stage.Child)
                    {
                        growToChild = true;
                    }
                    // Clearing oldInfo makes the block below rebuild the model.
                    oldInfo = null;
                }
            }
            if (oldInfo == null)
            {
                CreateBaby(babyID, index, (Baby baby)=> 
                {
                    if (growToChild)
                    {
                        baby.PlayOnceAnim(GrowToChildAnim);
                    }
                });
            }
        }

        /// <summary>
        /// Returns without calling onCreated when the ID is already tracked or has no data. Because
        /// the model is registered before loading, a second call made during the load returns
        /// early.
        /// </summary>
        public void CreateBaby(uint babyID , int index , System.Action<Baby> onCreated)
        {
            if (m_babyModels.ContainsKey(babyID))
            {
                return;
            }
            BabyInfo info = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
            if (info == null)
            {
                return;
            }
            uint uModelID = GetModelID(info.EnumStage, info.EnumSex);
            Baby baby = new Baby(uModelID, 0);
            m_babyModels.Add(babyID,baby);
            m_babyInfos.Add(babyID,info);
            // Placement and onCreated wait until the clothes finish loading.
            baby.BeginLoad(info.ClothTypesClone, delegate(uint ownerID)
            {
                InitBaby(babyID,baby, index);
                if (onCreated != null)
                {
                    onCreated(baby);
                }
            });
        }

        /// <summary>
        /// Picks one friend-baby config entry and keeps it for a configured time, storing the index
        /// and the time it was chosen in PlayerPrefs.
        /// </summary>
        public void CreateFriendBaby(System.Action action)
        {
            int clothIndex;
            //根据服务端时间确定一个好友宝宝的装扮
            int serverTime = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            int clothTime = PlayerPrefs.GetInt("FriendBabyClothTime", 0);
            // The config value is multiplied by 3600. For example, a value of 2 gives 7200, and
            // the saved index is reused while the server time minus the saved time stays below
            // 7200. With nothing saved yet, the saved time reads as 0.
            long duration = Config_t_baby_constant.Singleton.Array[0].f_Duration_Visit * 60u * 60u;
            if (serverTime - clothTime < duration)
            {
                clothIndex = PlayerPrefs.GetInt("FriendBabyCloth", 0);
            }
            else
            {
                int totalNum = Config_t_baby_friend.Singleton.Array.Length - 1;
                // Stores the new choice together with the current server time, so later calls
                // reuse it until the period runs out.
                clothIndex = Random.Range(0, totalNum);
                PlayerPrefs.SetInt("FriendBabyCloth", clothIndex);
                PlayerPrefs.SetInt("FriendBabyClothTime", serverTime);
            }

            Item_t_baby_friend cfg = Config_t_baby_friend.Singleton.Array[clothIndex];
            // Entries that do not parse as uint are skipped. For example, "101|x|102" yields 101
            // and 102.
            string[] strClothes = cfg.f_BabyFashion.Split('|');
            List<uint> clothes = new List<uint>();
            for (int index = 0; index < strClothes.Length; index++)
            {
                uint clothID;
                if (uint.TryParse(strClothes[index], out clothID))
                {
                    clothes.Add(clothID);
                }
            }

            m_friendBabyModel = new Baby(cfg.f_BabyID, 0);
            m_friendBabyModel.BeginLoad(clothes, delegate (uint ownerID)
            {
                InitFriendBaby(m_friendBabyModel);
                if (action != null)
                    action();
            });
        }

        /// <summary>
        /// Only index 0 counts as the host slot and uses the ...0 position and rotation; any other
        /// index uses the ...1 pair. The name "Baby_" plus the ID is what TryClick relies on.
        /// </summary>
        private void InitBaby(uint babyID ,Baby baby, int index)
        {
            bool isHost = index == 0;
            Vector3 vPos = index == 0 ? BabyLocalPos0 : BabyLocalPos1;
            Vector3 vRot = isHost ? BabyLocalRotation0 : BabyLocalRotation1;
            baby.gameObject.name = "Baby_" + babyID;
            baby.gameObject.transform.parent = this.transform;
            baby.gameObject.transform.localPosition = vPos;
            baby.gameObject.transform.localRotation = Quaternion.Euler(vRot);
            // A baby wearing a Vehicle costume is scaled to 0.6 on every axis. UpdateClothes
            // applies the same rule after a costume change.
            baby.gameObject.transform.localScale = baby.IsPutOnCostume(ItemCloth_3rdType.Vehicle) ? new Vector3(0.6f, 0.6f, 0.6f) : Vector3.one;
            baby.gameObject.SetLayer((int)CameraLayer.UIModel);
            // A capsule 0.5 above the model's origin gives the raycast something to hit.
            CapsuleCollider collider = baby.gameObject.AddComponent<CapsuleCollider>();
            collider.radius = 0.2f;
            collider.center = new Vector3(0, 0.5f);
        }

        private void InitFriendBaby(Baby baby)
        {
            baby.gameObject.name = "FriendBaby";
            baby.gameObject.transform.parent = this.transform;
            // An x of -0.25 places the friend between the two baby slots, which sit at x 0.47 and
            // -1.1.
            baby.gameObject.transform.localPosition = new Vector3(-0.25f,0,0.5f);
            baby.gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
            baby.gameObject.SetLayer((int)CameraLayer.UIModel);
            CapsuleCollider collider = baby.gameObject.AddComponent<CapsuleCollider>();
            collider.radius = 0.2f;
            collider.center = new Vector3(0, 0.5f);
        }

        /// <summary>
        /// Does nothing for an untracked ID. Otherwise it destroys the model and removes the ID
        /// from both dictionaries, so CreateBaby can build it again.
        /// </summary>
        public void DestroyBaby(uint babyID)
        {
            Baby baby;
            if (m_babyModels.TryGetValue(babyID, out baby))
            {
                baby.Destroy();
                baby = null;
                m_babyModels.Remove(babyID);
                m_babyInfos.Remove(babyID);
            }
        }

        public void DestroyFriendModel()
        {
            if (m_friendBabyModel != null)
            {
                m_friendBabyModel.Destroy();
                m_friendBabyModel = null;
            }
        }

        /// <summary>
        /// Reapplies the current clothes from ClientBaby to every tracked model, then reapplies the
        /// Vehicle scale rule.
        /// </summary>
        public void UpdateClothes()
        {
            foreach (var item in m_babyModels)
            {
                uint babyID = item.Key;
                Baby baby = item.Value;
                BabyInfo info = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
                baby.ChangeAllCostume(info.ClothTypesClone);
                baby.gameObject.transform.localScale = baby.IsPutOnCostume(ItemCloth_3rdType.Vehicle) ? new Vector3(0.6f, 0.6f, 0.6f) : Vector3.one;
            }
        }

        private void Update()
        {
            // Baby models are plain objects rather than components, so their per-frame Update is
            // driven from here.
            if (m_babyModels.Count > 0)
            {
                foreach (var kvp in m_babyModels)
                {
                    kvp.Value.Update();
                }
            }
        }

        /// <summary>
        /// Skips every baby that is not in the Child stage and returns null when none is. Because
        /// the comparison is strict, the first baby found at a tied distance is kept.
        /// </summary>
        public Baby GetChildNearestToCat()
        {
            Baby retVal = null;
            float distance = float.MaxValue;
            foreach (var pair in m_babyModels)
            {
                uint uTargetID = pair.Key;
                Baby baby = pair.Value;
                if (CSingleton<ClientBaby>.Singleton.GetBabyByID(uTargetID).EnumStage != BabyInfo.Stage.Child)
                    continue;
                float curDistance = Vector3.Distance(m_cat.transform.position, baby.gameObject.transform.position);
                if (distance > curDistance)
                {
                    distance = curDistance;
                    retVal = baby;
                }
            }
            return retVal;
        }

        /// <summary>
        /// The camera starts at a yaw of 180, and the result is clamped to between 140 and 220. For
        /// example, from 180 an offset of 50 gives 130, which is clamped to 140.
        /// </summary>
        public void RotateCamera(float eulerYOffset)
        {
            Vector3 vRot = m_cameraScene.transform.localRotation.eulerAngles;
            vRot.y -= eulerYOffset;
            vRot.y = Mathf.Clamp(vRot.y, 140f, 220f);
            m_cameraScene.transform.localRotation = Quaternion.Euler(vRot);
        }

        public void Destroy()
        {
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Undoes Awake and releases everything this scene owns: the room asset, the friend model,
        /// the tracked babies and the cached cards.
        /// </summary>
        private void OnDestroy()
        {
            s_instance = null;
            Messenger<uint, uint>.RemoveListener(MessengerEventDef.Baby_OnExecuteActionRes, OnExecuteActionRes);
            if (m_assetScene != null)
            {
                m_assetScene.Destroy();
                m_assetScene = null;
            }
            
            DestroyFriendModel();
            foreach (var pair in m_babyModels)
            {
                pair.Value.Destroy();
            }
            m_babyModels.Clear();
            m_babyInfos.Clear();

            var enumerator = m_dicAnimCard.GetEnumerator();
            while(enumerator.MoveNext())
            {
                enumerator.Current.Value.Destroy();
            }
            m_dicAnimCard.Clear();
        }
    }
}
