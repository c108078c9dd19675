/*
 * Builds the same single-bar model twice, once with the older nodal support and load components
 * and once with the newer ones. Each build is solved with Newton-Raphson, and the test checks that
 * both give the same node locations and residuals.
 */
using System.Linq;
using EQlib.Plugin.Components;
using EQlib.Plugin.Components.ElementComponents;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class OlderNodalComponentTests
    {
        // A bar from a support at (0,0,0) to one at (1,0,0) fixing only y and z, pulled there by 10 in x.
        static Model Solved(GH_Component pinned, GH_Component roller, GH_Component load)
        {
            var truss = new ConstructTruss().Set(0, new Line(0, 0, 0, 1, 0, 0)).Set(1, 1.0).Set(2, IsotropicMaterial.Create(1000, 0));
            pinned.Set(0, Point3d.Origin);
            // Input 1 set to false turns the second support into the roller described above, which
            // leaves it free in x.
            roller.Set(0, new Point3d(1, 0, 0)).Set(1, false);
            load.Set(0, new Point3d(1, 0, 0)).Set(1, new Vector3d(10, 0, 0));
            var model = new ConstructModel().Wire(0, truss).Wire(0, pinned).Wire(0, roller).Wire(0, load);
            var solver = new EQnet.Plugin.Components.SolverComponents.SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 50);
            Definition.Run(truss, pinned, roller, load, model, solver);
            return (Model)solver.Out()[0];
        }

        [Fact]
        public void OlderNodalComponentsGiveTheSameModelAsTheNewerOnes()
        {
            var older = Solved(new ConstructNodalSupportComponent(), new ConstructNodalSupportComponent(), new ConstructNodalLoadComponent());
            var newer = Solved(new ConstructSupportNode(), new ConstructSupportNode(), new ConstructLoadNode());
            // Nodes are compared in order as pairs of location and residual, so both builds must
            // also produce their nodes in the same order.
            Assert.Equal(newer.Nodes.Select(o => (o.Location, o.Residual)), older.Nodes.Select(o => (o.Location, o.Residual)));
            // With 0.5 × 1000 × 1 × l × (l² − 1) = 10, the free end settles near l ≈ 1.0099.
            // Passing 1.006 therefore shows that the bar really stretched and did not just stay
            // put in both builds.
            Assert.True(older.Nodes[1].Location.X > 1.006);
        }
    }
}
