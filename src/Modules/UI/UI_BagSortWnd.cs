/*
 * Runs a bag-sort dialog. CreateUI opens it with a BagSortParam. On show, the toggle at the
 * param's ToggleIndex is switched on. Each toggle records its own index when it turns on, and
 * Confirm passes the last recorded index to the param's callback before the base confirm runs.
 */
using System;
using UnityEngine;

namespace Modules.UI
{
    public class UI_BagSortWnd : UI_AutoSortDepthExBase
    {
        [SerializeField] UIToggle[] toggles;
        
        int toggleIndex;
        BagSortParam bagSortParam;
        
        public static void CreateUI(BagSortParam bagSortParam) => UIManager.ShowUISync(UIFlag.ui_bag, UIFlag.ui_bag_sort, UIFlag.none, false, bagSortParam, UIFlag.none);

        protected override UIFlag UIFlag => UIFlag.ui_bag_sort;

        protected override void InitWndOnAwakeEx()
        {
            for (var i = 0; i < toggles.Length; i++)
            {
                var toggle = toggles[i];
                // Each lambda gets its own copy of the index. If the handlers captured the shared
                // loop variable, every one of them would see toggles.Length.
                var index = i;
                EventDelegate.Set(toggle.onChange, () =>
                {
                    if (toggle.value)
                    {
                        toggleIndex = index;
                    }
                });
            }
        }

        protected override void OnShowWndEx(UIWndData wndData)
        {
            bagSortParam = (BagSortParam)wndData.ExData;
            toggles[bagSortParam.ToggleIndex].Set(true);
        }

        protected override void OnClickConfirm(GameObject go)
        {
            bagSortParam.Act?.Invoke(toggleIndex);
            base.OnClickConfirm(go);
        }
    }

    public class BagSortParam
    {
        public int ToggleIndex;
        public Action<int> Act;
    }
}
