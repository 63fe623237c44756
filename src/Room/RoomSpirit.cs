/*
 * Loads a spirit model by asset name, places it under a parent transform, and runs it through a
 * state controller once loading has finished. BeginLoad stores a callback and either starts the
 * asset load or calls back at once if the model is already loaded. loadComplete then builds the
 * model, enters the idle state and invokes that callback. TopTrans, FootTrans, the shadow, the top
 * UI and MoveFreely all read SpiritObject, so they must run after loading. Destroy releases the
 * instance, the asset, the shadow and the top UI.
 */
using System.Collections;
using System.Collections.Generic;
using ClientData;
using Common;
using UnityEngine;
using Modules.UI;
using UnityEngine.AI;

namespace Room {
    /// <summary>
    /// 精灵模型
    /// </summary>
    public class RoomSpirit
    {
        private ModelAssetItem spiritAsset;  // 精灵模型
        /// <summary>
        /// Set when the asset callback fires. It gates Update, and it makes later BeginLoad calls
        /// invoke their callback immediately.
        /// </summary>
        private bool loadCompleted;
        private Item_t_spirit config;  // 精灵配置
        public GameObject SpiritObject;  // 精灵对象
        public Transform PosTrans;
        public byte area;
        public uint SpiritID;  // 精灵ID
        public ushort Point;
        public ClientSpiritData SpiritData;
        public RoomSpiritStateController spiritStateCtrl;
        /// <summary>
        /// Overwritten by every BeginLoad call, so a pending load reports to the most recently
        /// supplied callback.
        /// </summary>
        private System.Action loadCallback;
        /// <summary>
        /// Created lazily by LoadShadow. Null means no shadow was requested, or it has been
        /// destroyed.
        /// </summary>
        private ModelAssetItem shadowAsset;

        private const string topBipName = "gua_01";
        private Transform topTrans;
        /// <summary>
        /// Scans the Transforms returned by GetComponentsInChildren on SpiritObject for an exact
        /// name match and caches the first hit. If none matches, it returns null and scans again on
        /// the next access.
        /// </summary>
        public Transform TopTrans{
            get{
                if(topTrans == null){
                    Transform[] trans = SpiritObject.GetComponentsInChildren<Transform>();
                    int length = trans.Length;
                    for(int i = 0; i < length; ++i){
                        if(trans[i].name.Equals(topBipName)){
                            topTrans = trans[i];
                            break;
                        }
                    }
                }
                return topTrans;
            }
        }

        private Transform footTrans;
        private UI_Billboard_SpiritTopUI topUI;

        public Item_t_spirit ConfigData{
            get { return config; }
        }

        /// <summary>
        /// Looks up the config by spiritID and takes the asset name from f_SpiritResources. Nothing
        /// loads until BeginLoad is called.
        /// </summary>
        public RoomSpirit(uint spiritID, Transform parent, ushort point = 0, byte _area = 1)
        {
            area = _area;

            SpiritID = spiritID;

            PosTrans = parent;

            SpiritData = ClientSpiritData.CreateSpiritData(spiritID);
            config = Config_t_spirit.Singleton.GetConfigById(spiritID);
            Point = point;
            string name = config.f_SpiritResources;

            spiritAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelSpirit, name);
        }

        /// <summary>
        /// Same setup, but the caller's asset name replaces the config's resource name.
        /// </summary>
        public RoomSpirit(uint spiritID, Transform parent, string assestName, ushort point = 0, byte _area = 1)
        {
            area = _area;

            SpiritID = spiritID;

            PosTrans = parent;

            SpiritData = ClientSpiritData.CreateSpiritData(spiritID);
            config = Config_t_spirit.Singleton.GetConfigById(spiritID);
            Point = point;
            spiritAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelSpirit, assestName);
        }

        /// <summary>
        /// Forwards the per-frame tick to the state controller. It does nothing until loading
        /// completes and InitState has run.
        /// </summary>
        public void Update()
        {
            if( loadCompleted && spiritStateCtrl != null){
                spiritStateCtrl.Update();
            }
        }

        public void BeginLoad(System.Action callback)
        {
            loadCallback = callback;

            if(loadCompleted == false){
                spiritAsset.Load(loadComplete);
            }else{
                if(loadCallback != null){
                    loadCallback();
                }
            }
        }

        /// <summary>
        /// The flag is set first. The model is then created before the idle state is entered, so
        /// the callback sees a fully built, idle spirit.
        /// </summary>
        void loadComplete()
        {
            loadCompleted = true;

            CreateModel();

            InitState();


            if(loadCallback != null){
                loadCallback();
            }
        }

        void CreateModel()
        {
            SpiritObject = GameObject.Instantiate(spiritAsset.Prefab) as GameObject;

            // With no parent, the instance keeps its prefab layer, shadow settings and
            // instantiated placement.
            if(this.PosTrans != null){

                // The layer is copied from the parent only when it differs.
                if(this.PosTrans.gameObject.layer != this.SpiritObject.layer){
                    CommonFunc.SetLayer(SpiritObject, PosTrans.gameObject.layer);
                }
                SkinnedMeshRenderer[] meshRenders= SpiritObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                int length = meshRenders.Length;
                // Counts down from length-1 to 0, visiting every skinned renderer once.
                for(; --length >= 0;){
                    meshRenders[length].receiveShadows = false;//这里关闭阴影的接收避免场景刷新mesh出问题
                }

                // After parenting, the local transform is reset so the model sits exactly on
                // PosTrans with unit scale.
                SpiritObject.transform.parent = PosTrans.transform;
                SpiritObject.transform.localScale = Vector3.one;
                SpiritObject.transform.localRotation = Quaternion.identity;
                SpiritObject.transform.localPosition = Vector3.zero;
            }
        }

        void InitState()
        {
            spiritStateCtrl = new RoomSpiritStateController(this);

            RoomSpiritIdleState defaultState = RoomSpiritStateFactory.GetIdleState();

            spiritStateCtrl.ChangeState(defaultState);
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Destroy()
        {
            // FootTrans and the shadow instance are children of SpiritObject, so destroying it
            // removes them too.
            GameObject.Destroy(SpiritObject);

            spiritAsset.Destroy();

            if(shadowAsset != null){
                shadowAsset.Destroy();
                shadowAsset = null;
            }

            HideTopUI();
        }
        
        #region 精灵顶部头像UI
        /// <summary>
        /// Creates a FootRoot child once, at the model origin and on the model's layer. Its
        /// FollowPosition targets the Bip001 child with the x and z flags set.
        /// </summary>
        public Transform FootTrans{
            get{
                if(footTrans == null){
                    GameObject _footObj = new GameObject("FootRoot");
                    footTrans = _footObj.transform;
                    footTrans.parent = SpiritObject.transform;
                    footTrans.localPosition = Vector3.zero;
                    footTrans.localRotation = Quaternion.identity;
                    footTrans.localScale = Vector3.one;
                    _footObj.layer = SpiritObject.layer;
                    FollowPosition ff = _footObj.AddComponent<FollowPosition>();
                    ff.x = true;
                    ff.z = true;

                    ff.targetTrans = SpiritObject.transform.Find("Bip001");
                }
                return footTrans;
            }
        }

        /// <summary>
        /// Repeated calls are ignored while shadowAsset is non-null. When the load finishes, the
        /// instance is attached to FootTrans at 0.6 scale, which needs SpiritObject to exist by
        /// then.
        /// </summary>
        public void LoadShadow()
        {

            if(shadowAsset == null){
                shadowAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Char, "char_shadow");
                shadowAsset.Load(()=>{
                    GameObject obj = GameObject.Instantiate(shadowAsset.Prefab) as GameObject;
                    obj.transform.parent = FootTrans;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localRotation = Quaternion.identity;
                    obj.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
                    obj.SetActive(true);
                });
            }
        }

        /// <summary>
        /// Recycles any current top UI first, so only one is held at a time. The new one is
        /// anchored at TopTrans and shows the config name and quality.
        /// </summary>
        public void ShowTopUI(Camera ca){
            HideTopUI();
            topUI = AppInterface.GUIModule.BillboardUI.GetSpiritTopUI(TopTrans, ca);
            topUI.Show(this.ConfigData.f_SpiritName, ConfigData.f_SpiritQuality, true);
        }

        /// <summary>
        /// Only toggles an existing top UI. It does nothing when none is shown.
        /// </summary>
        public void SetTopUIActive(Camera ca,bool isShow)
        {
            if(topUI != null)
            {
                topUI.SetTopUIShow(isShow);
            }
        }

        /// <summary>
        /// topUI is set to null here, so a second call does nothing.
        /// </summary>
        public void HideTopUI(){
            if(topUI != null){
                AppInterface.GUIModule.BillboardUI.RecycleSpiritUI(topUI);
                topUI = null;
            }
        }
        #endregion

        public void MoveFreely(Transform[] spiritInitPos)
        {
            // The coroutine runs on GameDefine.Mono, so it keeps going until SpiritObject is
            // destroyed.
            GameDefine.Mono.StartCoroutine(OnMoveFreely(spiritInitPos));
        }

        /// <summary>
        /// Adds a NavMeshAgent and a LookAt to the model, then loops forever. Each cycle picks a
        /// point, walks to it if a path exists, waits, and then returns to idle.
        /// </summary>
        private IEnumerator OnMoveFreely(IList<Transform> spiritInitPos)
        {
            NavMeshAgent agent = this.SpiritObject.gameObject.AddComponent<NavMeshAgent>();

            agent.acceleration = 40;
            agent.speed = 0.75f;
            agent.updateRotation = false;
            agent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            agent.autoTraverseOffMeshLink = false;

            // The agent stays disabled until a path is found.
            agent.enabled = false;
            Animation anim = this.SpiritObject.GetComponent<Animation>();

            SpiritObject.AddComponent<LookAt>();
            NavMeshPath path = new NavMeshPath();

            int i = 0;

            Vector3 temp = new Vector3();

            for (; ; )
            {
                // Points are taken in order by i % Count. For example, with 3 points and i
                // starting at 1, the targets run 1, 2, 0, 1, and so on.
                ++i;
                if (this.SpiritObject != null)
                {
                    // A point at the model's exact position is skipped by advancing i by 0 to 2 at
                    // random, then retrying.
                    while ((temp = spiritInitPos[i % spiritInitPos.Count].transform.position) == this.SpiritObject.transform.position)
                    {
                        i += UnityEngine.Random.Range(0, 3);
                    }

                    // Area mask 1 is passed. Movement and the "move" animation start only when
                    // CalculatePath succeeds.
                    if (NavMesh.CalculatePath(this.SpiritObject.transform.position, temp, 1, path))
                    {
                        agent.enabled = true;
                        anim.Play("move");
                        agent.SetDestination(temp);
                        agent.updateRotation = false;
                    }
                }


                // The integer Random.Range excludes its maximum, so the wait is 0 to 19 checks,
                // one second apart. The wait ends early within 1 unit of the target, and the
                // coroutine ends if the model is gone.
                int time = UnityEngine.Random.Range(0, 20);
                for (int j = 0; j <time ; j++)
                {
                    yield return new WaitForSeconds(1);
                    if(!this.SpiritObject)
                    {
                        yield break;
                    }
                    else
                    {
                        if (Vector3.Distance(this.SpiritObject.transform.position, temp) <= 1)
                        {
                            break;
                        }
                    }
                }
                // The agent is disabled and "idle" plays before the next point is chosen.
                if (agent != null)
                {
                    agent.enabled = false;
                    anim.Play("idle");
                }
            }
        }
    }
}
