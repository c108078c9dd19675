using System.Collections.Generic;
using System.Linq;
using EQlib.DesignElements;
using EQlib.Plugin.Components;
using EQnet.Plugin.Components.SolverComponents;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class MeshMembraneTests
    {
        // A flat 1×1 mesh of 4×4 quads, vertex j·5 + i at (i/4, j/4); vertex 24, a corner, raised by lift.
        static Mesh Grid(double lift)
        {
            var mesh = new Mesh();
            for (var j = 0; j <= 4; j++)
                for (var i = 0; i <= 4; i++)
                    mesh.Vertices.Add(i / 4.0, j / 4.0, i + j == 8 ? lift : 0);
            for (var j = 0; j < 4; j++)
                for (var i = 0; i < 4; i++)
                    mesh.Faces.AddFace(j * 5 + i, j * 5 + i + 1, j * 5 + i + 6, j * 5 + i + 5);
            return mesh;
        }

        static Entity<Mesh> Entity(Mesh mesh) => new Entity<Mesh>(ComponentID.CreateNew(), mesh);

        static bool OnBoundary(Vector3 p) => p.X % 1 == 0 || p.Y % 1 == 0;

        // "eq Support Node" fixing x, y and z at each boundary vertex of the mesh.
        static ConstructSupportNode Supports(Mesh mesh) =>
            new ConstructSupportNode().Set(0, mesh.Vertices.Select(o => (Point3d)o).Where(o => OnBoundary(o)).Cast<object>().ToArray());

        // The grid with its corner raised into "eq Membrane" with the strategy, prestress (1, 1, 0) and
        // no material, "eq Support Node" at its boundary vertices, "eq Model" and the solver.
        static (SolveNewtonRaphsonComponent Solver, ExtractGeometry Extract) FormFinding(Strategies strategy, int iterations)
        {
            var mesh = Grid(0.5);
            var membrane = new ConstructMembrane { Strategy = strategy }.Set(0, mesh).Set(3, new Vector3d(1, 1, 0));
            var supports = Supports(mesh);
            var model = new ConstructModel().Wire(0, membrane).Wire(0, supports);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, iterations);
            var extract = new ExtractGeometry().Wire(0, solver).Wire(1, membrane);
            Definition.Run(membrane, supports, model, solver, extract);
            return (solver, extract);
        }

        // Standard keeps the built reference, so each coordinate's equilibrium is linear; the corner's
        // one inner neighbour lies across a diagonal opposite right angles, so the inner nodes only
        // slide in the plane. They rise under URS.
        [Fact]
        public void StandardFormFindingConvergesAndTheMeshFollows()
        {
            var (solver, extract) = FormFinding(Strategies.Standard, 50);

            Assert.True((double)solver.Out(1)[0] < 1e-5);
            var solved = (Mesh)extract.Out().Single();
            Assert.All(((Model)solver.Out()[0]).Nodes, o => Assert.Contains(solved.Vertices, v => ((Vector3)v - o.Location).Length < 1e-6));
            Assert.True(((Vector3)solved.Vertices[6] - (Vector3)Grid(0.5).Vertices[6]).Length > 1e-3);
        }

        [Fact]
        public void UrsResidualFallsOverRepeatedSolvesAndTheInnerNodesRise()
        {
            var (solver, _) = FormFinding(Strategies.URS, 1);
            var norms = new List<double> { (double)solver.Out(1)[0] };
            for (var k = 0; k < 4; k++)
            {
                Definition.Run(solver);
                norms.Add((double)solver.Out(1)[0]);
            }
            Assert.All(norms.Zip(norms.Skip(1), (a, b) => b < a), Assert.True);
            Assert.All(((Model)solver.Out()[0]).Nodes.Where(o => !OnBoundary(o.Location)), o => Assert.True(o.Location.Z > 0));
        }

        // One triangle, its third node then moved from (0, 1, 0) to (0, 2, 0): the load follows the
        // area (0.5, then 1) and the membrane's strain the reference, as the strategy moves them.
        [Theory]
        [InlineData(Strategies.Standard, 0.5, 0.5, true)]
        [InlineData(Strategies.URS, 1, 1, false)]
        [InlineData(Strategies.VaReS, 0.5, 1, false)]
        public void TheStrategyMovesReferenceAndLoadAreas(Strategies strategy, double area, double solvedArea, bool strainedAfterSolve)
        {
            var mesh = new Mesh();
            mesh.Vertices.Add(0, 0, 0);
            mesh.Vertices.Add(1, 0, 0);
            mesh.Vertices.Add(0, 1, 0);
            mesh.Faces.AddFace(0, 1, 2);
            var entity = Entity(mesh);
            var model = Model.Create(new List<DesignElement> { MembraneMeshElement.Create(entity, 1000, 0, 1, Vector3.Zero, strategy),
                LoadMeshElement.Create(entity, new Vector3(0, 0, -1), strategy) }, new ModelSettings { AbsoluteTolerance = 0.001 });
            var c = model.Nodes[2];
            c.Location = new Vector3(0, 2, 0);
            model.Compute();
            Assert.Equal(area, model.Nodes.Sum(o => o.Residual.Z), 9);
            Assert.Equal(strategy != Strategies.URS, c.Residual.Y > 1);
            model.AfterSolve();
            model.Compute();
            Assert.Equal(solvedArea, model.Nodes.Sum(o => o.Residual.Z), 9);
            Assert.Equal(strainedAfterSolve, c.Residual.Y > 1);
        }

        [Fact]
        public void LoadedMeshSagsAndTheSupportsCarryTheLoad()
        {
            var mesh = Grid(0);
            var membrane = new ConstructMembrane().Set(0, mesh).Set(2, IsotropicMaterial.Create(100, 0.3)).Set(3, new Vector3d(1, 1, 0));
            var load = new ConstructSurfaceLoad().Set(0, mesh).Set(1, new Vector3d(0, 0, -1));
            var supports = Supports(mesh);
            var model = new ConstructModel().Wire(0, membrane).Wire(0, load).Wire(0, supports);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 50);
            Definition.Run(membrane, load, supports, model, solver);

            var solved = (Model)solver.Out()[0];
            Assert.True((double)solver.Out(1)[0] < 1e-5);
            Assert.True(solved.Nodes.Single(o => o.Location.X == 0.5 && o.Location.Y == 0.5).Location.Z < -0.01);
            Assert.Equal(1, solved.Nodes.Where(o => OnBoundary(o.Location)).Sum(o => o.Residual.Z), 6);
        }

        [Fact]
        public void ACurveIntoSurfaceLoadOrMembraneGivesAnError()
        {
            var curve = new LineCurve(Point3d.Origin, new Point3d(1, 0, 0));
            var load = new ConstructSurfaceLoad().Set(0, curve).Set(1, new Vector3d(0, 0, -1));
            var membrane = new ConstructMembrane().Set(0, curve);
            Definition.Run(load, membrane);
            Assert.All(new GH_Component[] { load, membrane }, o => Assert.NotEmpty(o.RuntimeMessages(GH_RuntimeMessageLevel.Error)));
            Assert.All(new GH_Component[] { load, membrane }, o => Assert.Empty(o.Out()));
        }
    }
}
