using System;
using System.Collections.Generic;

namespace EQlib.DesignElements
{
    /// <summary>
    /// Fixes chosen directions of the node at a location: their variables become inactive, so the
    /// node's residual there is the support's reaction.
    /// </summary>
    public class SupportNodeElement : DesignElement
    {
        private SupportNodeElement(Guid id, HashSet<string> tags, Vector3 location, bool fixX, bool fixY, bool fixZ)
            : base(id, tags)
        {
            Location = location;
            FixX = fixX;
            FixY = fixY;
            FixZ = fixZ;
        }

        public static SupportNodeElement Create(Vector3 location, bool fixX, bool fixY, bool fixZ)
        {
            return new SupportNodeElement(Guid.NewGuid(), new HashSet<string>(), location, fixX, fixY, fixZ);
        }

        public Vector3 Location { get; private set; }
        public bool FixX { get; }
        public bool FixY { get; }
        public bool FixZ { get; }
        public Node Node { get; private set; }

        public override DesignElement Duplicate() => new SupportNodeElement(ID, Tags, Location, FixX, FixY, FixZ);

        protected override void OnModifyControlMesh(ModelBuilder builder)
        {
            Node = builder.FindOrCreateNode(Location);
            if (FixX) Node.X.IsActive = false;
            if (FixY) Node.Y.IsActive = false;
            if (FixZ) Node.Z.IsActive = false;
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
