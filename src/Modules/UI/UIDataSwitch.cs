/*
 * Reads one member of the cell's data record, converts it to an int, and uses it to choose which
 * objects in switchs are active: only the one at that index, or with isMultiActive the first that
 * many. It subscribes to the cell's ELementChanging in Awake. The record member is resolved by
 * name, as a public field or else a public property, on the first record received. Null values,
 * and values equal to the last one handled, leave the objects unchanged.
 */
namespace Modules.UI
{
    using System;
    using System.Reflection;
    using UnityEngine;

    public class UIDataSwitch : MonoBehaviour
    {
        [SerializeField]
        private UIDataCell dataCell;
        [SerializeField]
        private string elementName;
        [SerializeField]
        private GameObject[] switchs;
        /// <summary>
        /// When true, switchs[i] is active for every i below the value instead of only at the
        /// value.
        /// </summary>
        public bool isMultiActive;
        private object element;
        private readonly Type targetType = typeof(int);
        private Type elementType;
        private FieldInfo elementFieldInfo;
        private PropertyInfo elementPropertyInfo;
        /// <summary>
        /// Set after the first lookup even if it fails, so a missing member is not searched for
        /// again.
        /// </summary>
        private bool elementInited;
        private bool needConvert;
        private UIWidget[] widgets;
        private Collider[] colliders;

        private void Awake()
        {
            if (this.dataCell == null)
            {
                this.dataCell = NGUITools.FindInParents<UIDataCell>(base.gameObject);
            }
            if (this.dataCell != null)
            {
                this.dataCell.ELementChanging += new Action<object>(this.HandleIndexChanging);
            }
        }

        private bool OnElementInited(object data)
        {
            if (!this.elementInited)
            {
                this.InitElement(data);
                this.elementInited = true;
            }
            return (this.elementType != null);
        }

        private void InitElement(object data)
        {
            Type type = data.GetType();
            this.elementFieldInfo = type.GetField(this.elementName);
            if (this.elementFieldInfo != null)
            {
                this.elementType = this.elementFieldInfo.FieldType;
            }
            else
            {
                this.elementPropertyInfo = type.GetProperty(this.elementName);
                if (this.elementPropertyInfo != null)
                {
                    this.elementType = this.elementPropertyInfo.PropertyType;
                }
            }
            if (this.elementType != null)
            {
                // Any type other than exactly int goes through Convert.ChangeType, such as a long
                // or a numeric string like "2".
                this.needConvert = this.elementType != this.targetType;
            }
        }

        private void HandleIndexChanging(object data)
        {
            if (base.enabled && this.OnElementInited(data))
            {
                object value = (this.elementFieldInfo != null) ? this.elementFieldInfo.GetValue(data) : this.elementPropertyInfo.GetValue(data, null);
                if (value != null)
                {
                    if ((this.element == null) || !this.element.Equals(value))
                    {
                        int index;
                        if (this.needConvert)
                        {
                            index = (int) Convert.ChangeType(value, this.targetType);
                        }
                        else
                        {
                            index = (int) value;
                        }
                        // Multi-active shows the first index objects, e.g. index 3 turns on switchs 0
                        // to 2; otherwise only switchs[index] is on, and none if index is out of
                        // range.
                        for (int i = 0; i < this.switchs.Length; i++)
                        {
                            if (this.isMultiActive)
                            {
                                this.switchs[i].SetActive(i < index);
                            }
                            else if (this.switchs[i].activeSelf != (index == i))
                            {
                                this.switchs[i].SetActive(index == i);
                            }
                        }
                        // Cached after the objects are updated, so a later record with an equal
                        // value returns before any SetActive call.
                        this.element = value;
                    }
                }
            }
        }
    }
}
