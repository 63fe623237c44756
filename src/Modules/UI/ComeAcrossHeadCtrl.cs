/*
 * Fills one head slot with a portrait and a name. A Self slot shows the local player's photo and
 * role name. An Other slot shows the current match's photo and name, or a default sprite with no
 * name if there is no match, and clicking it opens that player's info window. Show first hides the
 * VIP texture and the portrait, then re-enables only what the chosen case needs.
 */
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class ComeAcrossHeadCtrl : MonoBehaviour
    {
        [SerializeField]
        private EComeAcrossHeadType headType;
        [SerializeField]
        private UILabel nameLbl;
        [SerializeField]
        private UITexture icon;
        [SerializeField]
        private UISprite defaultIconSpr;

        [SerializeField]
        private GameObject headBtn;

        [SerializeField]
        private UITexture vipTex;

        private MainImageAssetItem vipAssetItem;

        void Awake()
        {
            // Only Other slots get a click handler; this code assigns none to a Self slot's
            // headBtn.
            if (headType == EComeAcrossHeadType.Other)
            {
                UIEventListener.Get(headBtn).onClick = OnClickHeadBtn;
            }
        }

        public void Show()
        {
            // This reset comes before the branches, and no branch turns vipTex back on, so it
            // stays hidden after Show.
            vipTex.cachedGameObject.SetActive(false);
            icon.cachedGameObject.SetActive(false);

            if (headType == EComeAcrossHeadType.Self)
            {
                icon.cachedGameObject.SetActive(true);
                defaultIconSpr.cachedGameObject.SetActive(false);

                // The portrait texture arrives later through the callback, so the icon may be
                // visible for a moment before its texture is set.
                PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, ClientPlayer.Singleton.RoleInfo.RoleID, ClientPlayer.Singleton.RoleInfo.RoleSex, (_data) =>
                {
                    icon.mainTexture = _data.texture;
                });
                nameLbl.text = ClientPlayer.Singleton.RoleInfo.RoleName;
            }
            else
            {
                bool hasOther = ClientCouple.Singleton.CurrMeetInfo.HadMatch();

                if (hasOther)
                {
                    icon.cachedGameObject.SetActive(true);
                    defaultIconSpr.cachedGameObject.SetActive(false);

                    var info = ClientCouple.Singleton.CurrMeetInfo;
                    // The match's portrait is requested with the local player's server ID,
                    // together with the match's role ID and stored sex value cast to Sex_Type.
                    PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, info.m_nMatchRole, (Sex_Type)info.m_nMatchSex, (_data) =>
                    {
                        icon.mainTexture = _data.texture;
                    });
                    nameLbl.text = ClientCouple.Singleton.CurrMeetInfo.m_strMatchName;
                    nameLbl.cachedGameObject.SetActive(true);
                }
                else
                {
                    // With no match, the icon stays hidden from the reset above, and only the
                    // default sprite shows.
                    defaultIconSpr.cachedGameObject.SetActive(true);
                    nameLbl.cachedGameObject.SetActive(false);
                }
            }
        }

        public void Hide()
        {
            // Hide releases the VIP image asset and clears the texture reference only when an
            // asset is held; otherwise it does nothing.
            if (null != vipAssetItem)
            {
                vipAssetItem.Destroy();
                vipAssetItem = null;
                vipTex.mainTexture = null;
            }
        }

        private void OnClickHeadBtn(GameObject go)
        {
            // The match is checked again at click time, so a click while no match exists opens
            // nothing.
            bool hasOther = ClientCouple.Singleton.CurrMeetInfo.HadMatch();
            if (hasOther)
            {
                UI_OtherPlayerInfoNewWnd.Create(UIFlag.none, ClientCouple.Singleton.CurrMeetInfo.m_nMatchRole);
            }
        }
    }
}
