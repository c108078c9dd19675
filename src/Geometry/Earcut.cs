using System;
using System.Collections.Generic;
using System.Linq;

namespace EQlib.Geometry;

/// <summary>
/// Triangulation of a polygon with holes by ear clipping: each hole is joined to the outer ring by
/// a bridge to a vertex it sees, and ears are cut from the one ring that results.
/// </summary>
public static class Earcut
{
    /// <param name="coordinates">X and Y of each vertex: the outer ring, then the holes.</param>
    /// <param name="holeStarts">The position in coordinates where each hole starts.</param>
    /// <returns>Three vertex indices per triangle, counterclockwise.</returns>
    public static List<int> Tessellate(List<double> coordinates, List<int> holeStarts)
    {
        Vector2 P(int i) => new Vector2(coordinates[2 * i], coordinates[2 * i + 1]);
        double Cross(int a, int b, int c) =>
            (P(b).X - P(a).X) * (P(c).Y - P(a).Y) - (P(b).Y - P(a).Y) * (P(c).X - P(a).X);
        bool Same(int a, int b) => P(a).X == P(b).X && P(a).Y == P(b).Y;
        IEnumerable<(int, int)> Edges(List<int> r) => r.Select((v, k) => (v, r[(k + 1) % r.Count]));

        // The outer ring counterclockwise, the holes clockwise.
        var rings = new List<List<int>>();
        int begin = 0;
        foreach (var end in holeStarts.Select(o => o / 2).Concat(new[] { coordinates.Count / 2 }))
        {
            var r = Enumerable.Range(begin, end - begin).ToList();
            if ((r.Count > 0 && Edges(r).Sum(e => P(e.Item1).X * P(e.Item2).Y - P(e.Item2).X * P(e.Item1).Y) > 0) != (begin == 0))
                r.Reverse();
            rings.Add(r);
            begin = end;
        }

        var ring = rings[0];
        var holes = rings.Skip(1).Where(o => o.Count >= 3).ToList();
        for (int h = 0; h < holes.Count; h++)
        {
            var hole = holes[h];
            int m = hole.OrderByDescending(i => P(i).X).First();
            // A bridge from m must not cross the ring or a hole not joined yet, and has to leave
            // its ring vertex into the polygon.
            var edges = Edges(ring).Concat(holes.Skip(h).SelectMany(Edges)).ToList();
            bool Sees(int k)
            {
                int u = ring[(k + ring.Count - 1) % ring.Count], v = ring[k], w = ring[(k + 1) % ring.Count];
                bool inWedge = Cross(u, v, w) >= 0
                    ? Cross(u, v, m) > 0 && Cross(v, w, m) > 0
                    : Cross(u, v, m) > 0 || Cross(v, w, m) > 0;
                return inWedge && !edges.Any(e => !Same(e.Item1, v) && !Same(e.Item2, v) && !Same(e.Item1, m) && !Same(e.Item2, m)
                    && Cross(m, v, e.Item1) * Cross(m, v, e.Item2) <= 0 && Cross(e.Item1, e.Item2, m) * Cross(e.Item1, e.Item2, v) <= 0);
            }
            int best = Enumerable.Range(0, ring.Count).Where(Sees)
                .OrderBy(k => Math.Pow(P(ring[k]).X - P(m).X, 2) + Math.Pow(P(ring[k]).Y - P(m).Y, 2)).First();
            int at = hole.IndexOf(m);
            ring.InsertRange(best + 1, hole.Skip(at).Concat(hole.Take(at)).Concat(new[] { m, ring[best] }).ToList());
        }

        // An ear is a convex corner whose triangle holds no other vertex. Without one (only on
        // degenerate input) the corner is cut anyway.
        var triangles = new List<int>();
        for (int i = 0, stall = 0; ring.Count > 3;)
        {
            int n = ring.Count, a = ring[(i + n - 1) % n], b = ring[i], c = ring[(i + 1) % n];
            bool convex = Cross(a, b, c) > 0;
            if (stall > n || convex && !ring.Any(p => !Same(p, a) && !Same(p, b) && !Same(p, c)
                && Cross(a, b, p) >= 0 && Cross(b, c, p) >= 0 && Cross(c, a, p) >= 0))
            {
                if (convex)
                    triangles.AddRange(new[] { a, b, c });
                ring.RemoveAt(i);
                i %= ring.Count;
                stall = 0;
            }
            else
            {
                i = (i + 1) % n;
                stall++;
            }
        }
        if (ring.Count == 3 && Cross(ring[0], ring[1], ring[2]) > 0)
            triangles.AddRange(ring);
        return triangles;
    }
}
