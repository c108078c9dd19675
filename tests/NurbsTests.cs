/*
 * Checks that rational NURBS shape functions reproduce Rhino's point and derivatives on a sphere,
 * whose weights are not all one. Control points become nodes in u-major order. Shape values are
 * computed at two parameter pairs, and each row, combined with the span's nonzero nodes, must
 * equal the matching Rhino vector to 9 digits.
 */
using System.Collections.Generic;
using System.Linq;
using EQlib.Nurbs;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class NurbsTests
    {
        [Fact]
        public void RationalShapeFunctionsGiveTheSurfacesPointAndDerivatives()
        {
            var surface = NurbsSurface.CreateFromSphere(new Sphere(Point3d.Origin, 2));
            var nodes = new List<Node>();
            for (int u = 0; u < surface.Points.CountU; u++)
            {
                for (int v = 0; v < surface.Points.CountV; v++)
                {
                    surface.Points.GetPoint(u, v, out Point3d point);
                    nodes.Add(Node.Create(point));
                }
            }
            var controlMesh = ControlMesh.Create(ComponentID.CreateNew(), nodes, false);
            var knotsU = KnotVector.Create(surface.Degree(0), surface.KnotsU);
            var knotsV = KnotVector.Create(surface.Degree(1), surface.KnotsV);
            var shape = NurbsSurfaceShapeFunction.Create(surface.Degree(0), surface.Degree(1), 2);

            foreach (var (s, t) in new[] { (0.3, 0.6), (0.8, 0.35) })
            {
                // s and t are fractions of the domain; ParameterAt maps them to actual parameters.
                double u = surface.Domain(0).ParameterAt(s), v = surface.Domain(1).ParameterAt(t);
                // Passing GetWeight makes the shape functions rational.
                shape.Compute(knotsU, knotsV, u, v, surface.Points.GetWeight);
                var span = NurbsUtility.NonzeroNodes(controlMesh, knotsU, knotsV, knotsU.UpperSpan(u), knotsV.UpperSpan(v));
                // With derivative order 2, Rhino returns Su, Sv, Suu, Suv and Svv, which follow
                // the point to give 6 rows.
                surface.Evaluate(u, v, 2, out Point3d point, out Vector3d[] derivatives);
                var expected = new List<Vector3> { (Vector3)point };
                expected.AddRange(derivatives.Select(o => (Vector3)o));
                for (int row = 0; row < 6; row++)
                    Assert.Equal(0, (NurbsUtility.EvaluateGeometry(span, shape.DuplicateValues(), row) - expected[row]).Length, 9);
            }
        }
    }
}
