/*
 * Shows one banner tag as two copies of its label, one under a selected object and one under an
 * unselected object, and broadcasts the tag's config when the unselected object is clicked. Init
 * fills both labels, leaves the item unselected and activates it; SetItemStatus swaps which object
 * is visible.
 */
using UnityEngine;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class NewFlashTagItem : MonoBehaviour
    {
        [SerializeField] private UILabel tagNameLblT;
        [SerializeField] private UILabel tagNameLblF;
        [SerializeField] private GameObject tagT;
        [SerializeField] private GameObject tagF;
        
        private GameObject mObj;
        public GameObject CachedObj
        {
            get
            {
                if (null == mObj)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }

        public Item_t_newsflash CurrCfg;

        private void Start()
        {
            // Only the unselected object gets a click handler, so a tag shown as selected sends
            // nothing when clicked.
            UIEventListener.Get(tagF).onClick = ClickTag;
        }

        public void Init(Item_t_newsflash config)
        {
            CurrCfg = config;
            tagNameLblT.text = config.f_Label;
            tagNameLblF.text = config.f_Label;
            SetItemStatus(false);
            CachedObj.SetActive(true);
        }

        private void ClickTag(GameObject go)
        {
            Messenger<Item_t_newsflash>.Broadcast("RefrehNewFlashRightInfo", CurrCfg);
        }

        public void SetItemStatus(bool isSelected)
        {
            tagT.SetActive(isSelected);
            tagF.SetActive(!isSelected);
        }
    }
}
