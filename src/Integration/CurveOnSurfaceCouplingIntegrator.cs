/*
 * Builds Gauss-Legendre integration points along a curve shared by two trimmed NURBS surfaces,
 * pairing each point on side A with its matching parameters on side B. Breakpoints from both sides
 * are gathered, each mapped to the other side by projecting its 3D point. The breakpoints are
 * ordered by the A parameter, and those whose 3D points on A lie within tolerance are merged. Each
 * remaining interval is then sampled on curve A and projected onto surface B. The Brep overload
 * only extracts the two trims and their surfaces before delegating.
 */
using EQlib.Nurbs;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EQlib.Integration
{
    public class CurveOnSurfaceCouplingIntegrator
    {
        /// <summary>
        /// Holds one sample: its index within the interval, the point count, the knot span on each
        /// surface direction, both curve parameters, both surface (u, v) pairs and the Gauss weight
        /// in curve A's parameter.
        /// </summary>
        public record IntegrationPoint(
            int LocalIndex,
            int LocalCount,
            int SpanUA,
            int SpanVA,
            int SpanUB,
            int SpanVB,
            double TA,
            double TB,
            double UA,
            double VA,
            double UB,
            double VB,
            double Weight);

        public static IEnumerable<IntegrationPoint> Compute(BrepEdge edge, double tolerance)
        {
            Brep brep = edge.Brep;

            int[] trimIndices = edge.TrimIndices();
            // An edge is accepted only when it carries exactly two trims, one for each coupled
            // side.
            if (trimIndices.Length != 2)
            {
                throw new System.Exception();
            }
            BrepTrim trimA = brep.Trims[trimIndices[0]];
            BrepTrim trimB = brep.Trims[trimIndices[1]];
            NurbsCurve curveA = trimA.TrimCurve.ToNurbsCurve();
            // Trim curves live in 2D parameter space; raising them to dimension 3 lets PointAt
            // return a Point3d whose X and Y are read as surface u and v.
            curveA.ChangeDimension(3);
            NurbsCurve curveB = trimB.TrimCurve.ToNurbsCurve();
            curveB.ChangeDimension(3);
            // The explicit cast throws InvalidCastException when the face's surface is not a
            // NurbsSurface.
            NurbsSurface surfaceA = (NurbsSurface)brep.Surfaces[trimA.Face.SurfaceIndex];
            NurbsSurface surfaceB = (NurbsSurface)brep.Surfaces[trimB.Face.SurfaceIndex];
            return Compute(surfaceA, curveA, surfaceB, curveB, tolerance);
        }

        public static IEnumerable<IntegrationPoint> Compute(NurbsSurface surfaceA, Curve curveA, NurbsSurface surfaceB, Curve curveB, double tolerance)
        {
            // Example: surface A of degree (2, 3) and surface B of degree (3, 1) give degree 3 and
            // order 4.
            int degreeA = Math.Max(surfaceA.Degree(0), surfaceA.Degree(1));
            int degreeB = Math.Max(surfaceB.Degree(0), surfaceB.Degree(1));
            int degree = Math.Max(degreeA, degreeB);

            int order = degree + 1;  // Enough to integrate s * W * dU/ds * dV/dt.

            return Compute(surfaceA, curveA, surfaceB, curveB, order, tolerance);
        }

        public static IEnumerable<IntegrationPoint> Compute(NurbsSurface surfaceA, Curve curveA, NurbsSurface surfaceB, Curve curveB, int order, double tolerance)
        {
            List<double> ta = IntegrationHelper.SpanIntersections(surfaceA, curveA, 0.0001);
            List<double> tb = IntegrationHelper.SpanIntersections(surfaceB, curveB, 0.0001);
            var tas = new List<(double A, double B)>();
            // Each breakpoint of A is paired with the B parameter nearest its 3D point, and the
            // next loop does the reverse, so both sides' breaks appear in one list.
            foreach (double t in ta)
            {
                Point3d p = PointAt(surfaceA, curveA, t);
                double tB = Project(surfaceB, curveB, p);
                tas.Add((t, tB));
            }
            foreach (double t in tb)
            {
                Point3d p = PointAt(surfaceB, curveB, t);
                double tA = Project(surfaceA, curveA, p);
                tas.Add((tA, t));
            }

            // Two pairs count as duplicates when their A parameters map to 3D points on surface A
            // closer than tolerance. The B parameter is not compared.
            var comparer = new ParameterComparer(surfaceA, curveA, tolerance);
            // Sorting before Distinct keeps the smallest-A pair of each cluster of near-equal
            // breaks.
            List<(double A, double B)> spans = tas.OrderBy(o => o.A).Distinct(comparer).ToList();
            var knotsUA = KnotVector.Create(surfaceA.Degree(0), surfaceA.KnotsU);
            var knotsVA = KnotVector.Create(surfaceA.Degree(1), surfaceA.KnotsV);
            var knotsUB = KnotVector.Create(surfaceB.Degree(0), surfaceB.KnotsU);
            var knotsVB = KnotVector.Create(surfaceB.Degree(1), surfaceB.KnotsV);
            // Consecutive merged breaks bound one interval each; with fewer than two breaks
            // nothing is yielded.
            for (int span = 0; span < spans.Count - 1; span++)
            {
                var break0 = spans[span];
                var break1 = spans[span + 1];
                var uvA0 = curveA.PointAt(break0.A);
                var uvA1 = curveA.PointAt(break1.A);
                var uvB0 = curveB.PointAt(break0.B);
                var uvB1 = curveB.PointAt(break1.B);
                // Span indices come from the midpoint of the interval's two end (u, v) positions,
                // which is not the curve's own midpoint in general.
                int spanUA = knotsUA.UpperSpan((uvA0.X + uvA1.X) / 2.0);
                int spanVA = knotsVA.UpperSpan((uvA0.Y + uvA1.Y) / 2.0);
                int spanUB = knotsUB.UpperSpan((uvB0.X + uvB1.X) / 2.0);
                int spanVB = knotsVB.UpperSpan((uvB0.Y + uvB1.Y) / 2.0);

                // Integration runs over curve A's parameter only; the weight is the plain Gauss
                // weight without a curve length factor.
                var integrationPoints = GaussLegendre.IntegrationPoints(order, break0.A, break1.A);
                for (int localIndex = 0; localIndex < integrationPoints.Length; localIndex++)
                {
                    double t = integrationPoints[localIndex].Item1;
                    double weight = integrationPoints[localIndex].Item2;
                    Point3d p = PointAt(surfaceA, curveA, t, out double u, out double v);
                    // s and w come from the closest point on surface B, while q is curve B's
                    // parameter nearest that (s, w) in parameter space.
                    double q = Project(surfaceB, curveB, p, out double s, out double w);
                    // LocalCount is the requested order even though the loop runs over the
                    // returned point array.
                    yield return new IntegrationPoint(localIndex, order, spanUA, spanVA, spanUB, spanVB, t, q, u, v, s, w, weight);
                }
            }
        }

        private static Point3d PointAt(NurbsSurface surface, Curve curve, double t)
        {
            Point3d uv = curve.PointAt(t);
            return surface.PointAt(uv.X, uv.Y);
        }

        private static Point3d PointAt(NurbsSurface surface, Curve curve, double t, out double u, out double v)
        {
            Point3d uv = curve.PointAt(t);
            u = uv.X;
            v = uv.Y;
            return surface.PointAt(u, v);
        }

        /// <summary>
        /// Maps a 3D point to a curve parameter in two steps: closest (u, v) on the surface, then
        /// the closest curve parameter to that point in the z = 0 plane.
        /// </summary>
        private static double Project(NurbsSurface surface, Curve curve, Point3d p)
        {
            surface.ClosestPoint(p, out double u, out double v);
            var uv = new Point3d(u, v, 0.0);
            curve.ClosestPoint(uv, out var t);
            return t;
        }

        private static double Project(NurbsSurface surface, Curve curve, Point3d p, out double u, out double v)
        {
            surface.ClosestPoint(p, out u, out v);
            var uv = new Point3d(u, v, 0.0);
            curve.ClosestPoint(uv, out var t);
            return t;
        }

        private class ParameterComparer : IEqualityComparer<(double T0, double T1)>
        {
            private readonly Surface _surface;
            private readonly Curve _curve;
            private readonly double _tolerance;

            public ParameterComparer(Surface surface, Curve curve, double tolerance)
            {
                _surface = surface;
                _curve = curve;
                _tolerance = tolerance;
            }

            public bool Equals((double T0, double T1) x, (double T0, double T1) y)
            {
                Point3d bx = _curve.PointAt(x.T0);
                Point3d by = _curve.PointAt(y.T0);
                Point3d px = _surface.PointAt(bx.X, bx.Y);
                Point3d py = _surface.PointAt(by.X, by.Y);
                return (px - py).Length < _tolerance;
            }

            /// <summary>
            /// A constant hash puts every pair in one bucket, so Distinct falls back to Equals
            /// against each kept pair.
            /// </summary>
            public int GetHashCode((double T0, double T1) obj)
            {
                return 0;
            }
        }
    }
}
