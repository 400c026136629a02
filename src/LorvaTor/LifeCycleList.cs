using System;
using System.Collections.Generic;

namespace LorvaTor
{
    /// <summary>
    /// The listeners of one kind of life cycle event, kept sorted by execution order (lowest first;
    /// equal orders keep the order they were added in).
    /// </summary>
    public class LifeCycleList<T> where T : class
    {
        private readonly List<T> m_Items = new List<T>();
        private readonly List<int> m_Orders = new List<int>();

        /// <summary>
        /// The type that raises these events; its instances are not called back.
        /// </summary>
        private Type m_AffectedEvent;

        /// <summary>
        /// Skips null, which is what "this as X" gives for an object that does not implement X, and
        /// items already in the list.
        /// </summary>
        public void AddIfNotNull(T i_Item, Type affectedEvent = null, int executionOrder = 0)
        {
            if (i_Item == null || m_Items.Contains(i_Item))
            {
                return;
            }

            if (affectedEvent != null)
            {
                m_AffectedEvent = affectedEvent;
            }

            int index = m_Orders.FindLastIndex(order => order <= executionOrder) + 1;
            m_Items.Insert(index, i_Item);
            m_Orders.Insert(index, executionOrder);
        }

        public void RemoveIfNotNull(T i_Item)
        {
            int index = i_Item == null ? -1 : m_Items.IndexOf(i_Item);

            if (index >= 0)
            {
                m_Items.RemoveAt(index);
                m_Orders.RemoveAt(index);
            }
        }

        /// <summary>
        /// Calls i_Action on each listener, in order, over a copy of the list: listeners may join or
        /// leave meanwhile, and one that left before its turn is not called. Instances of the
        /// affected event type are skipped, since calling the raiser back would recurse.
        /// </summary>
        public void ForEach(Action<T> i_Action)
        {
            foreach (T item in m_Items.ToArray())
            {
                if (m_Items.Contains(item) && (m_AffectedEvent == null || !m_AffectedEvent.IsInstanceOfType(item)))
                {
                    i_Action(item);
                }
            }
        }
    }
}
