/*
 * Copies one member of a cell's data record onto one member of a target component. Both are found
 * by name through reflection, as a public field or else a public property. Awake resolves the
 * target member and, only if it exists, subscribes to the cell's ELementChanging; the record
 * member is resolved on the first record received and cached for all later ones. Each change
 * writes the value, converted with Convert.ChangeType when the types are not assignable, unless it
 * equals the last written value. With groupBy set, a value equal to the previous row's value hides
 * this object instead of being written.
 */
namespace Modules.UI
{
    using System;
    using System.Reflection;
    using UnityEngine;

    public class UIDataElement : MonoBehaviour
    {
        [SerializeField]
        private UIDataCell dataCell;
        [SerializeField]
        private MonoBehaviour target;
        [SerializeField]
        private string elementName;
        [SerializeField]
        private string targetField;
        [SerializeField]
        private bool groupBy;
        /// <summary>
        /// Writes on every change, even when the value equals the last one written.
        /// </summary>
        [SerializeField]
        private bool ForceRefresh;
        /// <summary>
        /// Last value written to the target, used to skip writes of an unchanged value.
        /// </summary>
        private object element;
        private Type elementType;
        private FieldInfo elementFieldInfo;
        private PropertyInfo elementPropertyInfo;
        /// <summary>
        /// Set after the first lookup whether or not it succeeds, so a record type lacking the
        /// member is never searched again and this element stays inert.
        /// </summary>
        private bool elementInited;
        private bool needConvert;
        private Type targetType;
        private FieldInfo targetFieldInfo;
        private PropertyInfo targetPropertyInfo;

        private void Awake()
        {
            // Without a resolved target member nothing subscribes, and this component never
            // updates.
            if (this.OnTargetInited())
            {
                if (this.dataCell == null)
                {
                    // Falls back to the nearest UIDataCell among this object's parents.
                    this.dataCell = NGUITools.FindInParents<UIDataCell>(base.gameObject);
                }
                if (this.dataCell != null)
                {
                    this.dataCell.ELementChanging += new Action<object>(this.HandleELementChanging);
                }
            }
        }

        private bool OnTargetInited()
        {
            Type type = this.target.GetType();
            this.targetFieldInfo = type.GetField(this.targetField);
            if (this.targetFieldInfo != null)
            {
                this.targetType = this.targetFieldInfo.FieldType;
            }
            else
            {
                this.targetPropertyInfo = type.GetProperty(this.targetField);
                if (this.targetPropertyInfo != null)
                {
                    this.targetType = this.targetPropertyInfo.PropertyType;
                }
            }
            return (this.targetType != null);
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
            // Uses the runtime type of the first record, so later records are read through the
            // same FieldInfo or PropertyInfo.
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
                // Conversion is needed when the record member type cannot be assigned to the target
                // type, e.g. an int record value written to a string label text.
                this.needConvert = !this.targetType.IsAssignableFrom(this.elementType);
            }
        }

        private void HandleELementChanging(object data)
        {
            if (base.enabled && this.OnElementInited(data))
            {
                object value = (this.elementFieldInfo != null) ? this.elementFieldInfo.GetValue(data) : this.elementPropertyInfo.GetValue(data, null);
                if (!this.GroupBy(value))
                {
                    // A null cached value always leads to a write. For example, after writing "A",
                    // another "A" is skipped and "B" is written.
                    if (this.ForceRefresh || ((this.element == null) || !this.element.Equals(value)))
                    {
                        object converted = value;
                        // Null is written without conversion.
                        if (this.needConvert && value != null)
                        {
                            converted = Convert.ChangeType(value, this.targetType);
                        }
                        if (this.targetFieldInfo != null)
                        {
                            this.targetFieldInfo.SetValue(this.target, converted);
                        }
                        else
                        {
                            this.targetPropertyInfo.SetValue(this.target, converted, null);
                        }
                        // Caches the unconverted value, so the next comparison is against the
                        // record value, not the converted one.
                        this.element = value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when groupBy is set and the previous row's member equals this one. For
        /// example, values "Mon", "Mon", "Tue" in rows 0 to 2 leave row 1 scaled to zero and rows 0
        /// and 2 at scale one. When it returns true, the target is not updated and the cached value
        /// is kept.
        /// </summary>
        private bool GroupBy(object element)
        {
            bool sameAsPrevious = false;
            if (this.groupBy)
            {
                object data = this.dataCell.PreviousData();
                if (data != null)
                {
                    object previous = (this.elementFieldInfo != null) ? this.elementFieldInfo.GetValue(data) : this.elementPropertyInfo.GetValue(data, null);
                    sameAsPrevious = object.Equals(element, previous);
                }
                // Scale is set back to one on every call while groupBy is set, because this object
                // can show a different row on the next call.
                base.transform.localScale = sameAsPrevious ? Vector3.zero : Vector3.one;
            }
            return sameAsPrevious;
        }
    }
}
