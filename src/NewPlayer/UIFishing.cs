/*
 * Shows a fish model in the UI. The constructor adds a root named after the fish ID under the
 * given parent. AsyncLoadModel loads the model and attaches it under that root. CreateRoleCamera
 * renders the parent's contents into a temporary RenderTexture. The camera is reference counted,
 * so each CreateRoleCamera call pairs with a DestroyRoleCamera or Destroy call; Destroy also
 * removes the model and the parent object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace NewPlayer
{
    public class UIFishing
    {
        private static uint counter = 0;
        public Transform parent;//父类
        private Transform allRoot;//需要附加到的根节点

        public GameObject model;
        private static List<string> STRANIM = null;
        private string m_FishingName = "";
        private Action loadCallback;
        public uint number;

        private static Quaternion CommonRatation = Quaternion.Euler(5, 180, 0);
        private static Quaternion RideRatation = Quaternion.Euler(5, 180, 0);
        private Quaternion cameraRotation = CommonRatation;

        private int cameraFOV = 15;
        public GameObject fishingCamer;//相机
        public Camera uiPlayerCa;
        private RenderTexture rtt;
        public bool isUpdateAni = true;

        private bool isLoadComplete;
        private ModelAssetItem m_ModelAsset;
        public uint m_FishID;
        public bool isPlayCostumeAnim = false;
        private int cameraRefCount;

        //根节点
        public Transform FishingModelTrans
        {
            get
            {  //模型根节点
                return allRoot;
            }
        }

        public UIFishing(Transform par,string fishName , uint fishID)
        {
            parent = par;
            m_FishingName = fishName;
            m_FishID = fishID;
            //添加模型根节点
            GameObject goAll = NGUITools.AddChild(parent.gameObject);
            allRoot = goAll.transform;
            allRoot.name = m_FishID.ToString();
        }

        public IEnumerator AsyncLoadModel()
        {
            m_ModelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, m_FishingName);
            // The load callback instantiates the model under parent. The coroutine then polls
            // every frame, and once loading reports complete, LoadComplete moves the model under
            // the root.
            m_ModelAsset.Load(delegate () {
                model = (GameObject.Instantiate(m_ModelAsset.Prefab)) as GameObject;
                model.transform.parent = parent;
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;
                model.SetActive(true);
            });
            while (!m_ModelAsset.IsLoadComplete)
            {
                yield return null;
            }
            LoadComplete();
        }
        //模型读取成功
        private void LoadComplete()
        {
            //添加模型到背景上做显示
            Transform Fishmodel = model.transform;
            // Reparented with zeroed local position and rotation so the model sits at the root's
            // origin.
            Fishmodel.parent = allRoot;
            Fishmodel.localPosition = Vector3.zero;
            Fishmodel.localRotation = Quaternion.identity;

            // Passes the root's own layer so the newly attached model is set to match it.
            CommonFunc.SetLayer(allRoot.gameObject, allRoot.gameObject.layer);
            CheckCameraFOVValue();
        }

        private void CheckCameraFOVValue()
        {
        }
        public Camera CreateRoleCamera()
        {

            return CreateRoleCamera(1080, 720);
        }
        public Camera CreateRoleCamera(int width, int heigth)
        {
            // Counts every caller, but the camera and texture are built only on the first call, so
            // width and height from later calls are ignored.
            cameraRefCount++;
            if (fishingCamer == null)
            {
                Debug.Log(":    CreateRoleCamera");
                fishingCamer = new GameObject("PlayerCamera");
                fishingCamer.transform.parent = parent;
                // Placed 8 units out and turned 180 degrees about Y with a slight pitch, so it
                // looks back toward the model at the parent's origin, inside the 1 to 14 clip
                // range.
                fishingCamer.transform.localPosition = new Vector3(0, 1, 8);
                fishingCamer.transform.localRotation = cameraRotation;
                fishingCamer.transform.localScale = Vector3.zero;
                uiPlayerCa = fishingCamer.AddComponent<Camera>();
                // Clearing to fully transparent black leaves only the model visible in the render
                // texture.
                uiPlayerCa.clearFlags = CameraClearFlags.SolidColor;
                uiPlayerCa.backgroundColor = new Color(0, 0, 0, 0);
                uiPlayerCa.depth = -2;
                uiPlayerCa.cullingMask = 4195329;
                uiPlayerCa.fieldOfView = cameraFOV;
                uiPlayerCa.nearClipPlane = 1;
                uiPlayerCa.farClipPlane = 14;

                rtt = RenderTexture.GetTemporary(width, heigth, 24);
                rtt.antiAliasing = 2;
                rtt.filterMode = FilterMode.Bilinear;
                rtt.wrapMode = TextureWrapMode.Clamp;
                uiPlayerCa.targetTexture = rtt;
            }
            else
            {
                uiPlayerCa = fishingCamer.GetComponent<Camera>();
            }

            return uiPlayerCa;
        }

        public void Destroy()//销毁加载的模型
        {
            DestroyRoleCamera();

            if (model != null)
            {
                GameObject.Destroy(model);
                model = null;
            }

            if (parent)
            {
                // Destroying the parent also removes the root beneath it.
                GameObject.Destroy(parent.gameObject);
            }

        }

        public void DestroyRoleCamera()
        {
            // Only the call that brings the count to 0 releases the texture and camera; earlier
            // calls just drop a reference.
            cameraRefCount--;
            if (cameraRefCount == 0)
            {
                if (rtt != null)
                {
                    RenderTexture.ReleaseTemporary(rtt);
                    rtt = null;
                }
                if (fishingCamer != null)
                {
                    GameObject.Destroy(fishingCamer);
                    fishingCamer = null;
                }
            }
        }


    }
}
