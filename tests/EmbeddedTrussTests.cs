/*
 * Checks that the truss components build equal elements from straight curves, reject curves that
 * are not straight, and let trusses built from a Brep join a prestressed membrane in form finding.
 * Truss runs one component and packs its single element's properties into a tuple, so two
 * components can be compared with one Assert.Equal. The last test wires trusses, membrane,
 * supports, model, solver and extractor in a chain and runs them in that order, each reading the
 * one before.
 */
using System.Linq;
using EQlib.Components;
using EQlib.DesignElements;
using EQlib.Plugin.Components;
using EQnet.Plugin.Components.SolverComponents;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class EmbeddedTrussTests
    {
        /// <summary>
        /// A to B is a 3-4-5 triangle, so the expected reference length is exactly 5.
        /// </summary>
        private static readonly Point3d A = new Point3d(0, 0, 0), B = new Point3d(3, 4, 0);

        /// <summary>
        /// Reference length is rounded to 9 decimals so that tiny floating differences between
        /// curve kinds do not break the tuple equality.
        /// </summary>
        private static object Truss(GH_Component component)
        {
            component.Set(1, 2.0).Set(2, IsotropicMaterial.Create(1000, 0)).Set(3, 5.0);
            Definition.Run(component);
            // Single fails the test if the component gives no element or several.
            var e = (TrussLineElement)component.Out().Single();
            var curve = e.LineCurveEntity.Value;
            return (curve.PointAtStart, curve.PointAtEnd, e.YoungsModulus, e.Area, e.Prestress, System.Math.Round(e.RefLength, 9), e.Strategy);
        }

        [Fact]
        public void ALineAndAStraightNurbsCurveGiveTheTrussOfTheNewerComponent()
        {
            // The older component takes a Line; its tuple is the reference the newer component
            // must match.
            var expected = Truss(new ConstructTruss().Set(0, new Line(A, B)));
            Assert.Equal(expected, Truss(new ConstructTrussComponent().Set(0, new LineCurve(A, B))));
            Assert.Equal(expected, Truss(new ConstructTrussComponent().Set(0, NurbsCurve.Create(false, 1, new[] { A, B }))));
        }

        [Fact]
        public void OtherCurvesGiveAnError()
        {
            var arc = new ConstructTrussComponent().Set(0, new ArcCurve(new Circle(1)));
            // Degree 1 through three points that are not collinear is a kinked line, so it must be
            // refused like the arc.
            var bent = new ConstructTrussComponent().Set(0, NurbsCurve.Create(false, 1, new[] { A, B, new Point3d(5, 0, 0) }));
            Definition.Run(arc, bent);

            Assert.All(new[] { arc, bent }, o => Assert.NotEmpty(o.RuntimeMessages(GH_RuntimeMessageLevel.Error)));
        }

        [Fact]
        public void EdgeCablesOfAPrestressedMembraneConvergeAndPullInward()
        {
            var brep = Brep.CreateFromSurface(NurbsMembraneTests.Square(0));
            var trusses = new ConstructTrussComponent().Set(0, brep).Set(3, 2.0);
            var membrane = new ConstructMembraneComponent().Set(0, brep).Set(3, new Vector3d(1, 1, 0));
            var supports = new ConstructSupportNode().Set(0, new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(0, 1, 0), new Point3d(1, 1, 0));
            var model = new ConstructModel().Wire(0, trusses).Wire(0, membrane).Wire(0, supports);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 20);
            var extract = new ExtractGeometry().Wire(0, solver);
            Definition.Run(trusses, membrane, supports, model, solver, extract);

            Assert.Equal(4, trusses.Out().Count);
            // Each edge of the unit square has length 1, so each element's integration weights
            // must sum to 1 to 9 digits.
            Assert.All(trusses.Out(), o => Assert.Equal(1, ((NurbsEmbeddedTrussElement)o).IntegrationPoints.Sum(p => p.Weight), 9));
            // 16 is the number of Square's 4 x 4 control points.
            Assert.Equal(16, ((Model)solver.Out()[0]).Nodes.Count);
            Assert.True((double)solver.Out(1)[0] < 1e-5);
            var center = new Point3d(0.5, 0.5, 0);
            var edges = extract.Out().OfType<PolylineCurve>().Concat<Curve>(extract.Out().OfType<Brep>().Single().Edges);
            // Edge midpoints of the flat square lie 0.5 from its centre; an upper bound of 0.49
            // shows they moved inward, and 0.3 bounds how far.
            Assert.All(edges, o => Assert.InRange(o.PointAt(o.Domain.Mid).DistanceTo(center), 0.3, 0.49));
        }
    }
}
