/*
 * Draws one slot of the wedding room's player list and forwards clicks to the room window. Slots 0
 * and 1 hold the couple, captioned by sex. Slots 2 and 3 hold attendants, whose caption and
 * caption color are chosen by sex. An empty attendant slot shows the add control in place of the
 * player info. For any filled slot, Show stores the role ID, sets the name, name color and sex
 * sprite, and reloads the frame and head textures after clearing the old ones.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_MarryPlayerList : MonoBehaviour
    {
        [SerializeField] GameObject iconObj;
        [SerializeField] UITexture txIcon;
        /// <summary>
        /// 头像框
        /// </summary>
        [SerializeField] UITexture txframe;
        [SerializeField] UISprite spSex;
        [SerializeField] UILabel lblName;
        [SerializeField] UILabel lblPosition;
        [SerializeField] GameObject btnAddPos;
        [SerializeField] GameObject infoObj;
        [SerializeField] GameObject addPosObj;
        GameObject mObj;
        public GameObject cachedGameObject
        {
            get
            {
                if (mObj == null)
                {
                    mObj = this.gameObject;
                }
                return mObj;
            }
        }
        UI_MarryRoomWnd wnd;

        int pos;
        uint roleID;

        /// <summary>
        /// btnAddPos may be unassigned, so its handler is only wired when it is present; the icon
        /// handler is always wired.
        /// </summary>
        void Awake()
        {
            if (btnAddPos != null)
            {
                UIEventListener.Get(btnAddPos).onClick = OnClickBtnAddPos;
            }
            UIEventListener.Get(this.iconObj).onClick = OnClickIcon;
        }

        public void Show(int pos, RoomPlayerData playerData, UI_MarryRoomWnd roomWnd)
        {
            wnd = roomWnd;
            this.pos = pos;
            // Slot numbers other than 0 to 3 skip both branches and reach the shared player setup
            // with captions and visibility unchanged.
            if (pos == 0 || pos == 1)
            {
                if (playerData == null)
                {
                    // An empty couple slot hides the info but, unlike slots 2 and 3, shows no add
                    // control.
                    infoObj.SetActive(false);
                }
                else
                {
                    infoObj.SetActive(true);
                    if (playerData.sextype == (byte)Sex_Type.ST_MALE)
                    {
                        lblPosition.text = Localization.Get("新郎");
                    }
                    else
                    {
                        lblPosition.text = Localization.Get("新娘");
                    }
                }
            }
            else if (pos == 2 || pos == 3)
            {
                if (playerData == null)
                {
                    lblPosition.gameObject.SetActive(false);
                    infoObj.SetActive(false);
                    addPosObj.SetActive(true);
                }
                else
                {
                    lblPosition.gameObject.SetActive(true);
                    infoObj.SetActive(true);
                    addPosObj.SetActive(false);
                    if (playerData.sextype == (byte)Sex_Type.ST_MALE)
                    {
                        lblPosition.text = Localization.Get("伴郎");
                        lblPosition.color = MarryCommonDef.PosColor_Boy;
                    }
                    else
                    {
                        lblPosition.text = Localization.Get("伴娘");
                        lblPosition.color = MarryCommonDef.PosColor_Girl;
                    }
                }
            }
            // roleID is only updated for a filled slot, so an empty slot keeps the previous ID for
            // OnClickIcon.
            if (playerData != null)
            {
                roleID = playerData.roleId;
                lblName.text = playerData.roleName;
                lblName.color = playerData.sextype == (byte)Sex_Type.ST_MALE ? MarryCommonDef.NameColor_Boy : MarryCommonDef.NameColor_Girl;
                spSex.spriteName = playerData.sextype == (byte)Sex_Type.ST_MALE ? "new/male" : "new/female";
                ClearIcon();
                //头像框
                string framename = ClientData.ItemCommonDef.GetPlayerFrameName(playerData.FrameID);
                frameAsset = new Common.MainImageAssetItem("ItemIcon/", framename, true);
                frameAsset.Load(() =>
                {
                    // The frame texture is written only while it is still empty.
                    if (txframe.mainTexture == null)
                        txframe.mainTexture = frameAsset.TexObject; ;
                });
                //头像
                Common.PhotoLoadHelp.instance.LoadPhotoHeadItem(JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID, playerData.roleId, playerData.sextype, (Common.PhotoItem _data) =>
                {
                    txIcon.mainTexture = _data.texture;
                });
            }
            cachedGameObject.SetActive(true);
        }

        private Common.MainImageAssetItem frameAsset;

        /// <summary>
        /// Hides the slot and drops the head texture. The frame asset stays loaded until the next
        /// filled Show or OnDestroy calls ClearIcon.
        /// </summary>
        public void Hide()
        {
            cachedGameObject.SetActive(false);
            if (txIcon.mainTexture != null)
            {
                txIcon.mainTexture = null;
            }
        }

        void OnClickBtnAddPos(GameObject go)
        {
            // Passes the slot number, so the window learns which slot's add button was pressed.
            wnd.ClickAddPos(pos);
        }
        void OnClickIcon(GameObject go)
        {
            wnd.ClickPlayerIcon(roleID);
        }
        /// <summary>
        /// Destroys the previous frame asset before Show creates a new one, so each cell holds at
        /// most one.
        /// </summary>
        void ClearIcon()
        {
            txIcon.mainTexture = null;
            txframe.mainTexture = null;
            if (frameAsset != null)
            {
                frameAsset.Destroy();
                frameAsset = null;
            }
        }
        void OnDestroy()
        {
            ClearIcon();
        }
    }
}
