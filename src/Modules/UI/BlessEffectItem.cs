/*
 * Shows a single bless-effect tip and can spawn copies of itself under a given parent. The tip
 * text comes from the localization entry named after the effect type, with the value filled in.
 */
using UnityEngine;

namespace Modules.UI
{
	public class BlessEffectItem : MonoBehaviour 
	{
        [SerializeField]
        private UILabel tipsLbl;

        private GameObject obj;

        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }
                return obj;
            }
        }

        public void ShowItem(eBlessEffectType effctType,uint val)
        {
            // The enum member's name is the localization key, and the value fills its {0} slot.
            tipsLbl.text = string.Format(Localization.Get(effctType.ToString()), val.ToString());
            cachedGameObject.SetActive(true);
        }

        public BlessEffectItem Clone(GameObject parent)
        {
            return NGUITools.AddChild(parent, cachedGameObject).GetComponent<BlessEffectItem>();
        }

    }
}
