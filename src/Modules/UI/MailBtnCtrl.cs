/*
 * A row in a selectable list of group titles. InitInfo fills it from a RedefineDanceGroupTitle,
 * keeps the title id, clears the check box and shows the row. Callers read TitleId and IsSelect to
 * find which titles were ticked.
 */
using Common;
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class MailBtnCtrl : MonoBehaviour
    {
        [SerializeField]
        private UILabel titleLbl;
        [SerializeField]
        private UICheckBox checkBox;    

        private GameObject mObj;

        public GameObject CachedGameObject
        {
            get
            {
                if (null == this.mObj)
                {
                    this.mObj = this.gameObject;
                }
                return this.mObj;
            }
        }

        public uint TitleId
        {
            get;
            set;
        }

        public bool IsSelect
        {
            get
            {
                // Reports false, rather than throwing, when no check box is assigned.
                return null != this.checkBox && this.checkBox.value;
            }
        }

        public void InitInfo(RedefineDanceGroupTitle data)
        {
            if (null != data)
            {
                this.TitleId = data.titleInfo.m_nID;
                // A null data argument skips everything, so the row keeps its old id, tick and
                // visibility.
                this.checkBox.value = false;
                this.titleLbl.text = data.titleInfo.m_strName;
                this.CachedGameObject.SetActive(true);
            }
        }
    }
}
