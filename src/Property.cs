/*
 * Base class for model properties, identified by a Guid that duplicates keep. Update calls
 * OnUpdate only while the Updated flag is set, and that flag is raised by subclasses such as
 * CrossSection's setters.
 */
using System;

namespace EQlib
{
    public abstract class Property
    {
        // Contructors
        public Property() { ID = Guid.NewGuid(); }
        /// <summary>
        /// Used by Duplicate implementations to carry over the existing identity.
        /// </summary>
        public Property(Guid id) { ID = id; }


        // Abstract methods
        public abstract Property Duplicate();


        // Public properties
        public Guid ID { get; }
        /// <summary>
        /// The setter is internal, so only this assembly can raise or clear the flag.
        /// </summary>
        public bool Updated { get; internal set; }
        

        // Internal methods
        internal void Update()
        {
            // Skips OnUpdate when nothing changed. Update itself does not clear Updated.
            if (!this.Updated)
            {
                return;
            }

            this.OnUpdate();
        }


        // Protected methods
        protected virtual void OnUpdate() { }
    }
}
