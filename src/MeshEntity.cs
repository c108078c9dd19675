/*
 * Wraps a Rhino Mesh as a model entity; Update writes control-mesh node i into topology vertex i,
 * narrowed to single-precision Point3f.
 */
using Rhino.Geometry;

namespace EQlib
{
    public class MeshEntity : Entity<Mesh>
    {
        public MeshEntity(ComponentID id, Mesh value) : base(id, value)
        {
        }


        public override IEntity Duplicate()
        {
            return new MeshEntity(ID, (Mesh)Value.DuplicateShallow());
        }



        public void Update(ControlMesh controlMesh)
        {
            for (int i = 0; i < controlMesh.Count; i++)
            {
                Value.TopologyVertices[i] = (Point3f)controlMesh[i];
            }
        }
    }
}
