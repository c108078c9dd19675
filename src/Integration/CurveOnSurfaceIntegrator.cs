/*
 * Places Gauss-Legendre points along a curve lying in a NURBS surface's parameter space. The curve
 * is split at breakpoint parameters, and each interval gets order points. At each point the curve
 * derivative is pushed through the surface's first derivatives, and the weight is scaled by the
 * resulting 3D speed.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace EQlib.Integration
{
    public class CurveOnSurfaceIntegrator
    {
        public record IntegrationPoint(
            int LocalIndex,
            int LocalCount,
            int Span,
            double T,
            double U,
            double V,
            double DU,
            double DV,
            double Weight);

        public static IEnumerable<IntegrationPoint> Compute(NurbsSurface surface, Curve curve, double tolerance)
        {
            int degree = Math.Max(surface.Degree(0), surface.Degree(1));
            int order = degree + 1;  // Enough to integrate s * W * dU/ds * dV/dt.

            return Compute(surface, curve, order, tolerance);
        }

        public static IEnumerable<IntegrationPoint> Compute(NurbsSurface surface, Curve curve, int order, double tolerance)
        {
            // This changes the caller's curve in place so that PointAt and DerivativeAt yield 3D
            // vectors whose X and Y are (u, v).
            curve.ChangeDimension(3);

            List<double> intersections = IntegrationHelper.SpanIntersections(surface, curve, tolerance);
            for (int span = 0; span < intersections.Count - 1; span++)
            {
                double ta = intersections[span];
                double tb = intersections[span + 1];
                var integrationPoints = GaussLegendre.IntegrationPoints(order, ta, tb);
                // Assumes GaussLegendre returns exactly order points for the interval.
                for (int i = 0; i < order; i++)
                {
                    double t = integrationPoints[i].Item1;
                    Vector3d[] curveDerivatives = curve.DerivativeAt(t, 1);
                    var d = curveDerivatives[1];
                    var p = curveDerivatives[0];
                    // With one derivative requested, entries 0 and 1 are the partial derivatives
                    // with respect to u and v.
                    surface.Evaluate(p.X, p.Y, 1, out _, out Vector3d[] surfaceDerivatives);
                    Vector3d dp = (d.X * surfaceDerivatives[0]) + (d.Y * surfaceDerivatives[1]);  // dS/dt at p.
                    double dpm = dp.Length;
                    double u = p.X;
                    double v = p.Y;
                    double du = d.X;
                    double dv = d.Y;
                    // Multiplying by |dS/dt| turns the parameter weight into arc length on the
                    // surface. For example, d = (1, 0) with |dS/du| = 2 doubles the weight.
                    yield return new IntegrationPoint(i, order, span, t, u, v, du, dv, dpm * integrationPoints[i].Item2);
                }
            }
        }
    }
}
