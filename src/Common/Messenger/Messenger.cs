/*
 * Lets code raise named events without knowing who listens. Every arity stores into one static
 * table keyed by event name. That name stays bound to the delegate type of its first listener
 * until its last listener is removed. The generic Messenger classes only choose the delegate type,
 * while MessengerTable does the combining, removing and checking. A broadcast runs its listeners
 * on the calling thread before it returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Messenger
{
    /// <summary>
    /// One delegate per argument count, so the table can tell arities and argument types apart by
    /// each delegate's runtime type.
    /// </summary>
    public delegate void Callback();
    public delegate void Callback<T>(T arg1);
    public delegate void Callback<T, U>(T arg1, U arg2);
    public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
    public delegate void Callback<T, U, V, X>(T arg1, U arg2, V arg3, X arg4);
    public delegate void Callback<T, U, V, X, Y>(T arg1, U arg2, V arg3, X arg4, Y arg5);
    public delegate void Callback<T, U, V, X, Y, Z>(T arg1, U arg2, V arg3, X arg4, Y arg5, Z arg6);

    /// <summary>
    /// The one table of every Messenger arity: an event name maps to the listeners added under it.
    /// An event name carries one argument list; a listener or broadcast with another list is
    /// reported and skipped.
    /// </summary>
    internal static class MessengerTable
    {
        /// <summary>
        /// Holds one combined delegate per name.
        /// </summary>
        private static readonly Dictionary<string, Delegate> s_Table = new Dictionary<string, Delegate>();

        public static void Add(string eventType, Delegate listener)
        {
            // A null listener is ignored instead of being stored as the event's type.
            if (listener == null)
                return;
            Delegate current;
            if (s_Table.TryGetValue(eventType, out current) && current != null)
            {
                // Example: after Messenger<bool, long> adds a listener under "OnMailGetItemRes", a
                // Messenger<bool> listener for that name is logged and never called.
                if (current.GetType() != listener.GetType())
                {
                    Debug.LogError(string.Format("Messenger: listener for \"{0}\" takes {1}, the event carries {2}", eventType, listener.GetType().Name, current.GetType().Name));
                    return;
                }
                // Delegate.Combine appends, so adding the same handler twice makes it run twice
                // per broadcast.
                s_Table[eventType] = Delegate.Combine(current, listener);
            }
            else
            {
                s_Table[eventType] = listener;
            }
        }

        public static void Remove(string eventType, Delegate listener)
        {
            Delegate current;
            if (listener == null || !s_Table.TryGetValue(eventType, out current) || current == null)
                return;
            // A removal with another delegate type is ignored without a log, unlike Add.
            if (current.GetType() != listener.GetType())
                return;
            // Delegate.Remove takes out only the last occurrence, so a handler added twice needs
            // two removals.
            current = Delegate.Remove(current, listener);
            // Dropping the key on the last removal lets a later Add bind the name to a different
            // delegate type.
            if (current == null)
                s_Table.Remove(eventType);
            else
                s_Table[eventType] = current;
        }

        /// <summary>
        /// The listeners of eventType as D, or null when there are none or they take other
        /// arguments.
        /// </summary>
        public static D Get<D>(string eventType) where D : class
        {
            Delegate current;
            if (!s_Table.TryGetValue(eventType, out current) || current == null)
                return null;
            // The cast succeeds only for the exact stored delegate type, since these Callback
            // types declare no variance.
            D d = current as D;
            if (d == null)
                Debug.LogError(string.Format("Messenger: broadcast of \"{0}\" as {1}, its listeners take {2}", eventType, typeof(D).Name, current.GetType().Name));
            return d;
        }
    }

    /// <summary>
    /// Event messages by name: AddListener and RemoveListener pair up per handler, Broadcast
    /// calls the listeners at once in the order they were added. A broadcast with no listener
    /// does nothing.
    /// </summary>
    public static class Messenger
    {
        /// <summary>
        /// Arity zero. Each generic class below repeats this pattern with one more argument.
        /// </summary>
        public static void AddListener(string eventType, Callback handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType)
        {
            Callback callback = MessengerTable.Get<Callback>(eventType);
            // If a listener throws, the listeners after it are not called, because the combined
            // delegate runs them one after another.
            if (callback != null)
                callback();
        }
    }

    public static class Messenger<T>
    {
        public static void AddListener(string eventType, Callback<T> handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback<T> handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType, T arg2)
        {
            // arg2 is the only argument. The call goes through only if listeners were added with
            // the same T.
            Callback<T> callback = MessengerTable.Get<Callback<T>>(eventType);
            if (callback != null)
                callback(arg2);
        }
    }

    public static class Messenger<T, U>
    {
        public static void AddListener(string eventType, Callback<T, U> handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback<T, U> handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType, T arg1, U arg2)
        {
            // Example: Broadcast("OnMailGetItemRes", true, 42) reaches only Callback<bool, long>
            // listeners of that name.
            Callback<T, U> callback = MessengerTable.Get<Callback<T, U>>(eventType);
            if (callback != null)
                callback(arg1, arg2);
        }
    }

    public static class Messenger<T, U, V>
    {
        public static void AddListener(string eventType, Callback<T, U, V> handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback<T, U, V> handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
        {
            Callback<T, U, V> callback = MessengerTable.Get<Callback<T, U, V>>(eventType);
            if (callback != null)
                callback(arg1, arg2, arg3);
        }
    }

    public static class Messenger<T, U, V, X>
    {
        public static void AddListener(string eventType, Callback<T, U, V, X> handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback<T, U, V, X> handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType, T arg1, U arg2, V arg3, X arg4)
        {
            Callback<T, U, V, X> callback = MessengerTable.Get<Callback<T, U, V, X>>(eventType);
            if (callback != null)
                callback(arg1, arg2, arg3, arg4);
        }
    }

    public static class Messenger<T, U, V, X, Y>
    {
        public static void AddListener(string eventType, Callback<T, U, V, X, Y> handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback<T, U, V, X, Y> handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType, T arg1, U arg2, V arg3, X arg4, Y arg5)
        {
            Callback<T, U, V, X, Y> callback = MessengerTable.Get<Callback<T, U, V, X, Y>>(eventType);
            if (callback != null)
                callback(arg1, arg2, arg3, arg4, arg5);
        }
    }


    public static class Messenger<T, U, V, X, Y, Z>
    {
        public static void AddListener(string eventType, Callback<T, U, V, X, Y, Z> handler)
        {
            MessengerTable.Add(eventType, handler);
        }

        public static void RemoveListener(string eventType, Callback<T, U, V, X, Y, Z> handler)
        {
            MessengerTable.Remove(eventType, handler);
        }

        public static void Broadcast(string eventType, T arg1, U arg2, V arg3, X arg4, Y arg5, Z arg6)
        {
            Callback<T, U, V, X, Y, Z> callback = MessengerTable.Get<Callback<T, U, V, X, Y, Z>>(eventType);
            if (callback != null)
                callback(arg1, arg2, arg3, arg4, arg5, arg6);
        }
    }
}
