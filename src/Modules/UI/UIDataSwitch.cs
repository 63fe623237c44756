namespace Modules.UI
{
    using System;
    using System.Reflection;
    using UnityEngine;

    /// <summary>
    /// Activates child objects by an integer taken from the row's record.
    /// </summary>
    public class UIDataSwitch : MonoBehaviour
    {
        [SerializeField]
        private UIDataCell dataCell;
        [SerializeField]
        private string elementName;
        [SerializeField]
        private GameObject[] switchs;
        public bool isMultiActive;
        private object element;
        /// <summary>
        /// Record values are converted to int; a value that cannot convert throws from
        /// Convert.ChangeType.
        /// </summary>
        private readonly Type targetType = typeof(int);
        private Type elementType;
        private FieldInfo elementFieldInfo;
        private PropertyInfo elementPropertyInfo;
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
                this.needConvert = this.elementType != this.targetType;
            }
        }

        private void HandleIndexChanging(object data)
        {
            if (base.enabled && this.OnElementInited(data))
            {
                object obj2 = (this.elementFieldInfo != null) ? this.elementFieldInfo.GetValue(data) : this.elementPropertyInfo.GetValue(data, null);
                if (obj2 != null)
                {
                    if ((this.element == null) || !this.element.Equals(obj2))
                    {
                        int num;
                        if (this.needConvert)
                        {
                            num = (int) Convert.ChangeType(obj2, this.targetType);
                        }
                        else
                        {
                            num = (int) obj2;
                        }
                        // Multi-active shows the first num objects, e.g. num 3 turns on switchs 0
                        // to 2; otherwise only switchs[num] is on, and none if num is out of
                        // range.
                        for (int i = 0; i < this.switchs.Length; i++)
                        {
                            if (this.isMultiActive)
                            {
                                this.switchs[i].SetActive(i < num);
                            }
                            else if (this.switchs[i].activeSelf != (num == i))
                            {
                                this.switchs[i].SetActive(num == i);
                            }
                        }
                        this.element = obj2;
                    }
                }
            }
        }
    }
}
