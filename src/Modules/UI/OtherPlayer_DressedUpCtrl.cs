/*
 * Builds another player's dressed-up look from two IDs: a theme background with an arrow sprite,
 * and a personal background. Init calls SetTheme and then SetDressedUpBg. Each of these first
 * releases what it loaded before, then starts an asynchronous load whose callback applies the
 * result. The personal background is either a texture or a particle effect instantiated under
 * m_bgRoot, and the instances are tracked so ClearBg can destroy them. Dispose releases both
 * assets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Modules.UI
{
    public class OtherPlayer_DressedUpCtrl : UI_BaseWidget
    {
        [SerializeField]
        private UISprite m_TxThemeArrow;

        [SerializeField]
        private UITexture m_TxThemeBG;

        [SerializeField]
        private UI_TagManager m_ThemeTagManager;

        [SerializeField]
        private UITexture m_TxDressedUpBg;

        [SerializeField]
        private GameObject m_bgRoot;


        /// <summary>
        /// Holds the loaded theme texture. It is nulled by ClearTheme so SetTheme knows to load
        /// again.
        /// </summary>
        private Common.MainImageAssetItem m_ThemeBgImage;

        private Common.EffectAssetItem m_DressedUpBgEffect;

        private Common.MainImageAssetItem m_DressedUpBgImage;

        /// <summary>
        /// Holds every effect instance created by the load callback, so ClearBg can destroy them.
        /// </summary>
        private List<GameObject> m_BgObjList = new List<GameObject>();

        public void Init(uint themeID, uint backgroundID)
        {
            SetTheme(themeID);
            SetDressedUpBg(backgroundID);
        }

        private void SetTheme(uint themeID)
        {
            // hasTheme is true when themeID is 0. That case uses the default resource and never
            // reads config, so a null config is allowed only there.
            bool hasTheme = themeID == 0;
            // Every theme tag button receives the ID, whatever the lookup below returns.
            for (int i = 0; i < m_ThemeTagManager.TagArray.Count; i++)
            {
                m_ThemeTagManager.TagArray[i].m_Cell.SetThemeButton(themeID);
            }
            // Clearing before the lookup means a failed lookup leaves the theme texture empty, not
            // stale.
            ClearTheme();
            var config = Config_t_Dressup.Singleton.GetConfig(themeID);
            if (!hasTheme && config == null)
            {
                Debug.LogError(string.Format("t_Dressup.xlsx dot find Dressup:{0}", themeID));
                return;
            }
            // For a config whose f_Resources is "x", the texture name becomes "x_BG".
            var themeResource = hasTheme ? "default_theme_BG" : string.Format("{0}_BG", config.f_Resources);
            m_TxThemeArrow.spriteName = hasTheme ? "s_bg_arrow" : "s_arrow";
            m_TxThemeArrow.MakePixelPerfect();
            // The arrow is moved only for a configured theme; the default theme keeps its current
            // position.
            if (!hasTheme)
                m_TxThemeArrow.transform.localPosition = new Vector3(-370, -5, 0);
            // A new load starts only when no theme asset is held, which ClearTheme ensures when it
            // has a texture to clear.
            if (m_ThemeBgImage == null)
            {
                m_ThemeBgImage = new Common.MainImageAssetItem(@"Personal/Theme/", themeResource, false);
                m_ThemeBgImage.Load(() => m_TxThemeBG.mainTexture = m_ThemeBgImage.TexObject);
            }
        }

 
        private void ClearTheme()
        {
            if (m_TxThemeBG != null && m_ThemeBgImage != null)
            {
                m_ThemeBgImage.Destroy();
                m_ThemeBgImage = null;
                m_TxThemeBG.mainTexture = null;
            }
        }


        /// <summary>
        /// Chooses among three cases: ID 0 loads the default texture, a config with f_Effect loads
        /// the effect, and any other config loads f_Resources as a texture. An unknown ID is logged
        /// and leaves the background cleared.
        /// </summary>
        public void SetDressedUpBg(uint backgroundID)
        {
            ClearBg();
            if (backgroundID == 0)
            {
                if (m_DressedUpBgImage == null)
                {
                    m_DressedUpBgImage = new Common.MainImageAssetItem(@"Personal/Bg", "personal_default_bg", true);
                    m_DressedUpBgImage.Load(() => m_TxDressedUpBg.mainTexture = m_DressedUpBgImage.TexObject);
                }
            }
            else
            {
                var config = Config_t_Dressup.Singleton.GetConfig(backgroundID);
                if (config != null)
                {
                    var resName = config.f_Effect;
                    // A non-empty f_Effect takes precedence, so f_Resources is used only when
                    // there is no effect.
                    if (!string.IsNullOrEmpty(resName))
                    {
                        if (m_DressedUpBgEffect == null)
                        {
                            m_DressedUpBgEffect = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_UI_Info, resName);
                            m_DressedUpBgEffect.Load(() =>
                            {
                                // Runs once the effect asset has loaded. The prefab is cloned
                                // under m_bgRoot and given the sorting component, and its scale
                                // and position are reset relative to that parent.
                                var go = (GameObject)GameObject.Instantiate(m_DressedUpBgEffect.Prefab);
                                go.SetActive(true);
                                go.transform.parent = m_bgRoot.transform;
                                go.AddComponent<UISelfParticalEffectAutoSort>();
                                go.transform.localScale = Vector3.one;
                                go.transform.localPosition = Vector3.zero;
                                // Passing true includes inactive children, so the whole hierarchy
                                // moves onto the NGUI layer.
                                var trans = go.GetComponentsInChildren<Transform>(true);
                                foreach (var t in trans)
                                {
                                    t.gameObject.layer = UnityEngine.LayerMask.NameToLayer("NGUI");
                                }
                                m_BgObjList.Add(go);
                            });
                        }
                    }
                    else
                    {
                        if (m_DressedUpBgImage == null)
                        {
                            m_DressedUpBgImage = new Common.MainImageAssetItem(@"Personal/Bg", config.f_Resources, true);
                            m_DressedUpBgImage.Load(() => m_TxDressedUpBg.mainTexture = m_DressedUpBgImage.TexObject);
                        }
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_Dressup.xlsx dot find Dressup:{0}", backgroundID));
                }
            }
        }

        /// <summary>
        /// Releases the effect asset, destroys each instance it spawned, and releases the texture,
        /// clearing it from the widget. Each part is skipped if it is absent.
        /// </summary>
        private void ClearBg()
        {
            if (m_DressedUpBgEffect != null)
            {
                m_DressedUpBgEffect.Destroy();
                m_DressedUpBgEffect = null;
            }

            if (m_BgObjList.Count > 0)
            {
                for (var i = 0; i < m_BgObjList.Count; i++)
                {
                    GameObject.Destroy(m_BgObjList[i]);
                    m_BgObjList[i] = null;
                }
                m_BgObjList.Clear();
            }

            if (m_DressedUpBgImage != null)
            {
                m_DressedUpBgImage.Destroy();
                m_DressedUpBgImage = null;
                m_TxDressedUpBg.mainTexture = null;
            }
        }

        public void Dispose()
        {
            ClearBg();
            ClearTheme();
        }
    }
}
