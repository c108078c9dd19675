using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Nurbs;
using Rhino.Geometry;

namespace EQlib.Integration;

public static class IntegrationHelper
{
    /// <summary>
    /// The parameters that cut a curve in the parameter plane of a surface (X = u, Y = v) into
    /// pieces that each lie in one knot span: the ends of its domain and the parameters where it
    /// crosses a knot line inside the surface's domain, sorted, parameters closer than the
    /// tolerance taken once.
    /// </summary>
    public static List<double> SpanIntersections(NurbsSurface surface, Curve curve, double tolerance)
    {
        var result = new List<double> { curve.Domain.T0, curve.Domain.T1 };
        var knots = new[]
        {
            KnotVector.Create(surface.Degree(0), surface.KnotsU),
            KnotVector.Create(surface.Degree(1), surface.KnotsV),
        };

        // Each span of the curve is sampled, and every sign change of the distance to a knot line
        // is narrowed down by bisection.
        var samples = new List<double>();
        for (int span = 0; span < curve.SpanCount; span++)
        {
            var domain = curve.SpanDomain(span);
            int count = 4 * (curve.Degree + 1);
            for (int i = span == 0 ? 0 : 1; i <= count; i++)
                samples.Add(domain.ParameterAt((double)i / count));
        }

        for (int direction = 0; direction < 2; direction++)
        {
            foreach (var knot in knots[direction].Spans().Skip(1).Select(o => o.Start))
            {
                Func<double, bool> below = t => curve.PointAt(t)[direction] <= knot;
                for (int i = 1; i < samples.Count; i++)
                {
                    double t0 = samples[i - 1], t1 = samples[i];
                    bool side = below(t0);
                    if (side == below(t1))
                        continue;
                    for (int iteration = 0; iteration < 60 && t1 - t0 > 1e-14; iteration++)
                    {
                        double t = (t0 + t1) / 2;
                        if (below(t) == side)
                            t0 = t;
                        else
                            t1 = t;
                    }
                    result.Add((t0 + t1) / 2);
                }
            }
        }

        result.Sort();
        var distinct = new List<double> { result[0] };
        foreach (var t in result.Skip(1))
        {
            if (t - distinct[distinct.Count - 1] > tolerance)
                distinct.Add(t);
        }
        // The end of the domain stays the last parameter.
        distinct[distinct.Count - 1] = curve.Domain.T1;
        return distinct;
    }
}
