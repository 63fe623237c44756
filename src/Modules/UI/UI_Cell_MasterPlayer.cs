/*
 * List cell for a master-group member. It calls the base Show overload with a final argument of 0,
 * then sets the name label and shows the leader marker only when isLeader is true.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_MasterPlayer : UI_Cell_Master_MemberBase
    {
        [SerializeField] private UILabel labelName;

        [SerializeField] private GameObject objLeader;

        public void Show(uint roleId, Sex_Type sex, uint headFrame, string nickName,bool isLeader)
        {
            Show(roleId, sex, headFrame,0);

            labelName.text = nickName;
            objLeader.SetActive(isLeader);
        }

    }
}
