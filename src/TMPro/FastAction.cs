/*
 * Subscriber lists for zero to three arguments. Each class keeps handlers in a LinkedList, which
 * fixes the call order, and in a Dictionary from each delegate to its node. The dictionary lets
 * Add reject duplicates and lets Remove unlink a handler without scanning the list. Call walks the
 * list from first to last and passes the same arguments to every handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class FastAction
    {
        /// <summary>
        /// Handlers in the order they were added, which is the order Call invokes them.
        /// </summary>
        LinkedList<System.Action> delegates = new LinkedList<System.Action>();
        /// <summary>
        /// Delegates compare equal when they have the same method and target, so adding the same
        /// method of the same instance twice counts as a duplicate.
        /// </summary>
        Dictionary<System.Action, LinkedListNode<System.Action>> lookup = new Dictionary<System.Action, LinkedListNode<System.Action>>();

        public void Add(System.Action rhs)
        {
            // A duplicate is ignored, so a single Remove always unsubscribes fully; a null rhs
            // makes the Dictionary throw ArgumentNullException.
            if (lookup.ContainsKey(rhs))
                return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action rhs)
        {
            LinkedListNode<System.Action> node;
            // Removing a handler that was never added does nothing.
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call()
        {
            // Handlers run synchronously in order; an exception from one stops the handlers after
            // it.
            for (var current = delegates.First; current != null; )
            {
                var next = current.Next;
                current.Value();
                current = next;
            }
        }
    }

    /// <summary>
    /// Same structure as FastAction, with one argument passed unchanged to every handler.
    /// </summary>
    public class FastAction<A>
    {
        LinkedList<System.Action<A>> delegates = new LinkedList<System.Action<A>>();
        Dictionary<System.Action<A>, LinkedListNode<System.Action<A>>> lookup = new Dictionary<System.Action<A>, LinkedListNode<System.Action<A>>>();

        public void Add(System.Action<A> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action<A> rhs)
        {
            LinkedListNode<System.Action<A>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a)
        {
            for (var current = delegates.First; current != null; )
            {
                var next = current.Next;
                current.Value(a);
                current = next;
            }
        }
    }

    /// <summary>
    /// Same structure, with two arguments handed to every handler in addition order.
    /// </summary>
    public class FastAction<A, B>
    {
        LinkedList<System.Action<A, B>> delegates = new LinkedList<System.Action<A, B>>();
        Dictionary<System.Action<A, B>, LinkedListNode<System.Action<A, B>>> lookup = new Dictionary<System.Action<A, B>, LinkedListNode<System.Action<A, B>>>();

        public void Add(System.Action<A, B> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action<A, B> rhs)
        {
            LinkedListNode<System.Action<A, B>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b)
        {
            for (var current = delegates.First; current != null; )
            {
                var next = current.Next;
                current.Value(a, b);
                current = next;
            }
        }
    }

    /// <summary>
    /// Same structure, with three arguments handed to every handler in addition order.
    /// </summary>
    public class FastAction<A, B, C>
    {
        LinkedList<System.Action<A, B, C>> delegates = new LinkedList<System.Action<A, B, C>>();
        Dictionary<System.Action<A, B, C>, LinkedListNode<System.Action<A, B, C>>> lookup = new Dictionary<System.Action<A, B, C>, LinkedListNode<System.Action<A, B, C>>>();

        public void Add(System.Action<A, B, C> rhs)
        {
            if (lookup.ContainsKey(rhs))
                return;
            lookup[rhs] = delegates.AddLast(rhs);
        }

        public void Remove(System.Action<A, B, C> rhs)
        {
            LinkedListNode<System.Action<A, B, C>> node;
            if (lookup.TryGetValue(rhs, out node))
            {
                lookup.Remove(rhs);
                delegates.Remove(node);
            }
        }

        public void Call(A a, B b, C c)
        {
            for (var current = delegates.First; current != null; )
            {
                var next = current.Next;
                current.Value(a, b, c);
                current = next;
            }
        }
    }
}
