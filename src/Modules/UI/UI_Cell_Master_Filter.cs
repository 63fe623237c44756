/*
 * Displays one filter option for the master window and, on click, passes its filter kind, value
 * and label text to UI_MasterWnd.SetFilter. Show stores these values so the click can use them,
 * and isEnd hides the separator line on the last option.
 */
using System;
using UnityEngine;
using Modules.UI;

namespace Modules.UI
{
    public class UI_Cell_Master_Filter : MonoBehaviour
    {
        [SerializeField]
        UILabel filterName;
        [SerializeField]
        GameObject filterClick;
        [SerializeField]
        GameObject btnLine;

        EMasterFilter eMasterFilter;
        UI_MasterWnd masterWnd;
        UInt32 value;

        public void Show(EMasterFilter filter, UInt32 value, string _filterName, UI_MasterWnd baseWnd,bool isEnd = false)
        {
            eMasterFilter = filter;
            this.value = value;
            filterName.text = _filterName;
            masterWnd = baseWnd;
            btnLine.SetActive(!isEnd);
            gameObject.SetActive(true);
        }

        void Awake()
        {
            UIEventListener.Get(filterClick).onClick = OnClickFilter;
        }

        void OnClickFilter(GameObject go)
        {
            // The label text is sent back as displayed, so the window gets the same name that was
            // given to Show.
            masterWnd.SetFilter(eMasterFilter, value, filterName.text);
        }
    }
}
