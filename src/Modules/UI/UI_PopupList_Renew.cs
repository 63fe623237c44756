/*
 * Drives a popup list whose options are the children of cellRoot. Show marks the current option
 * and plays the fade and scale tweens forward. A click on an option or on the background plays
 * them in reverse and deactivates the panel when the scale tween finishes. onPopupListChange
 * receives the clicked option's index, or the index last given to Show when the background is
 * clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Modules.UI
{
    public class UI_PopupList_Renew : MonoBehaviour
    {
        [SerializeField]
        private GameObject boxColl;//触发关闭

        [SerializeField]
        private Transform cellRoot;//放置 cell 的容器

        [SerializeField]
        private TweenAlpha taPanel;//渐现面板动画
        [SerializeField]
        private TweenScale tsBG;//下推面板动画

        [SerializeField]
        private Transform selected;//选中 cell 后，此面板自身会变成其子物体

        public Action<int> onPopupListChange;//传出选择的下标
        private int curChoose; //当前选择的 cell 下标

        List<GameObject> cells = new List<GameObject>(); //所有的 cell

        void Awake()
        {
            // The tweens stay off until Show or Hide plays them.
            taPanel.enabled = false;
            tsBG.enabled = false;
            UIEventListener.Get(boxColl).onClick = OnClickBox;
        }

        void Start()
        {
            //获取 cell 列表
            for (int i = 0, nCount = cellRoot.childCount; i < nCount; i++)
            {
                GameObject go = cellRoot.GetChild(i).gameObject;
                cells.Add(go);
                UIEventListener.Get(go).onClick = SelectedCell;
            }
            //默认关闭
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 展示此弹窗
        /// </summary>
        public void Show(int index)
        {
            curChoose = index;

            if (index < cells.Count)
            {
                selected.parent = cells[index].transform;
                selected.localPosition = new Vector3(0, 2, 0);//选中物体轻微上移一点，使视觉效果更加明显
            }

            taPanel.PlayForward();
            tsBG.PlayForward();

            gameObject.SetActive(true);

            // Clearing the finish list drops the OnFinished handler that Hide set, so the end of
            // the forward tween does not deactivate the panel.
            tsBG.onFinished.Clear();
        }

        /// <summary>
        /// 关闭弹窗
        /// </summary>
        public void Hide()
        {
            taPanel.PlayReverse();
            tsBG.PlayReverse();

            // EventDelegate.Set replaces any earlier finish handler, so each close attaches a
            // single OnFinished.
            EventDelegate.Set(tsBG.onFinished, OnFinished);
        }

        void OnFinished()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 选中 cell 
        /// </summary>
        void SelectedCell(GameObject go)
        {
            // The index comes from the cell name after its first two characters, e.g. a name like
            // c_3 gives 3. The marker and the reported index match the clicked cell only when that
            // number equals the cell's child position.
            int index = int.Parse(go.name.Remove(0, 2));
            if (index < cells.Count)
            {
                selected.parent = cells[index].transform;
                selected.localPosition = new Vector3(0, 2, 0);//选中物体轻微上移一点，使视觉效果更加明显
            }

            Hide();

            if (onPopupListChange != null)
            {
                onPopupListChange(index);
            }
        }

        void OnClickBox(GameObject go)
        {
            Hide();

            if (onPopupListChange != null)
            {
                onPopupListChange(curChoose);
            }
        }
    }
}
