/*
 * Shows one candidate in the wedding promote-position list: the name, colored by sex, and a sex
 * sprite. A click passes the stored role ID and this cell's transform to the control's
 * ChoosePlayer.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_PromotePosPlayer : MonoBehaviour
    {
        [SerializeField] UILabel lblName;
        [SerializeField] UISprite spSex;

        private GameObject mObj;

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

        UI_MarryPromotePosCtrl wnd;

        uint roleID;

        void Awake()
        {
            UIEventListener.Get(cachedGameObject).onClick = OnClickChoose;
        }
        public void Show(RoomPlayerData playerData, UI_MarryPromotePosCtrl roomWnd)
        {
            // playerData is read without a null check, and its role ID is kept for the click
            // handler.
            roleID = playerData.roleId;
            cachedGameObject.SetActive(true);
            wnd = roomWnd;
            lblName.text = playerData.roleName;
            lblName.color = playerData.sextype == (byte)Sex_Type.ST_MALE ? MarryCommonDef.PosColor_Boy : MarryCommonDef.PosColor_Girl;
            spSex.spriteName = playerData.sextype == (byte)Sex_Type.ST_MALE ? "new/male" : "new/female";
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }

        void OnClickChoose(GameObject go)
        {
            // The transform is sent along with the role ID, so ChoosePlayer receives the clicked
            // cell itself.
            wnd.ChoosePlayer(roleID, base.transform);
        }
    }
}
