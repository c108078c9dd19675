// Stand-in for RhinoCommon's Brep.CreatePlanarBreps(IEnumerable<Curve>, double), which the
// Rhino3dm package lacks. Each closed planar curve inside an even number of the others (in its
// plane) becomes the outer loop of a trimmed plane (Rhino3dm's Brep.CreateTrimmedPlane); each
// curve directly inside it is added as an inner loop, a hole (Brep.Loops.AddPlanarFaceLoop).
// Open or non-planar curves are skipped; without any region the result is null, as in Rhino.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public static class BrepCreatePlanarBrepsExtensions
    {
        extension(Brep)
        {
            public static Brep[] CreatePlanarBreps(IEnumerable<Curve> curves, double tolerance)
            {
                var loops = new List<(Curve Curve, Plane Plane, List<Point3d> Points)>();
                foreach (var curve in curves)
                {
                    if (curve.IsClosed && curve.TryGetPlane(out var plane, tolerance))
                        loops.Add((curve, plane, PlanarLoop.Points(curve)));
                }

                // Whether loop a encloses loop b: b starts in a's plane and inside a's polygon.
                bool Encloses(int a, int b)
                {
                    var plane = loops[a].Plane;
                    var p = loops[b].Points[0];
                    if (a == b || System.Math.Abs(plane.DistanceTo(p)) > tolerance) return false;
                    plane.ClosestParameter(p, out var x, out var y);
                    bool inside = false;
                    var q = loops[a].Points.Select(o => { plane.ClosestParameter(o, out var s, out var t); return (s, t); }).ToList();
                    for (int i = 0, j = q.Count - 1; i < q.Count; j = i++)
                    {
                        if ((q[i].t > y) != (q[j].t > y) && x < q[j].s + (y - q[j].t) * (q[i].s - q[j].s) / (q[i].t - q[j].t))
                            inside = !inside;
                    }
                    return inside;
                }

                var depth = Enumerable.Range(0, loops.Count).Select(b => Enumerable.Range(0, loops.Count).Count(a => Encloses(a, b))).ToList();
                var breps = new List<Brep>();
                for (int a = 0; a < loops.Count; a++)
                {
                    if (depth[a] % 2 != 0) continue;
                    var brep = Brep.CreateTrimmedPlane(loops[a].Plane, loops[a].Curve);
                    for (int b = 0; b < loops.Count; b++)
                    {
                        if (depth[b] == depth[a] + 1 && Encloses(a, b))
                            brep.Loops.AddPlanarFaceLoop(0, BrepLoopType.Inner, new[] { loops[b].Curve });
                    }
                    breps.Add(brep);
                }
                return breps.Count == 0 ? null : breps.ToArray();
            }
        }
    }

    /// <summary>A closed curve as a polygon: 256 points on each span (exact for polylines).</summary>
    internal static class PlanarLoop
    {
        public static List<Point3d> Points(Curve curve)
        {
            var points = new List<Point3d>();
            for (int i = 0; i < curve.SpanCount; i++)
            {
                for (int k = 0; k < 256; k++)
                    points.Add(curve.PointAt(curve.SpanDomain(i).ParameterAt(k / 256.0)));
            }
            return points;
        }
    }
}
