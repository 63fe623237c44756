/*
 * Base loader for an idol stage scene, run through coroutines on GameDefine.Mono because the class
 * is not a MonoBehaviour. Start registers messages and starts AsyncLoadModel, which waits until
 * isReadyAllOtherPlayerData is set. It then loads the stage, the characters and the extras in that
 * order, each step waiting on a flag set by its matching Complete method. Subclasses override the
 * Load and GetOtherPlayerData hooks and fill in the totals that responses and model loads are
 * counted against. Camera animation, top UI and disposal share the stage root, camera and player
 * dictionary built during loading.
 */
using ClientData;
using Common;
using Common.Messenger;
using static GuiderData;
using NewPlayer;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa.Network;
using JallaRa.Network.Utility;

namespace Modules.UI
{

    public class IdolStageController
    {
        protected Animation StageCamAni;

        protected Camera StageCamera;

        /// <summary>
        /// Camera local position saved by PlayCamAnimation and restored by ResetCamAnimation.
        /// </summary>
        protected Vector3 StageCamOriginalPos = Vector3.zero;

        protected Guider Dabai;

        protected GameObject DabaiObj;

        /// <summary>
        /// Readiness gate: GetOtherPlayerDataRes counts responses against
        /// otherPlayerDataTatalCount, which subclasses set, and sets isReadyAllOtherPlayerData when
        /// they match.
        /// </summary>
        protected int otherPlayerDataCount = 0;
        protected bool isReadyAllOtherPlayerData = false;
        protected int otherPlayerDataTatalCount = 0;

        protected ParamIdolStage StageParam;
        protected ModelAssetItem modelAsset = null;
        protected GameObject modelRoot = null;
        /// <summary>
        /// 模型加载标志
        /// </summary>
        private bool isLoadAllModelFinished = false;

        /// <summary>
        /// Becomes true only at the end of AsyncLoadModel, after characters, extras and top UI are
        /// in place; Dispose clears it.
        /// </summary>
        public bool IsLoadAllModelFinished
        {
            get
            {
                return isLoadAllModelFinished;
            }
        }


        /// <summary>
        /// 所有玩家的数据
        /// </summary>
        protected Dictionary<uint, IdolPlayerData> dicAllIdolPlayerData = new Dictionary<uint, IdolPlayerData>();

        private bool isPlayerAnimationFinished = false;

        /// <summary>
        /// Set true only at the end of AsyncLoadModel, together with IsLoadAllModelFinished.
        /// </summary>
        public bool IsPlayerAnimationFinished
        {
            get
            {
                return isPlayerAnimationFinished;
            }
        }

        private bool isLoadStageComplete = false;

        /// <summary>
        /// LoadCharacterComplete counts finished models up to loadCharacterTotalCount, which
        /// LoadCharacter overrides set.
        /// </summary>
        private int loadCharacterCount = 0;
        protected bool isLoadCharacterComplete = false;
        protected int loadCharacterTotalCount = 0;

        protected bool isLoadOtherComplete = false;

        #region 方法



        public virtual void RegisterMessage()
        {

        }

        public virtual void UnRegisterMessage()
        {

        }

        public virtual Vector3 GetChairScreenPosByIndex(int index)
        {
            return Vector3.zero;
        }

        //设置模型显隐
        public virtual void SetActive(bool active)
        {
            // Guards calls made before the stage is instantiated or after Dispose.
            if (null != modelRoot)
            {
                modelRoot.SetActive(active);
            }
        }

        public virtual void Start(ParamIdolStage param)
        {
            // RegisterMessage runs first, so listeners added by overrides exist before any
            // subclass sends requests.
            RegisterMessage();
            CSingleton<ClientIdol>.Singleton.RegisterGetOtherPlayerInfo();
            StageParam = param;
            // The coroutine yields at once while isReadyAllOtherPlayerData is false, so subclass
            // Start code can still send its requests.
            GameDefine.Mono.StartCoroutine(AsyncLoadModel());
        }

        /// <summary>
        /// Unity does not call this on a plain class, so the owner must call it each frame to tick
        /// every loaded player.
        /// </summary>
        public virtual void Update()
        {
            if (dicAllIdolPlayerData.Count > 0)
            {
                foreach (KeyValuePair<uint, IdolPlayerData> item in dicAllIdolPlayerData)
                {
                    item.Value.Update();
                }
            }
        }

        public virtual void RefreshAllCharacter()
        {
            RefreshCharacters();
        }

        protected virtual void GetOtherPlayerData()
        {
            CSingleton<ClientIdol>.Singleton.ClearOtherPlayerInfo();
            otherPlayerDataCount = 0;
            isReadyAllOtherPlayerData = false;
        }

        protected virtual void GetOtherPlayerDataRes()
        {
            // For example, with a total of 2, the first response leaves the gate shut and the
            // second opens it.
            otherPlayerDataCount++;
            if (otherPlayerDataCount == otherPlayerDataTatalCount)
            {
                isReadyAllOtherPlayerData = true;
            }
        }

        /// <summary>
        /// Reloads only the characters: counters and flags are reset, then AsyncLoadCharacter waits
        /// for fresh data, leaving the stage and extras as they are.
        /// </summary>
        private void RefreshCharacters()
        {
            otherPlayerDataCount = 0;
            isReadyAllOtherPlayerData = false;
            loadCharacterCount = 0;
            isLoadCharacterComplete = false;
            GameDefine.Mono.StartCoroutine(AsyncLoadCharacter());
        }

        IEnumerator AsyncLoadCharacter()
        {
            while (!isReadyAllOtherPlayerData)
            {
                yield return null;
            }
            // LoadCharacter overrides rebuild dicAllIdolPlayerData; the loop below only waits for
            // their completion callbacks.
            LoadCharacter();
            while (!isLoadCharacterComplete)
            {
                yield return null;
            }
        }

        IEnumerator AsyncLoadModel()
        {
            while (!isReadyAllOtherPlayerData)
            {
                yield return null;
            }

            // Cleared before loading, so callers polling the public flags see the scene as
            // unfinished.
            isLoadAllModelFinished = false;
            isPlayerAnimationFinished = false;

            isLoadStageComplete = false;
            LoadStage();
            while (!isLoadStageComplete)
            {
                yield return null;
            }
            //生成玩家
            isLoadCharacterComplete = false;
            loadCharacterCount = 0;
            // Characters load only after the stage root exists, because overrides parent models
            // under modelRoot.
            LoadCharacter();
            while (!isLoadCharacterComplete)
            {
                yield return null;
            }

            //生成搞其他杂物
            LoadOther();
            while (!isLoadOtherComplete)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.25f);
            if (UIManager.IsUIShowing(UIFlag.ui_idol_entry))
            {
                UIManager.HideUIWnd(UIFlag.ui_idol_entry);
            }

            // ShowTopUI passes StageCamera, so overrides must have found the camera by this point.
            ShowTopUI();
            isLoadAllModelFinished = true;
            isPlayerAnimationFinished = true;
        }

        #region Load

        protected virtual void LoadStage()
        {
            modelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Stage, StageParam.StageName);
            modelAsset.Load(LoadStageComplete);
        }

        protected virtual void LoadStageComplete()
        {
            // Instantiates the prefab loaded in LoadStage; the step is flagged done only after the
            // light, layer and active state are set.
            modelRoot = GameObject.Instantiate(modelAsset.Prefab) as GameObject;
            modelRoot.name = "modelRoot";
            modelRoot.transform.localPosition = new Vector3(0, 5000f, 0);
            modelRoot.transform.localRotation = Quaternion.identity;
            modelRoot.transform.localScale = Vector3.one;
            GameObject lightChildren = new GameObject("Light");
            lightChildren.transform.parent = modelRoot.transform;
            lightChildren.transform.localRotation = Quaternion.identity;
            Light light = lightChildren.AddComponent<Light>();
            light.type = LightType.Directional;
            light.color = new Color32(190, 190, 190, 255);
            NGUITools.SetLayer(modelRoot, (int)CameraLayer.Default);
            modelRoot.SetActive(true);
            isLoadStageComplete = true;
        }

        protected virtual void LoadCharacter()
        {
            // Default for stages without characters: marks the step done at once so AsyncLoadModel
            // does not wait.
            isLoadCharacterComplete = true;
        }

        protected virtual void LoadCharacterComplete()
        {
            loadCharacterCount++;
            if (loadCharacterCount == loadCharacterTotalCount)
            {
                isLoadCharacterComplete = true;
            }
        }

        /// <summary>
        /// The defaults mark the extras step done at once; overrides that load assets call
        /// LoadOtherComplete when finished.
        /// </summary>
        protected virtual void LoadOther() { isLoadOtherComplete = true; }

        protected virtual void LoadOtherComplete() { isLoadOtherComplete = true; }

        #endregion

        protected virtual void ShowTopUI()
        {
            foreach (KeyValuePair<uint, IdolPlayerData> item in dicAllIdolPlayerData)
            {
                item.Value.ShowTopUI(StageCamera);
            }
        }

        public virtual void PlayCamAnimation()
        {
            if (null != StageCamAni)
            {
                // Stored before playing so ResetCamAnimation can put the camera back.
                StageCamOriginalPos = StageCamAni.gameObject.transform.localPosition;
                StageCamAni.enabled = true;
                StageCamAni.Play();
            }
            if (null != Dabai)
            {
                // When the action ends, the Guider stops and its object is hidden.
                Dabai.SetEndActionCallback(() =>
                {
                    Dabai.Stop();
                    DabaiObj.SetActive(false);
                });
                DabaiObj.SetActive(true);
                DabaiObj.transform.localPosition = Vector3.zero;
                Dabai.PlayAction(ActionType.DragIdolAnnunciatePanel);
            }
        }

        public virtual void ResetCamAnimation()
        {
            if (null != StageCamAni)
            {
                StageCamAni.Stop();
                StageCamAni.gameObject.transform.localPosition = StageCamOriginalPos;
            }
            // Both must exist, because Dabai is stopped and the object moved back to the offset it
            // was parked at.
            if (null != Dabai && null != DabaiObj)
            {
                Dabai.Stop();
                DabaiObj.transform.localPosition = new Vector3(1000, 1000, 1000);
            }
        }

        public virtual void Dispose()
        {
            // Unregisters, destroys the stage asset and root, resets flags, disposes each player,
            // then calls UnRegisterMessage.
            CSingleton<ClientIdol>.Singleton.UnRegisterGetOtherPlayerInfo();
            if (modelAsset != null)
            {
                modelAsset.Destroy();
            }
            modelAsset = null;
            if (null != modelRoot)
            {
                GameObject.Destroy(modelRoot);
            }
            modelRoot = null;
            isLoadAllModelFinished = false;
            isReadyAllOtherPlayerData = false;
            foreach (KeyValuePair<uint, IdolPlayerData> item in dicAllIdolPlayerData)
            {
                item.Value.Dispose();
            }
            dicAllIdolPlayerData.Clear();
            UnRegisterMessage();
        }

        #endregion
    }
}
