/*
 * Renders baby models off screen into a pooled RenderTexture that UI widgets display. Create
 * stores the texture type in a static field and then adds the component, and Awake uses that type
 * to size the texture, registers the instance in a static list and attaches its own camera.
 * CreateModel overloads turn a baby ID, BabyInfo, or stage and sex into a model ID plus a clothing
 * list, then start an asynchronous load. The first model created becomes the showing baby, and
 * ShowBaby switches between loaded models. Costume, rotation, update and animation calls act on
 * the showing baby, and OnDestroy releases the camera, texture and every model.
 */
using Baby;
using ClientData;
using Common;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


// 小孩模型与UI的对接
namespace Modules.UI
{
    public class UIBabyImageRenderer : MonoBehaviour
    {
        // 定死截图的位置
        public static Vector3 CameraLocalPos = new Vector3(0.0f, 0.5f, 4.5f);
        public static Vector3 CameraLocalRot = new Vector3(0, 180);

        // 展示区的截图大小
        public static int ImageWidth = 720;
        public static int ImageHeight = 720;

        //图鉴界面的截图大小
        public static int AlbumImageWidth = 500;
        public static int AlbumImageHeight = 500;

        // 学习界面的截图大小
        public static int StudyImageWidth = 1440;
        public static int StudyImageHeight = 720;

        /// <summary>
        /// Static, so it is shared by every renderer. CreateModel reads whatever value the most
        /// recent Create call stored, which is not necessarily the value this instance was created
        /// with.
        /// </summary>
        static BabyTextureType m_type;

        private Camera m_camera;
        private RenderTexture m_renderTexture;

        private List<Baby.Baby> m_babies = new List<Baby.Baby>();
        private Baby.Baby m_showingBaby;
        private BabyAnimationCard card;

        public static uint ChildEatActionID = 5031;
        public static uint BabyEatActionID = 5001;

        // 储存所有的Renderer
        private static List<UIBabyImageRenderer> s_list = new List<UIBabyImageRenderer>();

        /// <summary>
        /// 直接返回，创建一个Renderer出来，放在static的List中
        /// </summary>
        /// <returns></returns>
        public static UIBabyImageRenderer Create(BabyTextureType type)
        {
            // This must be set before AddComponent. Unity runs Awake inside AddComponent, and
            // Awake's CreateRenderTexture reads m_type.
            m_type = type;
            GameObject go = new GameObject("BabyTextureRenderer");
            return go.AddComponent<UIBabyImageRenderer>();
        }

        /// <summary>
        /// 从底层的Render Texture
        /// </summary>
        public RenderTexture BabyImage { get { return m_renderTexture; } }

        public Baby.Baby ShowingBaby { get { return m_showingBaby; } }

        // 初始化操作
        private void Awake()
        {
            // 加入列表
            s_list.Add(this);
            // Every instance is repositioned each time a new one wakes, so each renderer's scene
            // sits apart from the others. Index 0 goes to (158, 535, 547) and index 1 to (316,
            // 1070, 1094). Removing an instance in OnDestroy does not reposition the rest until
            // the next Awake.
            for (int i = 0; i < s_list.Count; i++)
            {

                s_list[i].transform.position = new Vector3(158f, 535.0f, 547f) * (i + 1);
            }

            m_camera = CreateCamera();
            m_renderTexture = CreateRenderTexture();

            // The camera draws only into the texture and never to the screen. BabyImage exposes
            // that texture to the UI.
            m_camera.targetTexture = m_renderTexture;

            AppInterface.GUIModule.GetUIModelLight(0.75f);
        }

        // 创建渲染的摄像机
        private Camera CreateCamera()
        {
            // The camera is parented to the renderer, so it moves with the per-instance offset set
            // in Awake. It sits 4.5 units in front of the local origin, turned 180 degrees to look
            // back at the model placed there.
            var go = new GameObject("BabyCamera")
            {
                transform =
                {
                    parent = transform,
                    localPosition = CameraLocalPos,
                    localRotation = Quaternion.Euler(CameraLocalRot),
                    localScale = Vector3.zero
                }
            };

            var cam = go.AddComponent<Camera>();
            cam.clearFlags = CameraClearFlags.SolidColor;
            // A fully transparent clear colour leaves only the model visible when the texture is
            // drawn over the UI.
            cam.backgroundColor = new Color(0, 0, 0, 0);
            cam.depth = -2.0f;
            // As a bit mask, 1025 is 1 + 1024, so only layers 0 and 10 are rendered.
            cam.cullingMask = 1025;
            // The narrow 15 degree view and the 1 to 10 clip range frame a model at the origin
            // seen from 4.5 units away.
            cam.fieldOfView = 15.0f;
            cam.nearClipPlane = 1.0f;
            cam.farClipPlane = 10.0f;
            cam.useOcclusionCulling = true;
            cam.allowHDR = true;
            cam.allowMSAA = true;
            return cam;
        }

        // 创建渲染图
        private RenderTexture CreateRenderTexture()
        {
            RenderTexture tex;
            // Photo gives 500x500, Study gives 1440x720, and any other type gives 720x720, each
            // with a 24-bit depth buffer. GetTemporary takes from Unity's pool, so OnDestroy must
            // hand the texture back with ReleaseTemporary.
            if (m_type == BabyTextureType.Photo)
                tex = RenderTexture.GetTemporary(AlbumImageWidth, AlbumImageHeight, 24);
            else if (m_type == BabyTextureType.Study)
                tex = RenderTexture.GetTemporary(StudyImageWidth, StudyImageHeight, 24);
            else
                tex = RenderTexture.GetTemporary(ImageWidth, ImageHeight, 24);

            tex.antiAliasing = 2;
            tex.filterMode = FilterMode.Bilinear;
            tex.wrapMode = TextureWrapMode.Clamp;

            return tex;
        }

        /// <summary>
        /// 放在这里的Render Texture上面
        /// </summary>
        public Baby.Baby CreateModel(uint modelID, List<uint> putOnItems)
        {
            // Photo renderers make their models static and every other type makes them non-static,
            // using the shared m_type.
            Baby.Baby baby = new Baby.Baby(modelID,0);
            if (m_type == BabyTextureType.Photo)
                baby.isStatic = true;
            else
                baby.isStatic = false;

            // Only the first model added becomes the showing baby automatically. Later models stay
            // hidden until ShowBaby selects them.
            if (m_babies.Count == 0) m_showingBaby = baby;

            m_babies.Add(baby);
            // A copy is made so later changes to the caller's list do not affect the load. An
            // empty or null list passes null.
            List<uint> startWearItems = null;
            if(putOnItems != null && putOnItems.Count > 0)
            {
                startWearItems = new List<uint>(putOnItems);
            }
            
            // The callback runs when loading finishes. It parents the model to this renderer at
            // the origin, so it lands in front of the camera.
            baby.BeginLoad(startWearItems, (ownerID) => 
            {
                baby.gameObject.name = "Baby_" + m_babies.Count;
                baby.gameObject.transform.parent = this.transform;
                baby.gameObject.transform.localPosition = Vector3.zero;
                baby.gameObject.transform.localScale = Vector3.one;

                CommonFunc.SetLayer(baby.gameObject, (int)CameraLayer.UIModel);

                // Models still loading are skipped by ShowBaby. Re-running it here shows or hides
                // the newly loaded model according to the current showing baby.
                if (m_showingBaby != null) ShowBaby(m_showingBaby);
            });

            return baby;
        }

        public Baby.Baby CreateModel(BabyInfo.Stage stage, ClientData.Sex_Type sex, List<uint> putOnItems)
        {
            var modelID = BabyHouseScene.GetModelID(stage, sex);
            return CreateModel(modelID, putOnItems);
        }

        public Baby.Baby CreateModel(uint babyID)
        {
            // Returns null when the client has no baby with this ID.
            BabyInfo datababy = CSingleton<ClientBaby>.Singleton.GetBabyByID(babyID);
            if(datababy != null)
            {
                return CreateModel(datababy.EnumStage, datababy.EnumSex, datababy.ClothTypesClone);
            }
            return null;
        }

        public Baby.Baby CreateModel(BabyInfo babyInfo)
        {
            if(babyInfo != null)
            {
                List<uint> putOnItems = babyInfo.ClothTypesClone;

                return CreateModel(babyInfo.modelId, putOnItems);
            }
            return null;
        }

        /// <summary>
        /// 将小孩显示出来，此时将不会有衣服有可能是错的，平时切换正在显示的小孩，使用此接口，
        /// </summary>
        /// <param name="baby"></param>
        public void ShowBaby(Baby.Baby baby)
        {
            // Only loaded models are activated or deactivated, and each gets its idle animation.
            // The showing baby changes only if the argument is in the list. Passing null, or a
            // model that is not in the list, hides every loaded model and keeps the previous
            // showing baby.
            for (int i = 0; i < m_babies.Count; ++i)
            {
                Baby.Baby b = m_babies[i];
                bool show = (b == baby);
                if (b.IsLoadComplete)
                {
                    b.gameObject.SetActive(show);
                    b.PlayIdleAnim();
                }

                if (show)
                {
                    m_showingBaby = b;
                }
            }
        }

        /// <summary>
        /// 给某个小孩换装
        /// </summary>
        /// <param name="item"></param>
        public void PutOnOneCostumes(Baby.Baby baby, ClientItemData item)
        {
            // Does nothing when the model is still loading, or when the item's sex does not match
            // the baby's.
            if (baby != null && baby.IsLoadComplete && item != null)
            {
                if (item.ComparedToSex(baby.BabySex))
                {
                    baby.LoadAndPutOnCostume(new List<uint>() { item.ItemID});
                    // The try-on animation is chosen from GetClothPos.
                    PlayModleTryOnAnimation(baby, (ItemCloth_3rdType)item.GetClothPos());
                }
            }
        }

        /// <summary>
        /// 显示的小孩换装
        /// </summary>
        public void PutOnOneCostumes(ClientItemData item)
        {
            if (m_showingBaby != null)
                PutOnOneCostumes(m_showingBaby, item);
        }

        private void PlayModleTryOnAnimation(Baby.Baby model, ItemCloth_3rdType type)
        {
            // Cloth types not listed here play no try-on animation.
            switch (type)
            {
                case ItemCloth_3rdType.Coat:
                case ItemCloth_3rdType.All:
                    {
                        model.PlayOnceOptionalAnimState("child_sc_shangyi");
                        break;
                    }
                case ItemCloth_3rdType.Hair:
                case ItemCloth_3rdType.Top:
                case ItemCloth_3rdType.Face:
                case ItemCloth_3rdType.Finish:
                    {
                        model.PlayOnceOptionalAnimState("child_sc_faxing");
                        break;
                    }
                case ItemCloth_3rdType.Shoes:
                case ItemCloth_3rdType.Leglet:
                case ItemCloth_3rdType.Socks:
                    {
                        model.PlayOnceOptionalAnimState("child_sc_xiezi");
                        break;
                    }
                case ItemCloth_3rdType.Pants:
                    {
                        model.PlayOnceOptionalAnimState("child_sc_kuzi");
                        break;
                    }
            }
        }

        /// <summary>
        /// 指定换装的小孩脱掉一件衣服
        /// </summary>
        public void PutOffOneCostumes(Baby.Baby baby, ClientItemData item)
        {
            if (baby != null && baby.IsLoadComplete && item != null)
            {
                if (item.ComparedToSex(baby.BabySex))
                {
                    // Removal picks the slot from f_Type2 in the item config, while putting on
                    // uses GetClothPos.
                    baby.PutOffOneCostume((ItemCloth_3rdType)item.ConfigData.f_Type2);
                }
            }
        }

        /// <summary>
        /// 显示的脚本脱掉一件衣服
        /// </summary>
        /// <param name="item"></param>
        public void PutOffOneCostumes(ClientItemData item)
        {
            if (m_showingBaby != null)
                PutOffOneCostumes(m_showingBaby, item);
        }

        public void RotateBaby(Baby.Baby baby, float deltaX)
        {
            if (baby != null && baby.IsLoadComplete)
            {
                Transform t = baby.gameObject.transform;
                // Positive deltas turn the model the other way: a yaw of 90 with deltaX 10 becomes
                // 80. Only yaw is kept, so any X or Z rotation is reset to zero.
                float x = t.localRotation.eulerAngles.y;
                x -= deltaX;
                t.localRotation = Quaternion.Euler(0, x, 0);
            }
        }

        /// <summary>
        /// 转动显示的小孩
        /// </summary>
        public void RotateBaby(float deltaX)
        {
            if (m_showingBaby != null)
                RotateBaby(m_showingBaby, deltaX);
        }

        // 更新的时候，也要更新正在显示的小孩
        private void Update()
        {
            // Only the showing baby is updated each frame. Hidden models are not updated.
            if (m_showingBaby != null)
                m_showingBaby.Update();
        }

        /// <summary>
        /// 在界面上播放吃东西的动画
        /// </summary>
        /// <param name="isChild"></param>
        public void PlayEatAnim(bool isChild)
        {
            // 5031 and 5001 are animation card IDs, picked by isChild.
            PlayAnimation(isChild ? ChildEatActionID : BabyEatActionID);
        }

        /// <summary>
        /// 播放语言的学习操作
        /// </summary>
        public void PlayStudyLanuage()
        {
            PlayAnimation(5037);
        }

        /// <summary>
        /// 播放运动的学习动作
        /// </summary>
        public void PlayStudySport()
        {
            PlayAnimation(5038);
        }

        /// <summary>
        /// 播放DIY的学习操作
        /// </summary>
        public void PlayStudyDiy()
        {
            PlayAnimation(5039);
        }

        // 播放一个动作
        private void PlayAnimation(uint id)
        {
            if (m_showingBaby == null) return;
            // The card is kept so EndAnimation can stop it. Each new PlayAnimation or
            // PlayPhotoAnim call replaces the stored card.
            card = new BabyAnimationCard(id);
            m_showingBaby.PlayCardAnimation(card);
        }

        // 结束当前动作
        public void EndAnimation()
        {
            // Stops the card stored by the last PlayAnimation or PlayPhotoAnim call.
            m_showingBaby.StopCardAnimation(card);
        }

        /// <summary>
        /// 播放一个拍照动作，动作名是动作s_activity_xp.xlm中的名字
        /// </summary>
        /// <param name="name"></param>
        public void PlayPhotoAnim(string name)
        {
            if (m_showingBaby == null) return;
            card = new BabyAnimationCard(name);
            m_showingBaby.PlayCardAnimation(card);
        }

        /// <summary>
        /// This hides the inherited static Destroy. The call inside resolves to Object.Destroy,
        /// which removes the whole GameObject and triggers OnDestroy.
        /// </summary>
        public void Destroy()
        {
            // 销毁GameObject
            if (gameObject)
                Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Leaves the static list so later renderers are positioned without this one.
            s_list.Remove(this);

            if (m_camera)
                Destroy(m_camera.gameObject);

            if (m_renderTexture)
            {
                // Returns the texture to the pool taken from in CreateRenderTexture.
                RenderTexture.ReleaseTemporary(m_renderTexture);
                m_renderTexture = null;
            }

            // 销毁掉所有的显示的小孩
            for (int i = 0; i < m_babies.Count; i++)
            {
                // Each model is destroyed through its own Destroy method before the list is
                // cleared and dropped.
                m_babies[i].Destroy();
            }

            m_babies.Clear();
            m_babies = null;
        }
    }
}
