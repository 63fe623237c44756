/*
 * Shows the description text for one VIP content row and turns its background on only for odd
 * rows, so rows 1 and 3 get it and rows 0 and 2 don't.
 */
using ClientData;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_VipContent : MonoBehaviour
    {
        [SerializeField] private UILabel m_LabelInfo;
        [SerializeField] private GameObject bg; 
        public void Show(Item_t_vipcontent conf, uint rowIndex)
        {

            m_LabelInfo.text = conf.f_VIPContent;
            gameObject.SetActive(true);
            bg.SetActive(rowIndex % 2 != 0);
        }
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }
}
