/*
 * Places quadrature points on a NURBS surface so that sums of weighted values approximate
 * integrals over its area. For an untrimmed surface, each knot span gets a tensor grid of
 * Gauss-Legendre points, weighted by the surface's area element. For a trimmed face, the trimming
 * loops are tessellated in the parameter plane and clipped against each span rectangle with
 * Clipper. Each clipped piece is then triangulated with Earcut, merged into quads where possible
 * and integrated by MeshIntegrator. Results are produced lazily and ordered span by span, with a
 * running global index and an index local to each span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClipperLib;
using EQlib.Geometry;
using EQlib.Nurbs;
using Rhino.Geometry;

namespace EQlib.Integration;

public class SurfaceIntegrator
{
    /// <summary>
    /// Create a configuration for integration using a 2d Gauss-Legendre integration rule and
    /// span attribution for the degree of the surface in U and in V.
    /// </summary>
    /// <param name="surface"></param>
    /// <returns></returns>
    public static IEnumerable<IntegrationPoint> Compute(NurbsSurface surface)
    {
        int degU = surface.Degree(0);
        int degV = surface.Degree(1);
        // An n-point Gauss-Legendre rule is exact for polynomials up to degree 2n-1, hence
        // degree+1 points per direction; e.g. degrees 2 and 3 give 3 by 4 = 12 points per span.
        int orderU = degU + 1;
        int orderV = degV + 1;
        return Compute(surface, orderU, orderV);
    }

    /// <summary>
    /// Create a configuration for integration using a 2d Gauss-Legendre integration rule and
    /// span attribution.
    /// </summary>
    /// <param name="surface"></param>
    /// <param name="orderU"></param>
    /// <param name="orderV"></param>
    /// <returns></returns>
    public static IEnumerable<IntegrationPoint> Compute(NurbsSurface surface, int orderU, int orderV)
    {
        // Every span gets the full tensor grid, so this count is the same for all spans.
        int localCount = orderU * orderV;

        int degU = surface.Degree(0);
        int degV = surface.Degree(1);

        KnotVector knotsU = KnotVector.Create(degU, surface.KnotsU);
        KnotVector knotsV = KnotVector.Create(degV, surface.KnotsV);

        int globalIndex = 0;

        // U spans form the outer loop and V spans the inner one, and inside a span U points vary
        // slowest, which fixes the order of globalIndex.
        foreach ((int SpanIndexU, double U0, double U1) in knotsU.Spans())
        {
            (double u, double wu)[] integrationPointsU =
                GaussLegendre.IntegrationPoints(orderU, U0, U1);

            foreach ((int SpanIndexV, double V0, double V1) in knotsV.Spans())
            {
                (double v, double wv)[] integrationPointsV =
                    GaussLegendre.IntegrationPoints(orderV, V0, V1);

                int localIndex = 0;

                for (int i = 0; i < orderU; i++)
                {
                    for (int j = 0; j < orderV; j++)
                    {
                        double u = integrationPointsU[i].u;
                        double v = integrationPointsV[j].v;

                        // Asking for one derivative order fills derivatives with the first
                        // partials, index 0 in u and index 1 in v.
                        surface.Evaluate(u, v, 1, out Point3d point, out var derivatives);

                        Vector3d du = derivatives[0];
                        Vector3d dv = derivatives[1];

                        // The cross product's length converts the product of the two parameter
                        // weights into a weight on the surface.
                        double weight = Vector3d.CrossProduct(du, dv).Length
                            * integrationPointsU[i].wu
                            * integrationPointsV[j].wv;

                        // Points are yielded lazily, so each enumeration evaluates the surface
                        // again.
                        yield return new(
                            globalIndex,
                            localIndex,
                            localCount,
                            SpanIndexU, SpanIndexV,
                            u, v, weight);

                        globalIndex++;
                        localIndex++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The area element |dS/du x dS/dv| at a point, which turns a weight on the parameter plane
    /// into one on the surface.
    /// </summary>
    private static double AreaElement(NurbsSurface surface, Vector2 uv)
    {
        surface.Evaluate(uv.X, uv.Y, 1, out _, out var derivatives);
        return Vector3d.CrossProduct(derivatives[0], derivatives[1]).Length;
    }

    public record IntegrationPoint(
        int GlobalIndex, int LocalIndex, int LocalCount,
        int SpanU, int SpanV,
        double U, double V, double Weight);


    /// <summary>
    /// Clipper works on integer coordinates, so parameter values are divided by Scale onto an
    /// integer grid and multiplied back afterwards; e.g. with Scale 0.001, u = 0.25 becomes 250 and
    /// returns as 0.25, while detail finer than Scale is lost.
    /// </summary>
    private struct IntConverter
    {
        public IntConverter(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; private set; }

        public Point3d Point(IntPoint pt)
            => new Point3d(pt.X * Scale, pt.Y * Scale, 0.0);

        public List<Point3d> Path(IList<IntPoint> points)
        {
            var res = new List<Point3d>(points.Count + 1);
            foreach (var point in points)
                res.Add(Point(point));
            // Closes the path by repeating its first point, which needs at least one input point.
            res.Add(res[0]);
            return res;
        }

        public IntPoint IntPoint(double x, double y) => new IntPoint(x / Scale, y / Scale);

        /// <summary>
        /// Only X and Y are kept, since contours live in the (u, v) plane.
        /// </summary>
        public List<IntPoint> IntPath(IList<Point3d> points)
        {
            var res = new List<IntPoint>(points.Count);

            foreach (Point3d point in points)
                res.Add(IntPoint(point.X, point.Y));

            return res;
        }

        /// <summary>
        /// Corners run (x0,y0), (x1,y0), (x1,y1), (x0,y1), counterclockwise when x1 &gt; x0 and y1
        /// &gt; y0.
        /// </summary>
        public List<IntPoint> IntRectangle(
            double x0, double x1, double y0, double y1) =>
            new() { IntPoint(x0, y0), IntPoint(x1, y0), IntPoint(x1, y1), IntPoint(x0, y1) };
    }

    /// <summary>
    /// One filled polygon of a clipped span in parameter coordinates, with the holes directly
    /// inside it.
    /// </summary>
    private struct Region
    {
        public List<Point3d> Outer { get; set; }
        public List<List<Point3d>> Inner { get; set; }
    }

    /// <summary>
    /// Compute integration points using the parameter discretization of the BrepFace.
    /// This is a slower method than the rectangle based integration, but will work for general
    /// orentations (exterior/interior) and bi-directional boundary loops with embedded regions
    /// (unfilled holes).
    /// </summary>
    /// <param name="face"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static IEnumerable<IntegrationPoint> Compute(BrepFace face, double tolerance)
    {
        // The explicit cast throws InvalidCastException when the underlying surface is not a
        // NurbsSurface.
        var surface = (NurbsSurface)face.UnderlyingSurface();

        // A face whose brep is just its surface has no trims, so whole spans use the tensor rule
        // and tolerance is not used.
        if (face.Brep.IsSurface)
            return Compute(surface);
        else
        {
            var contours = new List<PolylineCurve>(face.Loops.Count);
            foreach (var loop in face.Loops)
            {
                // Each loop is tessellated as a curve on the surface, and the resulting parameters
                // T are mapped back to 2D points on the loop's parameter curve.
                var parameterCurve = loop.To2dCurve();
                var cos = CurveOnSurface.Create(surface, parameterCurve);
                var tess = cos.Tessellation(tolerance);
                var polyline = tess.Select(o => parameterCurve.PointAt(o.T));

                contours.Add(new PolylineCurve(polyline));
            }

            // Loops are passed without marking outer or inner; which areas count as filled follows
            // from their winding during clipping.
            return Compute(surface, contours, tolerance);
        }
    }

    /// <summary>
    /// The integration points of the face grouped by knot span, as (span in U, span in V, points).
    /// </summary>
    public static IEnumerable<(int Row, int Col, List<IntegrationPoint> Integrations)> ComputeGrouped(
        BrepFace face, double tolerance) =>
        Compute(face, tolerance).GroupBy(o => (o.SpanU, o.SpanV)).Select(o => (o.Key.SpanU, o.Key.SpanV, o.ToList()));

    /// <summary>
    /// Compute integration points using regions (compatible with NurbsRegion ordering, orientation, unfilled holes).
    /// Same order as input parameter regions.
    /// </summary>
    /// <param name="surface"></param>
    /// <param name="contours"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public static IEnumerable<IntegrationPoint> Compute(
        NurbsSurface surface, IList<PolylineCurve> contours, double tolerance)
    {
        int degU = surface.Degree(0);
        int degV = surface.Degree(1);

        // One order serves both directions, taken from the higher degree; e.g. degrees 2 and 3
        // give 4.
        int order = Math.Max(degU, degV) + 1;

        return Compute(surface, contours, tolerance, order);
    }

    /// <summary>
    /// Compute integration points using regions (compatible with NurbsRegion ordering, orientation, unfilled holes).
    /// Same order as input parameter regions.
    /// </summary>
    /// <param name="surface"></param>
    /// <param name="contours"></param>
    /// <param name="tolerance"></param>
    /// <param name="order"></param>
    /// <returns></returns>
    public static IEnumerable<IntegrationPoint> Compute(
        NurbsSurface surface, IList<PolylineCurve> contours, double tolerance, int order)
    {
        // The tolerance doubles as the grid spacing for Clipper coordinates.
        var converter = new IntConverter(tolerance);
        var knotsU = KnotVector.Create(surface.Degree(0), surface.KnotsU);
        var knotsV = KnotVector.Create(surface.Degree(1), surface.KnotsV);

        int globalIndex = 0;

        foreach (var (SpanIndexU, U0, U1) in knotsU.Spans())
        {
            foreach (var (SpanIndexV, V0, V1) in knotsV.Spans())
            {
                var rectangle = converter.IntRectangle(U0, U1, V0, V1);

                var clip = new Clipper();

                // All contours are converted again for every span and added as closed subject
                // paths.
                clip.AddPaths(
                    contours.Select(o => converter.IntPath(o.ToPolyline())).ToList(),
                    PolyType.ptSubject, true);

                clip.AddPath(rectangle, PolyType.ptClip, true);

                var solution = new PolyTree();

                // With NonZero filling, a point is inside when its winding number is not zero. An
                // inner loop wound opposite to the outer loop gives 1 - 1 = 0 and cuts a hole,
                // while one wound the same way gives 2 and stays filled.
                clip.Execute(
                    ClipType.ctIntersection,
                    solution,
                    PolyFillType.pftNonZero,
                    PolyFillType.pftNonZero);

                var node = solution.GetFirst();

                // Zero nodes means the span lies wholly outside the trimmed domain, so it
                // contributes no points.
                if (solution.Total != 0)
                {
                    var regions = new List<Region>();

                    // GetNext visits every node of the tree. Each non-hole node becomes a region
                    // holding its direct child holes, and islands nested inside holes are visited
                    // as separate outer nodes.
                    while (node != null)
                    {
                        if (!node.IsHole)
                        {
                            var outer = node.Contour;
                            var inner = node.Childs;

                            var region = new Region()
                            {
                                Outer = new List<Point3d>(),
                                Inner = new List<List<Point3d>>()
                            };

                            foreach (var pt in outer)
                                region.Outer.Add(converter.Point(pt));

                            for (int i = 0; i < inner.Count; i++)
                            {
                                var boundary = new List<Point3d>();

                                foreach (var pt in inner[i].Contour)
                                    boundary.Add(converter.Point(pt));

                                region.Inner.Add(boundary);
                            }

                            regions.Add(region);
                        }

                        node = node.GetNext();
                    }

                    // Restarts for each span but keeps counting across the regions of one span.
                    int localIndex = 0;

                    foreach (var region in regions)
                    {
                        var pts = new List<double>();                       // container for path data
                        var holes = new List<int>();                        // container for index to hole
                        var mesh = new Mesh();                              // container for tri/quad-mesh

                        // Vertices go into the mesh in the same order as the coordinate pairs in
                        // pts, so the indices returned by Earcut address mesh.Vertices directly.
                        foreach (var pt in region.Outer)
                        {
                            pts.Add(pt.X);
                            pts.Add(pt.Y);

                            // mesh vertices
                            mesh.Vertices.Add(pt);
                        }

                        foreach (var poly in region.Inner)
                        {
                            holes.Add(pts.Count);                           // index location to data cache

                            foreach (var pt in poly)
                            {
                                pts.Add(pt.X);
                                pts.Add(pt.Y);

                                // mesh vertices
                                mesh.Vertices.Add(pt);
                            }
                        }

                        // Clipped regions have no fixed number of points per span, so every point
                        // here carries -1 instead of a count.
                        int localCount = -1;

                        var triangles = Earcut.Tessellate(pts, holes);

                        // Earcut returns vertex indices in consecutive triples, one per triangle.
                        for (int i = 0; i < triangles.Count; i += 3)
                        {
                            mesh.Faces.AddFace(triangles[i + 0], triangles[i + 1], triangles[i + 2]);
                        }

                        // Adjacent triangle pairs are merged into quads where Rhino's test passes
                        // with an angle tolerance of 2 degrees; the rest stay triangles.
                        mesh.Faces.ConvertTrianglesToQuads(2.0 * Math.PI / 180, 0);

                        // pt.Face refers to the face list after the quad conversion, which is why
                        // faces are looked up here instead of using the Earcut triples.
                        foreach (var pt in MeshIntegrator.Compute(mesh, order))
                        {
                            var face = mesh.Faces[pt.Face];
                            var weight = pt.Weight;

                            if (face.IsTriangle)
                            {
                                var p0 = new Vector2(mesh.Vertices[face.A].X, mesh.Vertices[face.A].Y);
                                var p1 = new Vector2(mesh.Vertices[face.B].X, mesh.Vertices[face.B].Y);
                                var p2 = new Vector2(mesh.Vertices[face.C].X, mesh.Vertices[face.C].Y);

                                // Barycentric interpolation of the corners; U = V = W = 1/3 gives
                                // the centroid.
                                var uv = (pt.U * p0) + (pt.V * p1) + (pt.W * p2);

                                yield return new IntegrationPoint(
                                    globalIndex, localIndex, localCount, SpanIndexU, SpanIndexV,
                                    uv.X, uv.Y, weight * AreaElement(surface, uv));
                            }
                            else
                            {
                                var p0 = new Vector2(mesh.Vertices[face.A].X, mesh.Vertices[face.A].Y);
                                var p1 = new Vector2(mesh.Vertices[face.B].X, mesh.Vertices[face.B].Y);
                                var p2 = new Vector2(mesh.Vertices[face.C].X, mesh.Vertices[face.C].Y);
                                var p3 = new Vector2(mesh.Vertices[face.D].X, mesh.Vertices[face.D].Y);

                                // Bilinear interpolation: U runs along A to B and along D to C,
                                // and V blends between those two edges; U = V = 0 gives A and U =
                                // V = 1 gives C.
                                var w0 = (1 - pt.U) * p0 + pt.U * p1;
                                var w1 = (1 - pt.U) * p3 + pt.U * p2;
                                var uv = (1 - pt.V) * w0 + pt.V * w1;

                                yield return new IntegrationPoint(
                                    globalIndex, localIndex, localCount, SpanIndexU, SpanIndexV,
                                    uv.X, uv.Y, weight * AreaElement(surface, uv));
                            }

                            // Both counters advance only when a point is yielded.
                            globalIndex++;
                            localIndex++;
                        }
                    }
                }
            }
        }
    }
}
