/*
 * Controls one entry in the title list. It shows a text title or an effect-title prefab, picks the
 * action buttons that fit the title's owned, equipped and activatable states, and shows a red
 * point while a per-role PlayerPrefs key for that title exists. ShowUI must run first because it
 * stores the owning UI_TitleCtrl and the TitleInfo that the click handlers read. Clicking the
 * entry clears the red-point key, stores the title in ClientHonor, fills the duration label and
 * broadcasts ChangeCharacterTitle. Equip, unequip and the path button call back into UI_TitleCtrl,
 * and activation opens the activation window. A static camera shared by all entries places the
 * path tip.
 */
using UnityEngine;
using ClientData;
using Common;
using Common.Messenger;
using JallaRa.Network.Utility;
using System.Globalization;
using System;

namespace Modules.UI
{
    public class UI_TitleItemCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel titleNameLbl;
        [SerializeField]
        private UISprite titleBgSpr;
        [SerializeField]
        private GameObject timeNode;
        [SerializeField]
        private GameObject pathNode;
        [SerializeField]
        private GameObject btnPath;
        [SerializeField]
        private GameObject equipBtn;
        [SerializeField]
        private GameObject unEquip;
        [SerializeField]
        private GameObject btn_activate;
        [SerializeField]
        private UISprite bgSpr;
        [SerializeField]
        private GameObject btnItem;
        [SerializeField]
        private GameObject btn_add;
        [SerializeField]
        private GameObject redPoint;
        [SerializeField]
        private UITweener tweener;
        [SerializeField]
        private UILabel lbl_aging;

        bool m_IsOverdue = false;

        /// <summary>
        /// Static, so the first entry's lookup is reused by every entry. Each use site looks it up
        /// again only while it is null.
        /// </summary>
        static public Camera m_Camera;

        /// <summary>
        /// A screen-space shift applied in OnClickPathBtn: the tip appears 105 pixels left of and
        /// 50 pixels above the path button.
        /// </summary>
        Vector3 offsetPos = new Vector3(-105, 50, 0);

        public TitleInfo CurrTitleInfo;
        public Item_t_title CurrConfig;
        /// <summary>
        /// A bare "{0}" format, so the sprite name is f_TextBG unchanged.
        /// </summary>
        string path = "{0}";

        //模型特效
        ModelAssetItem modelAssetItem;
        GameObject effectTitleObj;
        /// <summary>
        /// Set by ShowUI. While it is null, the path, equip and unequip clicks do nothing.
        /// </summary>
        UI_TitleCtrl titleCtrl;

        void Awake()
        {
            UIEventListener.Get(btnItem).onClick = OnClickBG;
            UIEventListener.Get(btnPath).onClick = OnClickPathBtn;
            UIEventListener.Get(equipBtn).onClick = OnClickEquipBtn;
            UIEventListener.Get(unEquip).onClick = OnClickUnEquipBtn;
            UIEventListener.Get(btn_activate).onClick = OnClickActivateBtn;
            if(m_Camera == null)
                m_Camera = UICamera.FindCameraForLayer(this.gameObject.layer).GetComponent<Camera>();
        }

        void OnPressPathBtn(GameObject go, bool show)
        {
            if (m_Camera == null)
                m_Camera = UICamera.FindCameraForLayer(this.gameObject.layer).GetComponent<Camera>();
            if (show)
            {
                if (null != titleCtrl)
                {
                    var tempPos = m_Camera.WorldToScreenPoint(btnPath.transform.position);
                    Vector3 worldPos = m_Camera.ScreenToWorldPoint(tempPos + offsetPos);
                    if (CurrConfig != null)
                        titleCtrl.ShowPathTips(this.CurrConfig.f_HowToObtain, worldPos);
                }
            }
            else
            {
                if (null != titleCtrl)
                {
                    titleCtrl.HidePathTips();
                }
            }
        }

        /// <summary>
        /// The button's world position becomes a screen point, is shifted by offsetPos, and is
        /// converted back. The screen z keeps the depth, so a button at screen (400, 300) gives a
        /// tip at (295, 350). f_HowToObtain is used as a format string with the title name as {0}.
        /// </summary>
        void OnClickPathBtn(GameObject go)
        {
            if (m_Camera == null)
                m_Camera = UICamera.FindCameraForLayer(this.gameObject.layer).GetComponent<Camera>();
            if (null != titleCtrl)
            {
                var tempPos = m_Camera.WorldToScreenPoint(btnPath.transform.position);
                Vector3 worldPos = m_Camera.ScreenToWorldPoint(tempPos + offsetPos);
                if (CurrConfig != null)
                {
                    string tmpStr = string.Format(CurrConfig.f_HowToObtain, CurrConfig.f_TitleName);
                    titleCtrl.ShowPathTips(tmpStr, worldPos);
                }
            }
        }

        void OnClickBG(GameObject go)
        {
            // The key is role ID + "PlayerNewTitleID" + title ID, e.g. role 1001 and title 5 give
            // "1001PlayerNewTitleID5". Deleting it keeps IsShowRedPoint false on later ShowUI
            // calls.
            PlayerPrefs.DeleteKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString() + "PlayerNewTitleID" + CurrTitleInfo.Config.f_TitleID.ToString());
            redPoint.SetActive(false);
            CSingleton<ClientHonor>.Singleton.temp_titleInfo = CurrTitleInfo;
            // Common titles play the tween forward and ask for the style selection, passing this
            // title.
            if (CurrTitleInfo.Config.f_TitleType == (uint)E_TitleType.Common)
            {
                tweener.PlayForward();
                btn_add.SetActive(false);
                Messenger<TitleInfo>.Broadcast("ShowTitleStyleSelection", CurrTitleInfo);
                lbl_aging.text = Localization.Get("永 久");
            }
            else
            {
                // A zero f_TitleTime gets the same text as common titles, and btn_add stays
                // hidden.
                if (CurrTitleInfo.Config.f_TitleTime != 0)
                {
                    btn_add.SetActive(true);
                    // Owned timed titles show the time left from m_nExpireTime, and btn_add is
                    // shown only for them. Unowned ones show the configured duration.
                    if (CurrTitleInfo.IsGot)
                    {
                        string leftTime = ClientHonor.GetStringOfLeftTime((int)CurrTitleInfo.Data.m_nExpireTime, ref m_IsOverdue);
                        lbl_aging.text = leftTime;
                    }
                    else
                    {
                        lbl_aging.text = ClientHonor.GetStringDurationTime((int)CurrTitleInfo.Config.f_TitleTime);
                        btn_add.SetActive(false);
                    }
                }
                else
                {
                    btn_add.SetActive(false);
                    lbl_aging.text = Localization.Get("永 久");
                }
                // Unity's Vector3 == compares within a small tolerance, so the reverse plays only
                // when the tween sits at its forward end position.
                if (tweener.gameObject.transform.localPosition == new Vector3(140, -127, 0))
                {
                    tweener.PlayReverse();
                }
            }

            // Broadcast last, after the shared title and the duration label are set, passing this
            // entry to listeners.
            Messenger<UI_TitleItemCtrl>.Broadcast("ChangeCharacterTitle", this);
        }

        void OnClickEquipBtn(GameObject go)
        {
            redPoint.SetActive(false);
            PlayerPrefs.DeleteKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString() + "PlayerNewTitleID" + CurrTitleInfo.Config.f_TitleID.ToString());
            // Stored in ClientHonor before equipping, so other code can reach the entry that
            // started the equip.
            CSingleton<ClientHonor>.Singleton.uI_TitleItemCtrl = this;
            if (null != titleCtrl && CurrTitleInfo != null)
            {
                titleCtrl.EquipTitle((ushort)CurrTitleInfo.Config.f_TitleID);

                if (CurrTitleInfo.Config.f_TitleType == (uint)E_TitleType.Common)
                {
                    lbl_aging.text = Localization.Get("永 久");
                    btn_add.SetActive(false);
                }
                else
                {
                    if (CurrTitleInfo.Config.f_TitleTime != 0)
                    {
                        string leftTime = ClientHonor.GetStringOfLeftTime((int)CurrTitleInfo.Data.m_nExpireTime, ref m_IsOverdue);
                        lbl_aging.text = leftTime;
                    }
                    else
                    {
                        btn_add.SetActive(false);
                        lbl_aging.text = Localization.Get("永 久");
                    }
                }
            }
        }

        void OnClickUnEquipBtn(GameObject go)
        {
            if (null != titleCtrl)
            {
                titleCtrl.UnequipTitle();
                // The duration label is cleared only when UI_TitleCtrl is present to unequip.
                lbl_aging.text = "";
            }
        }

        void OnClickActivateBtn(GameObject go)
        {
            // Drops this title from ClientHonor's can-activate red-point list, then opens the
            // activation window with this TitleInfo.
            CSingleton<ClientHonor>.Singleton.RefreshCanActiveRedPointList(CurrTitleInfo.Config.f_TitleID.ToString());
            UIManager.ShowUISync(UIFlag.ui_honor, UIFlag.ui_honor_title_activation, UIFlag.none, false, CurrTitleInfo);
        }

        private GameObject mGameObject;
        /// <summary>
        /// Returns gameObject, fetched on first use and kept in mGameObject.
        /// </summary>
        public GameObject CachedGameObject
        {
            get
            {
                if (mGameObject == null)
                {
                    mGameObject = gameObject;
                }

                return mGameObject;
            }
        }

        /// <summary>
        /// A null info still stores ctrl but keeps the previous CurrTitleInfo and leaves the
        /// entry's state unchanged.
        /// </summary>
        public void ShowUI(TitleInfo info, UI_TitleCtrl ctrl)
        {
            titleCtrl = ctrl;
            if (info == null)
            {
                return;
            }

            CurrTitleInfo = info;
            CurrConfig = info.Config;
            // The red point shows only while the per-role key written elsewhere still exists.
            redPoint.SetActive(IsShowRedPoint());

            if (CurrConfig != null)
            {
                if (CurrConfig.f_TitleType == (uint)E_TitleType.Common)
                {
                    titleNameLbl.cachedTransform.localPosition = new Vector3(0, CSingleton<ClientHonor>.Singleton.GetTitleLabelOffYByLevel(CurrConfig.f_TitleQuality), 0);
                    titleNameLbl.text = CurrConfig.f_TitleName;
                    titleBgSpr.spriteName = string.Format(path, CurrConfig.f_TextBG);
                }
                else if ((uint)E_TitleType.Effect == CurrConfig.f_TitleType)
                {
                    // Clearing resets effectTitleObj, so a non-empty f_TextBG always starts a new
                    // load.
                    ClearEffectTitle();
                    if (!string.IsNullOrEmpty(CurrConfig.f_TextBG))
                    {
                        modelAssetItem = new ModelAssetItem(ModelAssetHelp.SubFolder_ModelOther, CurrConfig.f_TextBG.ToLowerInvariant());
                    }

                    if (modelAssetItem != null && null == effectTitleObj)
                    {
                        modelAssetItem.Load(() =>
                        {
                            effectTitleObj = GameObject.Instantiate(modelAssetItem.Prefab) as GameObject;
                            NGUITools.SetLayer(effectTitleObj, (int)CameraLayer.NGUI);
                            effectTitleObj.transform.parent = transform;
                            effectTitleObj.transform.localPosition = new Vector3(-100, 0, 0);
                            effectTitleObj.transform.localRotation = Quaternion.identity;
                            float scaleTemp = 1;
                            // Scale is f_TitleScale times 1.75, clamped to 0..1: "0.4" gives 0.7,
                            // and "0.8" gives 1.4, clamped to 1. InvariantCulture makes "0.4"
                            // parse the same under any device locale.
                            scaleTemp = Mathf.Clamp01(float.Parse(CurrConfig.f_TitleScale, CultureInfo.InvariantCulture) * 1.75f);
                            effectTitleObj.transform.localScale = new Vector3(scaleTemp, scaleTemp, scaleTemp);
                            effectTitleObj.AddComponent<EffectClip>();
                            effectTitleObj.SetActive(true);
                            effectTitleObj.AddComponent<UISelfParticalEffectAutoSort>();
                        });
                    }
                }
                // The background shows only for common titles. An already loaded effect object is
                // shown only for effect titles.
                titleBgSpr.cachedGameObject.SetActive(CurrConfig.f_TitleType == (uint)E_TitleType.Common);
                if (null != effectTitleObj)
                {
                    effectTitleObj.SetActive(CurrConfig.f_TitleType == (uint)E_TitleType.Effect);
                }
            }

            // All four controls are hidden, then owned titles get equip or unequip by equipped
            // state. Unowned titles get activate when CanActivate, otherwise the path node.
            pathNode.SetActive(false);
            equipBtn.SetActive(false);
            unEquip.SetActive(false);
            btn_activate.SetActive(false);
            if (CurrTitleInfo.IsGot)
            {
                unEquip.SetActive(CurrTitleInfo.IsEquiped);
                equipBtn.SetActive(!CurrTitleInfo.IsEquiped);
            }
            else
            {
                if (CurrTitleInfo.TitleStatus == eTitleStatus.CanActivate)
                {
                    btn_activate.SetActive(true);
                }
                else
                {
                    pathNode.SetActive(true);
                }
            }
            timeNode.SetActive(true);

            RefreshItemBG(CurrTitleInfo.IsSelected);
            CachedGameObject.SetActive(true);
        }

        /// <summary>
        /// Stores the flag on the TitleInfo and resizes bgSpr to its sprite's pixel size.
        /// </summary>
        public void RefreshItemBG(bool isSelected)
        {
            CurrTitleInfo.IsSelected = isSelected;
            bgSpr.MakePixelPerfect();
        }

        public void ResetSelectStatus()
        {
            if (CurrTitleInfo != null)
            {
                CurrTitleInfo.IsSelected = false;
            }
        }

        public void HideUI()
        {
            ClearEffectTitle();
        }

        /// <summary>
        /// The effect object is destroyed only inside the asset check, paired with its asset
        /// release.
        /// </summary>
        void ClearEffectTitle()
        {
            if (modelAssetItem != null)
            {
                modelAssetItem.Destroy();
                modelAssetItem = null;

                GameObject.Destroy(effectTitleObj);
                effectTitleObj = null;
            }
        }

        private bool IsShowRedPoint()
        {
            return PlayerPrefs.HasKey(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString() + "PlayerNewTitleID" + CurrTitleInfo.Config.f_TitleID.ToString());
        }
    }
}
