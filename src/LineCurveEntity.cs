/*
 * Wraps a LineCurve as a model entity whose two endpoints follow the locations of control-mesh
 * nodes 0 and 1 when Update is called.
 */
using Rhino.Geometry;

namespace EQlib
{
    public class LineCurveEntity : Entity<LineCurve>
    {
        public LineCurveEntity(ComponentID id, LineCurve value) : base(id, value)
        {
        }


        public override IEntity Duplicate()
        {
            // Keeps the same ComponentID so ID-keyed collections match the copy.
            return new LineCurveEntity(ID, (LineCurve)Value.DuplicateShallow());
        }



        public void Update(ControlMesh controlMesh)
        {
            Value.SetStartPoint(controlMesh[0].Location);
            Value.SetEndPoint(controlMesh[1].Location);
        }
    }
}
