/*
 * Shows one player's result after a dance-ball song. InitInfo caches the role's ID, sex and name,
 * fills the head icon, score, combo and per-judgement counts, and decides whether the add-friend
 * button appears. Clicking that button sends a friend request built from the cached values, so
 * InitInfo must run first.
 */
using UnityEngine;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_SettlePlayerInfo:MonoBehaviour
    {
        [SerializeField]
        private HeadItem headItem;

        [SerializeField]
        private GameObject btnAdd;

        [SerializeField] private UILabel lblRoleName;

        [SerializeField]
        private UILabel lblScrole;

        [SerializeField]
        private UILabel lblCombo;

        [SerializeField]
        private UILabel lblSPrefect;

        [SerializeField]
        private UILabel lblPrefect;

        [SerializeField]
        private UILabel lblGreat;

        [SerializeField]
        private UILabel lblCool;

        [SerializeField]
        private UILabel lblMiss;

        /// <summary>
        /// Kept from InitInfo for the friend request.
        /// </summary>
        private uint roleID;

        private string roleName;

        private Sex_Type roleSex;

        void Awake()
        {
            UIEventListener.Get(btnAdd).onClick = OnClickAdd;
        }

        public void InitInfo(uint roleId, Sex_Type sex, uint headFrame, string roleName, int score, int combo, int sprefect,
            int prefect, int great, int cool, int miss)
        {
            roleID = roleId;
            roleSex = sex;
            this.roleName = roleName;
            headItem.InitInfo(roleId,sex,headFrame);
            // The add button is hidden for role ID 0, for the local player and for existing
            // friends; all three checks use values read at InitInfo time, so later friendship
            // changes need another InitInfo call.
            bool isHide = roleId == 0;
            bool isSelf = roleId == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
            bool isFriend = CSingleton<ClientFriend>.Singleton.IsFriend(roleId);
            btnAdd.SetActive(!isFriend && !isHide && !isSelf);

            lblRoleName.text = roleName;
            lblScrole.text = score.ToString();
            lblCombo.text = combo.ToString();
            lblSPrefect.text = sprefect.ToString();
            lblPrefect.text = prefect.ToString();
            lblGreat.text = great.ToString();
            lblCool.text = cool.ToString();
            lblMiss.text = miss.ToString();
        }

        void OnClickAdd(GameObject go)
        {
            CSingleton<ClientFriend>.Singleton.FriendApply(roleID, roleSex,roleName);
        }
    }
}
