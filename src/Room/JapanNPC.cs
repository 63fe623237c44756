/*
 * Drives a room NPC placed under a stage. It loads its config, shows a name billboard and listens
 * for a global speak message. When the message is addressed to it, it opens either a courtyard
 * shop window or a dialog window. Speaking cross-fades an action clip and turns the NPC to the
 * local player. Whenever Texture is read, a child camera is enabled that renders the NPC into a
 * temporary render texture. Update falls back to idle when no clip plays, and turns the NPC back
 * to its starting facing once that camera is off or absent. OnDestroy unregisters the listener and
 * frees the billboard, loaded clips and texture.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Messenger;
using Modules.UI;
using UIAnimation;
using UnityEngine;

namespace Room
{
    /// <summary>
    /// 男女NPC
    /// </summary>
    public class JapanNPC : UnityEngine.MonoBehaviour
    {
        private Animation m_anim;

        /// <summary>
        /// Resolved lazily from the same GameObject and cached; Unity's null check on a destroyed
        /// component makes it query again.
        /// </summary>
        public Animation Anim
        {
            get
            {
                if (!m_anim)
                {
                    m_anim = GetComponent<Animation>();
                }

                return m_anim;
            }
        }

        public static string IdleAnim = "idle";

        public static string SpeakAnim = "jiaoliu"; //起始
        public static string SpeakAnim2 = "xingli"; //结尾循环

        /// <summary>
        /// Default height of the name billboard above the NPC, copied into topUIOffset by the
        /// static Init.
        /// </summary>
        public static float TopUIOffset = 1.7f;

        private Item_t_world_npc m_config;
        public Item_t_world_npc Config => m_config;

        private RoomBase m_room;

        private UI_Billboard_ModelName m_modelTop;

        /// <summary>
        /// 渲染NPC图像的摄像机
        /// </summary>
        private Camera m_camera;

        private RenderTexture m_texture;

        /// <summary>
        /// Each read creates the texture and camera on first use and re-enables the camera. The
        /// camera stays on, which keeps the NPC facing the player in Update, until OnSpeakFinished
        /// disables it.
        /// </summary>
        public RenderTexture Texture
        {
            get
            {
                if (!m_texture)
                {
                    m_texture = CreateRenderTexture();
                }

                if (!m_camera)
                {
                    m_camera = CreateCamera();
                }
                m_camera.targetTexture = m_texture;
                m_camera.enabled = true;
                return m_texture;
            }
        }

        /// <summary>
        /// The stage must contain a child at NpcPos/ followed by config.f_Resources; otherwise Find
        /// returns null and trans.gameObject throws. topUIOffset is set after AddComponent but
        /// before Start runs, so CreateTopUI sees it.
        /// </summary>
        public static JapanNPC Init(GameObject objStage, Item_t_world_npc config, RoomBase room)
        {
            Transform trans = objStage.transform.Find("NpcPos/" + config.f_Resources);
            JapanNPC npc = trans.gameObject.AddComponent<JapanNPC>();
            npc.Init(config, room);
            npc.topUIOffset = TopUIOffset;
            return npc;
        }

        private Camera CreateCamera()
        {
            GameObject go = new GameObject("NPCCamera");
            go.transform.parent = this.transform;
            // The camera sits one unit in front of the NPC at height 1.365, turned 180 degrees to
            // look back at it and tilted 5.5 degrees down. With the 0.6 to 1.5 clip range, only
            // objects near that distance are drawn.
            go.transform.localPosition = CameraLocalPos;
            go.transform.localRotation = Quaternion.Euler(CameraLocalRot);
            go.transform.localScale = Vector3.zero;
            Camera camera = go.AddComponent<Camera>();
            camera.clearFlags = CameraClearFlags.SolidColor;
            // A fully transparent clear lets the image be composited over other content; depth -2
            // renders it before cameras with a higher depth.
            camera.backgroundColor = new Color(0,0,0,0);
            camera.depth = -2;
            // Only the Feedback layer is rendered, so the NPC must be on that layer to appear in
            // the texture.
            camera.cullingMask = (1 << (int)CameraLayer.Feedback);//Layer14 npc2dui
            camera.fieldOfView = 60;
            camera.nearClipPlane = 0.6f;
            camera.farClipPlane = 1.5f;
            camera.useOcclusionCulling = false;
            camera.allowHDR = false;
            camera.allowMSAA = false;
            return camera;
        }
        
        private RenderTexture CreateRenderTexture()
        {
            // The texture is 512 by 512 with a 24-bit depth buffer, taken from Unity's temporary
            // pool. It must go back through ReleaseTemporary, which OnDestroy does.
            RenderTexture texture = RenderTexture.GetTemporary(ImageWidth, ImageHeight, 24);
            texture.antiAliasing = 2;
            texture.filterMode = FilterMode.Bilinear;
            texture.wrapMode = TextureWrapMode.Clamp;
            return texture;
        }

        private void Init(Item_t_world_npc config,RoomBase room)
        {
            m_config = config;
            m_room = room;
            // A sex value of 0 picks the male animation subfolder and any other value picks the
            // female one; PrepareAnim loads clips from this subfolder.
            if (config.f_NpcSex == 0)
            {
                mAnimSubfolder = AnimAssetHelp.SubFolder_Male;
            }
            else
            {
                mAnimSubfolder = AnimAssetHelp.SubFolder_Female;
            }
        }

        public float topUIOffset;
        private string mAnimSubfolder;

        void Start()
        {
            // Every NPC receives each broadcast, and OnSpeakToNPC filters on the GameObject sent.
            // The listener is removed in OnDestroy.
            Messenger<GameObject>.AddListener("OnSpeakToJapanNPC", OnSpeakToNPC);

            transform.tag = TagName.NPC;

            CreateTopUI();
            // Facing recorded at spawn; Update turns the NPC back toward it after a conversation.
            m_oldFaceDir = transform.forward;
        }

        /// <summary>
        /// 创建头顶名字
        /// </summary>
        void CreateTopUI()
        {
            string npcName = m_config.f_NpcName;
            // Format string that wraps the name in a color tag chosen by sex, using the same 0
            // test as the animation subfolder in Init.
            string colorString = m_config.f_NpcSex == 0 ? "[1f9ff2]{0}" : "[ff58cf]{0}";
            m_modelTop = AppInterface.GUIModule.BillboardUI.GetModelTopUI(transform, m_room.CurrentCamera, topUIOffset);
            // A flag of 1 shows the top words and passes the NPC ID; any other value shows the
            // name only.
            if (m_config.f_Npc_HaveTopWords == 1)
            {
                m_modelTop.Show(npcName, colorString, true, m_config.f_NpcID);
            }
            else
            {
                m_modelTop.Show(npcName, colorString, false);
            }
            // Only NPC ID 501 gets its billboard follow offset set to 2 units up.
            if (m_config.f_NpcID == 501)
            {
                m_modelTop.FollowPos.offsetPos = new Vector3(0, 2, 0);
            }
        }

        public void SetTopUIActive(bool active)
        {
            if (null != m_modelTop)
            {
                m_modelTop.SetActive(active);
            }
        }

        void OnSpeakToNPC(GameObject objNPC)
        {
            // Ignore broadcasts meant for another NPC.
            if (objNPC == this.gameObject)
            {
                PlaySpeakAnim(Config.f_ActionResources, false);
                // Stage 100003 opens the courtyard shop window. It uses Order mode when the local
                // courtyard state is OtherOutRoom and Purchase mode otherwise. Every other stage
                // opens the NPC dialog window.
                if(AppInterface.RoomModule.GetRoom().RoomParam.m_StageID == 100003)
                {
                    ClientData.CourtyardShopEnter shopEnter = new ClientData.CourtyardShopEnter();
                    if(JallaRa.Network.Utility.CSingleton<ClientData.ClientCourtyard>.Singleton.selfState == ClientData.eCourtyardRoomState.OtherOutRoom)
                    {
                        shopEnter.CourtyardShop = ClientData.eCourtyardShop.Order;
                    }
                    else
                    {
                        shopEnter.CourtyardShop = ClientData.eCourtyardShop.Purchase;
                    }
                    shopEnter.ShowNpc = true;
                    shopEnter.ShowOnlyPurchaseID = 0;
                    UI_CourtyardShopManagerWnd.CreateWnd(shopEnter);
                }
                else
                {
                    UI_NPCDialogWnd.Create(m_config);
                }
            }
        }

      
        void OnDestroy()
        {
            Messenger<GameObject>.RemoveListener("OnSpeakToJapanNPC", OnSpeakToNPC);
            // The billboard goes back to the pool instead of being destroyed. Clearing the field
            // stops SetTopUIActive from touching it afterwards.
            if (m_modelTop)
            {
                AppInterface.GUIModule.BillboardUI.RecycleModelUI(m_modelTop);
                m_modelTop = null;
            }
           
            foreach (var ass in mAnimationAssets) {
                ass.Value.Destroy();
            }
            mAnimationAssets.Clear();
            if (m_texture)
            {
                RenderTexture.ReleaseTemporary(m_texture);
                m_texture = null;
            }
        }

        void Update()
        {
            // When a one-shot speak clip ends, nothing is playing, so the NPC cross-fades back to
            // idle.
            if (!Anim.isPlaying)
            {
                PlayeCrossAnim(IdleAnim);
            }
            // In dance-ball mode the NPC is never turned back. Otherwise it keeps facing the
            // player while the render camera is on, and turns back to its spawn facing once the
            // camera is off or was never created.
            if (!isDanceBall)
            {
                if (!m_camera || !m_camera.enabled)
                {
                    RotateDelta(m_oldFaceDir);
                }
            }
        }

        public void PlaySpeakAnim(string name, bool isDanceBall = false)
        {
            // The dance-ball flag set here decides whether Update later rotates the NPC back from
            // facing the player.
            SetDanceBall(isDanceBall);
            PlayeCrossAnim(name);
            FaceToPlayer();
        }

        public void SetDanceBall(bool isDanceBall)
        {
            this.isDanceBall = isDanceBall;
        }
        
        public void PlayeCrossAnim(string name, float fadeLength = 0.0f)
        {
            // A zero fade uses CrossFade's default fade length, not an instant switch; pass a
            // positive value for a custom fade.
            if (fadeLength == 0.0f)
            {
                Anim.CrossFade(name);
            }
            else
            {
                Anim.CrossFade(name, fadeLength);
            }
        }
        Vector3 m_oldFaceDir;
        bool isDanceBall = false;

        public static Vector3 CameraLocalPos = new Vector3(0, 1.365f, 1);
        public static Vector3 CameraLocalRot = new Vector3(5.5f, 180, 0);

        public static int ImageWidth = 512;
        public static int ImageHeight = 512;
        
        void FaceToPlayer()
        {
            Vector3 playerPoss = m_room.LocalPlayer.player.transform.position;
            Vector3 a = transform.position;
            Vector3 dir = playerPoss - a;
            // Flattening the offset keeps the NPC upright, so it rotates only around the vertical
            // axis.
            dir.y = 0;
            transform.rotation = Quaternion.LookRotation(dir);
        }

        /// <summary>
        /// 播放动画结束后关闭相机
        /// </summary>
        public void OnSpeakFinished()
        {
            // Turning the camera off also lets Update start rotating the NPC back to its spawn
            // facing.
            if (m_camera)
            {
                m_camera.enabled = false;
            }
        }
        
        /// <summary>
        /// Turns toward the flattened direction at up to about 720 degrees per second. Example: at
        /// 0.02 s per frame the step is 14.4 degrees, so a 90 degree gap gives delta 0.16 and the
        /// rotation moves that fraction of the way. Gaps of 14.4 degrees or less give delta 1 and
        /// snap. Returns true for a zero direction, when already aligned, or when this step
        /// finishes the turn.
        /// </summary>
        private bool RotateDelta(Vector3 direction)
        {
            direction.y = 0;
            
            if (direction == Vector3.zero)
            {
                return true;
            }
            
            if (transform.forward == direction)
            {
                return true;
            }
            
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            float angle = Quaternion.Angle(targetRotation, transform.rotation);
            float delta = Mathf.Clamp01((720 * Time.deltaTime) / angle);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, delta);
            return delta == 1.0f;
        }

        /// <summary>
        /// Per-name cache of clip assets, so each clip is loaded and added to the Animation once;
        /// all entries are destroyed in OnDestroy.
        /// </summary>
        private Dictionary<string, AnimAssetItem> mAnimationAssets = new Dictionary<string, AnimAssetItem>();

        /// <summary>
        /// An empty name returns without invoking the callback. A cached, loaded clip invokes the
        /// callback at once, and a cached pending load gets a new completion action through
        /// ChangeCallback. An unknown name starts a load from the sex subfolder. The clip is added
        /// and the callback run only if the Animation component still exists.
        /// </summary>
        public void PrepareAnim(string animName, Action callback)
        {
            if (animName == "")
            {
                return;
            }
            if (mAnimationAssets.ContainsKey(animName))
            {
                if (null != callback)
                {
                    if (mAnimationAssets[animName].IsLoadComplete)
                    {
                        callback.Invoke();
                    }
                    else
                    {
                        mAnimationAssets[animName].ChangeCallback(() =>
                        {
                            if (Anim != null)
                            {
                                Anim.AddClip(mAnimationAssets[animName].AnimClip, mAnimationAssets[animName].Name);
                                if (null != callback)
                                {
                                    callback.Invoke();
                                }
                            }
                        });
                    }
                }
            }
            else
            {
                // The entry is cached before loading, so a second request during the load takes
                // the pending branch instead of loading again.
                AnimAssetItem asset = new AnimAssetItem(mAnimSubfolder, animName, false);
                mAnimationAssets.Add(animName, asset);
                asset.Load(() =>
                {
                    if (Anim != null)
                    {
                        Anim.AddClip(asset.AnimClip, asset.Name);
                        if (null != callback)
                        {
                            callback.Invoke();
                        }
                    }
                });
            }
        }
    }
}
