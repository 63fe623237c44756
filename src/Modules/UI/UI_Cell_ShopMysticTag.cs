/*
 * One selectable tab for a mystic shop entry. Init stores the shop config and the callback and
 * activates the object, and a click reports the entry's f_ShopID through that callback. The owning
 * window then calls UpdateState on every tab, so the tab whose ID matches shows its selected look
 * and the rest show their unselected look.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_ShopMysticTag : MonoBehaviour
    {
        [HideInInspector]
        public Item_t_shop_mystic info;

        [SerializeField]
        private GameObject objSelected;

        [SerializeField]
        private GameObject objUnselected;

        [SerializeField]
        private UILabel lblName1;

        [SerializeField]
        private UILabel lblName2;

        private bool isSelected;

        private Action<uint> ChooseCallback;

        private void Awake()
        {
            UIEventListener.Get(gameObject).onClick = OnClickSelect;
        }

        public void Init(Item_t_shop_mystic shopInfo, Action<uint> callback)
        {
            info = shopInfo;
            lblName1.text = shopInfo.f_ShopName;
            lblName2.text = lblName1.text;
            ChooseCallback = callback;
            gameObject.SetActive(true);
        }

        public void UpdateState(uint id)
        {
            objSelected.SetActive(id == info.f_ShopID);
            objUnselected.SetActive(id != info.f_ShopID);
        }

        private void OnClickSelect(GameObject go)
        {
            // Before Init no callback is set, so a click does nothing.
            if (ChooseCallback != null)
            {
                ChooseCallback(info.f_ShopID);
            }
        }
    }
}
