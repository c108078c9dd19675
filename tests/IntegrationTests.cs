/*
 * Tests the surface and curve integrators on a flat bicubic plate whose area and lengths are known
 * exactly. Area groups a face's integration points by knot span, checks that each point falls in
 * the span its group names, and sums the weights, which must equal the face's area. The cases are
 * an untrimmed face, the second face of a two-face Brep, a face with two rectangular holes, and a
 * parameter-space line mapped onto the plate.
 */
using System;
using System.Linq;
using EQlib.Integration;
using EQlib.Nurbs;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class IntegrationTests
    {
        /// <summary>
        /// A flat 2 x 3 plate, bicubic with 1 x 2 spans: S(u, v) = (2u, 1.5v, 0) on [0, 1] x [0, 2].
        /// </summary>
        private static NurbsSurface Plate()
        {
            // Order 4 (degree 3) in both directions with 4 x 5 control points; Rhino stores order
            // + count - 2 knots, so 6 in u and 7 in v.
            var surface = NurbsSurface.Create(3, false, 4, 4, 4, 5);
            double[] knotsU = { 0, 0, 0, 1, 1, 1 }, knotsV = { 0, 0, 0, 1, 2, 2, 2 };
            for (int i = 0; i < knotsU.Length; i++)
                surface.KnotsU[i] = knotsU[i];
            for (int i = 0; i < knotsV.Length; i++)
                surface.KnotsV[i] = knotsV[i];
            for (int u = 0; u < 4; u++)
            {
                for (int v = 0; v < 5; v++)
                {
                    // Placing control points at scaled Greville abscissae makes the surface
                    // exactly linear, giving S(u, v) = (2u, 1.5v, 0) and area 2 × 3 = 6.
                    var greville = surface.Points.GetGrevillePoint(u, v);
                    surface.Points.SetPoint(u, v, new Point3d(2 * greville.X, 1.5 * greville.Y, 0));
                }
            }
            return surface;
        }

        /// <summary>
        /// The sum of the weights of the face's points, each checked to lie in its group's span.
        /// </summary>
        private static double Area(BrepFace face)
        {
            // The cast holds for faces built from Plate, whose surface is a NurbsSurface.
            var surface = (NurbsSurface)face.UnderlyingSurface();
            var knotsU = KnotVector.Create(3, surface.KnotsU);
            var knotsV = KnotVector.Create(3, surface.KnotsV);
            var groups = SurfaceIntegrator.ComputeGrouped(face, 0.001).ToList();
            // UpperSpan maps each point's parameter back to a span index, which must equal its
            // group's Row and Col.
            Assert.All(groups, g => Assert.All(g.Integrations, p =>
                Assert.Equal((g.Row, g.Col), (knotsU.UpperSpan(p.U), knotsV.UpperSpan(p.V)))));
            return groups.SelectMany(g => g.Integrations).Sum(p => p.Weight);
        }

        [Fact]
        public void PointsOfAnUntrimmedFaceSumToItsArea()
        {
            Assert.Equal(6, Area(Brep.CreateFromSurface(Plate()).Faces[0]), 9);
        }

        [Fact]
        public void PointsOfAFaceOfATwoFaceBrepSumToItsArea()
        {
            var brep = Brep.CreateFromSurface(Plate());
            // The appended copy becomes Faces[1], so this checks that the integrator reads the
            // face it is given and not the first one.
            brep.Append(Brep.CreateFromSurface(Plate()));
            Assert.Equal(6, Area(brep.Faces[1]), 6);
        }

        [Fact]
        public void PointsOfAFaceWithHolesLeaveTheHolesOut()
        {
            var brep = Brep.CreateFromSurface(Plate());
            // One hole inside the first span, one across the knot line v = 1.
            foreach (var (v0, v1) in new[] { (0.25, 0.75), (0.8, 1.2) })
            {
                // The rectangle is closed by repeating its first corner.
                var corners = new[] { (0.25, v0), (0.25, v1), (0.75, v1), (0.75, v0), (0.25, v0) };
                var trim = new PolylineCurve(corners.Select(o => new Point3d(o.Item1, o.Item2, 0)));
                var curve = new PolylineCurve(corners.Select(o => brep.Faces[0].PointAt(o.Item1, o.Item2)));
                // A closed edge starts and ends at one vertex.
                var vertex = brep.Vertices.Add(curve.PointAtStart, 0);
                var edge = brep.Edges.Add(vertex, vertex, brep.AddEdgeCurve(curve), 0);
                var loop = brep.Loops.Add(BrepLoopType.Inner, brep.Faces[0]);
                brep.Trims.Add(edge, false, loop, brep.AddTrimCurve(trim)).SetTolerances(0, 0);
            }
            brep.SetTrimIsoFlags();
            Assert.True(brep.IsValid);
            // The holes span 0.5 × 0.5 and 0.5 × 0.4 in parameters; the plate's Jacobian 2 × 1.5 =
            // 3 scales them to 0.75 and 0.6.
            Assert.Equal(6 - 0.75 - 0.6, Area(brep.Faces[0]), 6);
        }

        [Fact]
        public void CurvePointsSumToItsLengthOnTheSurfaceSpanBySpan()
        {
            // The line from (0, 0) to (1, 2) maps to (0, 0) to (2, 3), whose length is √13.
            var points = CurveOnSurfaceIntegrator.Compute(Plate(), new LineCurve(new Point2d(0, 0), new Point2d(1, 2)), 0.001).ToList();
            Assert.Equal(Math.Sqrt(13), points.Sum(p => p.Weight), 9);
            // The line crosses the knot line v = 1, so its points fall in spans 0 and 1.
            Assert.Equal(new[] { 0, 1 }, points.Select(p => p.Span).Distinct());
        }
    }
}
