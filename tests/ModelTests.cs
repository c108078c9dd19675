using System.Collections.Generic;
using EQlib.DesignElements;
using EQlib.Objectives;
using EQlib.Solvers;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class ModelTests
    {
        private static DesignElement Bar(Point3d a, Point3d b, double e, double area, double prestress) =>
            TrussLineElement.Create(new Entity<LineCurve>(ComponentID.CreateNew(), new LineCurve(a, b)), e, area, prestress,
                a.DistanceTo(b), TrussLine.Strategies.PK_II);

        [Fact]
        public void ABarUnderLoadStretchesToEquilibrium()
        {
            var elements = new List<DesignElement>
            {
                Bar(new Point3d(0, 0, 0), new Point3d(1, 0, 0), 1000, 1, 0),
                SupportNodeElement.Create(new Vector3(0, 0, 0), true, true, true),
                SupportNodeElement.Create(new Vector3(1, 0, 0), false, true, true),
                LoadNodeElement.Create(new Vector3(1, 0, 0), new Vector3(10, 0, 0)),
            };
            var model = Model.Create(elements, new ModelSettings { AbsoluteTolerance = 0.001 });
            var solver = NewtonSolver.Create(model.Problem);
            solver.MaximumIterations = 50;
            solver.Run();
            model.AfterSolve();

            Assert.Equal(2, model.Nodes.Count);
            var l = model.Nodes[1].Location.X;
            Assert.Equal(10, 0.5 * 1000 * l * (l * l - 1), 6);
            Assert.True(solver.ResidualNorm < 1e-5);
            Assert.Equal(10, model.Nodes[0].Residual.Length, 6);
        }
    }
}
