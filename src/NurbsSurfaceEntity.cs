using Rhino.Geometry;

namespace EQlib
{
    /// <summary>
    /// NURBS surface entity driven by a control mesh laid out u-major.
    /// </summary>
    public class NurbsSurfaceEntity : Entity<NurbsSurface>
    {
        public NurbsSurfaceEntity(ComponentID id, NurbsSurface value) : base(id, value)
        {
        }


        public override IEntity Duplicate()
        {
            return new NurbsSurfaceEntity(ID, (NurbsSurface)Value.DuplicateShallow());
        }


        public void Update(ControlMesh controlMesh)
        {
            for (int i = 0; i < controlMesh.Count; i++)
            {
                // Inverts index = u*CountV + v; with CountV = 4, index 9 gives u = 2, v = 1.
                int u = i / Value.Points.CountV;
                int v = i % Value.Points.CountV;
                var location = controlMesh[i].Location;
                var weight = Value.Points.GetWeight(u, v);
                Value.Points.SetPoint(u, v, location, weight);
            }
        }
    }
}
