/*
 * Shows one saved outfit group as a row with a renamable title, a background that marks selection,
 * and either a strip of cloth icons or a VIP lock label. OnShow fills the row from
 * ClientClothGroupData and borrows icon cells from the cloth groups window. OnHide hands those
 * cells back, so it must run before the next OnShow, or the earlier cells stay in clothList.
 * Clicks and renames are forwarded to that same window rather than handled here. The row changes
 * its look only when told to, through UpdateSelectState and UpdateGroupName.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientData;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    public class UI_Cell_ClothGroup : MonoBehaviour
    {
        private Transform m_Trans;

        private GameObject m_Obj;

        [SerializeField]
        private float itemCellWidth = 114;

        [SerializeField]
        private UIInput input_Name;

        [SerializeField]
        private UISprite sp_BG;

        [SerializeField]
        private UISprite sp_NameBG;

        [SerializeField]
        private Transform clothItemRoot;

        [SerializeField]
        private UIScrollView itemView;

        [SerializeField]
        private UILabel lbl_Unlock;

        [SerializeField]
        private GameObject openRoot;

        [SerializeField]
        private GameObject clickBox;

        /// <summary>
        /// Set only on the unlocked path of OnShow; a locked row leaves clothList empty, so the
        /// recycling loop in OnHide never reaches it for that row.
        /// </summary>
        private UI_ClothGroupsWnd clothGroupWnd;

        private List<UI_Cell_ClothItem> clothList = new List<UI_Cell_ClothItem>();

        private byte groupID;

        private bool isSelected;

        /// <summary>
        /// Name shown when the row was filled; OnInputSelect compares against it so that an
        /// unchanged name is not submitted.
        /// </summary>
        private string curGroupName = "";

        /// <summary>
        /// Limit passed to CommonFunc.GetStringByLength on every edit of the name input.
        /// </summary>
        private int m_MaxCharLength = 12;

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                {
                    m_Obj = gameObject;
                }
                return m_Obj;
            }
        }

        public Transform cachedTransform
        {
            get
            {
                if (m_Trans == null)
                {
                    m_Trans = transform;
                }
                return m_Trans;
            }
        }

        public byte GroupID { get { return groupID; } }

        void Awake()
        {
            // Both the row itself and clickBox select this group.
            UIEventListener.Get(cachedGameObject).onClick = OnClickSelect;
            UIEventListener.Get(clickBox).onClick = OnClickSelect;
            EventDelegate.Set(input_Name.onChange, OnInputChange);
            UIEventListener.Get(input_Name.gameObject).onSelect = OnInputSelect;

        }

        public void OnShow(ClientClothGroupData info, int index)
        {
            isSelected = false;
            groupID = info.groupID;
            // An unnamed group gets the localized default name with a 1-based number, so index 0
            // shows as group 1.
            input_Name.value = string.IsNullOrEmpty(info.groupName)
                ? string.Format(Localization.Get("ClothGroup_DefaultName"), (index + 1).ToString())
                : info.groupName;
            curGroupName = input_Name.value;
            // The group is usable only when the player's VIP level is at least openVipLevel;
            // otherwise its colliders are switched off, so the row and the name input take no
            // input.
            if (CSingleton<ClientPlayer>.Singleton.RoleInfo.VipLevel >= info.openVipLevel)
            {
                sp_BG.spriteName = "new/bg_square_1";

                sp_NameBG.spriteName = "new/bg_square_4";

                input_Name.GetComponent<Collider>().enabled = true;
                cachedGameObject.GetComponent<Collider>().enabled = true;

                openRoot.SetActive(true);
                lbl_Unlock.cachedGameObject.SetActive(false);

                clothGroupWnd = UIManager.GetUIWnd(UIFlag.ui_cloth_groups) as UI_ClothGroupsWnd;
                int itemIndex = 0;
                foreach (var cloth in info.dicCloths.Values)
                {
                    UI_Cell_ClothItem clothItemCell = clothGroupWnd.GetClothItemCell();
                    // Each cloth goes on one line at increasing x in the dictionary's enumeration
                    // order; scale and rotation are reset after reparenting so the cell takes the
                    // root's space.
                    clothItemCell.cachedTransform.parent = clothItemRoot;
                    clothItemCell.cachedTransform.localScale = Vector3.one;
                    clothItemCell.cachedTransform.localRotation = Quaternion.identity;
                    clothItemCell.cachedTransform.localPosition = new Vector3(itemIndex++ * itemCellWidth, 0, 0);
                    clothItemCell.cachedGameObject.SetActive(true);
                    clothItemCell.OnShow(cloth);
                    clothList.Add(clothItemCell);
                }
            }
            else
            {

                sp_BG.spriteName = "new/bg_square_1";

                sp_NameBG.spriteName = "new/bg_square_4";

                input_Name.GetComponent<Collider>().enabled = false;
                cachedGameObject.GetComponent<Collider>().enabled = false;
                
                openRoot.SetActive(false);
                lbl_Unlock.cachedGameObject.SetActive(true);
                // The label text includes the VIP level required to open this group.
                lbl_Unlock.text = string.Format(Localization.Get("ClothGroup_VIPDeblocking"), info.openVipLevel);
            }

            cachedGameObject.SetActive(true);
        }

        public void OnHide()
        {
            for (int i = 0, len = clothList.Count; i < len; i++)
            {
                // Returns every borrowed icon cell to the window before the list is cleared.
                clothGroupWnd.RecycleClothItemCell(clothList[i]);
            }
            clothList.Clear();
            cachedGameObject.SetActive(false);
        }

        public void UpdateSelectState(byte selectID)
        {
            // Only a change of state touches the sprite; repeated calls with the same selection
            // leave it as it is.
            if (selectID == groupID && isSelected == false)
            {
                sp_BG.spriteName = "new/bg_square_4";
                isSelected = true;
            }
            else if (selectID != groupID && isSelected == true)
            {
                sp_BG.spriteName = "new/bg_square_1";
                isSelected = false;
            }
        }

        public void UpdateGroupName(byte groupID, string groupName)
        {
            // Only a row that is not selected takes the new name, and it is written to
            // defaultText, not to value.
            if (groupID == this.groupID && isSelected == false)
            {
                input_Name.defaultText = groupName;
            }
        }

        private void OnClickSelect(GameObject go)
        {
            clothGroupWnd.SelectGroup(groupID);
        }

        private void OnInputChange()
        {
            // Cuts each edit down to m_MaxCharLength as CommonFunc measures it.
            input_Name.value = CommonFunc.GetStringByLength(input_Name.value, m_MaxCharLength);
        }

        private void OnInputSelect(GameObject obj, bool status)
        {
            // Runs when the input loses focus (status false); an empty name, or one equal to
            // curGroupName, is not submitted.
            if (!status && !string.IsNullOrEmpty(input_Name.value) && !input_Name.value.Equals(curGroupName))
            {
                clothGroupWnd.ChangeGroupName(groupID, input_Name.value);
                input_Name.isSelected = false;
            }
        }
    }
}
