/*
 * Builds small truss and cable models from component graphs and checks how they behave once
 * solved. Bar gives a pinned-to-roller bar under a pull, solved with a chosen iteration count so
 * tests can start from a converged state or a barely iterated one. Further tests cover the
 * residual and evaluation outputs, the sag of a two-bar cable drawn two ways, edge splitting of a
 * mesh quad, errors for unusable geometry, and repeated clicks on the solver's button lowering the
 * residual.
 */
using System.Drawing;
using System.Linq;
using EQlib.Plugin.Components;
using EQlib.Plugin.ModelComponents;
using ConstructModel = EQlib.Plugin.Components.ConstructModel;
using ExtractGeometry = EQlib.Plugin.Components.ExtractGeometry;
using EQnet.Plugin.Components.SolverComponents;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class TrussDefinitionTests
    {
        private static readonly Point3d A = new Point3d(0, 0, 0), B = new Point3d(1, 0, 0), C = new Point3d(2, 0, 0);

        /// <summary>One bar from a pinned support at A to a roller at B, pulled at B by 10 in x.</summary>
        private static (ConstructModel Model, SolveNewtonRaphsonComponent Solver) Bar(int iterations)
        {
            var truss = new ConstructTruss().Set(0, new Line(A, B)).Set(1, 1.0).Set(2, IsotropicMaterial.Create(1000, 0));
            var pinned = new ConstructSupportNode().Set(0, A);
            // Input 1 set to false leaves B free in x, so the bar can lengthen along its own axis.
            var roller = new ConstructSupportNode().Set(0, B).Set(1, false);
            var load = new ConstructLoadNode().Set(0, B).Set(1, new Vector3d(10, 0, 0));
            var model = new ConstructModel().Wire(0, truss).Wire(0, pinned).Wire(0, roller).Wire(0, load);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, iterations);
            Definition.Run(truss, pinned, roller, load, model, solver);
            return (model, solver);
        }

        [Fact]
        public void ABarStretchesUntilItCarriesTheLoad()
        {
            var (_, solver) = Bar(50);
            var residuals = new GetResiduals().Wire(0, solver).Set(1, 1.0);
            var evaluate = new EvaluateModel().Wire(0, solver);
            Definition.Run(residuals, evaluate);

            var model = (Model)solver.Out()[0];
            var l = model.Nodes.Single(o => o.Location.X > 0.5).Location.X;
            // The free end's x must satisfy 0.5 × 1000 × 1 × l × (l² − 1) = 10 to six places,
            // which holds near l ≈ 1.0099.
            Assert.Equal(10, 0.5 * 1000 * 1 * l * (l * l - 1), 6);
            Assert.True((double)solver.Out(1)[0] < 1e-5);
            // Only node A is reported, and its residual has length 10, the size of the pull at B
            // that the pinned support holds.
            Assert.Equal(new object[] { A }, residuals.Out(0));
            Assert.Equal(10, ((Vector3d)residuals.Out(1)[0]).Length, 6);
            // Given the solved model, EvaluateModel's second output must match the solver's second
            // output to nine places.
            Assert.Equal((double)solver.Out(1)[0], (double)evaluate.Out(1)[0], 9);
        }

        [Fact]
        public void ACableSagsUnderAPointLoadWhetherDrawnAsAPolylineOrAsLines()
        {
            // The same three points go in once as one polyline and once as two lines, and both
            // must give the same result.
            foreach (var geometry in new object[][] { [new PolylineCurve(new[] { A, B, C })], [new Line(A, B), new Line(B, C)] })
            {
                var truss = new ConstructTruss().Set(0, geometry).Set(3, 10.0);
                var supports = new ConstructSupportNode().Set(0, A, C);
                var load = new ConstructLoadNode().Set(0, B).Set(1, new Vector3d(0, 0, -5));
                var model = new ConstructModel().Wire(0, truss).Wire(0, supports).Wire(0, load);
                var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 50);
                var extract = new ExtractGeometry().Wire(0, solver);
                Definition.Run(truss, supports, load, model, solver, extract);

                // The middle node is picked by x between 0.5 and 1.5, which Single requires only B
                // to satisfy after solving.
                var middle = ((Model)solver.Out()[0]).Nodes.Single(o => o.Location.X > 0.5 && o.Location.X < 1.5);
                Assert.Equal(-0.25, middle.Location.Z, 6);
                // Each extracted line runs from a support at z 0 to the middle node, so its two
                // end heights must add to B's −0.25.
                Assert.All(extract.Out(), o => Assert.Equal(-0.25, ((LineCurve)o).PointAtStart.Z + ((LineCurve)o).PointAtEnd.Z, 6));
            }
        }

        [Fact]
        public void AMeshQuadGivesATrussForEachEdgeSharingItsCorners()
        {
            var mesh = new Mesh();
            mesh.Vertices.Add(0, 0, 0);
            mesh.Vertices.Add(1, 0, 0);
            mesh.Vertices.Add(1, 1, 0);
            mesh.Vertices.Add(0, 1, 0);
            mesh.Faces.AddFace(0, 1, 2, 3);
            var truss = new ConstructTruss().Set(0, mesh);
            var model = new ConstructModel().Wire(0, truss);
            Definition.Run(truss, model);

            // A quad has four edges, and each one becomes a truss.
            Assert.Equal(4, truss.Out().Count);
            // Neighbouring edges share their corners, so the model holds four nodes rather than
            // eight.
            Assert.Equal(4, ((Model)model.Out()[0]).Nodes.Count);
        }

        [Fact]
        public void GeometryATrussCannotTakeGivesAnErrorAndNoElements()
        {
            var circle = new ConstructTruss().Set(0, new ArcCurve(new Circle(1)));
            var point = new ConstructTruss().Set(0, new Rhino.Geometry.Point(A));
            // Given only a location and no force vector, this load node must output nothing; no
            // error is asserted for it.
            var missing = new ConstructLoadNode().Set(0, A);
            Definition.Run(circle, point, missing);

            Assert.All(new[] { circle, point }, o => Assert.NotEmpty(o.RuntimeMessages(GH_RuntimeMessageLevel.Error)));
            // None of the three may output anything, so bad or incomplete input yields no partial
            // elements.
            Assert.All(new GH_Component[] { circle, point, missing }, o => Assert.Empty(o.Out()));
        }

        [Fact]
        public void EachClickOfComputeGoesOnFromWhereTheLastLeftIt()
        {
            // One iteration leaves the bar unconverged, so each click has room to lower the
            // residual further.
            var (_, solver) = Bar(1);
            solver.CreateAttributes();
            // Layout and one render on a 400 by 300 bitmap canvas set the attributes' bounds
            // before the button position is taken from them.
            solver.Attributes.PerformLayout();
            using var bitmap = new Bitmap(400, 300);
            using var graphics = Graphics.FromImage(bitmap);
            var canvas = new GH_Canvas(graphics);
            solver.Attributes.RenderToCanvas(canvas, GH_CanvasChannel.Objects);
            var bounds = solver.Attributes.Bounds;
            // The click point is the horizontal centre of the component, 5 pixels above its bottom
            // edge, where the button is expected.
            var button = new PointF(bounds.X + bounds.Width / 2, bounds.Bottom - 5);

            // The solver's second output after the first run is the baseline residual.
            var residuals = new[] { (double)solver.Out(1)[0] };
            for (var i = 0; i < 2; i++)
            {
                solver.Attributes.RespondToMouseDown(canvas, new GH_CanvasMouseEvent(button));
                residuals = residuals.Append((double)solver.Out(1)[0]).ToArray();
            }
            // Each reading must be strictly below the one before it. A click that restarted from
            // the initial model would repeat the first residual instead.
            Assert.True(residuals.Zip(residuals.Skip(1), (a, b) => b < a).All(o => o), string.Join(", ", residuals));
        }
    }
}
