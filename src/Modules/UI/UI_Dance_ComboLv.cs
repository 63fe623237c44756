/*
 * Holds the combo and rate labels and the combo scale tween for one combo display, and caches its
 * own GameObject on first access.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Dance_ComboLv : MonoBehaviour
    {
        GameObject mObj;

        public UILabel lblCombo;
        public UILabel lblRate;
        public TweenScale tsCombo;

        public GameObject cachedGameObject
        {
            get
            {
                if (mObj == null)
                {
                    mObj = gameObject;
                }
                return mObj;
            }
        }
    }
}
