using Rhino.Geometry;

namespace EQlib
{
    public class NurbsCurveEntity : Entity<NurbsCurve>
    {
        public NurbsCurveEntity(ComponentID id, NurbsCurve value) : base(id, value)
        {
        }


        public override IEntity Duplicate()
        {
            // Shallow duplicate with the same ID, so it is found again by ID in the builder.
            return new NurbsCurveEntity(ID, (NurbsCurve)Value.DuplicateShallow());
        }


        /// <summary>
        /// Moves the control points to the node locations while keeping each point's existing
        /// weight.
        /// </summary>
        public void Update(ControlMesh controlMesh)
        {
            for (int i = 0; i < controlMesh.Count; i++)
            {
                var location = controlMesh[i].Location;
                var weight = Value.Points[i].Weight;
                Value.Points.SetPoint(i, location, weight);
            }
        }
    }
}
