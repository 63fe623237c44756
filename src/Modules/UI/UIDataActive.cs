/*
 * Shows or hides a subtree according to one member of the owning UIDataCell's data. On each
 * ELementChanging the member named elementName is read by reflection and converted to a boolean.
 * When the value differs from the last one seen, widget alpha, collider enabled state and
 * UIDataElement enabled state are switched together. The field or property is looked up once, from
 * the type of the first data object.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Modules.UI
{
    public class UIDataActive : MonoBehaviour
    {
        [SerializeField]
        UIDataCell dataCell;

        [SerializeField]
        string elementName;

        object element;

        Type elementType;

        FieldInfo elementFieldInfo;

        PropertyInfo elementPropertyInfo;

        bool elementInited = false;

        UIWidget[] widgets;

        Collider[] colliders;

        UIDataElement[] dataElements;

        /// <summary>
        /// Starts true, so a first value of true changes nothing and a first value of false hides
        /// the subtree.
        /// </summary>
        bool isEnbled = true;

        void Awake()
        {
            InitWidgets();
            if (dataCell == null)
            {
                dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
            }
            if (dataCell != null)
            {
                dataCell.ELementChanging += HandleIndexChanging;
            }

        }

        void InitWidgets()
        {
            widgets = GetComponentsInChildren<UIWidget>();
            colliders = GetComponentsInChildren<Collider>();
            dataElements = GetComponentsInChildren<UIDataElement>();
        }

        /// <summary>
        /// The lookup happens only once, even if it fails; when no field or property matches, this
        /// returns false from then on and the state is never changed.
        /// </summary>
        bool OnElementInited(object data)
        {
            if (!elementInited)
            {
                InitElement(data);
                elementInited = true;
            }
            return elementType != null;
        }

        void InitElement(object data)
        {
            Type dataType = data.GetType();
            // A public field is preferred; a property is tried only when no field of that name
            // exists.
            elementFieldInfo = dataType.GetField(elementName);
            if (elementFieldInfo != null)
            {
                elementType = elementFieldInfo.FieldType;
            }
            else
            {
                elementPropertyInfo = dataType.GetProperty(elementName);
                if (elementPropertyInfo != null)
                {
                    elementType = elementPropertyInfo.PropertyType;
                }
            }
        }

        void HandleIndexChanging(object data)
        {
            if (OnElementInited(data))
            {
                object value = elementFieldInfo != null ? elementFieldInfo.GetValue(data) : elementPropertyInfo.GetValue(data, null);
                // A null value leaves the current state and the last seen value unchanged.
                if (value != null)
                {
                    if (element == null || !element.Equals(value))
                    {
                        // Convert.ToBoolean turns 0 into false and any other number into true; a
                        // string must read "True" or "False".
                        SetState(Convert.ToBoolean(value));
                        element = value;
                    }
                }
            }
        }

        void SetState(bool state)
        {
            if (isEnbled == state) return;

            // Widgets are collected again only when hiding, so widgets added since Awake are
            // hidden too; colliders and data elements keep the lists built in Awake.
            if (!state)
            {
                widgets = GetComponentsInChildren<UIWidget>();
                
            }
            foreach (UIWidget widget in widgets)
            {
                widget.alpha = state ? 1 : 0;
                
            }
            foreach (Collider c in colliders)
            {
                c.enabled = state;
                
            }
            foreach (UIDataElement element in dataElements)
            {
                element.enabled = state;
            }

            isEnbled = state;
        }
    }
}
