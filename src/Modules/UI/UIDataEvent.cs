/*
 * Sits on a widget inside a list cell and passes its press, click and select messages to the cell
 * with a configured message string. The message can be suffixed with a member value read from a
 * target component. With checkbox set, it listens to the cell's IndexChanged and ViewSelected and
 * shows checkWidgets or noCheckWidgets depending on whether the cell's index is the view's
 * SelectIndex. With attachCollider set, it adds a widget collider one frame after each index
 * change. Its presence on the cell's own object makes UIDataCell stop forwarding input itself.
 */
namespace Modules.UI
{
    using System;
    using System.Collections;
    using System.Reflection;
    using UnityEngine;

    public class UIDataEvent : MonoBehaviour
    {
        [SerializeField]
        private UIDataCell dataCell;
        [SerializeField]
        private MonoBehaviour target;
        [SerializeField]
        private string targetField;
        [SerializeField]
        private string message;
        [SerializeField]
        private bool attachCollider;
        [SerializeField]
        private bool checkbox;
        [SerializeField]
        private UISprite checkSprite;
        [SerializeField]
        private UIWidget[] checkWidgets;
        [SerializeField]
        private UIWidget[] noCheckWidgets;
        /// <summary>
        /// False until SetState first runs, so the first state is applied without a tween.
        /// </summary>
        private bool isStarted;
        private bool isChecked;

        private void Awake()
        {
            if (this.dataCell == null)
            {
                this.dataCell = NGUITools.FindInParents<UIDataCell>(base.gameObject);
            }
            if (this.dataCell != null)
            {
                // The cell copies its ViewSelected into the view when it subscribes, so this
                // handler reaches the view only if it is added before that happens.
                if (this.checkbox)
                {
                    this.dataCell.IndexChanged += new Action(this.HandleViewSelected);
                    this.dataCell.ViewSelected += new Action(this.HandleViewSelected);
                }
                if (this.attachCollider)
                {
                    this.dataCell.IndexChanged += new Action(this.AttachCollider);
                }
            }
        }

        /// <summary>
        /// Removes the same handlers Awake added, chosen by the same flags.
        /// </summary>
        private void OnDestroy()
        {
            if (this.dataCell != null)
            {
                if (this.checkbox)
                {
                    this.dataCell.IndexChanged -= new Action(this.HandleViewSelected);
                    this.dataCell.ViewSelected -= new Action(this.HandleViewSelected);
                }
                if (this.attachCollider)
                {
                    this.dataCell.IndexChanged -= new Action(this.AttachCollider);
                }
            }
        }

        private void OnPress(bool pressed)
        {
            if (base.enabled)
            {
                this.dataCell.OnItemPress(pressed, this.message);
            }
        }

        private void OnClick()
        {
            if (base.enabled)
            {
                // Builds "message_value" from the target member; for example, message "buy" and a
                // value of 42 give "buy_42". The member is looked up, as a public field or else a
                // public property, on every click.
                if ((this.target != null) && !string.IsNullOrEmpty(this.targetField))
                {
                    Type type = this.target.GetType();
                    FieldInfo fieldInfo = type.GetField(this.targetField);
                    PropertyInfo info = null;
                    if (fieldInfo == null)
                    {
                        info = type.GetProperty(this.targetField);
                    }
                    string value = "";
                    if (fieldInfo != null)
                    {
                        value = fieldInfo.GetValue(this.target).ToString();
                    }
                    else
                    {
                        value = info.GetValue(this.target, null).ToString();
                    }
                    this.dataCell.OnItemClick(this.message + "_" + value);
                }
                else
                {
                    // Without a target or member name, the message is sent as it is.
                    this.dataCell.OnItemClick(this.message);
                }
            }
        }

        /// <summary>
        /// Sends the plain message without the target value, for callers outside the input
        /// messages.
        /// </summary>
        public void OnItemClick()
        {
            this.dataCell.OnItemClick(this.message);
        }

        private void OnSelect(bool isSelected)
        {
            if (base.enabled)
            {
                this.dataCell.OnItemSelect(isSelected, this.message);
            }
        }

        private void HandleViewSelected()
        {
            if (this.dataCell.IsValidData())
            {
                // The cell is checked when its index equals the view's SelectIndex. The check runs
                // only while the cell is still in the view's cellCollection.
                this.SetState((this.dataCell.DataView != null) && (this.dataCell.CellIndex == this.dataCell.DataView.SelectIndex));
            }
        }

        private void SetState(bool state)
        {
            // When checked, checkWidgets are shown and their BoxColliders enabled, including those
            // on inactive children; noCheckWidgets get the opposite, so only one set reacts to
            // input.
            float alpha = state ? 1f : 0f;
            if (!this.isStarted)
            {
                if (this.checkSprite != null)
                {
                    this.checkSprite.alpha = alpha;
                }
                this.isStarted = true;
            }
            else if ((this.isChecked != state) && (this.checkSprite != null))
            {
                // Later changes fade checkSprite over 0.2 seconds, and only when the state flips.
                // The widget arrays below are set immediately either way.
                TweenAlpha.Begin(this.checkSprite.gameObject, 0.2f, alpha);
            }
            int index = 0;
            int length = this.checkWidgets.Length;
            while (index < length)
            {
                this.checkWidgets[index].alpha = alpha;
                foreach (BoxCollider collider in this.checkWidgets[index].GetComponentsInChildren<BoxCollider>(true))
                {
                    collider.enabled = state;
                }
                index++;
            }
            alpha = state ? 0f : 1f;
            int noCheckIndex = 0;
            int noCheckLength = this.noCheckWidgets.Length;
            while (noCheckIndex < noCheckLength)
            {
                this.noCheckWidgets[noCheckIndex].alpha = alpha;
                foreach (BoxCollider collider in this.noCheckWidgets[noCheckIndex].GetComponentsInChildren<BoxCollider>(true))
                {
                    collider.enabled = !state;
                }
                noCheckIndex++;
            }
            this.isChecked = state;
        }

        private void AttachCollider()
        {
            base.StartCoroutine(this.ColliderLateUpdate());
        }

        /// <summary>
        /// Waits one frame, then adds a collider only when the object has positive x and y scale.
        /// An object scaled to zero, as UIDataElement does when grouping its own object, gets none.
        /// </summary>
        private IEnumerator ColliderLateUpdate()
        {
            yield return null;
            if ((base.transform.localScale.x > 0f) && (base.transform.localScale.y > 0f))
            {
                NGUITools.AddWidgetCollider(base.gameObject);
            }
        }
    }
}
