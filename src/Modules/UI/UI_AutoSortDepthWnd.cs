/*
 * Raises a window's NGUI panels above the other open windows when it is shown. OnShowWnd calls
 * DepthIncrease, which finds the highest depth among the active panels of every managed window and
 * of every Lua-loaded part under the NGUI root whose component name contains "wnd". It then
 * renumbers this window's panels one after another, starting one above that maximum and keeping
 * their existing relative order. Windows with this window's own flag, and the two flags rejected
 * by RightUI, are left out of the maximum.
 */
using System;
using System.Linq;
using Common;
using UnityEngine;

namespace Modules.UI
{
    public abstract class UI_AutoSortDepthWnd : UIWndBase {

        protected abstract UIFlag UIFlag {
            get;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            DepthIncrease(this);
        }

        protected void DepthIncrease(UIWndBase uiWnd)
        {
            DepthIncrease(uiWnd.transform, UIFlag);
        }

        /// <summary>
        /// The depth of windows with these two flags is ignored, so a shown window is not forced
        /// above them.
        /// </summary>
        private static bool RightUI(UIFlag flag)
        {
            return flag != UIFlag.ui_novice_guide && flag != UIFlag.ui_level_up;
        }

        public static void DepthIncrease(Transform root, UIFlag selfUIFlag)
        {
            if (UIManager.SingleUIMgr.AllUIWnd == null)
            {
                return;
            }
            int maxDepth = 0;
            foreach (var pair in UIManager.SingleUIMgr.AllUIWnd)
            {
                // Skipping windows with the window's own flag stops it from counting its own
                // current depth, which would push it one step higher on every show.
                if (pair.Value.UIID == selfUIFlag || !RightUI(pair.Value.UIID))
                {
                    continue;
                }
                int iDepth = GetUIMaxDepth(pair.Value.transform);
                if (iDepth > maxDepth)
                {
                    maxDepth = iDepth;
                }
            }

            var ngui = NGUIAssetItem.NGUIRoot;
            if (ngui)
            {
                var luaParts = ngui.transform.GetComponentsInChildren<LuaComponentLoader>();
                foreach (var lp in luaParts)
                {
                    if (!lp)
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(lp.ComponentName))
                    {
                        continue;
                    }

                    // Lower-casing makes the match case-insensitive, so only Lua parts with "wnd"
                    // anywhere in their name count as windows.
                    if (!lp.ComponentName.ToLowerInvariant().Contains("wnd"))
                    {
                        continue;
                    }

                    int iDepth = GetUIMaxDepth(lp.transform);
                    if (iDepth > maxDepth)
                    {
                        maxDepth = iDepth;
                    }
                }
            }

            SetUIDepth(root, maxDepth + 1);
        }

        private static void SetUIDepth(Transform root, int depth)
        {
            // Inactive panels are included here (true), so hidden child panels are renumbered as
            // well, although GetUIMaxDepth ignores them.
            UIPanel[] collection = root.GetComponentsInChildren<UIPanel>(true);
            if (collection == null || collection.Length < 1)
            {
                return;
            }

            // Sorting by current depth keeps the layering: panels at depths 3, 1 and 7 with a base
            // of 11 become 1→11, 3→12 and 7→13.
            Array.Sort(collection, (UIPanel a, UIPanel b) => { return a.depth - b.depth; });

            for (int i = 0; i < collection.Length; ++i)
            {
                UIPanel tex = collection[i];
                if (tex != null)
                {
                    tex.depth = i + depth;
                }
            }
        }

        private static int GetUIMaxDepth(Transform root)
        {
            // Only active panels count (false), so hidden panels never raise the maximum; with no
            // active panels the result is 0.
            UIPanel[] collection = root.GetComponentsInChildren<UIPanel>(false);
            if (collection == null || collection.Length < 1)
            {
                return 0;
            }

            // After the ascending sort the last element holds the highest depth.
            Array.Sort(collection, (UIPanel a, UIPanel b) => { return a.depth - b.depth; });
            UIPanel result = collection.LastOrDefault();
            if (result != null)
            {
                return result.depth;
            }

            return 0;
        }

    }
}
