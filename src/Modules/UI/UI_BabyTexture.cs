/*
 * A UITexture widget that owns one UIBabyImageRenderer of the configured type, creates it in
 * Awake, and displays its RenderTexture. Dragging the widget rotates the renderer's showing baby,
 * and destroying or cleaning the widget destroys the renderer with its models.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    /// <summary>
    /// 小孩的形象
    /// </summary>
    [RequireComponent(typeof(UITexture))]
    public class UI_BabyTexture : UI_BaseWidget
    {
        [SerializeField]
        public BabyTextureType type;

        /// <summary>
        /// The drag delta is multiplied by this rate. A 20 pixel drag turns the model 10 degrees,
        /// in the opposite direction because RotateBaby subtracts.
        /// </summary>
        public static float RotateSpeedRate = 0.5f;


        private UITexture m_textureBaby;

        private UIBabyImageRenderer m_babyRenderer;

        public UIBabyImageRenderer BabyRenderer
        {
            get { return m_babyRenderer; }
        }

        public UITexture UITextureObj
        {
            get
            {
                return m_textureBaby;
            }
        }

        void Awake()
        {
            CreateBabyRenderer();
            UIEventListener.Get(gameObject).onDrag = OnDragSelf;
        }

        // 主要的接口
        // 生成物体，直接扔进去，会自动销毁
        public void CreateBabyRenderer()
        {
            // The guard lets callers invoke this before Awake without creating a second renderer.
            if (m_babyRenderer == null)
            {
                m_babyRenderer = UIBabyImageRenderer.Create(type);
                m_textureBaby = GetComponent<UITexture>();
                m_textureBaby.mainTexture = m_babyRenderer.BabyImage;
            }
        }

        // 转动操作
        void OnDragSelf(GameObject go, Vector2 delta)
        {
            m_babyRenderer.RotateBaby(delta.x * RotateSpeedRate);
        }

        void OnDestroy()
        {
            Clean();
        }

        public void Clean()
        {
            if (m_babyRenderer != null)
            {
                // This destroys the renderer's GameObject, whose OnDestroy releases the texture,
                // camera and models. Nulling the reference stops a second Clean from repeating it.
                m_babyRenderer.Destroy();
                m_babyRenderer = null;
            }
        }
    }
}
