using System.Collections.Generic;

namespace EQlib.Collections
{
    /// <summary>
    /// Geometry entities by ID.
    /// </summary>
    public class EntityCollection : Dictionary<ComponentID, IEntity>
    {
        public void Add(IEntity entity) => Add(entity.ID, entity);
    }
}
