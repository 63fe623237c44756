/*
 * Shows or hides one friend-name row and sets or clears its label.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Yacht_Create_FriendItem : MonoBehaviour
    {
        [SerializeField]
        UILabel nameLabel;

        public void SetShow(bool isShow)
        {
            gameObject.SetActive(isShow);
        }

        public void SetLabel(string label)
        {
            nameLabel.text = label;
        }

        public void ClearLabel()
        {
            nameLabel.text = "";
        }

    }

}
