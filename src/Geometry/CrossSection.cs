/*
 * Holds a cross-section's area and a three-component moment-of-inertia vector, with factories that
 * derive both from simple shapes or from planar contour curves. The analytic factories store the
 * vector as (polar, Iy, Iz), with the polar value always Iy + Iz. Every factory assigns a fresh
 * Guid, while Duplicate keeps the ID. Setting either value through its property raises the Updated
 * flag inherited from Property, which is what lets Property.Update reach OnUpdate.
 */
using Rhino.Geometry;
using System;

namespace EQlib.Geometry
{
    public class CrossSection : Property
    {
        /// <summary>
        /// Backing field. The constructor writes it directly, so a freshly built section starts
        /// with Updated false.
        /// </summary>
        private double _area;
        public double Area
        {
            get => _area;
            set
            {
                _area = value;
                Updated = true;
            }
        }
        private Vector3d _momentsOfInertia;
        public Vector3d MomentsOfInertia
        {
            get => _momentsOfInertia;
            set
            {
                _momentsOfInertia = value;
                Updated = true;
            }
        }



        /// <summary>
        /// Used by Duplicate and every factory. It assigns the fields without going through the
        /// setters, so construction never sets Updated.
        /// </summary>
        private CrossSection(Guid id, double area, Vector3d momentsOfInertia) : base(id)
        {
            _area = area;
            _momentsOfInertia = momentsOfInertia;
        }

        /// <summary>
        /// Reuses ID so that ID-based lookups, such as ModelBuilder.GetOrAddProperty, treat the
        /// copy as the same property.
        /// </summary>
        public override Property Duplicate()
        {
            return new CrossSection(ID, Area, MomentsOfInertia);
        }

        public static CrossSection Create(double area, Vector3d momentsOfInertia)
        {
            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }


        /// <summary>
        /// Each contour must lie in the plane spanned by basePlane's Y axis and negative Z axis
        /// through its origin, otherwise a plain Exception is thrown before any curve is changed.
        /// </summary>
        public static CrossSection CreateFromContours(Plane basePlane, Curve[] contours, bool shiftToCentroid = false)
        {
            var projectionPlane = new Plane(basePlane.Origin, basePlane.YAxis, -basePlane.ZAxis);
            foreach (var contour in contours)
            {
                if (!contour.IsInPlane(projectionPlane))
                {
                    throw new System.Exception();
                }
            }

            // The curves in the passed array are transformed in place, so the caller's contour
            // objects end up in WorldXY coordinates.
            var transform = Transform.PlaneToPlane(basePlane, Plane.WorldXY);
            foreach (var contour in contours)
            {
                contour.Transform(transform);
            }

            // Planar breps are built with a fixed 0.0001 tolerance, independent of any model
            // tolerance.
            var breps = Brep.CreatePlanarBreps(contours, 0.0001);
            var areaMassProperties = AreaMassProperties.Compute(breps);
            var area = areaMassProperties.Area;

            // shiftToCentroid selects moments about the region's centroid, otherwise moments about
            // the world origin as reported by AreaMassProperties.
            var momentsOfInertia = shiftToCentroid ? areaMassProperties.CentroidCoordinatesMomentsOfInertia : areaMassProperties.WorldCoordinatesMomentsOfInertia;

            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }


        /// <summary>
        /// Example: radius 2 gives area 4π ≈ 12.566, Iy = Iz = π/4·16 = 4π and polar 8π. A radius
        /// of 0 is accepted and gives all zeros.
        /// </summary>
        public static CrossSection CreateCircle(double radius)
        {
            if (radius < 0) throw new Exception("Negative radius");

            double area = Math.Pow(radius, 2) * Math.PI;
            double iy = Math.PI / 4 * Math.Pow(radius, 4);
            double iz = iy;
            double ip = iy + iz;

            var momentsOfInertia = new Vector3d(ip, iy, iz);
            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }

        /// <summary>
        /// Circle of unit area: r² = 1/π, so Iy = π/4·r⁴ = π/4·1/π² = 1/(4π) ≈ 0.0796.
        /// </summary>
        public static CrossSection CreateCircle()
        {
            double area = 1;
            double iy = 1 / (Math.PI * 4);
            double iz = iy;
            double ip = iy + iz;

            var momentsOfInertia = new Vector3d(ip, iy, iz);
            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }

        public static readonly CrossSection CircleWithAreaOne = CreateCircle();


        /// <summary>
        /// radius1 bounds the section and radius2 is subtracted; radius2 may not exceed radius1.
        /// Example: radius1 2, radius2 1 gives area 3π and Iy = π/4·15 ≈ 11.78.
        /// </summary>
        public static CrossSection CreateCircle(double radius1, double radius2)
        {
            if (radius1 < 0) throw new Exception("Negative inner radius");
            if (radius2 < 0) throw new Exception("Negative outer radius");
            if (radius2 > radius1) throw new Exception("Inner radius larger than outer radius");


            double area = (Math.Pow(radius1, 2) - Math.Pow(radius2, 2)) * Math.PI;
            double iy = Math.PI / 4 * (Math.Pow(radius1, 4) - Math.Pow(radius2, 4));
            double iz = iy;
            double ip = iy + iz;

            var momentsOfInertia = new Vector3d(ip, iy, iz);
            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }

        public static CrossSection CreateCircleFromArea(double area)
        {
            if (area < 0) throw new Exception("Negative area");

            // Solves area = πr² for r. Example: area π gives radius 1.
            double radius = Math.Sqrt(area) / Math.Sqrt(Math.PI);
            return CreateCircle(radius);
        }




        public static CrossSection CreateRectangle(double width, double height)
        {
            if (width < 0) throw new Exception("Negative width");
            if (height < 0) throw new Exception("Negative height");

            double area = width * height;
            // Example: width 2, height 3 gives area 6, Iy = 2·27/12 = 4.5, Iz = 3·8/12 = 2, polar
            // 6.5.
            double iy = width * Math.Pow(height, 3) / 12;
            double iz = height * Math.Pow(width, 3) / 12;
            double ip = iy + iz;

            var momentsOfInertia = new Vector3d(ip, iy, iz);
            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }

        /// <summary>
        /// The second width and height describe a rectangle subtracted from the first. Example: 4×4
        /// minus 2×2 gives area 12 and Iy = (256 − 16)/12 = 20.
        /// </summary>
        public static CrossSection CreateRectangle(double width1, double height1, double width2, double height2)
        {
            if (width1 < 0) throw new Exception("Negative inner width");
            if (height1 < 0) throw new Exception("Negative inner height");
            if (width2 < 0) throw new Exception("Negative outer width");
            if (height2 < 0) throw new Exception("Negative outer height");
            if (width2 > width1) throw new Exception("Inner width larger than outer width");
            if (height2 > height1) throw new Exception("Inner height larger than outer height");


            double area = width1 * height1 - width2 * height2;
            double iy = (width1 * Math.Pow(height1, 3) - width2 * Math.Pow(height2, 3)) / 12;
            double iz = (height1 * Math.Pow(width1, 3) - height2 * Math.Pow(width2, 3)) / 12;
            double ip = iy + iz;

            var momentsOfInertia = new Vector3d(ip, iy, iz);
            return new CrossSection(Guid.NewGuid(), area, momentsOfInertia);
        }
    }
}
