/*
 * Builds and runs the 3D rank stage: a root object placed at (1000, 1000, 1000) holding a stage
 * model with its own camera and light, and a turntable of platforms, one for each rank type except
 * ERankType_Clothagnificence, ERankDataType_Lover and ERankDataType_Master. LoadModel registers
 * the drag listener and starts the stage load; ShowPlatformModel loads the platform prefab and, in
 * its callback, sets copies on a ring, hands each one to a PlatformCtrl and runs the caller's
 * action. IsLoadFinished becomes true only in whichever load callback runs second. Update spins
 * the turntable; drag events turn it by hand. Dispose tears everything down.
 */
using System.Collections;
using System.Collections.Generic;
using Common;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class RankController
    {
        private GameObject root;

        /// <summary>
        /// Root is created on first access. Dispose sets the field back to null, so the next access
        /// builds a fresh root.
        /// </summary>
        public GameObject Root
        {
            get
            {
                if (null == root)
                {
                    root = new GameObject("RankRoot");
                    root.transform.localPosition = new Vector3(1000f, 1000f, 1000f);
                }

                return root;
            }
        }

        /// <summary>
        /// The camera is static, so it is shared by every instance through StageCam. It is set when
        /// the stage finishes loading and cleared in Dispose.
        /// </summary>
        private static Camera StageCamera;

        public static Camera StageCam
        {
            get { return StageCamera; }
        }

        private GameObject StageObject;
        private ModelAssetItem StageAssetItem;
        private bool isLoadStageFinished;

        private GameObject PlatformRoot;

        private GameObject PlatformObject;
        private ModelAssetItem PlatformAssetItem;
        private bool isLoadPlatformFinished;

        private List<PlatformCtrl> PlatformCtrlList = new List<PlatformCtrl>();
        private Vector3[] PlatformPositionArray;

        private float autoRotateSpeed = 10f;

        private bool isLoadFinished;

        public bool IsLoadFinished
        {
            get { return isLoadFinished; }
        }

        System.Action loadPlatformFinishedAction;

        private bool isInitData;

        private float m_Rotation;

        public void LoadModel()
        {
            // Marks that the drag listener was added, so Dispose removes it and releases assets
            // only once per LoadModel.
            isInitData = true;

            Common.Messenger.Messenger<Vector2>.AddListener("DragMakeRankPlatformRotate", DragMakePlatformRotate);

            UICoroutine.uiCoroutine.StartCoroutine(LoadAllStaticModel());
        }

        /// <summary>
        /// The asset item is created and loaded only if none exists yet. The coroutine yields at
        /// most one frame and then ends; it does not wait for the load, and completion is handled
        /// by the callback.
        /// </summary>
        IEnumerator LoadAllStaticModel()
        {
            isLoadStageFinished = false;

            if (StageAssetItem == null)
            {
                StageAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_Rank, "rankscene");

                StageAssetItem.Load(OnFinishedLoadStageModelHandel);
            }

            if (!isLoadStageFinished)
            {
                yield return null;
            }
        }

        private void OnFinishedLoadStageModelHandel()
        {
            isLoadStageFinished = true;
            // True only if the platform load already finished; otherwise the platform callback
            // sets it later.
            isLoadFinished = isLoadPlatformFinished;

            StageObject = Object.Instantiate(StageAssetItem.Prefab) as GameObject;
            StageObject.transform.parent = Root.transform;
            StageObject.transform.localPosition = Vector3.zero;
            StageObject.transform.localRotation = Quaternion.identity;
            StageObject.transform.localScale = Vector3.one;

            StageObject.SetActive(true);

            //相机
            GameObject mCameraObj = new GameObject("Camera");
            mCameraObj.transform.parent = Root.transform;
            mCameraObj.transform.localPosition = new Vector3(0.23f, 1.09f, -1.85f);
            mCameraObj.transform.Rotate(2.6f, 180f, 0f);

            CommonFunc.SetLayer(StageObject, (int)CameraLayer.UIModel);
            StageCamera = mCameraObj.AddComponent<Camera>();

            // Renders only the NGUI and UIModel layers, and depth -1 draws it before cameras with
            // a higher depth.
            StageCamera.cullingMask = 1 << (int)CameraLayer.NGUI | 1 << (int)CameraLayer.UIModel;
            StageCamera.depth = -1f;
            StageCamera.fieldOfView = 55f;
            StageCamera.farClipPlane = 60f;

            CreateLight();

            // The world map is hidden while the stage exists; Dispose turns it back on.
            AppInterface.GUIModule.WorldMapCtrl.SetActive(false);
        }

        /// <summary>
        /// The action is stored and runs after the platforms have been created in
        /// OnFinishedLoadPlatFormHandle.
        /// </summary>
        public void ShowPlatformModel(System.Action act)
        {
            loadPlatformFinishedAction = act;

            UICoroutine.uiCoroutine.StartCoroutine(LoadPlatformModel());
        }

        IEnumerator LoadPlatformModel()
        {
            isLoadPlatformFinished = false;
            if (PlatformAssetItem == null)
            {
                PlatformAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_Rank, "RankYuanTai");

                PlatformAssetItem.Load(OnFinishedLoadPlatFormHandle);
            }

            if (!isLoadPlatformFinished)
            {
                yield return null;
            }
        }

        private void CreateLight()
        {
            AppInterface.GUIModule.GetUIModelLight(0.75f);
        }

        private void OnFinishedLoadPlatFormHandle()
        {
            isLoadPlatformFinished = true;

            PlatformRoot = new GameObject("PlatformRoot");
            PlatformRoot.transform.parent = Root.transform;
            PlatformRoot.transform.localPosition = new Vector3(0.5f, 0.3f, -8.34f);
            PlatformRoot.transform.localRotation = Quaternion.identity;
            PlatformRoot.transform.localScale = Vector3.one;

            PlatformObject = Object.Instantiate(PlatformAssetItem.Prefab) as GameObject;
            // This instance is an inactive template. Copies made from it are also inactive, and
            // PlatformCtrl.InitInfo activates a copy only when its rank has data.
            PlatformObject.SetActive(false);
            PlatformObject.transform.parent = Root.transform;
            PlatformObject.transform.localPosition = Vector3.zero;
            PlatformObject.transform.localRotation = Quaternion.identity;
            PlatformObject.transform.localScale = Vector3.one;

            CommonFunc.SetLayer(PlatformObject, (int)CameraLayer.UIModel);

            //生成转台
            Vector3 centerPos = Vector3.zero;

            var RankDict = CSingleton<ClientRank>.Singleton.CurrRankData.generalItemDataDic;

            // Counts one ring slot for each rank type except the three excluded ones. For example,
            // 6 entries that include Lover and Master give 4 slots.
            int count = RankDict.Count;
            if (RankDict.ContainsKey(ERankType.ERankType_Clothagnificence))
            {
                count--;
            }

            if (RankDict.ContainsKey(ERankType.ERankDataType_Lover))
            {
                count--;
            }

            if (RankDict.ContainsKey(ERankType.ERankDataType_Master))
            {
                count--;
            }

            InitPosFromCircularRing(out PlatformPositionArray, centerPos, count, 3f);
            if (PlatformPositionArray != null)
            {
                int platformIndex = 0;
                // The three types are skipped here as well, so platformIndex stays within the
                // array sized by count. Dictionary key order decides which rank gets which ring
                // position.
                foreach (var t in RankDict.Keys)
                {
                    if (t == ERankType.ERankType_Clothagnificence ||
                        t == ERankType.ERankDataType_Lover ||
                        t == ERankType.ERankDataType_Master)
                    {
                        continue;
                    }

                    GameObject targetParent = new GameObject(string.Format("Platform_{0}", platformIndex.ToString()));
                    targetParent.transform.parent = PlatformRoot.transform;

                    targetParent.transform.localPosition = PlatformPositionArray[platformIndex];
                    targetParent.transform.localRotation = Quaternion.identity;
                    targetParent.transform.localScale = Vector3.one;


                    GameObject PlatformObj = Object.Instantiate(PlatformObject);
                    PlatformObj.transform.parent = targetParent.transform;
                    PlatformObj.transform.localPosition = Vector3.zero;
                    PlatformObj.transform.localRotation = Quaternion.identity;
                    PlatformObj.transform.localScale = Vector3.one;

                    var platform = PlatformObj.AddComponent<PlatformCtrl>();
                    platform.InitInfo(t, targetParent.transform, StageCamera);
                    PlatformCtrlList.Add(platform);

                    platformIndex++;
                }

                if (loadPlatformFinishedAction != null)
                {
                    loadPlatformFinishedAction();
                }
            }

            // Auto rotation starts once the platforms exist.
            isAutoRotate = true;
            isLoadFinished = isLoadStageFinished;
        }

        /// <summary>
        /// 模拟转台上面的队列分布
        /// </summary>
        private void InitPosFromCircularRing(out Vector3[] posArray, Vector3 centerPos, int count, float radius)
        {
            // Positions are spaced evenly on a circle in the XZ plane, with the angle step in
            // radians. For count 4 and radius 3 the step is π/2, giving (3,0,0), (0,0,3), (-3,0,0)
            // and (0,0,-3). With count 0 the array is empty and the loop does not run.
            posArray = new Vector3[count];
            float angle = 360f / count * Mathf.PI / 180f;

            for (int i = 0, imax = count; i < imax; i++)
            {
                float posX = radius * Mathf.Cos(angle * i);
                float posZ = radius * Mathf.Sin(angle * i);

                Vector3 targetPos = new Vector3(posX, 0f, posZ) + centerPos;
                posArray[i] = targetPos;
            }
        }

        public void Dispose()
        {
            // The root and everything under it are destroyed even if LoadModel was never called;
            // the rest of the cleanup runs only after LoadModel.
            if (null != root)
            {
                Object.Destroy(root);
                root = null;
            }

            if (!isInitData)
            {
                return;
            }

            isInitData = false;

            Common.Messenger.Messenger<Vector2>.RemoveListener("DragMakeRankPlatformRotate", DragMakePlatformRotate);

            if (StageAssetItem != null)
            {
                StageAssetItem.Destroy();
                StageAssetItem = null;
            }

            isLoadFinished = false;
            isLoadStageFinished = false;
            // Clearing the static camera also makes StageCam return null for every other caller.
            StageCamera = null;

            if (PlatformAssetItem != null)
            {
                PlatformAssetItem.Destroy();
            }

            PlatformAssetItem = null;

            // Each PlatformCtrl disposes its characters and destroys its own object.
            if (PlatformCtrlList.Count > 0)
            {
                for (int i = 0, imax = PlatformCtrlList.Count; i < imax; i++)
                {
                    PlatformCtrlList[i].Dispose();
                }

                PlatformCtrlList.Clear();
            }

            AppInterface.GUIModule.WorldMapCtrl.SetActive(true);

            loadPlatformFinishedAction = null;
        }

        //是否自动旋转
        bool isAutoRotate;

        /// <summary>
        /// 转动
        /// </summary>
        public void Update()
        {
            if (null == PlatformRoot)
            {
                return;
            }

            if (!isAutoRotate)
            {
                return;
            }

            // Turns at autoRotateSpeed degrees per second around the local Y axis, so at 10 a full
            // turn takes 36 seconds.
            PlatformRoot.transform.Rotate(0f, Time.deltaTime * autoRotateSpeed, 0f);
        }

        private float m_DragLimit = 0.5f;

        private GameObject lightObj;

        private void DragMakePlatformRotate(Vector2 delta)
        {
            // Any nonzero delta stops auto rotation, and a delta of exactly zero turns it back on.
            isAutoRotate = delta.x == 0f && delta.y == 0f;

            if (null == PlatformRoot)
            {
                return;
            }

            // Only horizontal drag is used, scaled by m_DragLimit and inverted. For example,
            // delta.x 20 turns the turntable by -10 degrees.
            PlatformRoot.transform.Rotate(Vector3.up, -delta.x * m_DragLimit);
        }
    }
}
