/*
 * Shows a VIP level badge built from one shared prefab, and LoadPrefab must have finished before
 * AddNewVipIcon instantiates it. SetVipLevel hides the badge for levels of 0 or less. Otherwise it
 * loads that level's texture by name and, once loaded, shows it on one of two textures: levels 1
 * to 7 on the first, and 8 up to the highest level in the VIP config on the second. A badge
 * created with isNeedRoll and a level of 8 or more is marked for rolling. Start checks that mark
 * once and swaps the second texture's material to the rolling shader.
 */
using Common;
using UnityEngine;
using System;

namespace Modules.UI
{

    public class UI_VIPIcon: MonoBehaviour
    {
        /// <summary>
        /// Shared by all badges; it stays null until the asynchronous load in LoadPrefab completes.
        /// </summary>
        static GameObject m_prefab = null;
        int MaxVipLevel = 0;
        [SerializeField]
        UITexture m_texture_1_7;
        [SerializeField]
        UITexture m_texture_8_15;
        int m_vipLevel = 0;
        MainImageAssetItem m_vipTextureAsset;
        Texture2D m_vipTexture;


        Vector3 m_offsetV3 = Vector3.zero;
        Material m_material_8_15 = null;

        private const float ClipInterval = 0.05f;
        bool m_isNeedRoll = false;
        bool m_isVipToRoll = false;

        Shader m_shader_roll;
        /// <summary>
        /// Found by name on first use and then cached in the field.
        /// </summary>
        public Shader ShaderRoll
        {
            get
            {
                if(m_shader_roll == null)
                {
                    m_shader_roll = Shader.Find("Unlit/Walk light 1");
                }

                return m_shader_roll;
            }
        }
        void Start()
        {
            if (m_isVipToRoll)
            {
                StartClip();
            }

            // The highest level is read from the last row of the VIP config array, so that row
            // must hold the top level.
            MaxVipLevel = (int)Config_t_vip.Singleton.Array[Config_t_vip.Singleton.Array.Length - 1].f_VIP;
        }

        /// <summary>
        /// 预加载
        /// </summary>
        public static void LoadPrefab()
        {
            NGUIAssetItem asset = new NGUIAssetItem("common", "VIPIcon");
            asset.Load(() =>
            {
                m_prefab = (GameObject)asset.Prefab;
            });
        }

        public static UI_VIPIcon AddNewVipIcon()
        {
            GameObject go = (GameObject)GameObject.Instantiate(m_prefab);
            return go.GetComponent<UI_VIPIcon>();
        }

        public static UI_VIPIcon GetUIVIPIcon(Transform trans)
        {
            return trans.GetComponent<UI_VIPIcon>();
        }

        /// <summary>
        /// Instantiates the shared prefab and runs Init in one call.
        /// </summary>
        public static UI_VIPIcon AddNewVipIcon(int vipLevel, Transform parent, Vector3 localPosition, float localScale = 1,bool isNeedRoll=false)
        {
            UI_VIPIcon icon = AddNewVipIcon();
            icon.Init(vipLevel, parent, localPosition, localScale, isNeedRoll);
            return icon;
        }
        /// <summary>
        /// The parent is set first so that the position and scale are local to it. Scale is
        /// uniform; for example, 0.8 gives (0.8, 0.8, 0.8).
        /// </summary>
        public void Init(int vipLevel, Transform parent, Vector3 localPosition, float localScale = 1,bool isNeedRoll=false)
        {
            transform.SetParent(parent);
            transform.localPosition = localPosition;
            transform.localScale = Vector3.one * localScale;
            this.m_isNeedRoll = isNeedRoll;
            SetVipLevel(vipLevel);
        }


        public void SetVipLevel(int vipLevel, Vector3 newPos)
        {
			transform.localPosition = newPos;
            SetVipLevel(vipLevel);
        }

        /// <summary>
        /// Clears the roll mark and shows the object for any positive level, but loads a texture
        /// only for levels 1 through the maximum. The load is asynchronous; LoadComplete runs in
        /// the callback and picks the widget from m_vipLevel as it is at that moment.
        /// </summary>
        public void SetVipLevel(int vipLevel)
        {
            this.m_isVipToRoll = false;
            this.m_vipLevel = vipLevel;
            this.gameObject.SetActive(vipLevel > 0);
            MaxVipLevel = (int)Config_t_vip.Singleton.Array[Config_t_vip.Singleton.Array.Length - 1].f_VIP;
            if (m_vipLevel > 0 && m_vipLevel <= MaxVipLevel)
            {
                m_vipTextureAsset = new MainImageAssetItem("VIPIcon/TopVip/", m_vipLevel.ToString(), true, false);
                m_vipTextureAsset.Load(() =>
                {
                    m_vipTexture = m_vipTextureAsset.TexObject as Texture2D;
                    LoadComplete();
                });
            }

        }

        /// <summary>
        /// For example, level 5 uses the first texture, and level 10 with a maximum of 15 uses the
        /// second and sets the roll mark if rolling was requested. Any other level hides both
        /// textures.
        /// </summary>
        void LoadComplete()
        {
            if (m_vipLevel > 0 && m_vipLevel < 8)
            {
                m_texture_1_7.cachedGameObject.SetActive(true);
                m_texture_8_15.cachedGameObject.SetActive(false);
                m_texture_1_7.mainTexture = m_vipTexture;
            }
            else if (m_vipLevel > 7 && m_vipLevel <= MaxVipLevel)
            {
                m_texture_1_7.cachedGameObject.SetActive(false);
                m_texture_8_15.cachedGameObject.SetActive(true);
                m_texture_8_15.mainTexture = m_vipTexture;
                if (m_isNeedRoll)
                {
                    m_isVipToRoll = true;
                }
            }
            else
            {
                m_texture_1_7.cachedGameObject.SetActive(false);
                m_texture_8_15.cachedGameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Swaps the shader only the first time, while the material from the second texture is not
        /// yet cached.
        /// </summary>
        void StartClip()
        {
            if(m_material_8_15 == null)
            {
                m_material_8_15 = m_texture_8_15.material;
                m_material_8_15.shader = ShaderRoll;
            }
        }
    }
}
