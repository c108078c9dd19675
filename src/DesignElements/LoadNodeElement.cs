using System;
using System.Collections.Generic;
using EQlib.Objectives;

namespace EQlib.DesignElements
{
    /// <summary>
    /// A constant force on the node at a location. The node is looked up once every control mesh
    /// exists, so the load acts on the node of the elements there.
    /// </summary>
    public class LoadNodeElement : DesignElement
    {
        private LoadNodeElement(Guid id, HashSet<string> tags, Vector3 location, Vector3 load) : base(id, tags)
        {
            Location = location;
            Load = load;
        }

        public static LoadNodeElement Create(Vector3 location, Vector3 load)
        {
            return new LoadNodeElement(Guid.NewGuid(), new HashSet<string>(), location, load);
        }

        public Vector3 Location { get; private set; }
        public Vector3 Load { get; }
        public Node Node { get; private set; }

        public override DesignElement Duplicate() => new LoadNodeElement(ID, Tags, Location, Load);

        protected override void OnModifyControlMesh(ModelBuilder builder)
        {
            Node = builder.FindOrCreateNode(Location);
        }

        protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
        {
            builder.AddObjective(new LoadNode(Node, Load));
        }

        /// <summary>
        /// The element follows its node, so a model made from the solved one finds it again.
        /// </summary>
        protected override void OnAfterSolve(Model model)
        {
            Location = Node.Location;
        }
    }
}
