/*
 * Draws one selectable boss cell in the star sign change window. Show stores the ID and open flag,
 * loads the icon named after the ID, sets the name and lock mark, then matches the choose mark to
 * the window's current choice. A click forwards the ID to the window only for an open entry. Hide
 * clears the texture and destroys the loaded icon asset.
 */
using UnityEngine;
using ClientData;

namespace Modules.UI
{
    public class UI_Cell_ChangeStarSignBoss : MonoBehaviour
    {
        [SerializeField] private UITexture txIcon;
        [SerializeField] private UILabel lblName;
        [SerializeField] private GameObject chooseObj;
        [SerializeField] private GameObject lockObj;

        private Common.MainImageAssetItem iconAsset;

        private uint bossID;
        private bool isOpen;
        private UI_ChangeStarSignWnd wnd;

        void Start()
        {
            UIEventListener.Get(this.gameObject).onClick = OnClickChoose;
        }

        public void Show(ClientStarSignData data, UI_ChangeStarSignWnd changeWnd)
        {
            this.gameObject.SetActive(true);
            wnd = changeWnd;

            bossID = data.ID;
            isOpen = data.IsOpen;

            // The asset name is built from the ID, so ID 12 loads StarSign_S_12 from
            // StarSignImage/.
            iconAsset = new Common.MainImageAssetItem("StarSignImage/", string.Format("StarSign_S_{0}", data.ID.ToString()), true);
            iconAsset.Load(() =>
            {
                txIcon.mainTexture = iconAsset.TexObject;
            });
            lblName.text = data.Config.f_StarSignName;

            // A closed entry shows the lock, and OnClickChoose ignores clicks on it.
            lockObj.SetActive(!isOpen);

            CheckChooseState();
        }

        public void CheckChooseState()
        {
            if (wnd != null)
            {
                // SetActive is only called when the mark's state differs from what the window
                // reports, so repeated checks leave a correct mark untouched.
                if (chooseObj.activeSelf && !wnd.IsChooseBossID(bossID))
                {
                    chooseObj.SetActive(false);
                }
                else if (!chooseObj.activeSelf && wnd.IsChooseBossID(bossID))
                {
                    chooseObj.SetActive(true);
                }
            }
        }

        public void Hide()
        {
            if (iconAsset != null)
            {
                txIcon.mainTexture = null;
                iconAsset.Destroy();
                iconAsset = null;
            }
        }

        void OnClickChoose(GameObject go)
        {
            if (isOpen)
            {
               wnd.ChangeBoss(bossID);
            }
        }
    }
}
