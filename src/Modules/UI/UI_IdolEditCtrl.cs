/*
 * Manages the idol group edit panel, which renames the group and changes its logo from the camera,
 * the photo library or the default icon. Show works out the rename cost from a configured point
 * price, paying with points only or with points plus gems when the player is short of points. The
 * rename button then checks those stored costs before checking the name. Every logo path is
 * blocked while the competition check in CanChangeLogo is active, and each one hides the panel
 * before continuing.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_IdolEditCtrl : MonoBehaviour
    {
        [SerializeField]
        private GameObject closeBtn;
        [SerializeField]
        private UI_TagManager tagManager;
        [SerializeField]
        private UIInput inputName;
        [SerializeField]
        private UIGrid costGrid;
        [SerializeField]
        private UILabel priceGemLbl;
        [SerializeField]
        private UILabel pricePtLbl;
        [SerializeField]
        private GameObject makeSureBtn;
        [SerializeField]
        private GameObject takePhotoBtn;
        [SerializeField]
        private GameObject photosBtn;
        [SerializeField]
        private GameObject defaultBtn;
        [SerializeField]
        private GameObject root;

        private GameObject mGo;
        /// <summary>
        /// Points charged for a rename. It may be lowered to the player's whole point balance when
        /// gems make up the difference.
        /// </summary>
        private uint renameCostPt;
        /// <summary>
        /// Gems needed to make up a point shortfall. It is zero when points alone are enough.
        /// </summary>
        private uint renameCostGem;
        /// <summary>
        /// The configured point price, kept so that renameCostPt can be restored when gems can't
        /// cover the gap.
        /// </summary>
        private uint originCostPt;

        int idolIconSize = 128;

        /// <summary>
        /// Returns the root object the first time it is read, so Show and Hide toggle root rather
        /// than this component's own object.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == mGo)
                {
                    mGo = root;
                }
                return mGo;
            }
        }

        void Awake()
        {
            UIEventListener.Get(closeBtn).onClick = OnClickCloseBtn;
            UIEventListener.Get(makeSureBtn).onClick = OnClickMakeBtn;
            UIEventListener.Get(takePhotoBtn).onClick = OnClickTakePhotoBtn;
            UIEventListener.Get(photosBtn).onClick = OnClickPhotosBtn;
            UIEventListener.Get(defaultBtn).onClick = OnClickDefaultBtn;
        }
        void OnClickCloseBtn(GameObject go)
        {
            Hide();
        }
        void OnClickMakeBtn(GameObject go)
        {
            // Both balances are checked against the costs that Show computed. Show must therefore
            // run before this button can be clicked.
            if(CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount< renameCostPt || CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount<renameCostGem)
            {
                UIMessageMgr.ShowMessageTipsById("EWishingWellCallError_ResNotEnough");
                return;
            }
            string str = inputName.value;
            string wordStr = string.Empty;
            if (string.IsNullOrEmpty(str))
            {
                UIMessageMgr.ShowMessageTipsById("IdolGroupNameNotNull");
                return;
            }
            // A name containing a listed word is refused, and the word that matched is shown in
            // the message.
            if (FilterSensitiveWords.IsContainSensitiveWords(ref str, out wordStr))
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("ContainSensitiveWords"), wordStr));
                return;
            }

            CSingleton<ClientIdol>.Singleton.SendMsgGroupRename(str);
        }
        void OnClickTakePhotoBtn(GameObject go)
        {
            if (!CanChangeLogo())
            {
                return;
            }
            Hide();
            DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.PermissionCamera, TakePhoto);
        }
        void TakePhoto()
        {
            StartCoroutine(YieldShowCamera());
        }
        IEnumerator YieldShowCamera()
        {
            // Yields one frame before the camera opens, after the panel was hidden.
            yield return 1;
            // The avatar key is "Idol" joined to the server id, with the group id passed
            // alongside.
            PhotoCreatHelp.instance.SetPhotoType(PhotoType.Idol).SetSize(idolIconSize).SetAvartarFromCamera("Idol" + CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID.ToString(), CSingleton<ClientIdol>.Singleton.groupInfo.groupId.ToString());
        }
        void OnClickPhotosBtn(GameObject go)
        {
            if (!CanChangeLogo())
            {
                return;
            }
            Hide();
            DraritoSDKManager.Singleton.CheckPermissionToAndroid(GameConfig.Permissions.PermissionCamera, Photos);
        }
        void Photos()
        {
            PhotoCreatHelp.instance.SetPhotoType(PhotoType.Idol).SetSize(idolIconSize).SetAvartarFromPhotoLibrary("Idol" + CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID.ToString(), CSingleton<ClientIdol>.Singleton.groupInfo.groupId.ToString());
        }
        void OnClickDefaultBtn(GameObject go)
        {
            if (!CanChangeLogo())
            {
                return;
            }
            Hide();
            Common.Messenger.Messenger.Broadcast("SetDefaultIdolIcon");
        }
        bool CanChangeLogo()
        {
            if(CSingleton<ClientIdol>.Singleton.IsShowCompeteRedPoint())
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("比赛期间不可修改Logo!"));
                return false;
            }
            return true;
        }
        public void Show()
        {
            renameCostGem = 0;
            priceGemLbl.cachedTransform.parent.gameObject.SetActive(false);
            pricePtLbl.cachedTransform.parent.gameObject.SetActive(false);
            // If the config value fails to parse, renameCostPt becomes 0 through the out
            // parameter. Both costs are then 0 and neither price row is shown.
            if (uint.TryParse(Config_t_system_config.Singleton.GetConfig(122).f_value,out renameCostPt))
            {
                originCostPt = renameCostPt;
                if (CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount >= renameCostPt)
                {
                    pricePtLbl.cachedTransform.parent.gameObject.SetActive(true);
                }
                else
                {
                    // With a configured 100 and only 35 points, all 35 points are used: ptCost is
                    // ceil(3.5) = 4, and renameCostGem is 100/10 − 4 = 6.
                    renameCostPt = CSingleton<ClientPlayer>.Singleton.RoleInfo.PtCount;
                    uint ptCost = (uint)Mathf.CeilToInt((float)renameCostPt / 10);
                    renameCostGem = (originCostPt/10) - ptCost;
                    if (CSingleton<ClientPlayer>.Singleton.RoleInfo.GemCount>=renameCostGem)
                    {
                        priceGemLbl.cachedTransform.parent.gameObject.SetActive(true);
                        pricePtLbl.cachedTransform.parent.gameObject.SetActive(true);
                    }
                    else
                    {
                        // If the player lacks the gems, the full point price is restored and shown
                        // alone, so the rename button will refuse the request.
                        renameCostPt = originCostPt;
                        pricePtLbl.cachedTransform.parent.gameObject.SetActive(true);
                    }
                }
            }
            priceGemLbl.text = renameCostGem.ToString();
            pricePtLbl.text = renameCostPt.ToString();
            cachedGameObject.SetActive(true);
            costGrid.Reposition();
        }
        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
    }
}
