/*
 * Displays a single model or furniture piece in the UI through a camera that renders into a
 * temporary RenderTexture. The constructor adds a root under the given parent. The load coroutines
 * create the instance under the parent, and once every needed asset has loaded, LoadComplete moves
 * it under the root with the requested rotation. SetCameraSetting creates or reuses the camera and
 * counts each call; DestroyRoleCamera releases the camera when the count returns to zero. Destroy
 * drops a camera reference, releases the asset items and the model, then removes the parent
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using Room;
using UnityEngine;

namespace NewPlayer
{
    public class UIModel
    {
        private Transform m_Parent;//父类
        private Transform m_AllRoot;//需要附加到的根节点
        private GameObject m_Model;
        private GameObject m_CreateCamer;//相机
        public Camera uiPlayerCa;
        private RenderTexture rtt;

        private ModelAssetItem m_ModelAsset;
        private MainImageAssetItem m_ImageAsset;
        private MaterialAssetItem m_MaterialAsset;
        private int m_CameraRefCount;
        //根节点
        public Transform ModelTrans
        {
            get
            {  //模型根节点
                return m_AllRoot;
            }
        }
        /// <summary>
        /// 构造函数.
        /// <param name="parent"></param>
        /// </summary>
        public UIModel(Transform parent)
        {
            m_Parent = parent;
            //添加模型根节点
            GameObject goAll = NGUITools.AddChild(parent.gameObject);
            m_AllRoot = goAll.transform;
        }

        public IEnumerator AsyncLoadModel(string assetName, Quaternion modelRot)
        {
            m_ModelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, assetName);
            m_ModelAsset.Load(delegate() {
                m_Model = (GameObject.Instantiate(m_ModelAsset.Prefab)) as GameObject;
                m_Model.transform.parent = m_Parent;
                m_Model.SetActive(true);
            });
            // Polls each frame until the model asset reports loaded; LoadComplete then uses the
            // instance the load callback created.
            while (!m_ModelAsset.IsLoadComplete)
            {
                yield return null;
            }
            LoadComplete(modelRot);
        }

        public IEnumerator AsyncLoadFurnitureModel(string assetName, bool isModelRes, FurnitureType furnitureType, Quaternion rotation)
        {
            // Wallpaper and floor are special. Without their own model resource they use a fixed
            // shared mesh per type and show assetName as an image on it.
            bool isSpecial = furnitureType == FurnitureType.Wallpaper || furnitureType == FurnitureType.Floor;
            string useAssetName = !isModelRes && isSpecial ? (furnitureType == FurnitureType.Wallpaper ? "ui_show_qiang" : "ui_show_di") : assetName;
            // assetName may hold "model|material". The part before '|' names the mesh and, for
            // special types with a model resource, the part after names the material; for example
            // "a|b" loads model "a" and material "b".
            string[] res = useAssetName.Split('|');
            m_ModelAsset = new ModelAssetItem(ModelAssetHelp.SubFolder_Furniture, res[0]);
            m_ModelAsset.Load(delegate() {
                m_Model = (GameObject.Instantiate(m_ModelAsset.Prefab)) as GameObject;
                m_Model.transform.parent = m_Parent;
                if (furnitureType == FurnitureType.Wallpaper) //背景牌子稍微大点
                {
                    m_Model.transform.localScale = new Vector3(0.72f, 0.72f, 1);
                }
                m_Model.SetActive(true);
                if (isSpecial)
                {
                    if (!isModelRes)
                    {
                        m_ImageAsset = new MainImageAssetItem(ImageAssetHelp.Subfolder_Furniture, assetName, true, false);
                        m_ImageAsset.Load(delegate () {
                            Material material = m_Model.GetComponent<MeshRenderer>().material;
                            // The image is applied only when the mesh's material exposes the
                            // _BaseRGB texture property.
                            if (material.HasProperty("_BaseRGB"))
                            {
                                material.SetTexture("_BaseRGB", m_ImageAsset.TexObject);
                            }
                        });
                    }
                    else //定义了资源名，地板、墙用材质
                    {
                        m_MaterialAsset = new MaterialAssetItem(ModelAssetHelp.SubFolder_Material, res[1]);
                        m_MaterialAsset.Load(delegate () {
                            Material material = m_Model.GetComponent<MeshRenderer>().material;
                            Material number = m_MaterialAsset.material;
                            // The loaded material replaces the renderer's material outright.
                            m_Model.GetComponent<MeshRenderer>().material = number;
                        });
                    }
                }
            });
            while (!m_ModelAsset.IsLoadComplete)
            {
                yield return null;
            }
            // For special types the coroutine also waits for the image or material asset, so the
            // model is moved into place with its look already applied.
            if (isSpecial)
            {
                if(!isModelRes && m_ImageAsset != null)
                {
                    while (!m_ImageAsset.IsLoadComplete)
                    {
                        yield return null;
                    } 
                }
                else if(m_MaterialAsset != null)
                {
                    while (!m_MaterialAsset.IsLoadComplete)
                    {
                        yield return null;
                    }
                }
            }
            LoadComplete(rotation);
        }
        //模型读取成功
        private void LoadComplete(Quaternion rotation)
        {
            //添加模型到背景上做显示
            Transform trans = m_Model.transform;
            trans.parent = m_AllRoot;
            trans.localPosition = Vector3.zero;
            trans.localRotation = rotation;
            // Reapplies the root's layer after the model is attached so the model matches it.
            CommonFunc.SetLayer(m_AllRoot.gameObject, m_AllRoot.gameObject.layer);
        }
        public void SetCameraSetting(LayerMask layer, float depth, float near, float far, float fieldOfView, 
            int width, int height, Vector3 pos, Vector3 rot, Color bgColor, CameraClearFlags flag)
        {
            // Every call counts as a camera reference. The camera and its settings are created
            // only on the first call; later calls reuse it.
            m_CameraRefCount++;
            if (m_CreateCamer == null)
            {
                // Resetting the root's rotation leaves the view angle to the camera and the
                // model's own rotation.
                m_AllRoot.localRotation = Quaternion.identity;
                m_CreateCamer = new GameObject("PlayerCamera");
                m_CreateCamer.transform.parent = m_Parent;
                m_CreateCamer.transform.localPosition = pos;
                m_CreateCamer.transform.localRotation = Quaternion.Euler(rot);
                m_CreateCamer.transform.localScale = Vector3.zero;
                uiPlayerCa = m_CreateCamer.AddComponent<Camera>();
                uiPlayerCa.clearFlags = flag;
                uiPlayerCa.backgroundColor = bgColor;
                uiPlayerCa.cullingMask = layer;
                uiPlayerCa.depth = depth;
                uiPlayerCa.nearClipPlane = near;
                uiPlayerCa.farClipPlane = far;
                uiPlayerCa.fieldOfView = fieldOfView;
            }
            else
            {
                uiPlayerCa = m_CreateCamer.GetComponent<Camera>();
            }
            // Runs on every call: a new temporary texture of the given size is taken and set as
            // the camera's target.
            rtt = RenderTexture.GetTemporary(width, height, 24);
            rtt.antiAliasing = 2;
            rtt.filterMode = FilterMode.Bilinear;
            rtt.wrapMode = TextureWrapMode.Clamp;
            uiPlayerCa.targetTexture = rtt;
        }

        public void Destroy()//销毁加载的模型
        {
            DestroyRoleCamera();
            DestroyAsset();
            if (m_Parent != null)
            {
                // Destroying the parent also removes the root and the camera, which are its
                // children.
                GameObject.Destroy(m_Parent.gameObject);
            }
        }

        public void DestroyRoleCamera()
        {
            // Only the call that returns the count to 0 releases the texture and destroys the
            // camera.
            m_CameraRefCount--;
            if (m_CameraRefCount == 0)
            {
                if (rtt != null)
                {
                    RenderTexture.ReleaseTemporary(rtt);
                    rtt = null;
                }
                if (m_CreateCamer != null)
                {
                    GameObject.Destroy(m_CreateCamer);
                    m_CreateCamer = null;
                }
            }
        }

        private void DestroyAsset()
        {
            // Each asset item and the instance are released and nulled, so a second Destroy finds
            // nothing left to free.
            if(m_ModelAsset != null)
            {
                m_ModelAsset.Destroy();
                m_ModelAsset = null;
            }
            if (m_Model != null)
            {
                GameObject.Destroy(m_Model);
                m_Model = null;
            }
            if (m_ImageAsset != null)
            {
                m_ImageAsset.Destroy();
                m_ImageAsset = null;
            }
            if (m_MaterialAsset != null)
            {
                m_MaterialAsset.Destroy();
                m_MaterialAsset = null;
            }
        }
    }
}
