using System;
using System.Collections.Generic;
using System.Linq;
using EQlib.Components;
using EQlib.DesignElements;
using EQlib.Nurbs;
using EQlib.Objectives;
using EQlib.Plugin.Components;
using EQnet.Plugin.Components.SolverComponents;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

namespace EQlib.Tests
{
    public class NurbsMembraneTests
    {
        /// <summary>
        /// The unit square as a degree 2 surface with 4 x 4 control points, its corner (3, 3) raised
        /// by z.
        /// </summary>
        internal static NurbsSurface Square(double z)
        {
            // Order 3 (degree 2) with 4 × 4 control points needs 3 + 4 - 2 = 5 knots, so the
            // interior knot 0.5 gives two spans per direction.
            var surface = NurbsSurface.Create(3, false, 3, 3, 4, 4);
            double[] knots = { 0, 0, 0.5, 1, 1 };
            for (int i = 0; i < knots.Length; i++)
            {
                surface.KnotsU[i] = knots[i];
                surface.KnotsV[i] = knots[i];
            }
            for (int u = 0; u < 4; u++)
            {
                for (int v = 0; v < 4; v++)
                {
                    var greville = surface.Points.GetGrevillePoint(u, v);
                    // Greville placement makes the flat surface the identity on [0, 1]²; only
                    // control point (3, 3) is lifted.
                    surface.Points.SetPoint(u, v, new Point3d(greville.X, greville.Y, u == 3 && v == 3 ? z : 0));
                }
            }
            return surface;
        }

        /// <summary>
        /// The square with its corner raised into "eq Membrane" with the strategy, prestress (1, 1, 0),
        /// its boundary control points supported: the solved model, its residual norm and the
        /// membrane's extracted Brep.
        /// </summary>
        private static (Model Model, double Residual, Brep Brep) Solve(double youngsModulus, Strategies strategy)
        {
            var membrane = new ConstructMembrane { Strategy = strategy }.Set(0, Brep.CreateFromSurface(Square(1)))
                .Set(2, IsotropicMaterial.Create(youngsModulus, 0)).Set(3, new Vector3d(1, 1, 0));
            // Index i stands for control point (i / 4, i % 4); % 3 == 0 keeps row or column 0 or
            // 3, so 12 of 16 are kept. For example, i = 7 is (1, 3) and is kept, while i = 5 is
            // (1, 1) and is not.
            var boundary = Enumerable.Range(0, 16).Where(i => i / 4 % 3 == 0 || i % 4 % 3 == 0)
                .Select(i => (object)Square(1).Points.GetControlPoint(i / 4, i % 4).Location).ToArray();
            var supports = new ConstructSupportNode().Set(0, boundary);
            var model = new ConstructModel().Wire(0, membrane).Wire(0, supports);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 20);
            var extract = new ExtractGeometry().Wire(0, solver).Wire(1, membrane);
            Definition.Run(membrane, supports, model, solver, extract);
            return ((Model)solver.Out()[0], (double)solver.Out(1)[0], (Brep)extract.Out().Single());
        }

        [Fact]
        public void ARaisedCornerConvergesAndTheBrepLiesOnTheSolvedSurface()
        {
            // With E = 0, only the prestress shapes the solution.
            var (model, residual, brep) = Solve(0, Strategies.Standard);

            Assert.True(residual < 1e-5);
            // Node 10 is control point (2, 2), the interior point next to the raised corner.
            Assert.True(model.Nodes[10].Location.Z > 0.05);
            Assert.True(brep.IsValid);
            var points = ((NurbsSurface)brep.Faces[0].UnderlyingSurface()).Points;
            // Node i equals control point (i / 4, i % 4), so the model orders nodes by u, then v,
            // and the extracted surface carries the solved positions.
            Assert.All(Enumerable.Range(0, 16), i => Assert.Equal((Point3d)model.Nodes[i], points.GetControlPoint(i / 4, i % 4).Location));
        }

        [Fact]
        public void VaReSTakesTheSolvedGeometryAsTheNewReference()
        {
            var (model, _, brep) = Solve(1000, Strategies.VaReS);
            // This rebuilds a membrane on the extracted Brep with the default strategy as a fresh
            // reference to compare against.
            var membrane = new ConstructMembrane().Set(0, brep).Set(2, IsotropicMaterial.Create(1000, 0)).Set(3, new Vector3d(1, 1, 0));
            var built = new ConstructModel().Wire(0, membrane);
            Definition.Run(membrane, built);
            model.Compute();
            ((Model)built.Out()[0]).Compute();

            // At the solved state, VaReS makes the geometry its own reference, so the energy F is
            // zero.
            Assert.Equal(0, model.Problem.F, 12);
            // The gradient still carries the prestress, so it is not zero.
            Assert.True(model.Problem.G.Max(Math.Abs) > 1e-3);
            // The solved VaReS model's gradient matches, entry by entry, that of a membrane newly
            // built on its solved geometry.
            Assert.All(model.Problem.G.Zip(((Model)built.Out()[0]).Problem.G, (a, b) => a - b), o => Assert.Equal(0, o, 9));
        }

        [Fact]
        public void TheOlderMembraneBuildsTheSameMembraneAndRejectsAMesh()
        {
            var brep = Brep.CreateFromSurface(Square(1));
            var older = new ConstructMembraneComponent();
            var newer = new ConstructMembrane();
            foreach (var component in new GH_Component[] { older, newer })
                component.Set(0, brep).Set(1, 0.5).Set(2, IsotropicMaterial.Create(1000, 0.3)).Set(3, new Vector3d(1, 2, 0.5));
            // The older component is given a Mesh, which must produce an error.
            var mesh = new ConstructMembraneComponent().Set(0, Mesh.CreateFromSurfaceControlNet(Square(1)));
            Definition.Run(older, newer, mesh);

            object Membrane(GH_Component c) => c.Out().Cast<MembraneNurbsElement>().Select(e =>
                (e.NurbsSurfaceEntity.ID, e.Thickness, e.YoungsModulus, e.PoissonsRatio, e.Prestress, e.Strategy)).Single();
            Assert.Equal(Membrane(newer), Membrane(older));
            Assert.NotEmpty(mesh.RuntimeMessages(GH_RuntimeMessageLevel.Error));
        }

        /// <summary>
        /// A flat degree 1 patch on P0, P0 + A1 and P0 + A2 and a MembraneIga on it with one point;
        /// its constant metric makes the point's weight the patch's area.
        /// </summary>
        private static (MembraneIga Iga, List<Node> Nodes) Patch(Vector3 p0, Vector3 a1, Vector3 a2, Vector3 prestress)
        {
            // Nodes are ordered with v fastest: (0, 0), (0, 1), (1, 0), (1, 1), so u runs along a1
            // and v along a2.
            var nodes = new[] { p0, p0 + a2, p0 + a1, p0 + a1 + a2 }.Select(Node.Create).ToList();
            var knots = KnotVector.Create(1, new double[] { 0, 1 });
            var shape = NurbsSurfaceShapeFunction.Create(1, 1, 1);
            // On a flat degree 1 patch the metric is constant, so any parameter pair such as (0.3,
            // 0.6) serves.
            shape.Compute(knots, knots, 0.3, 0.6);
            var iga = new MembraneIga(nodes, 1000, 0.3, 1, false);
            // The weight |a1 × a2| is the patch's area over the unit parameter square.
            iga.Add(shape.DuplicateValues(), a1.Cross(a2).Length, prestress);
            return (iga, nodes);
        }

        [Fact]
        public void APatchStretchedAsTwoTrianglesHasTheirEnergy()
        {
            Vector3 p0 = new(0.1, -0.2, 0.3), a1 = new(2, 0.5, 0), a2 = new(0.5, 1.5, 0), prestress = new(2, 1, 0.5);
            Func<Vector3, Vector3> move = p => new Vector3(1.01 * p.X + 0.02 * p.Y, 0.005 * p.X + 0.99 * p.Y, 0.03 * p.X + p.Z);
            var (iga, nodes) = Patch(p0, a1, a2, prestress);
            // The triangle p0, p0 + a1, p0 + a2 is half the parallelogram; under the affine move
            // its strain equals the patch's, so the patch energy is twice the triangle's.
            var triangle = new MembraneTriangle(nodes[0], nodes[2], nodes[1], 1000, 0.3, 1, prestress, 1, false);
            foreach (var node in nodes)
                node.Location = move(node.Location);

            Assert.Equal(1, Derivatives.Energy(iga) / (2 * Derivatives.Energy(triangle)), 1e-9);
        }

        [Fact]
        public void GradientAndHessianMatchFiniteDifferences()
        {
            var (iga, nodes) = Patch(new Vector3(0.1, -0.2, 0.3), new Vector3(2, 0.5, -0.4), new Vector3(0.5, 1.5, 0.7), new Vector3(2, 1, 0.5));
            var random = new Random(1);
            // Random offsets up to 0.1 break the parallelogram, so the strain varies over the
            // patch; seed 1 keeps the case repeatable.
            foreach (var node in nodes)
                node.Location += new Vector3(random.NextDouble(), random.NextDouble(), random.NextDouble()) * 0.1;
            Derivatives.AssertMatchFiniteDifferences(iga);
        }
    }
}
