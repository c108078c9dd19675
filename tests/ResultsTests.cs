/*
 * Checks the result component that takes a reference surface and a moved or bent surface and
 * returns one mesh with vertex colours. Run feeds the unit square as the reference, the given
 * surface as the actual one and, optionally, a meshing setting, then expects exactly one output. A
 * uniform shift must give one grey on every vertex, and a bent surface must give several colours.
 * A last test solves a bar whose cross-section comes from a wired number and compares the stretch
 * at two areas.
 */
using System.Linq;
using EQlib.Plugin.Components;
using EQlib.Plugin.ModelComponents;
using ConstructModel = EQlib.Plugin.Components.ConstructModel;
using EQnet.Plugin.Components.SolverComponents;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using Xunit;
using Results = EQlib.Plugin.ResultComponents.ConstructMembrane;

namespace EQlib.Tests
{
    public class ResultsTests
    {
        private static Surface Square() => new PlaneSurface(Plane.WorldXY, new Interval(0, 1), new Interval(0, 1));

        private static Mesh Run(Surface actual, params MeshingParameters[] settings)
        {
            var results = new Results().Set(0, Square()).Set(1, actual);
            // Only the first meshing setting is used; with none, input 2 keeps its default.
            if (settings.Length > 0)
                results.Set(2, settings[0]);
            Definition.Run(results);
            return (Mesh)results.Out().Single();
        }

        [Theory]
        [InlineData(5, 127)]
        [InlineData(20, 255)]
        public void AMoveGivesItsShadeEverywhereWithTheDefaultSettings(double move, int shade)
        {
            var moved = Square();
            moved.Translate(0, 0, move);
            var mesh = Run(moved);
            // Every vertex must carry a colour. The non-empty check keeps the all-colours
            // assertion from passing on an empty mesh.
            Assert.Equal(mesh.Vertices.Count, mesh.VertexColors.Count);
            Assert.NotEqual(0, mesh.Vertices.Count);
            // R, G and B must all equal the expected shade: a move of 5 gives grey 127 and a move
            // of 20 gives 255 on every vertex.
            Assert.All(mesh.VertexColors.Cast<System.Drawing.Color>(), c => Assert.Equal((shade, shade, shade), ((int)c.R, (int)c.G, (int)c.B)));
        }

        [Fact]
        public void ABentSurfaceGivesGradedShades()
        {
            Curve Ridge(double y) => new PolylineCurve(new[] { new Point3d(0, y, 0), new Point3d(0.5, y, 4), new Point3d(1, y, 0) });
            var bent = NurbsSurface.CreateRuledSurface(Ridge(0), Ridge(1));
            // Resetting both domains to 0..1 gives the bent surface the same parameter range as
            // the reference square.
            bent.SetDomain(0, new Interval(0, 1));
            bent.SetDomain(1, new Interval(0, 1));
            var mesh = Run(bent, new MeshingParameters { GridMinCount = 16 });
            // Masking with 0xFFFFFF drops the alpha byte, so only distinct RGB colours are
            // counted.
            Assert.True(mesh.VertexColors.Cast<System.Drawing.Color>().Select(c => c.ToArgb() & 0xFFFFFF).Distinct().Count() > 1);
        }

        /// <summary>The free end's move under the bar of the truss tests with a number wired into Cross Section.</summary>
        private static double Stretch(double area)
        {
            var number = new Param_Number();
            number.AddVolatileData(new GH_Path(0), 0, area);
            var truss = new ConstructTruss().Set(0, new Line(Point3d.Origin, new Point3d(1, 0, 0))).Set(2, IsotropicMaterial.Create(1000, 0));
            // The area arrives on input 1 through a wired Param_Number source rather than a value
            // set directly, and that path is what is under test.
            truss.Params.Input[1].AddSource(number);
            var pinned = new ConstructSupportNode().Set(0, Point3d.Origin);
            var roller = new ConstructSupportNode().Set(0, new Point3d(1, 0, 0)).Set(1, false);
            var load = new ConstructLoadNode().Set(0, new Point3d(1, 0, 0)).Set(1, new Vector3d(10, 0, 0));
            var model = new ConstructModel().Wire(0, truss).Wire(0, pinned).Wire(0, roller).Wire(0, load);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 50);
            Definition.Run(truss, pinned, roller, load, model, solver);
            // The bar starts at length 1, so the largest solved x minus 1 is the free end's move;
            // for area 1 this is about 0.0099.
            return ((Model)solver.Out()[0]).Nodes.Max(o => o.Location.X) - 1;
        }

        [Fact]
        public void ANumberAsCrossSectionIsACircleOfThatArea()
        {
            // 0.5 E A l (l² - 1) = 10 gives a ratio of 0.5037 for areas 2 and 1 (radius 2 would give 0.08).
            Assert.Equal(0.5, Stretch(2) / Stretch(1), 0.01);
        }
    }
}
