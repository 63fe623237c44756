/*
 * Finds a component on a descendant of a GameObject by transform path, and by default adds that
 * component when it is missing.
 */
using System;
using UnityEngine;

namespace Help
{
    public static class UI
    {
        public static T GetComponent<T>(this GameObject obj, string path, bool tryAdd = true) where T : Component
        {
            if (obj == null)
            {
                throw new Exception(" GetComponent obj is null");
            }

            if (path == "")
            {
                throw new Exception(" GetComponent path is null");
            }

            // The path is relative to obj's transform, so "Panel/Button" looks for a child named
            // Panel and then its child named Button.
            var transform = obj.transform.Find(path);
            if (transform == null)
            {
                throw new Exception("transform  transform is null");
            }

            var component = transform.GetComponent<T>();
            // With tryAdd false, a missing component returns null.
            if (component == null && tryAdd)
            {
                return transform.gameObject.AddComponent<T>();
            }

            return component;
        }
    }
}
