using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace EQlib.Integration;

public static class MeshIntegrator
{
    /// <summary>
    /// A point on face Face of a mesh: on a triangle, its barycentric coordinates U, V, W on the
    /// corners A, B, C; on a quad, its coordinates U (from A to B) and V (from A-B to D-C) of the
    /// bilinear map. The weight is a share of the face's area.
    /// </summary>
    public record IntegrationPoint(int Face, double U, double V, double W, double Weight);

    /// <summary>
    /// Points on every face of the mesh, from a Gauss-Legendre rule with order points per
    /// direction: on quads through the bilinear map of the unit square, on triangles through the
    /// square collapsed onto the triangle. Each integrates polynomials up to degree
    /// 2 * order - 2 over the face.
    /// </summary>
    public static IEnumerable<IntegrationPoint> Compute(Mesh mesh, int order)
    {
        var rule = GaussLegendre.IntegrationPoints(order, 0.0, 1.0);
        for (int f = 0; f < mesh.Faces.Count; f++)
        {
            var face = mesh.Faces[f];
            Vector3d ab = mesh.Vertices[face.B] - mesh.Vertices[face.A];
            Vector3d ac = mesh.Vertices[face.C] - mesh.Vertices[face.A];
            Vector3d ad = mesh.Vertices[face.D] - mesh.Vertices[face.A];
            foreach (var (s, ws) in rule)
            {
                foreach (var (t, wt) in rule)
                {
                    if (face.IsTriangle)
                    {
                        // (s, t) -> (1 - s) A + s ((1 - t) B + t C), with the Jacobian 2 area s.
                        double area = Vector3d.CrossProduct(ab, ac).Length / 2;
                        yield return new IntegrationPoint(f, 1 - s, s * (1 - t), s * t, 2 * area * s * ws * wt);
                    }
                    else
                    {
                        // Derivatives of (1 - t) ((1 - s) A + s B) + t ((1 - s) D + s C).
                        Vector3d ds = (1 - t) * ab + t * (ac - ad);
                        Vector3d dt = (1 - s) * ad + s * (ac - ab);
                        yield return new IntegrationPoint(f, s, t, 0.0, Vector3d.CrossProduct(ds, dt).Length * ws * wt);
                    }
                }
            }
        }
    }
}
