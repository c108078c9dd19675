using System;

namespace EQlib
{
    /// <summary>
    /// Geometry the model shares by ID between the elements that use it.
    /// </summary>
    public interface IEntity
    {
        ComponentID ID { get; }

        IEntity Duplicate();
    }

    public class Entity<T> : IEntity
    {
        public Entity(ComponentID id, T value)
        {
            ID = id;
            Value = value;
        }

        public ComponentID ID { get; }

        public T Value { get; }

        /// <summary>
        /// The model timestamp the value was last updated for, so that elements sharing the
        /// entity update it once per solve.
        /// </summary>
        public Guid Timestamp { get; set; }

        public virtual IEntity Duplicate() => new Entity<T>(ID, Value);
    }
}
