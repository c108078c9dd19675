/*
 * Properties keyed by their own ID; adding a second property with that ID throws.
 */
using System;
using System.Collections.Generic;

namespace EQlib.Collections
{
    /// <summary>
    /// Properties by ID.
    /// </summary>
    public class PropertyCollection : Dictionary<Guid, Property>
    {
        public void Add(Property property) => Add(property.ID, property);
    }
}
