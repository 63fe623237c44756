/*
 * Reward icon cell inside a gift milestone: the inherited reward display gets a pink or blue
 * background for reached or unreached milestones, plus a mask and claimed mark toggled together.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_DanceBall_GiftReward:UI_Cell_ItemReward
    {
        [SerializeField]
        private UITextureEx texBg;

        [SerializeField]
        private GameObject mask;

        [SerializeField]
        private GameObject get;


        public void InitInfo(bool isOpen, bool isGet)
        {
            this.texBg.SetMainTexture("CommonTex/", isOpen ? "bg_icon_pink" : "bg_icon_blue");
            RefreshGet(isGet);
        }

        public void HideCell()
        {
            this.gameObject.SetActive(false);
        }

        public void RefreshGet(bool isGet)
        {
            this.mask.SetActive(isGet);
            this.get.SetActive(isGet);
        }
    }
}
