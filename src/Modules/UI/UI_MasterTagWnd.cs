/*
 * Tag picker window, where MasterTagParam carries the caller's current tags and a callback. On
 * show it builds one row cell per three tag config entries, then fills the selected-tag slots from
 * a copy of the caller's tags. SetTag toggles a tag, with a cap of three, and redraws the slots.
 * Confirm hands the working list to the callback before the base confirm runs.
 */
using System.Collections.Generic;
using System;
using Modules.UI;
using UnityEngine;

namespace Modules.UI
{
    /// <summary>
    /// curTags is only read, to seed the working copy; action receives the edited list on confirm.
    /// </summary>
    public class MasterTagParam
    {
        public List<uint> curTags;
        public Action<List<uint>> action;
    }

    public class UI_MasterTagWnd : UI_AutoSortDepthExBase
    {
        [SerializeField]
        private List<UI_Cell_Master_Tag> curTags;
        [SerializeField]
        private UIGrid curTagGrid;

        [SerializeField]
        private GameObject cellPrefab;
        [SerializeField]
        private UIGrid grid;

        private List<uint> listTags = new List<uint>();
        private MasterTagParam masterTagParam;

        public static void CreateUI(MasterTagParam param)
        {
            UIManager.ShowUISync(UIFlag.ui_master, UIFlag.ui_master_tag, exData: param);
        }

        protected override UIFlag UIFlag => UIFlag.ui_master_tag;
        protected override void OnShowWndEx(UIWndData wndData)
        {
            masterTagParam = (MasterTagParam)wndData.ExData;

            int max = Config_t_master_tag.Singleton.Array.Length;
            for (int i = 0; i < max; i++)
            {
                // There is one row per three tags: 7 config entries create rows at indices 0, 3
                // and 6, each given its start index, the full array and this window.
                if (i % 3 == 0)
                {
                    GameObject obj = UnityEngine.Object.Instantiate(cellPrefab, grid.transform);
                    obj.SetActive(true);
                    obj.GetComponent<UI_Cell_Master_TagArray>().Show(i, Config_t_master_tag.Singleton.Array, this);
                }
            }
            grid.Reposition();

            // Work on a copy so the caller's list changes only through the confirm callback.
            listTags = new List<uint>(masterTagParam.curTags);
            int maxCurt = curTags.Count;
            for (int i = 0; i < maxCurt; i++)
            {
                if (listTags.Count > i)
                {
                    Item_t_master_tag tag = Config_t_master_tag.Singleton.GetConfig(listTags[i]);
                    // Clicking a selected slot calls SetTag, which removes that tag.
                    curTags[i].Show(tag, (Item_t_master_tag obj) => { SetTag(obj); });
                }
                else
                {
                    curTags[i].Hide();
                }
            }
        }

        /// <summary>
        /// Example: with {4, 9, 11} selected, picking 5 only shows the limit tip, while picking 9
        /// removes it and leaves {4, 11}. Slots are redrawn only when the list changed.
        /// </summary>
        public void SetTag(Item_t_master_tag tag)
        {
            bool canShow = false;
            if (!listTags.Contains(tag.f_TagId))
            {
                if (listTags.Count < 3)
                {
                    canShow = true;
                    listTags.Add(tag.f_TagId);
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("师门标签最多支持{0}个标签"), 3));
                }
            }
            else
            {
                canShow = true;
                listTags.Remove(tag.f_TagId);
            }
            if (canShow)
            {
                int maxCurt = curTags.Count;
                for (int i = 0; i < maxCurt; i++)
                {
                    if (listTags.Count > i)
                    {
                        Item_t_master_tag tag2 = Config_t_master_tag.Singleton.GetConfig(listTags[i]);
                        curTags[i].Show(tag2, (Item_t_master_tag obj) => { SetTag(obj); });
                    }
                    else
                    {
                        // After a change, empty slots get Show with null, where the first show
                        // calls Hide.
                        curTags[i].Show(null, (Item_t_master_tag obj) => { SetTag(obj); });
                    }
                }
                curTagGrid.Reposition();
            }
        }

        protected override void OnClickConfirm(GameObject go)
        {
            // The callback runs first, so the caller has the new list before the base confirm
            // handling.
            masterTagParam.action(listTags);
            base.OnClickConfirm(go);
        }

    }
}
