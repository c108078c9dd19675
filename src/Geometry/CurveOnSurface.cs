using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace EQlib.Geometry;

/// <summary>
/// A curve in the parameter plane of a surface (X = u, Y = v), seen on the surface.
/// </summary>
public class CurveOnSurface
{
    private CurveOnSurface(NurbsSurface surface, Curve curve)
    {
        Surface = surface;
        Curve = curve;
    }

    public static CurveOnSurface Create(NurbsSurface surface, Curve curve) => new CurveOnSurface(surface, curve);

    public NurbsSurface Surface { get; }

    public Curve Curve { get; }

    public Point3d PointAt(double t)
    {
        var uv = Curve.PointAt(t);
        return Surface.PointAt(uv.X, uv.Y);
    }

    /// <summary>
    /// Parameters of the curve, with their points on the surface, such that the polyline through
    /// the points is within the tolerance of the curve on the surface (checked at the middle of
    /// each segment). The ends of the curve's spans are among them, so corners are kept.
    /// </summary>
    public List<(double T, Point3d Point)> Tessellation(double tolerance)
    {
        var result = new List<(double T, Point3d Point)> { (Curve.Domain.T0, PointAt(Curve.Domain.T0)) };
        for (int span = 0; span < Curve.SpanCount; span++)
        {
            var domain = Curve.SpanDomain(span);
            // A straight span needs no point inside; curved ones start from degree pieces.
            for (int i = 1; i <= Curve.Degree; i++)
                Refine(result, domain.ParameterAt((double)i / Curve.Degree), tolerance, 20);
        }
        return result;
    }

    private void Refine(List<(double T, Point3d Point)> result, double t1, double tolerance, int depth)
    {
        var (t0, p0) = result[result.Count - 1];
        var p1 = PointAt(t1);
        double t = (t0 + t1) / 2;
        if (depth > 0 && PointAt(t).DistanceTo((p0 + p1) / 2) > tolerance)
        {
            Refine(result, t, tolerance, depth - 1);
            Refine(result, t1, tolerance, depth - 1);
        }
        else
            result.Add((t1, p1));
    }
}
