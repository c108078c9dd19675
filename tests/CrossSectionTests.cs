/*
 * Tests that CrossSection.CreateFromContours turns closed contours, given in the plane of a base
 * plane's Y and Z axes, into a section whose area and moments match the closed-form
 * CreateRectangle and CreateCircle sections. It also checks that a contour off that plane throws
 * and that a contour inside another cuts a hole. The rectangle is 2 wide along the plane's Y axis
 * and 3 along its Z axis, so its area is 2 * 3 = 6.
 */
using System;
using System.Linq;
using EQlib.Geometry;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class CrossSectionTests
    {
        // Z axis along world x: contours lie in the plane of its Y axis (world z) and Z axis.
        private static readonly Plane BasePlane = new Plane(new Point3d(1, 2, 3), Vector3d.YAxis, Vector3d.ZAxis);

        /// <summary>
        /// Corners are (Y, Z) offsets from the plane origin plus shift, listed counter-clockwise in
        /// (Y, Z), with the first corner repeated to close the polyline.
        /// </summary>
        private static Curve Rectangle(Vector3d shift) => new PolylineCurve(new[] { (-1, -1.5), (1, -1.5), (1, 1.5), (-1, 1.5), (-1, -1.5) }
            .Select(p => BasePlane.Origin + shift + p.Item1 * BasePlane.YAxis + p.Item2 * BasePlane.ZAxis));

        [Fact]
        public void ContoursGiveAreaAndMomentsAboutTheBasePlaneAxes()
        {
            var section = CrossSection.CreateFromContours(BasePlane, new[] { Rectangle(Vector3d.Zero) });
            var rectangle = CrossSection.CreateRectangle(2, 3);
            Assert.Equal(6, section.Area, 9);
            Assert.True((section.MomentsOfInertia - rectangle.MomentsOfInertia).Length < 1e-9);
        }

        [Fact]
        public void ContourOutsideThePlaneThrows()
        {
            // The shift is one unit along the plane's X axis, normal to the Y-Z plane of the
            // contours, so every corner lies off that plane.
            Assert.Throws<Exception>(() => CrossSection.CreateFromContours(BasePlane, new[] { Rectangle(BasePlane.XAxis) }));
        }

        [Fact]
        public void InnerContourCutsAHole()
        {
            // This plane spans the base plane's Y axis and its reversed Z axis, so the circles lie
            // in the contour plane but run clockwise in (Y, Z), against the rectangle's direction.
            var plane = new Plane(BasePlane.Origin, BasePlane.YAxis, -BasePlane.ZAxis);
            var section = CrossSection.CreateFromContours(BasePlane, new Curve[] { new ArcCurve(new Circle(plane, 2)), new ArcCurve(new Circle(plane, 1)) });
            var ring = CrossSection.CreateCircle(2, 1);
            // The circles are checked to half a percent, relative to the ring's values, where the
            // rectangle is checked to 1e-9.
            Assert.Equal(1, section.Area / ring.Area, 0.005);
            Assert.True((section.MomentsOfInertia - ring.MomentsOfInertia).Length < 0.005 * ring.MomentsOfInertia.Length);
        }
    }
}
