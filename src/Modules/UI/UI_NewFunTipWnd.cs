/*
 * Plays the unlock presentation for newly opened functions. NewFunManager's static list queues
 * level-lock configs, and each show of UI_NewFunTipWnd takes the first one and runs AsyncShowInfo
 * as a coroutine. That coroutine clones the matching world-map building or a named scene object
 * into the window, plays a chain of effects while the clone shrinks away, moves an effect toward
 * the building's place on screen and then closes the window. LoadEffect keeps one effect instance
 * alive at a time, replacing the previous one before each step. NewFunItemCtrl drives one function
 * icon whose background fade is chained to its icon fade.
 */
using Common;
using Modules;
using Modules.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class NewFunItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite sprIconBG;
        [SerializeField]
        private UISprite sprIcon;
        [SerializeField]
        private UILabel lblFunName;
        [SerializeField]
        private TweenAlpha iconBGTa;
        [SerializeField]
        private TweenAlpha iconTa;

        /// <summary>
        /// Caches gameObject on the first read so that later reads reuse the stored reference.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                    obj = gameObject;
                return obj;
            }
        }

        private GameObject obj;

        /// <summary>
        /// Makes both sprites invisible and chains the icon fade to the end of the background fade,
        /// so PlayAnimation shows the background first and then the icon. Since InitInfo calls it,
        /// each reuse starts hidden.
        /// </summary>
        void InitAwake()
        {
            sprIconBG.alpha = 0;
            sprIcon.alpha = 0;
            iconBGTa.SetOnFinished(PlayIconAnimation);
        }

        public void InitInfo(Item_t_levellock config)
        {
            InitAwake();
            if (config != null)
            {
                // Casting the ID to eFuncOpenKey and concatenating yields the enum member's name
                // as the sprite name, and an ID with no matching member yields its digits. A null
                // config keeps the previous icon and name but still activates the item.
                sprIcon.spriteName = "" + (eFuncOpenKey)(config.f_FuncID);
                lblFunName.text = config.f_FuncName;
            }
            cachedGameObject.SetActive(true);
        }

        public void PlayAnimation()
        {
            PlayerIconBGAnimation();
        }

        private void PlayerIconBGAnimation()
        {
            iconBGTa.PlayForward();
        }

        private void PlayIconAnimation()
        {
            iconTa.PlayForward();
        }

        /// <summary>
        /// Returns the component already on the given object without cloning it; Clone adds a new
        /// instance under parent.
        /// </summary>
        public static NewFunItemCtrl ShowFpsOnGUI(GameObject prefab)
        {
            return prefab.GetComponent<NewFunItemCtrl>();
        }

        public static NewFunItemCtrl Clone(GameObject parent, GameObject prefab)
        {
            return NGUITools.AddChild(parent, prefab).GetComponent<NewFunItemCtrl>();
        }
    }

    public class NewFunExtendData
    {
        public uint oldLevel;
        public uint newLevel;
    }


    public class NewFunManager
    {
        /// <summary>
        /// Queue of unlocked functions waiting to be shown. AsyncShowInfo reads element 0 on every
        /// show, so the list must hold at least one entry when the window opens or that read
        /// throws.
        /// </summary>
        public static List<Item_t_levellock> configList = new List<Item_t_levellock>();
        public static bool guideIng = false;
    }

    public class UI_NewFunTipWnd : UIWndBase
    {
        /// <summary>
        /// 所有新解锁的功能列表
        /// </summary>
        private List<NewFunItemCtrl> CurrAllNewFunList = new List<NewFunItemCtrl>();

        [SerializeField]
        private GameObject objBG;

        #region UITIP
        [SerializeField]
        private UILabel titleLabel;
        /// <summary>
        /// 标题
        /// </summary>
        [SerializeField]
        private UISprite sprTitle;
        /// <summary>
        /// 背景
        /// </summary>
        [SerializeField]
        private UISprite sprBG;
        [SerializeField]
        private Vector3 vecBGOrigin;

        [SerializeField]
        private GameObject objLTitleFlag;
        [SerializeField]
        private GameObject objRTitleFlag;
        [SerializeField]
        private Vector3 vec3LOrigin;
        [SerializeField]
        private Vector3 vec3ROrigin;

        [SerializeField]
        private TweenScale bgTs;

        [SerializeField]
        private TweenTransform lTitleFlagAni;
        [SerializeField]
        private TweenTransform rTitleFlagAni;

        [SerializeField]
        private Transform itemGridCenter;

        private NewFunExtendData CurrExtendData;
        #endregion UITIP

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                    obj = gameObject;
                return obj;
            }
        }

        private GameObject obj;

        #region Effect

        /// <summary>
        /// Played in sequence by AsyncShowInfo: index 0 on opening, 1 before the building shrinks,
        /// 2 as the effect that moves to the target, and 3 at the target.
        /// </summary>
        private string[] effectAnis = new string[] {
                "uifx_gnkq_001" ,
                "uifx_gnkq_002" ,
                "uifx_gnkq_003" ,
                "uifx_gnkq_004",
                "uifx_gnkq_005"
        };

        

        private EffectAssetItem effectAsset;
        private GameObject effectGo;

        private float showTime = 10f;

        #endregion Effect
        /// <summary>
        /// Starts the window inactive, with the background at its origin scale, the title flags
        /// hidden at their origin positions and the title transparent. The left flag tween's finish
        /// plays every item's icon animation.
        /// </summary>
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            UIEventListener.Get(objBG).onClick = OnClickBG;
            cachedGameObject.SetActive(false);
            sprBG.cachedTransform.localScale = vecBGOrigin;
            SetTitleFlagStatus(false);

            objLTitleFlag.transform.localPosition = vec3LOrigin;
            objRTitleFlag.transform.localPosition = vec3ROrigin;
            sprTitle.alpha = 0;
            lTitleFlagAni.SetOnFinished(PlayerIconBGAnimation);
        }

        private void SetTitleFlagStatus(bool isShow)
        {
            objLTitleFlag.SetActive(isShow);
            objRTitleFlag.SetActive(isShow);
        }

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_new_fun_tip;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            SetActiveByRoot(true);

            if(wndData != null && wndData.ExData != null)
            {
                // The as cast leaves CurrExtendData null when ExData holds another type.
                CurrExtendData = wndData.ExData as NewFunExtendData;
            }
           
            StartCoroutine(AsyncShowInfo());
        }

        IEnumerator AsyncShowInfo()
        {
            // Takes and removes the oldest queued config, so each show presents one function and
            // the next show presents the following one.
            Item_t_levellock levelLock = NewFunManager.configList[0];
            NewFunManager.configList.Remove(levelLock);
            Vector3 targetPos = Vector3.zero;
            Vector3 buildIngScale = new Vector3(11f, 11f, 11f);
            titleLabel.text = levelLock.f_FuncName;
            yield return LoadEffect(effectAnis[0], new Vector3(0, -160, 0));
            // Config building types run one above the BuildingType ordinals, so a value of 3
            // selects ordinal 2; a value of 0 takes the scene-object path below.
            WorldMapView.BuildingType buildingType = (WorldMapView.BuildingType)(levelLock.f_BuildingType - 1);
            Action act = ()=>
            {

            };
            // Pans the map to the building with an empty completion callback; the coroutine goes
            // on without waiting for it.
            AppInterface.GUIModule.WorldMapCtrl.View.MoveBuildingToCenter(buildingType, act);
            WorldMapView.Building Building = AppInterface.GUIModule.WorldMapCtrl.View.GetBuilding(buildingType);
            
            GameObject NewBuilding;
            // Type 0 clones a scene object found by name under itemGridCenter at its world
            // position, and saves that local position as the effect's final target before moving
            // the clone to (12, 0, 0) at scale 2. GameObject.Find returns null when no active
            // object has that name.
            if(levelLock.f_BuildingType == 0)
            {
                GameObject sceneobj = GameObject.Find(levelLock.f_BuildingName);
                NewBuilding = GameObject.Instantiate(sceneobj, sceneobj.transform.position, Quaternion.identity, itemGridCenter);
                targetPos = NewBuilding.transform.localPosition;
                NewBuilding.transform.localPosition = new Vector3(12f,0f,0f);
                buildIngScale = new Vector3(2f, 2f, 2f);
                NewBuilding.transform.localScale = buildIngScale;
            }
            else
            {
                // Other types clone the map building's object under the window at (0, 10, -6) and
                // keep the default scale of 11.
                NewBuilding = GameObject.Instantiate(Building.Obj.gameObject,this.transform);
                NewBuilding.transform.localPosition = new Vector3(0, 10f,-6f);
            }
            
            /// 镜灵城 去斑点
            if (buildingType == WorldMapView.BuildingType.ElvenTown)
            {
                // Each building type below hides some decorative children of its clone by path and
                // picks its own scale; when the path is not found, only the scale changes.
                Transform temp = NewBuilding.transform.Find("Tween/jinglingcheng/GameObject");
                if (temp)
                {
                    temp.gameObject.SetActive(false);
                }
                buildIngScale = new Vector3(5.6f, 5.6f, 5.6f);
                NewBuilding.transform.localPosition = new Vector3(0, 30f, -6f);
                NewBuilding.transform.localScale = buildIngScale;
            }

            /// 竞技场
            if (buildingType == WorldMapView.BuildingType.Arena)
            {
                Transform arenaTransform = NewBuilding.transform.Find("Tween/jingjichang");
                if (arenaTransform)
                {
                    foreach (Transform subTransform in arenaTransform)
                    {
                        subTransform.gameObject.SetActive(false);
                    }
                }
                buildIngScale = new Vector3(6f, 6f, 6f);
                NewBuilding.transform.localScale = buildIngScale;
            }

            /// 商城
            if (buildingType == WorldMapView.BuildingType.Mall)
            {
                Transform mallTransform = NewBuilding.transform.Find("Tween/shangcheng");
                if (mallTransform)
                {
                    foreach (Transform subTransform in mallTransform)
                    {
                        subTransform.gameObject.SetActive(false);
                    }
                }
                buildIngScale = new Vector3(6f, 6f, 6f);
                NewBuilding.transform.localScale = buildIngScale;
            }
            
            /// 英雄榜
            if (buildingType == WorldMapView.BuildingType.HallofFame)
            {
                Transform hallOfFameTransform = NewBuilding.transform.Find("Tween/paihangbang");
                if (hallOfFameTransform)
                {
                    foreach (Transform subTransform in hallOfFameTransform)
                    {
                        subTransform.gameObject.SetActive(false);
                    }
                }
                buildIngScale = new Vector3(6f, 6f, 6f);
                NewBuilding.transform.localScale = buildIngScale;
            }

            /// 广场
            if (buildingType == WorldMapView.BuildingType.DanceHall)
            {
                Transform temp = NewBuilding.transform.Find("Tween/wudaodating/guangxian_001 (2)");
                if (temp)
                {
                    temp.gameObject.SetActive(false);
                }
                // The dance hall keeps whichever scale was chosen above, which is 11 for a map
                // building.
                NewBuilding.transform.localScale = buildIngScale;
            }

            /// 简易许愿池
            if (buildingType == WorldMapView.BuildingType.WishingWell)
            {
                Transform temp = NewBuilding.transform.Find("Tween/xuyuanchi");
                if (temp)
                {
                    foreach (Transform subTransform in temp)
                    {
                        subTransform.gameObject.SetActive(false);
                    }
                }
                buildIngScale = new Vector3(5f, 5f, 5f);
                NewBuilding.transform.localScale = buildIngScale;
            }

            /// 影像
            if (buildingType == WorldMapView.BuildingType.ImagingCenter
                || buildingType == WorldMapView.BuildingType.DanceRegiment
                || buildingType == WorldMapView.BuildingType.Idol
                )
            {
                // These three types only pick a scale, and the assignment after this block applies
                // it; for the other types that assignment repeats the scale already set.
                buildIngScale = new Vector3(7f, 7f, 7f);
            }
            NewBuilding.transform.localScale = buildIngScale;


            

            // Moves every descendant to the NGUI layer so the clone renders on the same layer as
            // the window's widgets rather than its original layer.
            foreach (var item in NewBuilding.GetComponentsInChildren<Transform>())
            {
                item.gameObject.layer = LayerMask.NameToLayer("NGUI");
            }

            yield return new WaitForSeconds(1.5f);
            yield return LoadEffect(effectAnis[1], new Vector3(0, 0, 0));
            bgTs.gameObject.SetActive(false);
            
            // Fifty steps with t = i × 0.02 run from the full scale down to 2% of it, for example
            // 11 to 0.22 on the last step, so zero is never reached. Each step waits at least 0.01
            // s, so the frame rate sets the real duration.
            for (int i = 0; i < 50; i++)
            {
                NewBuilding.transform.localScale = Vector3.Lerp(buildIngScale, Vector3.zero, i * 0.02f);
                yield return new WaitForSeconds(0.01f);
            }

            // With the building gone, the title, background and flags are hidden before the
            // travelling effect appears.
            titleLabel.gameObject.SetActive(false);
            objBG.SetActive(false);
            sprTitle.gameObject.SetActive(false);
            objLTitleFlag.SetActive(false);
            objRTitleFlag.SetActive(false);

            yield return LoadEffect(effectAnis[2], new Vector3(0, 0, 0));
            // Map buildings get their target by projecting the building's world position through
            // the map camera into NGUI coordinates; scene objects keep the local position saved
            // when they were cloned.
            if (levelLock.f_BuildingType != 0)
            {
                Vector3 buildingPos = AppInterface.GUIModule.WorldMapCtrl.View.Camera.WorldToScreenPoint(Building.Obj.transform.position);
                targetPos = GameHelper.TransformScreenPosToNGUIPos(buildingPos);
            }
            // Moves the current effect from the centre toward the target with t from 0.02 to 0.98;
            // the next effect is then created exactly at the target.
            for (int i = 1; i < 50; i++)
            {
                effectGo.transform.localPosition = Vector3.Lerp(Vector3.zero, targetPos, i * 0.02f);
                yield return new WaitForSeconds(0.01f);
            }

            yield return LoadEffect(effectAnis[3], targetPos);
            // Leaves the last effect time to play before the window closes.
            yield return new WaitForSeconds(0.9f);

            Close();
        }

        /// <summary>
        /// Destroys the previous asset and instance so that only one effect exists, then yields
        /// every frame until the load callback has placed the new instance at the given position.
        /// Callers yield on it, so each step waits until its effect exists.
        /// </summary>
        IEnumerator LoadEffect(string name, Vector3 postion)
        {
            if(effectAsset != null)
            {
                effectAsset.Destroy();
                effectAsset = null;
            }

            if(effectGo != null)
            {
                Destroy(effectGo);
            }

            bool loadDone = false;
            effectAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_Kaiqi, name);
            effectAsset.Load(() =>
            {
                effectGo = Instantiate(effectAsset.Prefab, this.transform) as GameObject;
                effectGo.transform.localPosition = postion;
                loadDone = true;
            });
            while (!loadDone)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Shows the title and both flags and starts the flag tweens; the left tween's finish then
        /// triggers the item animations.
        /// </summary>
        private void PlayTitleFlagAnimation()
        {
            sprTitle.alpha = 1f;
            SetTitleFlagStatus(true);
            lTitleFlagAni.PlayForward();
            rTitleFlagAni.PlayForward();
        }

        /// <summary>
        /// Runs when the left title flag tween finishes and plays each item's background-then-icon
        /// animation.
        /// </summary>
        private void PlayerIconBGAnimation()
        {
            for(int i = 0, max = CurrAllNewFunList.Count; i < max; ++i)
            {
                CurrAllNewFunList[i].PlayAnimation();
            }
        }

        private void OnClickBG(GameObject go)
        {

        }

        private void CloseUI()
        {
            OnClickBG(null);
        }
    }
}
