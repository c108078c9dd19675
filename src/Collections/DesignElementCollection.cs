/*
 * Keeps design elements in two stores: a Guid-keyed dictionary for lookup by ID and a list that
 * enumerates them in the order they were added. Add writes to both stores, so both always hold the
 * same elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace EQlib.Collections
{
    /// <summary>
    /// Design elements by ID, enumerated in the order they were added.
    /// </summary>
    public class DesignElementCollection : IEnumerable<DesignElement>
    {
        private readonly Dictionary<Guid, DesignElement> _elements = new();
        private readonly List<DesignElement> _order = new();

        public int Count => _order.Count;

        public IEnumerable<DesignElement> Values => _order;

        public void Add(DesignElement element)
        {
            // Dictionary.Add throws on a duplicate ID before the list is touched, so a rejected
            // element never shows up in the enumeration order.
            _elements.Add(element.ID, element);
            _order.Add(element);
        }

        /// <summary>
        /// Elements are matched by ID, not by reference, so a Duplicate() copy that keeps the ID
        /// counts as contained.
        /// </summary>
        public bool Contains(DesignElement element) => _elements.ContainsKey(element.ID);

        public bool TryGetValue(Guid id, out DesignElement element) => _elements.TryGetValue(id, out element);

        public IEnumerator<DesignElement> GetEnumerator() => _order.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
