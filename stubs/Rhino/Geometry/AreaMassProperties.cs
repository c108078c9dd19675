// Stand-in for RhinoCommon's AreaMassProperties (area and moments of Breps), which the Rhino3dm
// package lacks. Only planar faces, such as Brep.CreatePlanarBreps makes: each face's region is
// bounded by its loops, each taken as a polygon (PlanarLoop, exact for polylines), outer loops
// counting positive and inner ones negative. Each polygon is split into a fan of triangles, whose
// area and first and second moments are exact.
using System.Collections.Generic;

namespace Rhino.Geometry
{
    public class AreaMassProperties
    {
        public double Area { get; private set; }

        /// <summary>(∫(y²+z²)dA, ∫(x²+z²)dA, ∫(x²+y²)dA) about the world axes.</summary>
        public Vector3d WorldCoordinatesMomentsOfInertia { get; private set; }

        /// <summary>The same about axes through the centroid, parallel to the world axes.</summary>
        public Vector3d CentroidCoordinatesMomentsOfInertia { get; private set; }

        public static AreaMassProperties Compute(IEnumerable<Brep> breps)
        {
            double area = 0;
            Vector3d first = Vector3d.Zero, second = Vector3d.Zero; // ∫x dA… and ∫x² dA…
            foreach (var brep in breps)
            {
                foreach (var loop in brep.Loops)
                {
                    var p = PlanarLoop.Points(loop.To3dCurve());
                    var normal = Vector3d.Zero;
                    for (int k = 1; k < p.Count - 1; k++) normal += Vector3d.CrossProduct(p[k] - p[0], p[k + 1] - p[0]);
                    normal.Unitize();
                    if (loop.LoopType == BrepLoopType.Inner) normal = -normal;
                    for (int k = 1; k < p.Count - 1; k++)
                    {
                        double a = Vector3d.CrossProduct(p[k] - p[0], p[k + 1] - p[0]) * normal / 2;
                        var sum = (Vector3d)(p[0] + p[k] + p[k + 1]);
                        area += a;
                        first += a / 3 * sum;
                        second += a / 12 * (Square((Vector3d)p[0]) + Square((Vector3d)p[k]) + Square((Vector3d)p[k + 1]) + Square(sum));
                    }
                }
            }
            var centroid = first / area;
            return new AreaMassProperties
            {
                Area = area,
                WorldCoordinatesMomentsOfInertia = Moments(second),
                CentroidCoordinatesMomentsOfInertia = Moments(second - area * Square(centroid)),
            };
        }

        private static Vector3d Square(Vector3d v) => new Vector3d(v.X * v.X, v.Y * v.Y, v.Z * v.Z);

        private static Vector3d Moments(Vector3d s) => new Vector3d(s.Y + s.Z, s.X + s.Z, s.X + s.Y);
    }
}
