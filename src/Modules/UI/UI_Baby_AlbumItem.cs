/*
 * Shows one photo tile in a baby's travel album. Init reads the photo's config to pick quality
 * sprites, loads the photo texture and positions and creates a baby renderer. It then runs
 * CreatePlayer on the shared UI coroutine host, which builds the child model in the photo's
 * clothes and plays its pose. Clean stops that coroutine, releases the photo texture and clears
 * the renderer, and OnDestroy calls it. Clicking the tile clears the "new" flag and reports the
 * tile through photoClickCallback.
 */
using Common;
using ClientData;
using GameHelper = JallaRa.GameHelper; using static JallaRa.GameHelper;
using UnityEngine;
using JallaRa;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Modules.UI
{
    public class UI_Baby_AlbumItem : MonoBehaviour
    {
        [SerializeField]
        UISprite m_border;
        [SerializeField]
        UISprite m_qualityImage;
        [SerializeField]
        UITexture m_photo;
        [SerializeField]
        UI_BabyTexture m_babyImage;
        [SerializeField]
        GameObject m_newFlag;

        MainImageAssetItem m_assetImage;
        Item_t_baby_travel_photo m_config;
        public Item_t_baby_travel_photo config { get { return m_config; } }
        /// <summary>
        /// Photo id from the BabyTravelPhoto. The config is looked up by photoIndex instead.
        /// </summary>
        uint m_photoId;

        public Action<UI_Baby_AlbumItem> photoClickCallback;
        Sex_Type m_sex;
        List<uint> m_clothsList;
        /// <summary>
        /// Handle of the running CreatePlayer coroutine; null when none runs, which tells Clean
        /// whether the wait message still needs hiding.
        /// </summary>
        Coroutine m_createPlayerCo;
        private void Start()
        {
            UIEventListener.Get(gameObject).onClick = OnClickSelf;
        }

        public void Init(BabyTravelPhoto p, bool isNew)
        {
            // The wait message stays up until CreatePlayer finishes or the tile is cleaned; when the
            // config is missing it is hidden at once.
            UIMessageMgr.ShowMsgWait(true);
            m_photoId = p.photoId;
            m_config = Config_t_baby_travel_photo.Singleton.GetConfig(p.photoIndex);
            if (m_config != null)
            {
                // Quality 2 selects SSR sprites, 1 selects SR, and any other value selects R.
                if (m_config.f_Quality == 2)
                {
                    m_qualityImage.spriteName = "SSR";
                    m_border.spriteName = "SSR_border";
                }
                else if (m_config.f_Quality == 1)
                {
                    m_qualityImage.spriteName = "SR";
                    m_border.spriteName = "SR_border";
                }
                else
                {
                    m_qualityImage.spriteName = "R";
                    m_border.spriteName = "R_border";
                }
                m_assetImage = new MainImageAssetItem("Baby/", m_config.f_Resource);
                // The texture is assigned when the asynchronous load completes, not within this
                // call.
                m_assetImage.Load(() => { m_photo.mainTexture = m_assetImage.TexObject; });
                m_newFlag.SetActive(isNew);
                m_sex = (Sex_Type)p.sex;
                m_clothsList = p.clothsList;
                // Placement and scale come from the config through the scale, x and y properties
                // below.
                m_babyImage.transform.localScale = new Vector3(scale, scale);
                m_babyImage.transform.localPosition = new Vector3(x, y);
                m_babyImage.CreateBabyRenderer();
                m_createPlayerCo = UICoroutine.uiCoroutine.StartCoroutine(CreatePlayer());
            }
            else
            {
                UIMessageMgr.ShowMsgWait(false);
                Debug.LogError("UI_Baby_AlbumItem   m_config    null");
            }
        }

        /// <summary>
        /// Each of these falls back to a neutral value (scale 1, position 0) when no config was
        /// found.
        /// </summary>
        public float scale
        {
            get { return m_config == null ? 1 : m_config.f_Scale; }
        }

        public int x
        {
            get { return m_config == null ? 0 : m_config.f_Position_X; }
        }

        public int y
        {
            get { return m_config == null ? 0 : m_config.f_Position_Y; }
        }

        IEnumerator CreatePlayer()
        {
            // Waits one frame after CreateBabyRenderer before the model is created.
            yield return null;
            m_babyImage.BabyRenderer.CreateModel(JallaRa.BabyInfo.Stage.Child, m_sex, m_clothsList);
            while (!m_babyImage.BabyRenderer.ShowingBaby.IsLoadComplete)
            {
                yield return null;
            }
            // The pose is played only after loading, then 0.2 seconds pass before the tile is
            // shown and the wait message is hidden.
            m_babyImage.BabyRenderer.PlayPhotoAnim(m_config.f_Action);
            yield return new WaitForSeconds(0.2f);
            gameObject.SetActive(true);
            m_createPlayerCo = null;
            UIMessageMgr.ShowMsgWait(false);
        }

        void OnClickSelf(GameObject go)
        {
            m_newFlag.SetActive(false);
            if (photoClickCallback != null)
                photoClickCallback.Invoke(this);
        }

        public Texture photoImage { get { return m_photo.mainTexture; } }

        public Texture babyImage { get { return m_babyImage.UITextureObj.mainTexture; } }

        public uint photoId { get { return m_photoId; } }

        void OnDestroy()
        {
            Clean();
        }

        public void Clean()
        {
            // Only a coroutine still running has its wait message outstanding, so the message is
            // hidden only in that case.
            if (m_createPlayerCo != null)
            {
                if (UICoroutine.uiCoroutine != null)
                    UICoroutine.uiCoroutine.StopCoroutine(m_createPlayerCo);
                m_createPlayerCo = null;
                UIMessageMgr.ShowMsgWait(false);
            }
            if (m_assetImage != null)
            {
                m_assetImage.Destroy();
                m_assetImage = null;
                m_photo.mainTexture = null;
            }
            m_babyImage.Clean();
        }
    }
}
