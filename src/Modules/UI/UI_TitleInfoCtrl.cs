/*
 * Displays the player's current title either as a text title with a background sprite or as an
 * effect title built from a loaded prefab. Refresh picks the form from the config's f_TitleType,
 * loads and parents the effect prefab when needed, and then toggles the background and effect so
 * only one is visible. It listens for the TitleStyleSelectionBeClicked message to swap the
 * background sprite, registering in Awake and unregistering in OnDestroy. HideUI releases the
 * effect asset and its instance.
 */
using UnityEngine;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_TitleInfoCtrl : MonoBehaviour
    {
        /// <summary>
        /// A bare "{0}" format, so string.Format returns the argument unchanged: f_TextBG "bg_a"
        /// gives sprite name "bg_a".
        /// </summary>
        string path = "{0}";

        [SerializeField]
        private UISprite titleBG;
        [SerializeField]
        private UILabel titleName;

        private GameObject mObj;
        private Transform trans;


        public GameObject CachedGameObject
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }

                return mObj;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (null == trans)
                {
                    trans = transform;
                }

                return trans;
            }
        }

        /// <summary>
        /// Both are created only for effect titles, and ClearEffectTitle releases both.
        /// </summary>
        ModelAssetItem modelAssetItem;
        GameObject effectTitleObj;

        void Awake()
        {
            // Paired with RemoveListener in OnDestroy, so the messenger holds no delegate to a
            // destroyed component.
            Messenger<TitleInfo>.AddListener("TitleStyleSelectionBeClicked", OnChangeTitleInfo);
        }

        void OnChangeTitleInfo(TitleInfo titleInfo)
        {
            titleBG.spriteName = string.Format(path, titleInfo.Config.f_TextBG);
        }
        public void Refresh(TitleInfo titleInfo)
        {
            // A null title or config still activates the object, leaving the previous visuals in
            // place.
            if (titleInfo == null || titleInfo.Config == null)
            {
                CachedGameObject.SetActive(true);
                return;
            }
            var config = titleInfo.Config;

            if (config.f_TitleType == (uint)E_TitleType.Common)
            {
                titleName.text = titleInfo.Config.f_TitleName;
                titleBG.spriteName = string.Format(path, titleInfo.Config.f_TextBG);
                this.titleName.cachedTransform.localPosition = new Vector3(0, CSingleton<ClientHonor>.Singleton.GetTitleLabelOffYByLevel(titleInfo.Config.f_TitleQuality), 0);
                // The background's y offset is 7 for a boy player and 6 otherwise. It follows the
                // local player's sex, not the title.
                int nOffY = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? 7 : 6;
                this.titleBG.cachedTransform.localPosition = new Vector3(0, nOffY, 0);
            }
            else if ((uint)E_TitleType.Effect == config.f_TitleType)
            {
                // Clearing first leaves modelAssetItem and effectTitleObj null, so every effect
                // Refresh with a non-empty f_TextBG creates and loads a fresh asset.
                ClearEffectTitle();
                if (modelAssetItem == null && !string.IsNullOrEmpty(config.f_TextBG))
                {
                    modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, config.f_TextBG.ToLowerInvariant());
                }

                if (modelAssetItem != null && null == effectTitleObj)
                {
                    modelAssetItem.Load(() =>
                    {
                        effectTitleObj = GameObject.Instantiate(modelAssetItem.Prefab) as GameObject;
                        NGUITools.SetLayer(effectTitleObj, (int)CameraLayer.NGUI);
                        effectTitleObj.transform.parent = transform;
                        effectTitleObj.transform.localPosition = new Vector3(-15, 7, 0);
                        effectTitleObj.transform.localRotation = Quaternion.identity;
                        effectTitleObj.transform.localScale = Vector3.one;
                        // When the load finishes after Refresh, the background is already hidden
                        // for an effect title, so the new effect shows as active.
                        effectTitleObj.SetActive(!titleBG.cachedGameObject.activeSelf);
                        effectTitleObj.AddComponent<UISelfParticalEffectAutoSort>();
                    });
                }
            }

            // Runs before any asynchronous load completes. For an effect title it hides the
            // background even while the prefab is still loading.
            SetEffectTitleState(config.f_TitleType == (uint)E_TitleType.Effect);
            CachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Keeps the effect and the background opposite, so they are never visible together.
        /// </summary>
        private void SetEffectTitleState(bool active)
        {
            if (null != effectTitleObj)
            {
                effectTitleObj.SetActive(active);
            }

            titleBG.cachedGameObject.SetActive(!active);
        }

        public void HideUI()
        {
            ClearEffectTitle();
        }

        /// <summary>
        /// Destroys the loaded asset and the instantiated prefab independently, so either may be
        /// missing.
        /// </summary>
        void ClearEffectTitle()
        {
            if (modelAssetItem != null)
            {
                modelAssetItem.Destroy();
                modelAssetItem = null;
            }

            if (null != effectTitleObj)
            {
                GameObject.Destroy(effectTitleObj);
                effectTitleObj = null;
            }
        }

        void OnDestroy()
        {
            Messenger<TitleInfo>.RemoveListener("TitleStyleSelectionBeClicked", OnChangeTitleInfo);
        }
    }
}
