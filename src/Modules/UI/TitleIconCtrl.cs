/*
 * An icon cell in a title icon picker. ShowUI records the icon id, picks the sprite named by that
 * id, and shows the cell unselected. A click broadcasts "RefreshTitleIconStatus" with this cell,
 * so a listener can decide which cells call Selected or UnSelected.
 */
using Common;
using UnityEngine;
using Common.Messenger;

namespace Modules.UI
{
    public class TitleIconCtrl : MonoBehaviour
    {
        [SerializeField]
        private UISprite iconSpr;
        [SerializeField]
        private GameObject selecyFlag;

        private GameObject mObj;

        public GameObject CachedGameObject
        {
            get
            {
                if(null == this.mObj)
                {
                    this.mObj = this.gameObject;
                }
                return this.mObj;
            }
        }

        public int IconId = 0;

        private void Awake()
        {
            // The click handler is attached once, in Awake, and stays for the object's lifetime.
            UIEventListener.Get(this.CachedGameObject).onClick = this.ClickIconBG;
        }

        private void ClickIconBG(GameObject go)
        {
            Messenger<TitleIconCtrl>.Broadcast("RefreshTitleIconStatus", this);
        }

        public void ShowUI(int iconId)
        {
            this.IconId = iconId;
            // For iconId 3 this yields "Icon/title_icon_3".
            string spriteName = string.Format("Icon/title_icon_{0}", iconId.ToString());
            this.iconSpr.spriteName = spriteName;

            this.UnSelected();
            this.CachedGameObject.SetActive(true);
        }

        public void Selected()
        {
            this.selecyFlag.SetActive(true);
        }

        public void UnSelected()
        {
            this.selecyFlag.SetActive(false);
        }
    }
}
