/*
 * Wraps a List<T> in a serializable object with a serialized field, so Unity serialization gets an
 * object rather than a bare list; ToList hands back the same list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ClientData
{
    [Serializable]
    public class SerializationList<T>
    {
        [SerializeField]
        List<T> target;
        public SerializationList(List<T> target)
        {
            this.target = target;
        }
        public List<T> ToList() { return this.target; }
    }
}
