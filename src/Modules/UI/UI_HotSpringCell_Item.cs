/*
 * One item slot in a hot spring row. It only exposes showing and hiding its own GameObject.
 */
using ClientData;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    public class UI_HotSpringCell_Item : MonoBehaviour
    {
        [SerializeField] private UILabel matureLbl;
        [SerializeField] private UISprite sprCurrency;
        [SerializeField] private UILabel currencyLbl;
        [SerializeField] private UITexture iconTex;
        [SerializeField] private GameObject equipFlagObj;
        public void HideUI()
        {
            gameObject.SetActive(false);
        }

        public void ShowUI()
        {
            gameObject.SetActive(true);
        }
    }
}
